/*
 * Provides database-backed types for annotation shapes and file access records. annotationshape
 * and its collection annotationshapelist read and write kb_annotation_shapes, and fileaccess
 * manages kb_file_access together with its kb_file_access_map and kb_file_access_viewer rows. Each
 * single-record type keeps its loaded rows in a private DataSet, filled either by a load query or
 * by datarow when a list copies one row out of a larger result; its read-only properties then read
 * row 0 by column position. Callers must set db, and loggedinuser for writes and for ids, before
 * any call. Methods pass back the code from the db call and treat any nonzero value as a failure;
 * a caught exception is logged through db.
 */
using System;
using System.Collections;
using Microsoft.SqlServer.Server;

namespace Fendetec.DMS
{
  /// <summary>
  /// Represents one annotation shape row. The column indexes used by its properties follow the
  /// order given in selectedcolumns.
  /// </summary>
  public class annotationshape : IDisposable
  {
    private Fendetec.Util.karomidb obj_db;
    private Fendetec.Security.user obj_user;
    /// <summary>
    /// Filled by load or datarow; all properties read only its first row.
    /// </summary>
    private System.Data.DataSet obj_dataset;
    #region constructors and destructors

    public annotationshape() { }
    // To detect redundant calls
    private bool IsDisposed = false;

    #endregion

    /// <summary>
    /// Must be set before any load or write, because every query is built from its datadb,
    /// sessiondb, nolock and rowlock values.
    /// </summary>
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

    #region public functions
    /// <summary>
    /// user_lastname comes from the joined portal_user table, so this column list only fits queries
    /// that include that join.
    /// </summary>
    public string selectedcolumns
    {
      get
      {
        return "pageid,annotationid,nodeid,created_by,user_lastname,created_date,annotation_xml,orderid";
      }
    }
    /// <summary>
    /// Loads into this object's own dataset the shapes that match one annotation and one node.
    /// Because the join is an inner join, a shape whose created_by has no portal_user row is not
    /// returned. When several rows match, the properties show the first one.
    /// </summary>
    public int load(string str_annotationid, string str_nodeid)
    {
      string str_sql = "";
      int int_retval = -1;
      try
      {
        str_sql = "select " + this.selectedcolumns + " from " + this.obj_db.datadb + "kb_annotation_shapes kb_annotation_shapes " + this.obj_db.nolock + " inner join " + this.obj_db.sessiondb + "portal_user portal_user " + this.obj_db.nolock + " on portal_user.user_kid = kb_annotation_shapes.created_by " + " where kb_annotation_shapes.annotationid='" + str_annotationid.Replace("'", "''") + "' and kb_annotation_shapes.nodeid = '" + str_nodeid.Replace("'", "''") + "'";
        int_retval = this.obj_db.GetDataSet(str_sql, out obj_dataset);
      }
      catch (Exception ex)
      {
        this.obj_db.logerror(ex, "Fendetec.DMS.annotationshape.load", str_sql);
      }
      return int_retval;
    }
    /// <summary>
    /// Runs the same query without the node filter and hands the result to the caller instead of
    /// storing it; this object's own state is left untouched.
    /// </summary>
    public int loadannotationshapes(string str_annotationid, out System.Data.DataSet obj_dataset)
    {
      obj_dataset = null;
      string str_sql = "";
      int int_retval = -1;
      try
      {
        str_sql = "select " + this.selectedcolumns + " from " + this.obj_db.datadb + "kb_annotation_shapes kb_annotation_shapes " + this.obj_db.nolock + " inner join " + this.obj_db.sessiondb + "portal_user portal_user " + this.obj_db.nolock + " on portal_user.user_kid = kb_annotation_shapes.created_by " + " where kb_annotation_shapes.annotationid = '" + str_annotationid.Replace("'", "''") + "'";
        int_retval = this.obj_db.GetDataSet(str_sql, out obj_dataset);
      }
      catch (Exception ex)
      {
        this.obj_db.logerror(ex, "Fendetec.DMS.annotationshape.loadbyannotation", str_sql);
      }
      return int_retval;
    }

    #region dataset attributes
    /// <summary>
    /// Clone copies only the schema and ImportRow then copies the single row, so this object owns a
    /// one-row dataset that stays valid after the parent is disposed.
    /// </summary>
    internal void datarow(ref System.Data.DataSet obj_parentdataset, ref System.Data.DataRow obj_row)
    {
      obj_dataset = obj_parentdataset.Clone();
      obj_dataset.Tables[0].ImportRow(obj_row);
    }
    /// <summary>
    /// False both before any load and after a load that found no rows; every property below falls
    /// back on this check.
    /// </summary>
    public bool ifexists
    {
      get
      {
        if ((obj_dataset != null) && (obj_dataset.Tables[0].Rows.Count > 0))
          return true;
        else
          return false;
      }
    }
    /// <summary>
    /// Parsed from column 0; yields 0 when nothing is loaded or when the value does not parse as an
    /// int.
    /// </summary>
    public int pageid
    {
      get
      {
        int int_tmp = 0;

        if (this.ifexists)
          int.TryParse(obj_dataset.Tables[0].Rows[0][0].ToString(), out int_tmp);

        return int_tmp;
      }
    }
    /// <summary>
    /// Column 1. It returns null when nothing is loaded, which makes updateannotationxml and delete
    /// throw on their Replace calls.
    /// </summary>
    public string annotationid
    {
      get
      {
        if (this.ifexists)
          return obj_dataset.Tables[0].Rows[0][1].ToString();
        else
          return null;
      }
    }
    public string nodeid
    {
      get
      {
        if (this.ifexists)
          return obj_dataset.Tables[0].Rows[0][2].ToString();
        else
          return null;
      }
    }
    public string createdby
    {
      get
      {
        if (this.ifexists)
          return obj_dataset.Tables[0].Rows[0][3].ToString();
        else
          return null;
      }
    }
    /// <summary>
    /// Column 4, filled from portal_user through the join.
    /// </summary>
    public string userlastname
    {
      get
      {
        if (this.ifexists)
          return obj_dataset.Tables[0].Rows[0][4].ToString();
        else
          return null;
      }
    }
    public string createddate
    {
      get
      {
        if (this.ifexists)
          return obj_dataset.Tables[0].Rows[0][5].ToString();
        else
          return null;
      }
    }
    public string annotationxml
    {
      get
      {
        if (this.ifexists)
          return obj_dataset.Tables[0].Rows[0][6].ToString();
        else
          return null;
      }
    }
    /// <summary>
    /// Column 7, with the same fallback to 0 as pageid.
    /// </summary>
    public int orderid
    {
      get
      {
        int int_tmp = 0;
        if (this.ifexists)
          int.TryParse(obj_dataset.Tables[0].Rows[0][7].ToString(), out int_tmp);
        return int_tmp;
      }
    }
    /// <summary>
    /// created_by is taken from loggedinuser and created_date from the server clock through
    /// getdate(), so loggedinuser must be set. Numeric arguments are inserted unquoted, while
    /// string arguments have their single quotes doubled.
    /// </summary>
    public int add(int int_pageid, string str_nodeid, string str_annotationxml, int int_orderid, string str_annotationid)
    {
      int retval = -1;
      string mySQL = "";
      try
      {
        mySQL = " insert into " + obj_db.datadb + "kb_annotation_shapes " + obj_db.rowlock + " (pageid,annotationid,nodeid,created_by,created_date,annotation_xml,orderid) " +
               " values " +
               " (" + int_pageid + ",'" + str_annotationid.Replace("'", "''") + "','" + str_nodeid.Replace("'", "''") + "','" + obj_user.user_kid + "',getdate(),'" + str_annotationxml.Replace("'", "''") + "'," + int_orderid + ")";
        retval = obj_db.Execute(mySQL);
      }
      catch (Exception e)
      {
        obj_db.logerror(e, "Fendetec.DMS.annotationshape.add", mySQL);
        retval = -1;
      }
      return retval;
    }
    /// <summary>
    /// Keys the update on the loaded shape's annotationid and nodeid and also on the current user,
    /// so it changes no rows when someone else created the shape. Without a loaded shape,
    /// annotationid is null and the call throws, logs the exception and returns -1.
    /// </summary>
    public int updateannotationxml(string str_annotationxml)
    {
      int retval = -1;
      string mySQL = "";

      try
      {
        mySQL = " update  " + obj_db.datadb + "kb_annotation_shapes " + obj_db.rowlock + " set " +
                " annotation_xml = '" + str_annotationxml.Replace("'", "''") + "' " +
                " where kb_annotation_shapes.annotationid='" + annotationid.Replace("'", "''") + "' and nodeid = '" + nodeid.Replace("'", "''") + "' and kb_annotation_shapes.created_by = '" + obj_user.user_kid + "' ";
        retval = obj_db.Execute(mySQL);
      }
      catch (Exception e)
      {
        obj_db.logerror(e, "Fendetec.DMS.annotationshape.updateannotationxml", mySQL);
        retval = -1;
      }
      return retval;
    }
    /// <summary>
    /// Returns 102 without touching the database when nothing is loaded. Unlike
    /// updateannotationxml, this delete does not filter on created_by.
    /// </summary>
    public int delete()
    {
      int retval = -1;
      string mySQL = "";

      try
      {
        if (!ifexists)
          return 102;

        mySQL = " delete from " + obj_db.datadb + "kb_annotation_shapes " + obj_db.rowlock + " where annotationid = '" + annotationid.Replace("'", "''") + "' and kb_annotation_shapes.nodeid = '" + nodeid.Replace("'", "''") + "'";

        retval = obj_db.Execute(mySQL);
      }
      catch (Exception e)
      {
        obj_db.logerror(e, "Fendetec.DMS.annotationshape.delete", mySQL);
        retval = -1;
      }
      return retval;
    }
    /// <summary>
    /// Requires a loaded shape (otherwise it returns 102), yet it deletes by the annotation id
    /// passed in. It removes every shape of that annotation created by the current user, across all
    /// nodes.
    /// </summary>
    public int truncate(string str_annotationid)
    {
      int retval = -1;
      string mySQL = "";

      try
      {
        if (!ifexists)
          return 102;

        mySQL = " delete from " + obj_db.datadb + "kb_annotation_shapes " + obj_db.rowlock + " where " +
                " annotationid = '" + str_annotationid.Replace("'", "''") + "' and kb_annotation_shapes.created_by = '" + obj_user.user_kid + "'";

        retval = obj_db.Execute(mySQL);
      }
      catch (Exception e)
      {
        obj_db.logerror(e, "Fendetec.DMS.annotationshape.delete", mySQL);
        retval = -1;
      }
      return retval;
    }
    #endregion

    #endregion

    #region IDisposable Members

    /// <summary>
    /// Also disposes the loaded dataset; a call from the finalizer passes false and skips all
    /// cleanup.
    /// </summary>
    protected virtual void Dispose(bool disposedStatus)
    {
      if (!IsDisposed)
      {
        if (disposedStatus)
        {
          {//cleanup sql objects, references
            obj_user = null;
            obj_db = null;
            if (obj_dataset != null)
              obj_dataset.Dispose();
            obj_dataset = null;

          }
          IsDisposed = true;
        }
      }
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    ~annotationshape()
    {
      Dispose(false);
    }

    #endregion
  }
  /// <summary>
  /// Typed list of annotationshape; each item receives this list's db and user when it is loaded.
  /// </summary>
  public class annotationshapelist : CollectionBase, IDisposable
  {
    private Fendetec.Util.karomidb obj_db;
    private Fendetec.Security.user obj_user;
    // To detect redundant calls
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

    public int Add(annotationshape item)
    {
      return List.Add(item);
    }
    public void Remove(annotationshape item)
    {
      List.Remove(item);
    }
    public bool Contains(annotationshape item)
    {
      return List.Contains(item);
    }
    public int IndexOf(annotationshape item)
    {
      return List.IndexOf(item);
    }
    public void CopyTo(annotationshape[] array, int index)
    {
      List.CopyTo(array, index);
    }
    public annotationshape this[int index]
    {
      get { return (annotationshape)List[index]; }
      set { List[index] = value; }
    }

    public System.Collections.ICollection items { get { return List; } }

    /// <summary>
    /// Fills the list with one annotationshape per row of the annotation. If the query fails and
    /// leaves the dataset null, reading the row count throws, and the exception is caught, logged
    /// and turned into -1. Otherwise the result is 0, even when no rows came back. Items are
    /// appended, so a second call adds them again.
    /// </summary>
    public int getitems(string str_annotationid)
    {
      System.Data.DataSet obj_dataset = null;
      annotationshape obj_annotationshape;
      System.Data.DataRow obj_row;
      int retval = -1;

      try
      {

        retval = getitems(str_annotationid, out obj_dataset);

        if (obj_dataset.Tables[0].Rows.Count > 0)
        {
          for (int co = 0; co < obj_dataset.Tables[0].Rows.Count; co++)
          {
            obj_annotationshape = new annotationshape();
            obj_row = obj_dataset.Tables[0].Rows[co];
            obj_annotationshape.db = this.obj_db;
            obj_annotationshape.loggedinuser = this.obj_user;
            // Each shape keeps its own copy of the row, so disposing the shared dataset in finally
            // does not empty the shapes.
            obj_annotationshape.datarow(ref obj_dataset, ref obj_row);
            Add(obj_annotationshape);
            obj_row = null;
            obj_annotationshape = null;
          }
        }
        // Replaces the query's code, so every path that reaches this line reports success.
        retval = 0;
      }
      catch (Exception ex)
      {
        obj_db.logerror(ex, "Fendetec.DMS.annotationshapelist.getitems", "");
        retval = -1;
      }
      finally
      {
        // Only the shared query result is disposed here; the shapes already added to the list are
        // unaffected.
        if (obj_dataset != null)
          obj_dataset.Dispose();
        obj_dataset = null;
        obj_annotationshape = null;
      }
      return retval;
    }
    /// <summary>
    /// Builds the same query as annotationshape.loadannotationshapes, borrowing the column list
    /// from a temporary annotationshape that is disposed right away.
    /// </summary>
    public int getitems(string str_annotationid, out System.Data.DataSet obj_dataset)
    {
      string str_sql = "";
      string str_selectedcolumns = "";
      int int_retval = -1;
      obj_dataset = null;

      try
      {
        annotationshape obj_annotationshape = new annotationshape();
        obj_annotationshape.db = obj_db;
        str_selectedcolumns = obj_annotationshape.selectedcolumns;
        obj_annotationshape.Dispose();

        str_sql = "select " + str_selectedcolumns + " from " + this.obj_db.datadb + "kb_annotation_shapes kb_annotation_shapes " + this.obj_db.nolock + " inner join " + this.obj_db.sessiondb + "portal_user portal_user " + this.obj_db.nolock + " on portal_user.user_kid = kb_annotation_shapes.created_by  where kb_annotation_shapes.annotationid = '" + str_annotationid.Replace("'", "''") + "'";

        int_retval = this.obj_db.GetDataSet(str_sql, out obj_dataset);
      }
      catch (Exception ex)
      {
        obj_db.logerror(ex, "Fendetec.DMS.annotationshapelist.getitems(out dataset)", str_sql);
        int_retval = -1;
      }
      return int_retval;
    }

    #region Obects codes
    /// <summary>
    /// Reverse order keeps the remaining indexes valid; shapes are detached from the list but not
    /// disposed.
    /// </summary>
    private void disposechilds()
    {
      if (List.Count > 0)
      {
        for (int co = List.Count - 1; co >= 0; co--)
        {
          List.Remove(List[co]);
        }
      }
    }
    protected virtual void Dispose(bool disposedStatus)
    {
      if (!IsDisposed)
      {
        if (disposedStatus)
        {
          {
            //cleanup sql objects, references
            disposechilds();
            this.obj_user = null;
            this.obj_db = null;

          }

          IsDisposed = true;
        }
      }
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    ~annotationshapelist()
    {
      Dispose(false);
    }
    #endregion
  }

  /// <summary>
  /// Represents one kb_file_access record together with its sysfolder_id rows in kb_file_access_map
  /// and its viewer_id rows in kb_file_access_viewer.
  /// </summary>
  public class fileaccess : IDisposable
  {
    private Fendetec.Util.karomidb obj_db;
    private Fendetec.Security.user obj_user;
    private System.Data.DataSet obj_dataset;
    #region Constructors and Destructors

    public fileaccess() { }
    // To detect redundant calls
    private bool IsDisposed = false;

    #endregion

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

    #region dataset attributes
    internal void datarow(ref System.Data.DataSet obj_parentdataset, ref System.Data.DataRow obj_row)
    {
      obj_dataset = obj_parentdataset.Clone();
      obj_dataset.Tables[0].ImportRow(obj_row);
    }
    public bool ifexists
    {
      get
      {
        if ((obj_dataset != null) && (obj_dataset.Tables[0].Rows.Count > 0))
          return true;
        else
          return false;
      }
    }
    /// <summary>
    /// The properties read columns 0 to 8 in the order listed in selectedcolumns and return null
    /// when nothing is loaded.
    /// </summary>
    public string accessid
    {
      get
      {
        if (this.ifexists)
          return obj_dataset.Tables[0].Rows[0][0].ToString();
        else
          return null;
      }
    }
    public string accessname
    {
      get
      {
        if (this.ifexists)
          return obj_dataset.Tables[0].Rows[0][1].ToString();
        else
          return null;
      }
    }
    public string repositoryid
    {
      get
      {
        if (this.ifexists)
          return obj_dataset.Tables[0].Rows[0][2].ToString();
        else
          return null;
      }
    }
    public string contenttypeid
    {
      get
      {
        if (this.ifexists)
          return obj_dataset.Tables[0].Rows[0][3].ToString();
        else
          return null;
      }
    }
    public string documentid
    {
      get
      {
        if (this.ifexists)
          return obj_dataset.Tables[0].Rows[0][4].ToString();
        else
          return null;
      }
    }
    public string documenttype
    {
      get
      {
        if (this.ifexists)
          return obj_dataset.Tables[0].Rows[0][5].ToString();
        else
          return null;
      }
    }
    public string usertype
    {
      get
      {
        if (this.ifexists)
          return obj_dataset.Tables[0].Rows[0][6].ToString();
        else
          return null;
      }
    }
    public string defaultfolder
    {
      get
      {
        if (this.ifexists)
          return obj_dataset.Tables[0].Rows[0][7].ToString();
        else
          return null;
      }
    }
    public string defaultviewer
    {
      get
      {
        if (this.ifexists)
          return obj_dataset.Tables[0].Rows[0][8].ToString();
        else
          return null;
      }
    }

    #endregion

    #region public functions
    public string selectedcolumns
    {
      get
      {
        return "kb_file_access.access_id,kb_file_access.access_name,kb_file_access.repository_id,kb_file_access.contenttype_id,kb_file_access.document_id,kb_file_access.document_type,kb_file_access.user_type,kb_file_access.defaultfolder,kb_file_access.defaultviewer";
      }
    }

    /// <summary>
    /// Fills this object's dataset with the record whose access_id matches; ifexists then tells
    /// whether that record was found.
    /// </summary>
    public int load(string str_accessid)
    {
      string str_sql = "";
      int int_retval = -1;
      try
      {
        str_sql = "Select " + this.selectedcolumns + " from " + obj_db.datadb + "kb_file_access" + obj_db.nolock + "Where access_id='" + str_accessid.Replace("'", "''") + "'";
        int_retval = obj_db.GetDataSet(str_sql, out obj_dataset);
      }
      catch (Exception ex)
      {
        this.obj_db.logerror(ex, "Fendetec.DMS.fileaccess.load", str_sql);
      }
      return int_retval;
    }
    /// <summary>
    /// Needs a loaded record and returns 209030 otherwise; the caller owns the dataset it returns.
    /// </summary>
    public int getaccessmap(out System.Data.DataSet obj_ds)
    {
      obj_ds = null;
      string str_sql = "";
      int int_retval = -1;
      try
      {
        if (!ifexists)
          return 209030;

        str_sql = "Select access_id,sysfolder_id from " + obj_db.datadb + "kb_file_access_map" + obj_db.nolock + "where access_id='" + this.accessid.Replace("'", "''") + "'";
        int_retval = obj_db.GetDataSet(str_sql, out obj_ds);
      }
      catch (Exception ex)
      {
        this.obj_db.logerror(ex, "Fendetec.DMS.fileaccess.getaccessmap", str_sql);
      }
      return int_retval;
    }
    /// <summary>
    /// Follows the same pattern as getaccessmap, but returns viewer_id rows.
    /// </summary>
    public int getviewermap(out System.Data.DataSet obj_ds)
    {
      obj_ds = null;
      string str_sql = "";
      int int_retval = -1;
      try
      {
        if (!ifexists)
          return 209030;

        str_sql = "Select access_id,viewer_id from " + obj_db.datadb + "kb_file_access_viewer" + obj_db.nolock + "where access_id='" + this.accessid.Replace("'", "''") + "'";
        int_retval = obj_db.GetDataSet(str_sql, out obj_ds);
      }
      catch (Exception ex)
      {
        this.obj_db.logerror(ex, "Fendetec.DMS.fileaccess.getviewermap", str_sql);
      }
      return int_retval;
    }

    /// <summary>
    /// Generates a new access_id from the logged-in user through getuniquenumber and passes
    /// everything to the full add overload, returning that overload's code unchanged.
    /// </summary>
    public int add(string str_accessname, string str_repositoryid, string str_contenttypeid, string str_documentid, string str_documenttype, string str_usertype, string str_defaultfolder, string[] arr_sysfolders, string str_defaultviewer, string[] arr_sysviewers)
    {
      int int_retval = -1;
      string str_accessid = "";
      try
      {
        str_accessid = Fendetec.Util.glbfunctions.getuniquenumber(this.obj_user.user_kid);

        int_retval = this.add(str_accessid, str_accessname, str_repositoryid, str_contenttypeid, str_documentid, str_documenttype, str_usertype, str_defaultfolder, arr_sysfolders, str_defaultviewer, arr_sysviewers);
        if (int_retval != 0)
          return int_retval;
      }
      catch (Exception ex)
      {
        this.obj_db.logerror(ex, "Fendetec.DMS.fileaccess.add", "");
      }
      return int_retval;
    }
    /// <summary>
    /// The name must be unused within the repository. Nothing is written unless the count parses as
    /// exactly 0. When a match exists, the result is 209031.
    /// </summary>
    public int add(string str_accessid, string str_accessname, string str_repositoryid, string str_contenttypeid, string str_documentid, string str_documenttype, string str_usertype, string str_defaultfolder, string[] arr_sysfolders, string str_defaultviewer, string[] arr_sysviewers)
    {
      string str_sql = "";
      string str_tmp1 = "";
      int int_tmp1 = -1;
      int int_retval = -1;

      try
      {
        str_sql = "Select Count(*) from " + obj_db.datadb + "kb_file_access " + obj_db.nolock + " Where access_name='" + str_accessname.Replace("'", "''") + "' and repository_id='" + str_repositoryid.Replace("'", "''") + "'";
        // The count comes back as a string, which the two checks below parse.
        int_retval = obj_db.GetSingleValue(str_sql, 0, out str_tmp1);
        if (int.TryParse(str_tmp1, out int_tmp1) && (int_tmp1 > 0))
          return Fendetec.Global.errorconstants.DMS_ACCESS_ALREADYEXIST;

        // If the count does not parse, nothing is written and the code from GetSingleValue is
        // returned.
        if (int.TryParse(str_tmp1, out int_tmp1) && (int_tmp1 == 0))
        {
          // access_name is sent as an N literal so that Unicode names keep their characters.
          str_sql = "Insert into " + obj_db.datadb + "kb_file_access" + obj_db.rowlock + "(access_id,access_name,repository_id,contenttype_id,document_id,document_type,user_type,defaultfolder,defaultviewer) Values ('" + str_accessid.Replace("'", "''") + "',N'" + str_accessname.Replace("'", "''") + "','" + str_repositoryid.Replace("'", "''") + "','" + str_contenttypeid.Replace("'", "''") + "','" + str_documentid.Replace("'", "''") + "','" + str_documenttype.Replace("'", "''") + "','" + str_usertype.Replace("'", "''") + "','" + str_defaultfolder.Replace("'", "''") + "','" + str_defaultviewer.Replace("'", "''") + "')";
          int_retval = obj_db.Execute(str_sql);
          if (int_retval != 0)
            return int_retval;

          // Each step is a separate Execute. A nonzero code stops the sequence and returns, and
          // any rows written by earlier steps remain.
          int_retval = this.addaccessmap(str_accessid, arr_sysfolders);
          if (int_retval != 0)
            return int_retval;

          int_retval = this.addviewermap(str_accessid, arr_sysviewers);
          if (int_retval != 0)
            return int_retval;
        }
      }
      catch (Exception ex)
      {
        this.obj_db.logerror(ex, "Fendetec.DMS.fileaccess.add", str_sql);
      }
      return int_retval;
    }
    /// <summary>
    /// Inserts one kb_file_access_map row for each non-empty folder id and stops at the first
    /// nonzero code. A null array, an empty array, or one holding only empty entries returns 0. For
    /// example, { "a", "", "b" } inserts two rows.
    /// </summary>
    private int addaccessmap(string str_accessid, string[] arr_sysfolders)
    {
      string str_sql = "";
      int int_retval = 0;
      try
      {
        if (arr_sysfolders != null)
        {
          foreach (string str_sysfolder in arr_sysfolders)
          {
            if ((str_sysfolder != "") && (str_sysfolder != null))
            {
              str_sql = "Insert into " + obj_db.datadb + "kb_file_access_map" + obj_db.rowlock + "(access_id,sysfolder_id) Values ('" + str_accessid.Replace("'", "''") + "','" + str_sysfolder.Replace("'", "''") + "')";
              int_retval = obj_db.Execute(str_sql);
              if (int_retval != 0)
                return int_retval;
            }
          }
        }
        else
          int_retval = 0;
      }
      catch (Exception ex)
      {
        this.obj_db.logerror(ex, "Fendetec.DMS.fileaccess.addaccessmap", str_sql);
      }
      return int_retval;
    }
    /// <summary>
    /// Works like addaccessmap but writes viewer_id rows to kb_file_access_viewer.
    /// </summary>
    private int addviewermap(string str_accessid, string[] arr_sysviewers)
    {
      string str_sql = "";
      int int_retval = 0;
      try
      {
        if (arr_sysviewers != null)
        {
          foreach (string str_sysviewer in arr_sysviewers)
          {
            if ((str_sysviewer != "") && (str_sysviewer != null))
            {
              str_sql = "Insert into " + obj_db.datadb + "kb_file_access_viewer" + obj_db.rowlock + "(access_id,viewer_id) Values ('" + str_accessid.Replace("'", "''") + "','" + str_sysviewer.Replace("'", "''") + "')";
              int_retval = obj_db.Execute(str_sql);
              if (int_retval != 0)
                return int_retval;
            }
          }
        }
        else
          int_retval = 0;
      }
      catch (Exception ex)
      {
        this.obj_db.logerror(ex, "Fendetec.DMS.fileaccess.addviewermap", str_sql);
      }
      return int_retval;
    }
    /// <summary>
    /// Requires a loaded record and returns 209030 otherwise. The duplicate-name check leaves out
    /// this record's own access_id and uses the repository already loaded, not the new
    /// str_repositoryid. A count above 0 returns 209031 and nothing is written.
    /// </summary>
    public int edit(string str_accessname, string str_repositoryid, string str_contenttypeid, string str_documentid, string str_documenttype, string str_usertype, string str_defaultfolder, string[] arr_sysfolders, string str_defaultviewer, string[] arr_sysviewers)
    {
      string str_sql = "";
      string str_tmp1 = "";
      int int_tmp1 = -1;
      int int_retval = -1;
      try
      {
        if (!ifexists)
          return 209030;

        str_sql = "Select Count(*) from " + obj_db.datadb + "kb_file_access" + obj_db.nolock + "Where access_name = N'" + str_accessname.Replace("'", "''") + "' and access_id <>'" + this.accessid.Replace("'", "''") + "' and repository_id='" + this.repositoryid.Replace("'", "''") + "'";
        int_retval = this.obj_db.GetSingleValue(str_sql, 0, out str_tmp1);
        if (int_retval != 0)
          return int_retval;

        if (int.TryParse(str_tmp1, out int_tmp1))
        {
          if (int_tmp1 > 0)
            return 209031;

          // access_id never changes. The loaded dataset is not refreshed, so after a successful
          // edit the properties still show the old values.
          str_sql = "Update " + obj_db.datadb + "kb_file_access" + obj_db.rowlock + "set access_name=N'" + str_accessname.Replace("'", "''") + "',repository_id='" + str_repositoryid.Replace("'", "''") + "',contenttype_id='" + str_contenttypeid.Replace("'", "''") + "',document_id='" + str_documentid.Replace("'", "''") + "',document_type='" + str_documenttype.Replace("'", "''") + "',user_type='" + str_usertype.Replace("'", "''") + "',defaultfolder='" + str_defaultfolder.Replace("'", "''") + "',defaultviewer='" + str_defaultviewer.Replace("'", "''") + "'"
          + " where access_id='" + this.accessid.Replace("'", "''") + "'";

          int_retval = obj_db.Execute(str_sql);
          if (int_retval != 0)
            return int_retval;

          // Both mapping tables are cleared and then rewritten from the arrays, so passing null
          // for either array leaves that mapping empty. For example, editing with folders {f1}
          // when f1 and f2 were mapped leaves only f1.
          int_retval = this.deleteaccessmap();
          if (int_retval != 0)
            return int_retval;

          int_retval = addaccessmap(this.accessid, arr_sysfolders);
          if (int_retval != 0)
            return int_retval;

          int_retval = addviewermap(this.accessid, arr_sysviewers);
          if (int_retval != 0)
            return int_retval;
        }

      }
      catch (Exception ex)
      {
        this.obj_db.logerror(ex, "Fendetec.DMS.fileaccess.edit", str_sql);
      }
      return int_retval;
    }
    public int delete()
    {
      string str_sql = "";
      int int_retval = -1;
      try
      {
        if (!ifexists)
          return 209030;

        // The main row is deleted first. deleteaccessmap still works afterwards because accessid
        // is read from the loaded dataset, not from the database.
        str_sql = "Delete from " + obj_db.datadb + "kb_file_access" + obj_db.rowlock + "where access_id='" + accessid.Replace("'", "''") + "'";
        int_retval = obj_db.Execute(str_sql);
        if (int_retval != 0)
          return int_retval;

        int_retval = this.deleteaccessmap();
        if (int_retval != 0)
          return int_retval;
      }
      catch (Exception ex)
      {
        this.obj_db.logerror(ex, "Fendetec.DMS.fileaccess.delete", str_sql);
      }
      return int_retval;
    }
    /// <summary>
    /// Clears both kb_file_access_map and kb_file_access_viewer for the loaded access_id. The code
    /// it returns comes from the viewer delete, because the first result is overwritten.
    /// </summary>
    private int deleteaccessmap()
    {
      string str_sql = "";
      int int_retval = -1;
      try
      {
        str_sql = "Delete from " + obj_db.datadb + "kb_file_access_map" + obj_db.rowlock + "where access_id='" + this.accessid.Replace("'", "''") + "'";
        int_retval = obj_db.Execute(str_sql);

        str_sql = "Delete from " + obj_db.datadb + "kb_file_access_viewer" + obj_db.rowlock + "where access_id='" + this.accessid.Replace("'", "''") + "'";
        int_retval = obj_db.Execute(str_sql);
      }
      catch (Exception ex)
      {
        this.obj_db.logerror(ex, "Fendetec.DMS.fileaccess.deleteaccessmap", str_sql);
      }
      return int_retval;
    }

    #endregion

    #region IDisposable Members
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
    /// <summary>
    /// Releases the db, user and loaded dataset references only when called with true.
    /// </summary>
    protected virtual void Dispose(bool disposedStatus)
    {
      // Multiple calls okay:
      if (!IsDisposed)
      {
        if (disposedStatus)
        {
          {
            //cleanup sql objects, references
            this.obj_db = null;
            this.obj_user = null;
            if (this.obj_dataset != null)
              this.obj_dataset.Dispose();
            this.obj_dataset = null;

          }
        }
      }
    }
    #endregion

    /// <summary>
    /// Passes false, so the finalizer releases nothing.
    /// </summary>
    ~fileaccess() { Dispose(false); }
  }
}
