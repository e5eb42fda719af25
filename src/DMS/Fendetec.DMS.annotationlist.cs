/*
 * Holds annotation objects in a typed collection and loads kb_annotation rows from the database.
 * Callers set db and loggedinuser first, because every query and each created annotation uses
 * them. getitems(string) runs the unfiltered query through getitems(out), turns each returned row
 * into an annotation bound to the same db and user, and adds it to the list. loadbyfileversion
 * returns only the raw DataSet, filtered by file version.
 */
using System;
using System.Collections;
using Microsoft.SqlServer.Server;

namespace Fendetec.DMS
{
  /// <summary>
  /// CollectionBase stores items untyped, so the typed members below cast to and from annotation.
  /// </summary>
  public class annotationlist : CollectionBase, IDisposable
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

    public int Add(annotation item)
    {
      return List.Add(item);
    }
    public void Remove(annotation item)
    {
      List.Remove(item);
    }
    public bool Contains(annotation item)
    {
      return List.Contains(item);
    }
    public int IndexOf(annotation item)
    {
      return List.IndexOf(item);
    }
    public void CopyTo(annotation[] array, int index)
    {
      List.CopyTo(array, index);
    }
    public annotation this[int index]
    {
      get { return (annotation)List[index]; }
      set { List[index] = value; }
    }

    /// <summary>
    /// Returns the live inner list rather than a copy, so it always reflects the current contents.
    /// </summary>
    public System.Collections.ICollection items { get { return List; } }

    /// <summary>
    /// Returns the code from GetDataSet, or -1 when building or running the query throws; on that
    /// path obj_dataset stays null.
    /// </summary>
    public int loadbyfileversion(string str_fileversionid, out System.Data.DataSet obj_dataset)
    {
      string str_sql = "";
      obj_dataset = null;
      int int_retval = -1;

      try
      {
        // A throwaway annotation is created only to read its selectedcolumns, so the column list
        // is defined in one place.
        annotation obj_annotation = new annotation();
        obj_annotation.db = obj_db;
        obj_annotation.loggedinuser = obj_user;
        // Doubling single quotes keeps the id inside the SQL literal; for example ab'c becomes
        // ab''c.
        str_sql = "select " + obj_annotation.selectedcolumns + " from " + this.obj_db.datadb + "kb_annotation kb_annotation" + obj_db.nolock + " where kb_annotation.fileversionid = '" + str_fileversionid.Replace("'", "''") + "'";
        obj_annotation.Dispose();
        obj_annotation = null;
        int_retval = obj_db.GetDataSet(str_sql, out obj_dataset);
      }
      catch (Exception ex)
      {
        this.obj_db.logerror(ex, "Fendetec.DMS.annotation.load", str_sql);
      }
      return int_retval;
    }

    /// <summary>
    /// A nonzero code from the query is passed straight back and nothing is added. On success each
    /// row becomes a new annotation appended after the items already in the list, so calling this
    /// twice adds the same entries twice.
    /// </summary>
    public int getitems(string str_search)
    {
      System.Data.DataSet obj_dataset = null;
      annotation obj_annotation;
      System.Data.DataRow obj_row;
      int retval = -1;

      try
      {

        retval = getitems(out  obj_dataset);

        if (retval != 0)
          return retval;

        if (obj_dataset != null)
        {
          if (obj_dataset.Tables[0].Rows.Count > 0)
          {
            for (int co = 0; co < obj_dataset.Tables[0].Rows.Count; co++)
            {
              obj_row = obj_dataset.Tables[0].Rows[co];
              obj_annotation = new annotation();
              obj_annotation.db = this.obj_db;
              obj_annotation.loggedinuser = this.obj_user;
              // The annotation receives both the shared dataset and its row, and that dataset is
              // disposed once the loop ends.
              obj_annotation.datarow(ref obj_dataset, ref obj_row);
              Add(obj_annotation);
              obj_annotation = null;
              obj_row = null;
            }
          }
          obj_dataset.Dispose();
        }
        obj_dataset = null;
      }
      catch (Exception ex)
      {
        obj_db.logerror(ex, "Fendetec.DMS.annotationlist.getitems", "");
      }
      finally
      {
        // Covers the exception path, where the dataset may still be open.
        if (obj_dataset != null)
          obj_dataset.Dispose();
        obj_dataset = null;
      }

      return retval;
    }
    /// <summary>
    /// Loads every kb_annotation row with no filter, so the result grows with the whole table.
    /// </summary>
    public int getitems(out System.Data.DataSet obj_dataset)
    {
      obj_dataset = null;
      string str_sql = "";
      int int_retval = -1;

      try
      {
        annotation obj_annotation = new annotation();
        obj_annotation.db = this.obj_db;
        str_sql = "select " + obj_annotation.selectedcolumns + " from " + this.obj_db.datadb + "kb_annotation kb_annotation" + obj_db.nolock;
        obj_annotation.Dispose();
        obj_annotation = null;
        int_retval = this.obj_db.GetDataSet(str_sql, out obj_dataset);
      }
      catch (Exception ex)
      {
        this.obj_db.logerror(ex, "Fendetec.DMS.annotationlist.getitems", str_sql);
      }
      return int_retval;
    }

    #region Obects codes
    /// <summary>
    /// Walks from the end so that each removal does not shift the indexes still to be visited.
    /// Items are only detached from the list and are not disposed.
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
        // Cleanup runs only for an explicit Dispose; the finalizer passes false and does nothing
        // here.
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

    ~annotationlist()
    {
      Dispose(false);
    }
    #endregion
  }
}
