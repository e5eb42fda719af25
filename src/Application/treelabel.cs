/*
 * Holds one tree label as a single-row DataSet and reads its fields by column position. Callers
 * set db and loggedinuser first. Then load, loadroottree or datarow fill the row, and the other
 * methods take this label's id and treeid from that row. Labels nest through parent_labelid:
 * addchildlabel inserts a child under this label, and delete walks down the children that
 * treelabellist returns. Objects attached to a label are rows in appl_treeitems, and getobject
 * sends each object-type code to its own loader. Methods return integer codes with 0 as success,
 * and they log exceptions through db.
 */
using System;
using System.Data;
using Fendetec.Security;
using Fendetec.Util;
using Fendetec.Messaging;
using Fendetec.Portal;
using Fendetec.Forms;
using Fendetec.DMS;
using Fendetec.DMS.SqlStorage;
using Fendetec.Workflow;

namespace Fendetec.Application
{
  public class treelabel : IDisposable
  {
    #region VARIABLE
    /// <summary>
    /// Database helper supplied by the caller, used for configdb, the lock hints, queries and
    /// logging, and handed on to every object this class creates.
    /// </summary>
    karomidb obj_db;
    /// <summary>
    /// Holds this label's row. Only Tables[0].Rows[0] is read. It stays null until load,
    /// loadroottree or datarow runs.
    /// </summary>
    DataSet obj_dataset;
    user obj_user;
    #endregion

    #region CONSTRUCTOR
    public treelabel()
    {
    }
    # region DISPOSE
    bool IsDisposed = false;
    /// <summary>
    /// Only the managed path (true) releases anything and sets IsDisposed; the finalizer's call
    /// with false does nothing. db and the user are not disposed, only dropped, because other
    /// objects hold the same references.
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
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
    ~treelabel()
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

    /// <summary>
    /// Clone copies only the schema, and ImportRow then copies the single given row. The label
    /// therefore owns a one-row DataSet that stays valid after treelabellist disposes the shared
    /// result set.
    /// </summary>
    internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
    {
      obj_dataset = obj_parentdataset.Clone();
      obj_dataset.Tables[0].ImportRow(obj_row);
    }
    /// <summary>
    /// Every getter below checks this, so an unloaded or not-found label returns null for text
    /// fields and 0 for numeric ones.
    /// </summary>
    public bool ifexists
    {
      get
      {
        if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
        {
          return true;
        }
        return false;
      }
    }
    /// <summary>
    /// Each getter reads by ordinal in the order of selectedcolumns: 0 tree_id, 1 labelid, 2
    /// parent_labelid, 3 lid, 4 rid, 5 level, 6 text. Reordering that string changes what every
    /// getter returns.
    /// </summary>
    public string treeid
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
    public string id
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
    public string parentid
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
    /// <summary>
    /// The numeric getters convert through ToString, so a DBNull in the column becomes an empty
    /// string and Convert.ToInt32 throws a FormatException.
    /// </summary>
    public int lid
    {
      get
      {
        if (ifexists)
        {
          return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][3].ToString());
        }
        return 0;
      }
    }
    public int rid
    {
      get
      {
        if (ifexists)
        {
          return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][4].ToString());
        }
        return 0;
      }
    }
    public int level
    {
      get
      {
        if (ifexists)
        {
          return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][5].ToString());
        }
        return 0;
      }
    }
    public string text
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
    /// <summary>
    /// treelabellist also uses this column list, so labels it builds have the same ordinal layout
    /// the getters expect.
    /// </summary>
    public string selectedcolumns
    {
      get
      {
        return "appl_tree.tree_id,appl_tree_label.labelid,appl_tree_label.parent_labelid,appl_tree_label.lid,appl_tree_label.rid,appl_tree_label.level,appl_tree_label.text";
      }
    }
    #endregion

    #region PUBLIC METHODS
    /// <summary>
    /// Loads the label with lid = 1 in the given tree. The inner join means the appl_tree row must
    /// also exist. The result replaces obj_dataset, so check ifexists afterwards to tell whether a
    /// row was found.
    /// </summary>
    public int loadroottree(string str_treeid)
    {
      string str_sql = "";
      int int_retval = -1;
      try
      {
        // sqlescape doubles quotes inside the literal, e.g. tree id T'1 becomes 'T''1'.
        str_sql = "Select " + selectedcolumns + " from " + obj_db.configdb + "appl_tree_label appl_tree_label " + obj_db.nolock +
                  " inner join " + obj_db.configdb + "appl_tree appl_tree " + obj_db.nolock + " on appl_tree_label.tree_id = appl_tree.tree_id " +
                  " and appl_tree_label.tree_id = '" + sqlescape(str_treeid) + "'" +
                  " and appl_tree_label.lid=1";
        int_retval = obj_db.GetDataSet(str_sql, out obj_dataset);

      }
      catch (Exception e)
      {
        obj_db.logerror(e, "Fendetec.Application.treelabel.load", str_sql);
        int_retval = -1;
      }
      return int_retval;
    }
    /// <summary>
    /// Same query as loadroottree, but keyed on labelid. Any row loaded earlier is replaced.
    /// </summary>
    public int load(string str_labelid)
    {
      string str_sql = "";
      int int_retval = -1;
      try
      {
        str_sql = "Select " + selectedcolumns + " from " + obj_db.configdb + "appl_tree_label appl_tree_label " + obj_db.nolock +
                  " inner join " + obj_db.configdb + "appl_tree appl_tree " + obj_db.nolock + " on appl_tree_label.tree_id = appl_tree.tree_id " +
                  " and appl_tree_label.labelid = '" + sqlescape(str_labelid) + "'";
        int_retval = obj_db.GetDataSet(str_sql, out obj_dataset);

      }
      catch (Exception e)
      {
        obj_db.logerror(e, "Fendetec.Application.treelabel.load", str_sql);
        int_retval = -1;
      }
      return int_retval;
    }
    /// <summary>
    /// Fails with 9001 before any database call when ValidateParameter rejects the text. The new id
    /// comes from getuniquenumber with the user's user_kid, so loggedinuser must be set; if it is
    /// null the exception is caught and -1 is returned.
    /// </summary>
    public int addchildlabel(string str_text, out treelabel obj_treelabel)
    {
      string str_newlabelid = "";
      int int_retval = -1;
      obj_treelabel = null;
      try
      {
        if (glbfunctions.ValidateParameter(str_text, true, true, true, 100) == false)
        {
          return 9001;
        }
        str_newlabelid = glbfunctions.getuniquenumber(obj_user.user_kid);
        int_retval = addchildlabel(str_newlabelid, str_text, out obj_treelabel);
      }
      catch (Exception e)
      {
        obj_db.logerror(e, "Fendetec.Application.treelabel.addchildnode", "");
        int_retval = -1;
      }
      return int_retval;
    }
    /// <summary>
    /// This label becomes the parent, so it must be loaded: its id and treeid are written into both
    /// the duplicate check and the insert.
    /// </summary>
    public int addchildlabel(string str_newlabelid, string str_text, out treelabel obj_treelabel)
    {
      obj_treelabel = null;
      string str_value = "", str_sql = "";
      int int_retval = -1;
      try
      {
        // Counts siblings under the same parent in the same tree that have exactly this text. Any
        // count above zero returns 9005 and inserts nothing.
        str_sql = "select count(text) from " + obj_db.configdb + "appl_tree_label " + obj_db.nolock +
                  " where text = '" + str_text.Replace("'", "''") + "' and tree_id='" + treeid + "' and parent_labelid='" + id + "'";
        int_retval = obj_db.GetSingleValue(str_sql, 0, out str_value);
        if (Convert.ToInt32(str_value) > 0)
        {
          return 9005;
        }
        // The stored procedure receives the new id, the parent id, the tree id and the text as an
        // N'' Unicode literal, in that order. A nonzero result is returned unchanged.
        int_retval = obj_db.ExecuteProcedure(obj_db.configdb + "appl_tree_form",
                                              "'" + sqlescape(str_newlabelid)
                                           + "','" + id
                                           + "','" + treeid
                                           + "',N'" + str_text.Replace("'", "''")
                                           + "'");
        if (int_retval != 0)
        {
          return int_retval;
        }
        // The new child shares db and the user with this label. It is handed out even when load
        // below returns nonzero, and the caller owns it and should Dispose it.
        obj_treelabel = new treelabel();
        obj_treelabel.db = obj_db;
        obj_treelabel.loggedinuser = obj_user;
        int_retval = obj_treelabel.load(str_newlabelid);

      }
      catch (Exception e)
      {
        obj_db.logerror(e, "Fendetec.Application.treelabel.addchildlabel", "");
        int_retval = -1;
      }
      return int_retval;
    }
    /// <summary>
    /// Builds an event document from this label's row and posts it through eventms. Returns 221071
    /// when addevent reports nonzero, otherwise 0. Rows[0] is read without an ifexists check and
    /// the method has no try/catch, so exceptions go straight to the caller.
    /// </summary>
    public int raisevent(string str_actionid)
    {
      string str_xform;
      bool bol_hastriggers = false;
      xform.converttoxform(obj_dataset.Tables[0].Rows[0], "treelabel", out str_xform);
      // For id L1 and action A this produces
      // <Event><source><objectid>L1</objectid><objecttype>21</objecttype><actionid>A</actionid><model>…</model></source></Event>.
      string str_model = "<Event><source><objectid>" + id + "</objectid><objecttype>21</objecttype><actionid>" + str_actionid + "</actionid>"
                         + "<model>" + str_xform + "</model>"
                       + "</source></Event>";
      eventms obj_eventms = null;
      eventms obj_eventsource = null;
      obj_eventsource = new eventms();
      obj_eventsource.db = obj_db;
      obj_eventsource.loggedinuser = obj_user;
      if (obj_eventsource.addevent("21", id, "2106", str_actionid, EEVENTSEVERITY.INFO, "", str_model,
                                        out obj_eventms, out bol_hastriggers) != 0)
      {
        return 221071;
      }

      if (obj_eventms != null)
      {
        obj_eventms.Dispose();
      }
      obj_eventms = null;
      obj_eventsource.Dispose();
      obj_eventsource = null;
      return 0;
    }
    /// <summary>
    /// Deletes depth first. Each direct child is deleted recursively before its own item rows and
    /// label row are removed, and this label's rows go last. The first nonzero code stops the walk
    /// and is returned.
    /// </summary>
    public int delete()
    {
      string str_sql = "";

      int int_retval = -1;
      treelabellist obj_childlist = null;
      try
      {
        if (ifexists == false)
        {
          return 317; // Tree Label not found or removed..
        }
        // getlabelslist yields only direct children; deeper levels are reached through the
        // recursive delete call on each child.
        int_retval = getlabelslist(out obj_childlist);
        if (int_retval != 0)
        {
          return int_retval;
        }
        if (obj_childlist != null)
        {
          if (obj_childlist.items.Count > 0)
          {
            foreach (treelabel obj_child in obj_childlist.items)
            {
              int_retval = obj_child.delete();
              if (int_retval != 0)
              {
                return int_retval;
              }
              str_sql = "delete from " + obj_db.configdb + "appl_treeitems " + obj_db.rowlock + " Where labelid = '" + obj_child.id + "'";
              int_retval = obj_db.Execute(str_sql);
              if (int_retval != 0)
              {
                return int_retval;
              }
              str_sql = "delete from " + obj_db.configdb + "appl_tree_label " + obj_db.rowlock + " Where labelid = '" + obj_child.id + "'";
              int_retval = obj_db.Execute(str_sql);
              if (int_retval != 0)
              {
                return int_retval;
              }
              obj_child.Dispose();
            }
          }
          obj_childlist.Dispose();
        }
        obj_childlist = null;
        // Item rows for this label are removed before the label row itself.
        str_sql = "delete from " + obj_db.configdb + "appl_treeitems " + obj_db.rowlock + " Where labelid = '" + this.id + "'";
        int_retval = obj_db.Execute(str_sql);
        if (int_retval != 0)
        {
          return int_retval;
        }
        str_sql = "delete from " + obj_db.configdb + "appl_tree_label " + obj_db.rowlock + " Where labelid = '" + this.id + "'";
        int_retval = obj_db.Execute(str_sql);
        if (int_retval != 0)
        {
          return int_retval;
        }

      }
      catch (Exception e)
      {
        obj_db.logerror(e, "Fendetec.Application.treelabel.delete", "");
      }
      finally
      {
        if (obj_childlist != null)
        {
          obj_childlist.Dispose();
        }
        obj_childlist = null;
      }
      return int_retval;
    }
    /// <summary>
    /// Returns 9003 when no row is loaded. Only the database row changes; the cached row is not
    /// updated, so text keeps returning the old name until the label is loaded again.
    /// </summary>
    public int rename(string str_labelname)
    {
      string str_sql = "";
      int int_retval = -1;
      try
      {
        if (ifexists == false)
        {
          return 9003;
        }
        // No duplicate-name check is made here, unlike addchildlabel.
        str_sql = "update " + obj_db.configdb + "appl_tree_label  " + obj_db.rowlock + " set text = N'" + str_labelname.Replace("'", "''") + "' where labelid = '" + this.id + "' ";
        int_retval = obj_db.Execute(str_sql);
      }
      catch (Exception e)
      {
        obj_db.logerror(e, "Fendetec.Application.treelabel.rename", str_sql);
        int_retval = -1;
      }
      return int_retval;
    }
    /// <summary>
    /// Returns a new treelabellist of labels whose parent_labelid is this label's id. obj_list is
    /// set even when the query returns nonzero, and the caller must Dispose it.
    /// </summary>
    public int getlabelslist(out treelabellist obj_list)
    {
      obj_list = null;
      int int_retval = -1;
      try
      {
        obj_list = new treelabellist();
        obj_list.db = obj_db;
        obj_list.loggedinuser = obj_user;
        int_retval = obj_list.getlabelsbyparent(this.id);
      }
      catch (Exception e)
      {
        obj_db.logerror(e, "Fendetec.Application.treelabel.getlabelslist", "");
      }
      return int_retval;
    }
    /// <summary>
    /// Removes every appl_treeitems link of this label. The label row and its children are left in
    /// place.
    /// </summary>
    public int truncateitems()
    {
      int int_retval = -1;
      string str_sql = "";
      try
      {
        if (ifexists == false)
        {
          return 317; // Tree Label not found or removed..
        }
        str_sql = "Delete from " + obj_db.configdb + "appl_treeitems " + obj_db.rowlock + " where labelid = '" + this.id + "'";
        int_retval = obj_db.Execute(str_sql);
      }
      catch (Exception e)
      {
        obj_db.logerror(e, "Fendetec.Application.treelabel.truncateitems", str_sql);
        int_retval = -1;
      }
      return int_retval;
    }
    /// <summary>
    /// Inserts a link only when none exists for the same label, tree, object id and type, so
    /// repeated calls add no duplicates. When the link already exists, the count query's code is
    /// returned.
    /// </summary>
    public int addobject(string str_objectid, string str_objecttype)
    {
      int int_retval = -1;
      string str_sql = "", str_retval = "";
      try
      {
        str_sql = "select count(*) from " + obj_db.configdb + "appl_treeitems " + obj_db.nolock
                  + " where labelid='" + this.id + "' and  treeid='" + this.treeid + "' and objectid='" + sqlescape(str_objectid) + "' and objecttype='" + sqlescape(str_objecttype) + "'";
        int_retval = obj_db.GetSingleValue(str_sql, 0, out str_retval);
        if (Convert.ToInt32(str_retval) == 0)
        {
          str_sql = "Insert into " + obj_db.configdb + "appl_treeitems " + obj_db.rowlock + " (treeid,labelid,objectid,objecttype) "
                  + "Values ('" + this.treeid + "','" + this.id + "','" + sqlescape(str_objectid) + "','" + sqlescape(str_objecttype) + "')";
          int_retval = obj_db.Execute(str_sql);
        }
      }
      catch (Exception e)
      {
        obj_db.logerror(e, "Fendetec.Application.treelabel.addobject", str_sql);
        int_retval = -1;
      }
      return int_retval;
    }
    /// <summary>
    /// Returns objectid, order_id and objecttype for all of this label's items, sorted by order_id.
    /// getitemsxml relies on that column order, and the caller owns obj_ds.
    /// </summary>
    public int getorderobjects(out DataSet obj_ds)
    {
      obj_ds = null;
      int int_retval = -1;
      string str_sql = "";
      try
      {
        str_sql = "Select objectid,order_id,objecttype from " + obj_db.configdb + "appl_treeitems appl_treeitems" + obj_db.nolock + " where labelid='" + this.id + "' order by order_id";
        int_retval = obj_db.GetDataSet(str_sql, out obj_ds);
      }
      catch (Exception e)
      {
        obj_db.logerror(e, "Fendetec.Application.treelabel.getorderobjects", str_sql);
        int_retval = -1;
      }
      return int_retval;

    }
    /// <summary>
    /// Any type code not listed here leaves the result at -1 and obj_objectds at null. Only 2001
    /// passes its code to the loader; every other loader has its code fixed in its own query.
    /// </summary>
    public int getobject(string str_objecttype, out DataSet obj_objectds)
    {
      obj_objectds = null;
      int int_retval = -1;
      try
      {
        if (str_objecttype == "2001")
        {
          int_retval = getrepositoryobjects("2001", out obj_objectds);
        }
        else if (str_objecttype == "2024")
        {
          int_retval = getboxobjects(out obj_objectds);
        }
        else if (str_objecttype == "2101")
        {
          int_retval = getviewobjects(out obj_objectds);
        }
        else if (str_objecttype == "2102")
        {
          int_retval = getreportobjects(out obj_objectds);
        }
        else if (str_objecttype == "2104")
        {
          int_retval = getsearchobjects(out obj_objectds);
        }
        else if (str_objecttype == "1702")
        {
          int_retval = getformobjects(out obj_objectds);
        }
        else if (str_objecttype == "9001")
        {
          int_retval = getworkflowobjects(out obj_objectds);
        }
        else if (str_objecttype == "0004")
        {
          int_retval = getportalpageobjects(out obj_objectds);
        }
        else if (str_objecttype == "0002")
        {
          int_retval = getportalviewobjects(out obj_objectds);
        }
        else if (str_objecttype == "0011")
        {
          int_retval = gettemplateobjects(out obj_objectds);
        }
        else if (str_objecttype == "2112")
        {
          int_retval = getdashboardobjects(out obj_objectds);
        }
      }
      catch (Exception e)
      {
        obj_db.logerror(e, "Fendetec.Application.treelabel.getobject", "");
        int_retval = -1;
      }
      return int_retval;
    }
    #endregion
    #region PRIVATE METHODS
    /// <summary>
    /// Doubles single quotes for use inside a '…' literal, e.g. O'Brien becomes O''Brien. A null
    /// input becomes an empty string, so the filter then matches an empty value. It is internal
    /// static so that treelabellist can use it too.
    /// </summary>
    internal static string sqlescape(string str_value)
    {
      if (str_value == null)
      {
        return "";
      }
      return str_value.Replace("'", "''");
    }
    /// <summary>
    /// The pattern shared by every loader: select the objectids of one type linked to this label
    /// and tree, and hand them to a type-specific class's getobjects to fill the output. When no
    /// rows match, the output stays null and the query's code is returned. The intermediate DataSet
    /// is disposed here in every path that does not throw.
    /// </summary>
    private int getportalpageobjects(out DataSet obj_ppds)
    {
      obj_ppds = null;
      int int_retval = -1;
      string str_sql = "";
      DataSet obj_ds = null;
      try
      {
        str_sql = "Select objectid from " + obj_db.configdb + "appl_treeitems " + obj_db.nolock + " Where objecttype = '0004' and labelid = '" + this.id + "' and treeid='" + this.treeid + "'";
        int_retval = obj_db.GetDataSet(str_sql, out obj_ds);
        if (int_retval != 0)
        {
          return int_retval;
        }
        if (obj_ds != null)
        {
          if (obj_ds.Tables[0].Rows.Count > 0)
          {
            // The helper gets the same db and user as this label and is disposed right after the
            // call, so it lives only for this one call.
            page obj_page = new page();
            obj_page.db = obj_db;
            obj_page.loggedinuser = obj_user;
            int_retval = obj_page.getobjects(ref obj_ds, out obj_ppds);
            obj_page.Dispose();
          }
          obj_ds.Dispose();
        }
        obj_ds = null;
      }
      catch (Exception e)
      {
        obj_db.logerror(e, "Fendetec.Application.treelabel.getportalpageobjects", str_sql);
        int_retval = -1;
      }
      return int_retval;
    }
    /// <summary>
    /// Same pattern for type 0002, resolved through portalview.
    /// </summary>
    private int getportalviewobjects(out DataSet obj_pvds)
    {
      obj_pvds = null;
      int int_retval = -1;
      string str_sql = String.Empty;
      DataSet obj_ds = null;
      try
      {
        str_sql = "Select objectid from " + obj_db.configdb + "appl_treeitems " + obj_db.nolock + " Where objecttype = '0002' and labelid = '" + this.id + "' and treeid='" + this.treeid + "'";
        int_retval = obj_db.GetDataSet(str_sql, out obj_ds);
        if (int_retval != 0)
        {
          return int_retval;
        }
        if (obj_ds != null)
        {
          if (obj_ds.Tables[0].Rows.Count > 0)
          {
            portalview obj_portalview = new portalview();
            obj_portalview.db = obj_db;
            obj_portalview.loggedinuser = obj_user;
            int_retval = obj_portalview.getobjects(ref obj_ds, out obj_pvds);
            obj_portalview.Dispose();
          }
          obj_ds.Dispose();
        }
        obj_ds = null;
      }
      catch (Exception e)
      {
        obj_db.logerror(e, "Fendetec.Application.treelabel.getportalviewobjects", str_sql);
        int_retval = -1;
      }
      return int_retval;
    }
    /// <summary>
    /// Same pattern with the type passed in, resolved through adminrepository. getobject only calls
    /// it with 2001.
    /// </summary>
    private int getrepositoryobjects(string str_objecttype, out DataSet obj_repds)
    {
      obj_repds = null;
      int int_retval = -1;
      string str_sql = "";
      DataSet obj_ds = null;
      try
      {
        str_sql = "Select objectid from " + obj_db.configdb + "appl_treeitems " + obj_db.nolock + " Where objecttype = '" + str_objecttype + "' and labelid = '" + this.id + "' and treeid='" + this.treeid + "'";
        int_retval = obj_db.GetDataSet(str_sql, out obj_ds);
        if (int_retval != 0)
        {
          return int_retval;
        }
        if (obj_ds != null)
        {
          if (obj_ds.Tables[0].Rows.Count > 0)
          {
            adminrepository obj_adminrepository = new adminrepository();
            obj_adminrepository.db = obj_db;
            obj_adminrepository.loggedinuser = obj_user;
            int_retval = obj_adminrepository.getobjects(ref obj_ds, out obj_repds);
            obj_adminrepository.Dispose();
          }
          obj_ds.Dispose();
        }
        obj_ds = null;
      }
      catch (Exception e)
      {
        obj_db.logerror(e, "Fendetec.Application.treelabel.getrepositoryobjects", str_sql);
        int_retval = -1;
      }
      return int_retval;
    }
    /// <summary>
    /// Same pattern for type 2024, resolved through sqlbox.
    /// </summary>
    private int getboxobjects(out DataSet obj_repds)
    {
      obj_repds = null;
      int int_retval = -1;
      string str_sql = "";
      DataSet obj_ds = null;
      try
      {
        str_sql = "Select objectid from " + obj_db.configdb + "appl_treeitems " + obj_db.nolock + " Where objecttype = '2024' and labelid = '" + this.id + "' and treeid='" + this.treeid + "'";
        int_retval = obj_db.GetDataSet(str_sql, out obj_ds);
        if (int_retval != 0)
        {
          return int_retval;
        }
        if (obj_ds != null)
        {
          if (obj_ds.Tables[0].Rows.Count > 0)
          {
            sqlbox obj_sqlbox = new sqlbox();
            obj_sqlbox.db = obj_db;
            obj_sqlbox.loggedinuser = obj_user;
            int_retval = obj_sqlbox.getobjects(ref obj_ds, out obj_repds);
            obj_sqlbox.Dispose();
          }
          obj_ds.Dispose();
        }
        obj_ds = null;
      }
      catch (Exception e)
      {
        obj_db.logerror(e, "Fendetec.Application.treelabel.getboxobjects", str_sql);
        int_retval = -1;
      }
      return int_retval;
    }
    /// <summary>
    /// Same pattern for type 2101, resolved through viewlist.
    /// </summary>
    private int getviewobjects(out DataSet obj_viewds)
    {
      obj_viewds = null;
      int int_retval = -1;
      string str_sql = "";
      DataSet obj_ds = null;
      try
      {
        str_sql = "Select objectid from " + obj_db.configdb + "appl_treeitems " + obj_db.nolock + " Where objecttype = '2101' and labelid = '" + this.id + "' and treeid='" + this.treeid + "'";
        int_retval = obj_db.GetDataSet(str_sql, out obj_ds);
        if (int_retval != 0)
        {
          return int_retval;
        }
        if (obj_ds != null)
        {
          if (obj_ds.Tables[0].Rows.Count > 0)
          {
            viewlist obj_viewlist = new viewlist();
            obj_viewlist.db = obj_db;
            obj_viewlist.loggedinuser = obj_user;
            int_retval = obj_viewlist.getobjects(ref obj_ds, out obj_viewds);
            obj_viewlist.Dispose();
          }
          obj_ds.Dispose();
        }
        obj_ds = null;
      }
      catch (Exception e)
      {
        obj_db.logerror(e, "Fendetec.Application.treelabel.getviewobjects", str_sql);
        int_retval = -1;
      }
      return int_retval;
    }
    /// <summary>
    /// Same pattern for type 2102, resolved through reportlist.
    /// </summary>
    private int getreportobjects(out DataSet obj_reportds)
    {
      obj_reportds = null;
      int int_retval = -1;
      string str_sql = "";
      DataSet obj_ds = null;
      try
      {
        str_sql = "Select objectid from " + obj_db.configdb + "appl_treeitems " + obj_db.nolock + " Where objecttype = '2102' and labelid = '" + this.id + "' and treeid='" + this.treeid + "'";
        int_retval = obj_db.GetDataSet(str_sql, out obj_ds);
        if (int_retval != 0)
        {
          return int_retval;
        }
        if (obj_ds != null)
        {
          if (obj_ds.Tables[0].Rows.Count > 0)
          {
            reportlist obj_reportlist = new reportlist();
            obj_reportlist.db = obj_db;
            obj_reportlist.loggedinuser = obj_user;
            // Unlike the other loaders, reportlist.getobjects takes the DataSet as a plain
            // argument rather than by ref.
            int_retval = obj_reportlist.getobjects(obj_ds, out obj_reportds);
            obj_reportlist.Dispose();
          }
          obj_ds.Dispose();
        }
        obj_ds = null;
      }
      catch (Exception e)
      {
        obj_db.logerror(e, "Fendetec.Application.treelabel.getreportobjects", str_sql);
        int_retval = -1;
      }
      return int_retval;
    }
    /// <summary>
    /// Same pattern for type 2104, resolved through searchlist.
    /// </summary>
    private int getsearchobjects(out DataSet obj_searchds)
    {
      obj_searchds = null;
      int int_retval = -1;
      string str_sql = "";
      DataSet obj_ds = null;
      try
      {
        str_sql = "Select objectid from " + obj_db.configdb + "appl_treeitems " + obj_db.nolock + " Where objecttype = '2104' and labelid = '" + this.id + "' and treeid='" + this.treeid + "'";
        int_retval = obj_db.GetDataSet(str_sql, out obj_ds);
        if (int_retval != 0)
        {
          return int_retval;
        }
        if (obj_ds != null)
        {
          if (obj_ds.Tables[0].Rows.Count > 0)
          {
            searchlist obj_searchlist = new searchlist();
            obj_searchlist.db = obj_db;
            obj_searchlist.loggedinuser = obj_user;
            int_retval = obj_searchlist.getobjects(ref obj_ds, out obj_searchds);
            obj_searchlist.Dispose();
          }
          obj_ds.Dispose();
        }
        obj_ds = null;
      }
      catch (Exception e)
      {
        obj_db.logerror(e, "Fendetec.Application.treelabel.getsearchobjects", str_sql);
        int_retval = -1;
      }
      return int_retval;
    }
    /// <summary>
    /// Same pattern for type 1702, resolved through karomiforms.
    /// </summary>
    private int getformobjects(out DataSet obj_formds)
    {
      obj_formds = null;
      int int_retval = -1;
      string str_sql = "";
      DataSet obj_ds = null;
      try
      {
        str_sql = "Select objectid from " + obj_db.configdb + "appl_treeitems " + obj_db.nolock + " Where objecttype = '1702' and labelid = '" + this.id + "' and treeid='" + this.treeid + "'";
        int_retval = obj_db.GetDataSet(str_sql, out obj_ds);
        if (int_retval != 0)
        {
          return int_retval;
        }
        if (obj_ds != null)
        {
          if (obj_ds.Tables[0].Rows.Count > 0)
          {
            karomiforms obj_karomiforms = new karomiforms();
            obj_karomiforms.db = obj_db;
            obj_karomiforms.loggedinuser = obj_user;
            int_retval = obj_karomiforms.getobjects(ref obj_ds, out obj_formds);
            obj_karomiforms.Dispose();
          }
          obj_ds.Dispose();
        }
        obj_ds = null;
      }
      catch (Exception e)
      {
        obj_db.logerror(e, "Fendetec.Application.treelabel.getformobjects", str_sql);
        int_retval = -1;
      }
      return int_retval;
    }
    /// <summary>
    /// Same pattern for type 9001, resolved through the workflow definition class.
    /// </summary>
    private int getworkflowobjects(out DataSet obj_workflowds)
    {
      obj_workflowds = null;
      int int_retval = -1;
      string str_sql = "";
      DataSet obj_ds = null;
      try
      {
        str_sql = "Select objectid from " + obj_db.configdb + "appl_treeitems " + obj_db.nolock + " Where objecttype = '9001' and labelid = '" + this.id + "' and treeid='" + this.treeid + "'";
        int_retval = obj_db.GetDataSet(str_sql, out obj_ds);
        if (int_retval != 0)
        {
          return int_retval;
        }
        if (obj_ds != null)
        {
          if (obj_ds.Tables[0].Rows.Count > 0)
          {
            definition obj_wfdef = new definition();
            obj_wfdef.db = obj_db;
            obj_wfdef.loggedinuser = obj_user;
            int_retval = obj_wfdef.getobjects(ref obj_ds, out obj_workflowds);
            obj_wfdef.Dispose();
          }
          obj_ds.Dispose();
        }
        obj_ds = null;
      }
      catch (Exception e)
      {
        obj_db.logerror(e, "Fendetec.Application.treelabel.getworkflowobjects", str_sql);
        int_retval = -1;
      }
      return int_retval;
    }
    /// <summary>
    /// Same pattern for type 0011, resolved through templatefile.
    /// </summary>
    private int gettemplateobjects(out DataSet obj_templateds)
    {
      obj_templateds = null;
      int int_retval = -1;
      string str_sql = "";
      DataSet obj_ds = null;
      try
      {
        str_sql = "Select objectid from " + obj_db.configdb + "appl_treeitems " + obj_db.nolock + " Where objecttype = '0011' and labelid = '" + this.id + "' and treeid='" + this.treeid + "'";
        int_retval = obj_db.GetDataSet(str_sql, out obj_ds);
        if (int_retval != 0)
        {
          return int_retval;
        }
        if (obj_ds != null)
        {
          if (obj_ds.Tables[0].Rows.Count > 0)
          {
            templatefile obj_templatefile = new templatefile();
            obj_templatefile.db = obj_db;
            obj_templatefile.loggedinuser = obj_user;
            obj_templatefile.getobjects(ref obj_ds, out obj_templateds);
            obj_templatefile.Dispose();
          }
          obj_ds.Dispose();
        }
        obj_ds = null;
      }
      catch (Exception e)
      {
        obj_db.logerror(e, "Fendetec.Application.treelabel.gettemplateobjects", str_sql);
        int_retval = -1;
      }
      return int_retval;
    }
    /// <summary>
    /// Same pattern for type 2112, resolved through dashboard.
    /// </summary>
    private int getdashboardobjects(out DataSet obj_dashboardds)
    {
      obj_dashboardds = null;
      int int_retval = -1;
      string str_sql = "";
      DataSet obj_ds = null;
      try
      {
        str_sql = "Select objectid from " + obj_db.configdb + "appl_treeitems " + obj_db.nolock + " Where objecttype = '2112' and labelid = '" + this.id + "' and treeid='" + this.treeid + "'";
        int_retval = obj_db.GetDataSet(str_sql, out obj_ds);
        if (int_retval != 0)
        {
          return int_retval;
        }
        if (obj_ds != null)
        {
          if (obj_ds.Tables[0].Rows.Count > 0)
          {
            dashboard obj_dashboard = new dashboard();
            obj_dashboard.db = obj_db;
            obj_dashboard.loggedinuser = obj_user;
            obj_dashboard.getobjects(ref obj_ds, out obj_dashboardds);
            obj_dashboard.Dispose();
          }
          obj_ds.Dispose();
        }
        obj_ds = null;
      }
      catch (Exception e)
      {
        obj_db.logerror(e, "Fendetec.Application.treelabel.getdashboardobjects", str_sql);
        int_retval = -1;
      }
      return int_retval;
    }
    #endregion

    /// <summary>
    /// Sets order_id for the object within this label. The row is matched on labelid and objectid
    /// only, so an object id linked under two types gets both rows updated. The integer is
    /// concatenated as is, without quotes.
    /// </summary>
    public int updateobjectorder(string str_objectid, int int_order)
    {
      int int_retval = -1;
      string str_sql = "";
      try
      {
        str_sql = "update " + obj_db.configdb + "appl_treeitems " + obj_db.rowlock + " set order_id=" + int_order + " where labelid='" + this.id + "' and objectid='" + sqlescape(str_objectid) + "'";
        int_retval = obj_db.Execute(str_sql);
      }
      catch (Exception e)
      {
        obj_db.logerror(e, "Fendetec.Application.treelabel.updateobjectorder", str_sql);
        int_retval = -1;
      }
      return int_retval;
    }
    /// <summary>
    /// Writes the opening Label element with attributes passed through encodexml, then this label's
    /// Labelitems, then the closing tag, e.g. &lt;Label id="L1" … lid="1" rid="4" level="0"
    /// text="…" &gt;&lt;Labelitems&gt;…&lt;/Labelitems&gt;&lt;/Label&gt;. Child labels are not
    /// included. On a nonzero code from getitemsxml, str_xml is left holding only the opening tag.
    /// </summary>
    public int export(out string str_xml)
    {
      str_xml = "";
      int int_retval = -1;
      string str_xml_children = "";
      try
      {
        str_xml = "<Label id=\"" + glbfunctions.encodexml(this.id) + "\" parent_labelid=\"" + glbfunctions.encodexml(this.parentid) + "\" lid=\"" + this.lid + "\" rid=\"" + this.rid + "\" level=\"" + this.level + "\" text=\"" + glbfunctions.encodexml(this.text) + "\" >";
        int_retval = getitemsxml(out str_xml_children);
        if (int_retval != 0)
        {
          return int_retval;
        }
        str_xml += str_xml_children;
        str_xml += "</Label>";

      }
      catch (Exception e)
      {
        obj_db.logerror(e, "Fendetec.Application.tree.export", "");
        int_retval = -1;
      }
      return int_retval;
    }
    /// <summary>
    /// Adds one Labelitem per row in order_id order, reading ordinals 0 objectid, 1 order_id and 2
    /// objecttype from getorderobjects. A label with no items yields
    /// &lt;Labelitems&gt;&lt;/Labelitems&gt;.
    /// </summary>
    private int getitemsxml(out string str_xml)
    {
      str_xml = "";
      DataSet obj_ds = null;
      int int_retval = -1;
      try
      {
        int_retval = getorderobjects(out obj_ds);
        if (int_retval != 0)
        {
          return int_retval;
        }
        str_xml = "<Labelitems>";
        if (obj_ds != null)
        {
          if (obj_ds.Tables[0].Rows.Count > 0)
          {
            for (int i = 0; i < obj_ds.Tables[0].Rows.Count; i++)
            {
              str_xml += "<Labelitem objectid=\"" + obj_ds.Tables[0].Rows[i][0].ToString() + "\" orderid=\"" + obj_ds.Tables[0].Rows[i][1].ToString() + "\" objecttype=\"" + obj_ds.Tables[0].Rows[i][2].ToString() + "\"></Labelitem>";
            }
          }
          obj_ds.Dispose();
        }
        obj_ds = null;
        str_xml += "</Labelitems>";
      }
      catch (Exception e)
      {
        obj_db.logerror(e, "Fendetec.Application.tree.getitemsxml()", "");
      }
      return int_retval;
    }
  }
}
