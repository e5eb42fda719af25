/*
 * Loads, creates, edits, deletes, exports and imports rows of portal_msg_event_config, where each
 * row links a source module, object and event to a destination module, object and event. A caller
 * sets db and loggedinuser first. The load methods fill a private DataSet, and every read-only
 * property reads the first row of that DataSet. delete, edit, raisevent and export act on the
 * loaded row. Inserts go through addeventconfig, which validates, writes and then reloads the row.
 * Export writes the row as an Event element; import reads Event elements back, deleting any stored
 * event with the same id and adding it again.
 */
using System;
using System.Web;
using System.Xml;
using System.Data;


using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Messaging
{
  public class objectevent:IDisposable
  {
    /// <summary>
    /// Database helper used for every query, for error logging, and for the configdb/sessiondb
    /// prefixes and lock hints spliced into the SQL; it must be set before any data method is
    /// called.
    /// </summary>
    private karomidb obj_db;
    /// <summary>
    /// Supplies user_kid for new event ids and for the user_id column on insert, so add,
    /// addeventconfig and import fail without it.
    /// </summary>
    private user obj_user;
    /// <summary>
    /// Written only by the sourceobjectid setter and read by getprocess and truncate as their
    /// source filter; the sourceobjectid getter ignores it and reads the loaded row instead.
    /// </summary>
    private string str_sourceobjectid="";
    private string str_sourceobjecttype="";

    public karomidb db
    {
      get { return obj_db; }
      set { obj_db = value; }
    }

    public user loggedinuser
    {
      get { return obj_user; }
      set { obj_user = value; }
    }


    /// <summary>
    /// Holds the query result; only Tables[0].Rows[0] is read, so after a multi-row load the
    /// properties show the first matching row.
    /// </summary>
    private DataSet obj_dataset;


    /// <summary>
    /// Gives this instance a single row taken from a larger result: Clone copies the parent's
    /// schema without its rows, then ImportRow adds the one row, so the ordinal properties line up
    /// with the parent's columns.
    /// </summary>
    internal void datarow(ref DataSet obj_parentdataset,ref DataRow obj_row)
    {
      obj_dataset = obj_parentdataset.Clone();
      obj_dataset.Tables[0].ImportRow(obj_row);
    }


    /// <summary>
    /// True only when a load or datarow has produced a DataSet whose first table has at least one
    /// row; every property getter checks it before reading Rows[0].
    /// </summary>
    public bool ifexists
    {
      get
      {
        if (obj_dataset != null)
        {
          if (obj_dataset.Tables[0].Rows.Count > 0)
          {
            return true;
          }
        }
        return false;
      }
    }
    
    /// <summary>
    /// Getters read by ordinal, so they depend on the column order in selectedcolumns: index 0 is
    /// event_id, 1 is event_name, and so on up to 14 for delflag.
    /// </summary>
    public string id 
    {
      get
      {
        if (ifexists)
        {
          return obj_dataset.Tables[0].Rows[0][0].ToString();
        }
        return null;
      }
    }

    public string name
    {
      get
      {
        if (ifexists)
        {
          return obj_dataset.Tables[0].Rows[0][1].ToString();
        }
        return null;
      }
    }

    public string sourcemoduleid
    {
      get
      {
        if (ifexists)
        {
          return obj_dataset.Tables[0].Rows[0][2].ToString();
        }
        return null;
      }
    }

    public string sourceobjectid
    {
      get
      {
        if (ifexists)
        {
          return obj_dataset.Tables[0].Rows[0][3].ToString();
        }
        return null;
      }
      set
      {
        str_sourceobjectid = value;
      }
  }
    public string sourceobjecttype
    {
      get
      {
        if (ifexists)
        {
          return obj_dataset.Tables[0].Rows[0][4].ToString();
        }
        return null;
      }
      set
      {
        str_sourceobjecttype = value;
      }
    }
    
    public string sourceeventid
    {
      get
      {
        if (ifexists)
        {
          return obj_dataset.Tables[0].Rows[0][5].ToString();
        }
        return null;
      }
    }
    public string destmoduleid
    {
      get
      {
        if (ifexists)
        {
          return obj_dataset.Tables[0].Rows[0][6].ToString();
        }
        return null;
      }
    }
    public string destobjectid
    {
      get
      {
        if (ifexists)
        {
          return obj_dataset.Tables[0].Rows[0][7].ToString();
        }
        return null;
      }
    }
    public string destobjecttype
    {
      get
      {
        if (ifexists)
        {
          return obj_dataset.Tables[0].Rows[0][8].ToString();
        }
        return null;
      }
    }
    public string desteventid
    {
      get
      {
        if (ifexists)
        {
          return obj_dataset.Tables[0].Rows[0][9].ToString();
        }
        return null;
      }
    }
    /// <summary>
    /// Index 10 is the literal '' as user_lastname in selectedcolumns, so after any load method
    /// this returns an empty string rather than the user's name.
    /// </summary>
    public string userlastname
    {
      get
      {
        if (ifexists)
        {
          return obj_dataset.Tables[0].Rows[0][10].ToString();
        }
        return null;
      }
    }
    public string actiondate
    {
      get
      {
        if (ifexists)
        {
          return obj_dataset.Tables[0].Rows[0][11].ToString();
        }
        return null;
      }
    }
    public string callbackevent
    {
      get
      {
        if (ifexists)
        {
          return obj_dataset.Tables[0].Rows[0][12].ToString();
        }
        return null;
      }
    }
    public string usrid
    {
      get
      {
        if (ifexists)
        {
          return obj_dataset.Tables[0].Rows[0][13].ToString();
        }
        return null;
      }
    }
    /// <summary>
    /// Parses delflag; a missing row or a non-numeric value gives 0, for example "1" gives 1 and
    /// "abc" gives 0.
    /// </summary>
    public int deleteafterprocess
    {
      get
      {
        int int_no = 0;
        if (ifexists)
        {
          if (!Int32.TryParse(obj_dataset.Tables[0].Rows[0][14].ToString(), out int_no ))
          {
            int_no = 0;
          }
         
        }
        return int_no;
      }
    }
    /// <summary>
    /// Read by column name rather than ordinal; a missing row or an unparseable value gives 0
    /// because TryParse leaves the out value at 0 on failure.
    /// </summary>
    public int accesstype
    {
      get 
        { 
            if (ifexists)
                {
                    int int_accesstype = 0;
                    Int32.TryParse(obj_dataset.Tables[0].Rows[0]["access_type"].ToString(), out int_accesstype);
                    return int_accesstype;
                }
            return 0;
            }
    }
    public string tenantid
    {
      get
      {
        if (ifexists)
        {
          return obj_dataset.Tables[0].Rows[0]["tenant_id"].ToString();
        }
        return null;
      }
    }

    /// <summary>
    /// The order of this list fixes the ordinal positions used by the property getters, so
    /// inserting or reordering a column shifts every index-based property after it.
    /// </summary>
    public string selectedcolumns
    {
      get
      {
        return "portal_msg_event_config.event_id,portal_msg_event_config.event_name,portal_msg_event_config.source_moduleid,portal_msg_event_config.source_objectid,portal_msg_event_config.source_objecttype,portal_msg_event_config.source_eventid,portal_msg_event_config.dest_moduleid,portal_msg_event_config.dest_objectid,portal_msg_event_config.dest_objecttype,portal_msg_event_config.dest_eventid,'' as user_lastname,portal_msg_event_config.action_date,portal_msg_event_config.call_backevent,portal_msg_event_config.user_id,portal_msg_event_config.delflag,portal_msg_event_config.tenant_id,portal_msg_event_config.access_type";
      }
    }

    /// <summary>
    /// Doubles single quotes so that a value stays inside its quoted SQL literal, for example
    /// O'Brien becomes O''Brien; null passes through and concatenates as an empty string.
    /// </summary>
    private static string escapesql(string str_value)
    {
      if (str_value == null)
      {
        return null;
      }
      return str_value.Replace("'", "''");
    }

    /// <summary>
    /// Loads one event by id into obj_dataset and returns GetDataSet's result. The inner join on
    /// portal_user means an event whose user_id has no matching user row is not found. An exception
    /// is logged and -1 is returned if it occurs before GetDataSet assigns a result.
    /// </summary>
    public int load(string str_eventid )
    {
      string str_sql = "";
      int int_result = -1;
      try
      {
        str_sql = "Select "+ selectedcolumns + " from " + obj_db.configdb + "portal_msg_event_config portal_msg_event_config " + obj_db.nolock + " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on portal_user.user_kid = portal_msg_event_config.user_id  Where event_id = '" + escapesql(str_eventid) + "'";
        

        int_result = obj_db.GetDataSet (str_sql, out obj_dataset);
        if (int_result != 0)
        {
          return int_result;
        }
      }
      catch (Exception ex)
      {
        obj_db.logerror(ex, "Fendetec.Messaging.objectevent.load", str_sql);
      }
      return int_result;
    }

    /// <summary>
    /// Replaces obj_dataset with every event for this source object and destination module; the
    /// properties then expose only the first row.
    /// </summary>
    public int loadbysource(string str_sourceobjectid, string str_destmoduleid)
    {
      string str_sql = "";
      int int_result = -1;
      try
      {
        
        str_sql = "Select " + selectedcolumns + " from " + obj_db.configdb + "portal_msg_event_config portal_msg_event_config " + obj_db.nolock + " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on portal_user.user_kid = portal_msg_event_config.user_id  Where source_objectid = '" + escapesql(str_sourceobjectid) + "' and dest_moduleid = '" + escapesql(str_destmoduleid) + "'";

                    int_result = obj_db.GetDataSet(str_sql, out obj_dataset);
      }
      catch (Exception ex)
      {
        int_result=-1;
        obj_db.logerror(ex, "Fendetec.Messaging.objectevent.loadbysource(2 parameters)", str_sql);
      }
      return int_result;
    }

    /// <summary>
    /// Same lookup keyed on source object, source object type and source event id; the loaded row
    /// replaces any earlier one even if the result is empty.
    /// </summary>
    public int loadbysource(string str_sourceobjectid, string str_sourceobjecttype,string str_sourceeventid )
    {
      string str_sql = "";
      int int_result = -1;
      try
      {
        str_sql = "Select " + selectedcolumns + " from " + obj_db.configdb + "portal_msg_event_config portal_msg_event_config " + obj_db.nolock + " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on portal_user.user_kid = portal_msg_event_config.user_id  Where source_objectid = '" + escapesql(str_sourceobjectid) + "' and source_objecttype = '" + escapesql(str_sourceobjecttype) + "' and source_eventid = '" + escapesql(str_sourceeventid) + "'";

        

        int_result = obj_db.GetDataSet(str_sql, out obj_dataset);
        if (int_result != 0)
        {
          return int_result;
        }
      }
      catch (Exception ex)
      {
        obj_db.logerror(ex, "Fendetec.Messaging.objectevent.loadbysource(3 parameters)", str_sql);
      }
      return int_result;
    }

    /// <summary>
    /// Narrows the three-key source lookup further by destination object type.
    /// </summary>
    public int loadbysource(string str_sourceobjectid, string str_sourceobjecttype, string str_sourceeventid, string str_destobjecttype)
    {
      string str_sql = "";
      int int_result = -1;
      try
      {
        str_sql = "Select " + selectedcolumns + " from " + obj_db.configdb + "portal_msg_event_config portal_msg_event_config " + obj_db.nolock + " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on portal_user.user_kid = portal_msg_event_config.user_id  Where source_objectid = '" + escapesql(str_sourceobjectid) + "' and source_objecttype = '" + escapesql(str_sourceobjecttype) +"' and source_eventid = '" + escapesql(str_sourceeventid) + "' and dest_objecttype = '" + escapesql(str_destobjecttype) +"'";

                int_result = obj_db.GetDataSet(str_sql, out obj_dataset);
      }
      catch (Exception ex)
      {
        obj_db.logerror(ex, "Fendetec.Messaging.loadbysource(4 parameters)", str_sql);
      }
      return int_result;
    }


    /// <summary>
    /// Deletes the currently loaded event by its id; if nothing is loaded, no SQL runs and -1 is
    /// returned. obj_dataset is left unchanged, so the properties still report the deleted row.
    /// </summary>
    public int delete()
    {
      int int_result = -1;
      string str_sql = "";

      try
      {
        
        if (ifexists)
        {
          str_sql = "delete from " + obj_db.configdb + "portal_msg_event_config   " + obj_db.rowlock + " where event_id = '" + escapesql(id) + "'";
          int_result = obj_db.Execute(str_sql);
        }
      }
      catch (Exception ex)
      {
        obj_db.logerror(ex, "Fendetec.Messaging.objectevent.delete", str_sql);
      }
      return int_result;
    }

    /// <summary>
    /// Returns a separate DataSet of source event, destination object, user last name and action
    /// date for rows matching the sourceobjectid value set through the property setter and the
    /// given destination type. obj_dataset is left as it was. If the setter was never called, the
    /// filter is source_objectid = ''.
    /// </summary>
    public int getprocess(string str_destobjecttype,out DataSet obj_ds)
    {
      obj_ds = null;
      int int_result = -1;
      string str_sql = "";

      try
      {
        str_sql="select portal_msg_event_config.source_eventid,portal_msg_event_config.dest_objectid,portal_user.user_lastname,portal_msg_event_config.action_date from " + obj_db.configdb + "portal_msg_event_config portal_msg_event_config " + obj_db.nolock + " inner join " + obj_db.sessiondb + " portal_user portal_user " + obj_db.nolock + " on portal_user.user_kid = portal_msg_event_config.user_id where source_objectid = '" + escapesql(str_sourceobjectid) + "' and " + " dest_objecttype= '" + escapesql(str_destobjecttype) + "' " ;

        int_result = obj_db.GetDataSet(str_sql, out obj_ds);
      }
      catch (Exception ex)
      {
        obj_db.logerror(ex, "Fendetec.Messaging.objectevent.getprocess", str_sql);
      }
      return int_result;
    }

    /// <summary>
    /// Generates a new event id from the logged-in user's key, inserts the configuration through
    /// addeventconfig, and returns that call's code. On success the new row is loaded.
    /// </summary>
    public int add(string str_sourcemoduleid, string str_sourceobjectid, string str_sourceobjecttype,  string str_sourceeventid, string str_destmoduleid, string str_destobjectid, string str_destobjecttype,  string str_desteventid, string str_callback, int int_deleteafterprocess, string str_eventname, int int_accesstype  )
    {
      string str_eventid = "";
      int int_result = -1;
      try
      {
        
        str_eventid = glbfunctions.getuniquenumber(obj_user.user_kid);
        int_result = addeventconfig(str_eventid, str_sourcemoduleid, str_sourceobjectid, str_sourceobjecttype, str_sourceeventid, str_destmoduleid, str_destobjectid, str_destobjecttype, str_desteventid, str_callback, int_deleteafterprocess, str_eventname, int_accesstype);




        if (int_result != 0)
        {
          return int_result;
        }


      }
      catch (Exception ex)
      {
        obj_db.logerror(ex, "Fendetec.Messaging.objectevent.add", "");
      }
      return int_result;
    }


        /// <summary>
        /// Same as the other add, but always stores 0 for delete-after-process.
        /// </summary>
        public int add(string str_sourcemoduleid, string str_sourceobjectid, string str_sourceobjecttype,  string str_sourceeventid, string str_destmoduleid, string str_destobjectid, string str_destobjecttype,  string str_desteventid, string str_callback, string str_eventname, int int_accesstype)
        {
            string str_eventid = "";
            int int_result = -1;
            try
            {

                str_eventid = glbfunctions.getuniquenumber(obj_user.user_kid);
                int_result = addeventconfig(str_eventid, str_sourcemoduleid, str_sourceobjectid, str_sourceobjecttype, str_sourceeventid, str_destmoduleid, str_destobjectid, str_destobjecttype, str_desteventid, str_callback, 0, str_eventname, int_accesstype);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.objectevent.add", "");
            }
            return int_result;
        }


        /// <summary>
        /// Validates the fields in a fixed order and returns the code of the first one that fails
        /// (2508, 2503, 2504, 2509, 2505, 2506, 2507). Destination module id and destination object
        /// id are checked with different flags from the others. After validation it inserts the row
        /// and then reloads it by id, so on success the properties reflect the stored values.
        /// </summary>
        public int addeventconfig(string str_eventid, string str_sourcemoduleid, string str_sourceobjectid, string str_sourceobjecttype, string str_sourceeventid, string str_destmoduleid, string str_destobjectid, string str_destobjecttype, string str_desteventid, string str_callback, int int_deleteafterprocess, string str_eventname, int int_accesstype)
    {
      string str_sql = "";
      int int_result = -1;


      try
      {

        if (!glbfunctions.ValidateParameter(str_sourcemoduleid, true, true, true, 30))
        {
          return 2508;
        }
        if (!glbfunctions.ValidateParameter(str_sourceobjecttype, true, true, true, 30))
        {
          return 2503;
        }
        if (!glbfunctions.ValidateParameter(str_sourceeventid, true, true, true, 30))
        {
          return 2504;
        }
        if (!glbfunctions.ValidateParameter(str_destmoduleid, false, false, true, 30))
        {
          return 2509;
        }
        if (!glbfunctions.ValidateParameter(str_destobjectid, false, false, true, 30))
        {
          return 2505;
        }
        if (!glbfunctions.ValidateParameter(str_destobjecttype, true, true, true, 30))
        {
          return 2506;
        }
        if (!glbfunctions.ValidateParameter(str_desteventid, true, true, true, 30))
        {
          return 2507;
        }

        // An empty or null source object id is stored as "0", so getprocess and truncate must
        // filter with "0" to match such rows.
        if (str_sourceobjectid == "" || str_sourceobjectid == null)
        {
          str_sourceobjectid = "0";
        }


        // user_id, action_date (server getdate()) and tenant_id come from the current user and db
        // rather than from the arguments. event_name uses an N literal to keep Unicode. A null
        // callback or event name throws in Replace; the exception is caught and logged, and -1 is
        // returned.
        str_sql = "Insert into " + obj_db.configdb + "portal_msg_event_config " + obj_db.rowlock + "(event_id,source_moduleid,source_objectid,source_objecttype,source_eventid,dest_moduleid,dest_objectid,dest_objecttype,dest_eventid,user_id,action_date,call_backevent,delflag,event_name,tenant_id,access_type) values ('" + str_eventid.Replace("'", "''") + "','" + str_sourcemoduleid.Replace("'", "''") + "','" + str_sourceobjectid.Replace("'", "''") + "','" + str_sourceobjecttype.Replace("'", "''") + "','" + str_sourceeventid.Replace("'", "''") + "','" + str_destmoduleid.Replace("'", "''") + "','" + str_destobjectid.Replace("'", "''") + "','" + str_destobjecttype.Replace("'", "''") + "','" + str_desteventid.Replace("'", "''") + "','" + obj_user.user_kid + "',getdate(),'" + str_callback.Replace("'", "''") + "'," + int_deleteafterprocess + ",N'" + str_eventname.Replace("'", "''") + "','" + obj_db.tenantid + "','" + int_accesstype + "')";
        int_result = obj_db.Execute(str_sql);

        if (int_result != 0)
        {
          return int_result;
        }

        // Reloading makes the return value reflect the read back; a successful insert followed by
        // a failed load returns the load's code.
        int_result = load(str_eventid);
      }
      catch (Exception ex)
      {
        obj_db.logerror(ex, "Fendetec.Messaging.objectevent.addeventconfig", str_sql);
      }
      return int_result;
    }


    /// <summary>
    /// Runs the same validation as addeventconfig, then updates the row whose event_id is the
    /// currently loaded id. user_id, action_date, delflag and tenant_id are not changed.
    /// obj_dataset is not reloaded, so the properties show the values from before the edit. With
    /// nothing loaded, id is null and the WHERE clause compares event_id with an empty string.
    /// </summary>
    public int edit(string str_sourcemoduleid, string str_sourceobjectid, string str_sourceobjecttype,  string str_sourceeventid, string str_destmoduleid, string str_destobjectid, string str_destobjecttype,  string str_desteventid, string str_callback, string str_eventname, int int_accesstype)
    {
      string str_sql = "";
      int int_result = -1;


      try
      {
        if (!glbfunctions.ValidateParameter(str_sourcemoduleid, true, true, true, 30))
        {
          return 2508;
        }
        if (!glbfunctions.ValidateParameter(str_sourceobjecttype, true, true, true, 30))
        {
          return 2503;
        }
        if (!glbfunctions.ValidateParameter(str_sourceeventid, true, true, true, 30))
        {
          return 2504;
        }
        if (!glbfunctions.ValidateParameter(str_destmoduleid, false, false, true, 30))
        {
          return 2509;
        }
        if (!glbfunctions.ValidateParameter(str_destobjectid, false, false, true, 30))
        {
          return 2505;
        }
        if (!glbfunctions.ValidateParameter(str_destobjecttype, true, true, true, 30))
        {
          return 2506;
        }
        if (!glbfunctions.ValidateParameter(str_desteventid, true, true, true, 30))
        {
          return 2507;
        }

        if (str_sourceobjectid == "" || str_sourceobjectid == null)
        {
          str_sourceobjectid = "0";
        }


        str_sql = "update " + obj_db.configdb + "portal_msg_event_config" + obj_db.rowlock + "set source_moduleid='" + str_sourcemoduleid.Replace("'", "''") + "',source_objectid='" + str_sourceobjectid.Replace("'", "''") + "',source_objecttype='" + str_sourceobjecttype.Replace("'", "''") + "',source_eventid='" + str_sourceeventid.Replace("'", "''") + "',dest_moduleid='" + str_destmoduleid.Replace("'", "''") + "',dest_objectid='" + str_destobjectid.Replace("'", "''") + "',dest_objecttype='" + str_destobjecttype.Replace("'", "''") + "',dest_eventid='" + str_desteventid.Replace("'", "''") + "',call_backevent='" + str_callback.Replace("'", "''") + "',access_type='" + int_accesstype + "',event_name=N'" + str_eventname.Replace("'", "''") + "' where event_id='" + escapesql(id) + "'";
        int_result = obj_db.Execute(str_sql);
      }
      catch (Exception ex)
      {
        obj_db.logerror(ex, "Fendetec.Messaging.objectevent.edit", str_sql);
      }
      return int_result;
    }



    /// <summary>
    /// Deletes every event whose source object matches the value set through the sourceobjectid
    /// setter and whose destination type matches the argument; it does not require or change the
    /// loaded row.
    /// </summary>
    public int truncate(string str_destobjecttype)
    {
      int int_result = -1;
      string str_sql = "";

      try
      {
        str_sql = "delete from " + obj_db.configdb + "portal_msg_event_config   " + obj_db.rowlock + " where source_objectid = '" + escapesql(str_sourceobjectid) + "' and dest_objecttype = '" + escapesql(str_destobjecttype) +"'";
        int_result = obj_db.Execute(str_sql);
      }
      catch (Exception ex)
      {
        obj_db.logerror(ex, "Fendetec.Messaging.objectevent.truncate", str_sql);
      }
      return int_result;
    }

    /// <summary>
    /// Needs a loaded row, because Rows[0] is read without an ifexists check. The row is converted
    /// to an XML model and wrapped in an Event envelope with the event id and the given action id.
    /// That envelope goes to eventms.addevent, which runs with the same db and user. Any nonzero
    /// result from addevent is returned as 221071.
    /// </summary>
    public int raisevent(string str_actionid)
    {
      int int_result = -1;
      string str_xml;
      bool bol_processed = false;

      Fendetec.Util.xform.converttoxform(obj_dataset.Tables[0].Rows[0], "objectevent", out str_xml);
      
      string str_eventxml = "<Event><source><objectid>" + id + "</objectid><objecttype>2204</objecttype><actionid>" + str_actionid + "</actionid><model>" + str_xml + "</model></source></Event>";


      eventms obj_eventms = null;
      eventms obj_eventms_1 = new eventms();
      obj_eventms_1.db = obj_db;
      obj_eventms_1.loggedinuser= obj_user;
      int_result = obj_eventms_1.addevent("22", id, "2204", str_actionid, 3, "", str_eventxml, out obj_eventms, out bol_processed);
      if (int_result != 0)
      {
        int_result = 221071;
        return int_result;
      }

      if (obj_eventms != null)
      {
        obj_eventms.Dispose();
      }
      obj_eventms = null;
      obj_eventms_1.Dispose();
      obj_eventms_1 = null;

      return int_result;
    }

    /// <summary>
    /// Returns 2501 when nothing is loaded. Otherwise it wraps exportobject's Event element in an
    /// Object element and then raises action 22E0305. The method returns the result of raisevent,
    /// not the earlier 0.
    /// </summary>
    public int export(out string str_xml)
    {
      str_xml = "";
      int int_result = -1;
      try
      {
        if (!ifexists)
        {
          return 2501;
        }

        str_xml = "<Object id=\"" + glbfunctions.encodexml(id) + "\" type=\"" + glbfunctions.encodexml("2203") + "\" >";

        string str_objectxml = "";
        exportobject(out str_objectxml);
        str_xml = str_xml + str_objectxml;

        str_xml = str_xml + "</Object>";
        int_result = 0;

        int_result = raisevent("22E0305");

      }
      catch (Exception ex)
      {
        obj_db.logerror(ex, "Fendetec.Messaging.moduleevent.export", "");
      }
      return int_result;
    }


    /// <summary>
    /// Writes the loaded row as one self-closing Event element with each value XML-encoded.
    /// tenantid and deleteafterprocess are not included. With no loaded row the getters return
    /// null, and accesstype falls back to 0.
    /// </summary>
    internal int exportobject(out string str_xml)
    {
      str_xml = "";
      int int_result = -1;
      try
      {
        str_xml = str_xml + "<Event name=\"" + glbfunctions.encodexml(name) + "\" id=\"" + glbfunctions.encodexml(id) + "\" sourcemoduleid=\"" + glbfunctions.encodexml(sourcemoduleid) + "\" sourceobjectid=\"" + glbfunctions.encodexml(sourceobjectid) + "\" sourceobjecttype=\"" + glbfunctions.encodexml(sourceobjecttype) + "\" sourceeventid=\"" + glbfunctions.encodexml(sourceeventid) + "\" destmoduleid=\"" + glbfunctions.encodexml(destmoduleid) + "\" destobjectid=\"" + glbfunctions.encodexml(destobjectid) + "\" destobjecttype=\"" + glbfunctions.encodexml(destobjecttype) + "\" desteventid=\"" + glbfunctions.encodexml(desteventid) + "\" userid=\"" + glbfunctions.encodexml(usrid) + "\" actiondate=\"" + glbfunctions.encodexml(actiondate) + "\" accesstype=\"" + glbfunctions.encodexml(accesstype.ToString()) + "\" callbackevent=\"" + glbfunctions.encodexml(callbackevent) + "\" />";
        int_result = 0;


      }
      catch (Exception ex)
      {
        obj_db.logerror(ex, "Fendetec.Messaging.moduleevent.exportobject", "");
      }
      return int_result;
    }


    /// <summary>
    /// Parses the text and imports only the first Event element found at any depth. When there is
    /// none, 0 is returned and nothing is changed.
    /// </summary>
    public int import(string str_xml)
    {
      XmlNode obj_node = null;
      int int_result = 0;
      try
      {
        XmlDocument obj_xmldoc = new XmlDocument();
        obj_xmldoc.LoadXml(str_xml);

        obj_node = obj_xmldoc.SelectSingleNode("//Event");
        if (obj_node != null)
        {
          int_result = import(obj_node);
        }
        obj_node = null;

      }
      catch (Exception ex)
      {
        Fendetec.Util.errorlogger.logerror(ex);
      }
      return int_result;
    }

    /// <summary>
    /// Imports each node in turn and returns only the last node's result, so an earlier failure
    /// does not stop the loop and is not reported unless it throws; an empty list returns 0.
    /// </summary>
    public int import(XmlNodeList obj_nodelist)
    {
      int int_result = 0;
      try
      {

        if (obj_nodelist.Count > 0)
        {
          foreach (XmlNode obj_node in obj_nodelist)
          {
            int_result = import(obj_node);
          }
        }


      }
      catch (Exception ex)
      {
        int_result = -1;
        obj_db.logerror(ex, "Fendetec.Messaging.objectevent.importprocess", "");
      }
      return int_result;
    }

    /// <summary>
    /// Reads the Event attributes, deletes any existing event with the same id, and inserts the
    /// values again under that id, so ids carry over from the exported XML.
    /// </summary>
    private int import(XmlNode obj_node)
    {
      int int_result = -1;

      try
      {
        String str_id = "", str_name = "";
        String str_sourcemoduleid = "", str_sourceobjectid = "", str_sourceobjecttype = "", str_sourceeventid = "";
          String str_destmoduleid = "", str_destobjectid = "", str_destobjecttype = "", str_desteventid = "";
         String str_usrid = "";
          String str_actiondate = "", str_callbackevent = "",str_accesstype="";

        xmlutil.getattribute(null, obj_node, "id", out str_id);
        xmlutil.getattribute(null, obj_node, "sourcemoduleid", out str_sourcemoduleid);
        xmlutil.getattribute(null, obj_node, "sourceobjectid", out str_sourceobjectid);
     
        xmlutil.getattribute(null, obj_node, "sourceobjecttype", out str_sourceobjecttype);
        xmlutil.getattribute(null, obj_node, "sourceeventid", out str_sourceeventid);
        xmlutil.getattribute(null, obj_node, "destmoduleid", out str_destmoduleid);
        xmlutil.getattribute(null, obj_node, "destobjectid", out str_destobjectid);
     
        xmlutil.getattribute(null, obj_node, "destobjecttype", out str_destobjecttype);
        xmlutil.getattribute(null, obj_node, "desteventid", out str_desteventid);
        xmlutil.getattribute(null, obj_node, "usrid", out str_usrid);
        xmlutil.getattribute(null, obj_node, "actiondate", out str_actiondate);
     
        xmlutil.getattribute(null, obj_node, "callbackevent", out str_callbackevent);
        xmlutil.getattribute(null, obj_node, "name", out str_name);
        xmlutil.getattribute(null, obj_node, "accesstype", out str_accesstype);

        // The accesstype attribute is parsed into this variable. A missing, unparseable or zero
        // value becomes 1, and the result is passed as the access-type argument of addeventconfig,
        // while delete-after-process is passed as 0.
        int int_deleteafterprocess = 0;

        if (!Int32.TryParse(str_accesstype, out int_deleteafterprocess))
        {
            int_deleteafterprocess = 1;
        }


            if (int_deleteafterprocess == 0)
            {
                int_deleteafterprocess = 1;
            }
       

            // load replaces obj_dataset, so after import the instance shows the freshly inserted
            // row, or whatever the last load left if the insert failed.
            load(str_id);
        if (ifexists)
        {
          //Delete object
          int_result = delete();
        }

        str_usrid = checkUserId(str_usrid);


        int_result = addeventconfig(str_id, str_sourcemoduleid, str_sourceobjectid, str_sourceobjecttype, str_sourceeventid, str_destmoduleid, str_destobjectid, str_destobjecttype, str_desteventid, str_callbackevent, 0, str_name, int_deleteafterprocess);
        if (int_result != 0)
        {
          return int_result;
        }

      }
      catch (Exception ex)
      {
        int_result = -1;
        obj_db.logerror(ex, "Fendetec.Messaging.objectevent.importprocess", "");
      }
      return int_result;
    }

    /// <summary>
    /// Returns the user's default creator for the given id, or an empty string if the lookup
    /// throws; the exception goes to the static errorlogger because the failure may be unrelated to
    /// db.
    /// </summary>
    private string checkUserId(string str_userid)
    {
      string str_res = "";
      try
      {
        str_res = obj_user.getdefaultcreator(str_userid);

      }
      catch (Exception ex)
      {
        errorlogger.logerror(ex);
      }
      return str_res;
    }
    #region IDisposable Members


    /// <summary>
    /// Guards against repeated cleanup; it is set only on the Dispose(true) path.
    /// </summary>
    private bool IsDisposed = false;


    /// <summary>
    /// Managed cleanup runs only when called from Dispose(); the finalizer path passes false and
    /// does nothing, since no unmanaged resources are held. After disposal db and loggedinuser are
    /// null, so later data calls fail.
    /// </summary>
    protected virtual void Dispose(bool disposedStatus)
    {
      if (!IsDisposed)
      {
        if (disposedStatus)
        {
          obj_user = null;
          obj_db = null;
          if (obj_dataset != null)
          {
            obj_dataset.Dispose();
          }
          obj_dataset = null;

          IsDisposed = true;
        }
      }
    }


    /// <summary>
    /// SuppressFinalize avoids the finalizer running after cleanup has already been done here.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    ~objectevent()
    {
      Dispose(false);
    }

    #endregion








  }
}
