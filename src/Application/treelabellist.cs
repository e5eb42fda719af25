/*
 * A typed collection of treelabel objects filled from label queries. Callers set db and
 * loggedinuser first, and both are passed to every label created. getlabelsbyparent collects the
 * direct children of one label. getlabels collects all labels, or only one tree's when treeid is
 * set, both ordered by level. Each result row is copied into its own treelabel through datarow, so
 * the shared DataSet can be disposed once the loop ends.
 */
using System;
using System.Collections;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Application
{
  public class treelabellist : CollectionBase, IDisposable
  {
    #region VARIABLES
    karomidb obj_db;
    user obj_user;
    /// <summary>
    /// Write-only filter read by getlabels; null or empty means labels of every tree.
    /// </summary>
    string str_treeid;
    #endregion
    #region CONSTRUCTORS
    public treelabellist()
    {
    }
    #region DISPOSE
    bool IsDisposed = false;
    /// <summary>
    /// disposechilds only empties the list; the treelabel objects in it are not disposed here.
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
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
    ~treelabellist()
    {
      Dispose(false);
    }
    #endregion
    #endregion
    #region PROPERTIES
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
    public string treeid
    {
      set { str_treeid = value; }
    }

    public int Add(treelabel item)
    {
      return List.Add(item);
    }
    public void Remove(treelabel item)
    {
      List.Remove(item);
    }
    public bool Contains(treelabel item)
    {
      return List.Contains(item);
    }
    public int IndexOf(treelabel item)
    {
      return List.IndexOf(item);
    }
    public void CopyTo(treelabel[] array, int index)
    {
      List.CopyTo(array, index);
    }
    public treelabel this[int index]
    {
      get
      {
        return (treelabel)List[index];
      }
      set
      {
        List[index] = value;
      }
    }
    /// <summary>
    /// Exposes the inner list for enumeration, as treelabel.delete does. Elements are cast to
    /// treelabel there.
    /// </summary>
    public ICollection items
    {
      get
      {
        return List;
      }
    }

    #endregion
    #region PUBLIC METHODS
    /// <summary>
    /// Appends to whatever the list already holds, so calling it twice adds the same children
    /// twice. On a nonzero query code the list is left unchanged.
    /// </summary>
    public int getlabelsbyparent(string str_parentlabelid)
    {
      DataSet obj_dataset = null;
      DataRow obj_row;
      treelabel obj_treelabel;
      int int_retval = -1;
      try
      {
        int_retval = getlabelsbyparent(str_parentlabelid, out obj_dataset);
        if (int_retval != 0)
        {
          return int_retval;
        }
        if (obj_dataset != null)
        {
          if (obj_dataset.Tables[0].Rows.Count > 0)
          {
            for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
            {
              obj_treelabel = new treelabel();
              obj_row = obj_dataset.Tables[0].Rows[i];
              obj_treelabel.db = obj_db;
              obj_treelabel.loggedinuser = obj_user;
              // datarow clones the schema and imports this row, so each label keeps its data after
              // obj_dataset is disposed below.
              obj_treelabel.datarow(ref obj_dataset, ref obj_row);
              this.Add(obj_treelabel);
              obj_row = null;
              obj_treelabel = null;
            }
          }
          obj_dataset.Dispose();
        }
        obj_dataset = null;
      }
      catch (Exception e)
      {
        obj_db.logerror(e, "Fendetec.Application.treelabellist.getlabelsbyparent()", "");
      }
      return int_retval;
    }
    /// <summary>
    /// A temporary treelabel is created only to read selectedcolumns. The filter is on
    /// parent_labelid alone, not on tree, and rows come back ordered by level. The caller owns
    /// obj_dataset.
    /// </summary>
    public int getlabelsbyparent(string str_parentlabelid, out DataSet obj_dataset)
    {
      obj_dataset = null;
      string str_sql = "";
      int int_retval = -1;
      try
      {
        treelabel obj_treelabel = new treelabel();
        obj_treelabel.db = obj_db;
        obj_treelabel.loggedinuser = obj_user;
        str_sql = "Select " + obj_treelabel.selectedcolumns + " from " + obj_db.configdb + "appl_tree_label appl_tree_label " + obj_db.nolock +
                  " inner join " + obj_db.configdb + "appl_tree appl_tree " + obj_db.nolock + " on appl_tree_label.tree_id = appl_tree.tree_id" +
                  " and appl_tree_label.parent_labelid='" + treelabel.sqlescape(str_parentlabelid) + "' order by appl_tree_label.level";
        obj_treelabel.Dispose();
        obj_treelabel = null;
        int_retval = obj_db.GetDataSet(str_sql, out obj_dataset);
      }
      catch (Exception e)
      {
        obj_db.logerror(e, "Fendetec.Application.treelabellist.getlabelsbyparent(out DataSet)", str_sql);
      }
      return int_retval;

    }
    /// <summary>
    /// Same fill loop as getlabelsbyparent, also appending to existing items.
    /// </summary>
    public int getlabels()
    {
      DataSet obj_dataset = null;
      DataRow obj_row;
      treelabel obj_treelabel;
      int int_retval = -1;
      try
      {
        int_retval = getlabels(out obj_dataset);
        if (int_retval != 0)
        {
          return int_retval;
        }
        if (obj_dataset != null)
        {
          if (obj_dataset.Tables[0].Rows.Count > 0)
          {
            for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
            {
              obj_treelabel = new treelabel();
              obj_row = obj_dataset.Tables[0].Rows[i];
              obj_treelabel.db = obj_db;
              obj_treelabel.loggedinuser = obj_user;
              obj_treelabel.datarow(ref obj_dataset, ref obj_row);
              this.Add(obj_treelabel);
              obj_row = null;
              obj_treelabel = null;
            }
          }
          obj_dataset.Dispose();
        }
        obj_dataset = null;
      }
      catch (Exception e)
      {
        obj_db.logerror(e, "Fendetec.Application.treelabellist.getlabels()", "");
      }
      return int_retval;
    }
    /// <summary>
    /// With treeid T1 the query ends "… on appl_tree_label.tree_id = appl_tree.tree_id  Where
    /// appl_tree_label.tree_id = 'T1' order by appl_tree_label.level". Without a treeid, "order by"
    /// follows the join directly.
    /// </summary>
    public int getlabels(out DataSet obj_dataset)
    {
      obj_dataset = null;
      string str_sql = "";
      string str_where = "";
      int int_retval = -1;
      try
      {
        if (str_treeid != "" && str_treeid != null)
        {
          str_where = " Where appl_tree_label.tree_id = '" + treelabel.sqlescape(str_treeid) + "' ";
        }
        treelabel obj_treelabel = new treelabel();
        obj_treelabel.db = obj_db;
        obj_treelabel.loggedinuser = obj_user;
        str_sql = "Select " + obj_treelabel.selectedcolumns + " from " + obj_db.configdb + "appl_tree_label appl_tree_label " + obj_db.nolock +
                  " inner join " + obj_db.configdb + "appl_tree appl_tree " + obj_db.nolock + " on appl_tree_label.tree_id = appl_tree.tree_id " + str_where + "order by appl_tree_label.level";
        obj_treelabel.Dispose();
        obj_treelabel = null;
        int_retval = obj_db.GetDataSet(str_sql, out obj_dataset);

      }
      catch (Exception e)
      {
        obj_db.logerror(e, "Fendetec.Application.treelabellist.getlabels(out DataSet)", str_sql);
      }
      return int_retval;

    }
    #endregion

    #region PRIVATE METHODS
    /// <summary>
    /// Removes from the last index down so that removing an item never shifts an index still to be
    /// visited.
    /// </summary>
    private void disposechilds()
    {
      if (this.List.Count > 0)
      {
        for (int i = this.List.Count - 1; i >= 0; i--)
        {
          this.List.Remove(this.List[i]);
        }
      }
    }
    #endregion
  }
}
