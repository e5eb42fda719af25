/*
 * Manages one application tree record stored in appl_tree, together with its root label in
 * appl_tree_label and the tree's item and search-item rows. A single-row DataSet held in
 * obj_dataset is the shared state: load, loadbyname or datarow fills it, and every accessor such
 * as id or name reads a fixed column position of that row. Callers must assign db and loggedinuser
 * before any database call, and must load a row before calling edit, delete, export, raisevent or
 * getrootlabelid. export writes an Object XML with Tree, Treelabels and search sections. import
 * reads that format back: it deletes any tree with the same id, rebuilds the tree and its labels
 * through add and treelabel, and then restores the search items.
 */
#region using
using System;
using System.Data;
using System.Xml;
using System.Web;
using System.Web.UI;
using Fendetec.Util;
using Fendetec.Security;
using Fendetec.Global;
using Fendetec.Messaging;

using System.Resources;       
#endregion

namespace Fendetec.Application
{
    /// <summary>
    /// Holds no data until load, loadbyname, datarow or add fills obj_dataset, and every query runs
    /// through obj_db, so db has to be set first.
    /// </summary>
    public class tree : IDisposable, IFendetecObject
    {
        /// <summary>
        /// Database helper that supplies the schema prefixes (configdb, sessiondb), the lock hints,
        /// tenantid and query execution; it is assigned through the db property.
        /// </summary>
        private karomidb obj_db;
        /// <summary>
        /// Current user; add writes its user_kid into created_by and also uses it to generate new
        /// ids.
        /// </summary>
        private user obj_user;
        /// <summary>
        /// Holds the loaded row, read through Tables[0].Rows[0]; the accessor column indexes follow
        /// the order of selectedcolumns.
        /// </summary>
        private DataSet obj_dataset;
        private string str_moduleid;
        private string str_versionid;
        /// <summary>
        /// Set by Dispose(true), so a second Dispose call does nothing.
        /// </summary>
        private bool IsDisposed ;

       
        #region "constructors"
        public tree()
        {
        }
        #endregion

        #region "properties"
        public karomidb db
        {
            get
            {
                return (obj_db);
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
                return (obj_user);
            }
            set
            {
                obj_user = value;
            }
        }
        #endregion

        #region "methods"
        /// <summary>
        /// Clone copies only the parent's schema, so the new DataSet then holds just this one
        /// imported row and the instance behaves as if loaded; the parent's first table must use
        /// the selectedcolumns layout for the accessors to line up.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }

        /// <summary>
        /// Converts the loaded row to an xform model, places it with the tree id and action id in
        /// an Event source XML, and records it through eventms.addevent. It returns 0 on success;
        /// it throws if no row is loaded, because Rows[0] is read directly.
        /// </summary>
        public int raisevent(string str_actionid)
        {
            int int_retval = -1;
            string str_modelxml = "";

			Boolean errorobject;

            // The row is serialized under the name "tree", and the result is inserted into the
            // model element as it is.
            xform.converttoxform(obj_dataset.Tables[0].Rows[0], "tree", out str_modelxml);

            string srcxml = "<Event><source><objectid>" + id + "</objectid><objecttype>2110</objecttype><actionid>" + str_actionid + "</actionid><model>" + str_modelxml + "</model></source></Event>";
            eventms obj_newevent = null;
            eventms obj_event = new eventms();
            obj_event.db = obj_db;
            obj_event.loggedinuser = obj_user;
            int_retval = obj_event.addevent("21", id, "2110", str_actionid, 3, "",  srcxml , out obj_newevent,out errorobject);
            // Any nonzero status from addevent is replaced with 221071, so callers see that code
            // and not addevent's own status.
            if (int_retval != 0)
            {
                int_retval = 221071;
                return int_retval;
            }
            // On success, both the event returned by addevent and the eventms used to create it
            // are disposed before returning.
            if (obj_newevent != null)
            {
               obj_newevent.Dispose();
            }
            obj_newevent = null;
            obj_event.Dispose();
            obj_event = null;

            return int_retval;
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a '...' SQL literal, and turns null
        /// into an empty string; for example O'Brien becomes O''Brien.
        /// </summary>
        private static string sqlescape(string str_value)
        {
            return (str_value ?? "").Replace("'", "''");
        }
        #endregion

        #region Selected Values
        /// <summary>
        /// Column list used by load and loadbyname. Its order sets the positional indexes 0 to 10
        /// that the accessors read: tree_name is index 2 and tenant_id is index 10. Any reordering
        /// here must be matched in the accessors below. user_lastname is always selected as an
        /// empty literal.
        /// </summary>
        public string selectedcolumns
        {
            get
            {
                return "appl_tree.tree_id,appl_tree.version_id,appl_tree.tree_name,'' as user_lastname,appl_tree.created_date,appl_tree.created_by,appl_version.appl_id,appl_tree.home_objectid,appl_tree.home_objecttype,appl_tree.accesstype,appl_tree.tenant_id";
            }
        }
        #endregion

        #region "Assigning values to properties are to be assigned here"

        /// <summary>
        /// Like each accessor below, returns column 0 of the loaded row as a string, or null when
        /// nothing is loaded; a DBNull value becomes an empty string through ToString.
        /// </summary>
        public string id
        {
            get { if (ifexists == true) {return (obj_dataset.Tables[0].Rows[0][0].ToString());} return (null); }
        }

        public string versionid
        {
            get { if (ifexists == true) {return (obj_dataset.Tables[0].Rows[0][1].ToString());} return (null); }
        }

        public string name
        {
            get { if (ifexists == true) {return (obj_dataset.Tables[0].Rows[0][2].ToString());} return (null); }
        }

        /// <summary>
        /// Index 3 is the literal '' column, so this returns an empty string whenever a row is
        /// loaded.
        /// </summary>
        public string userlastname
        {
            get { if (ifexists == true) {return (obj_dataset.Tables[0].Rows[0][3].ToString());} return (null); }
        }

        public string createddate
        {
            get { if (ifexists == true) {return (obj_dataset.Tables[0].Rows[0][4].ToString());} return (null); }
        }

        public string createdby
        {
            get { if (ifexists == true) {return (obj_dataset.Tables[0].Rows[0][5].ToString());} return (null); }
        }

        public string applid
        {
            get { if (ifexists == true) {return (obj_dataset.Tables[0].Rows[0][6].ToString());} return (null); }
        }

        public string homepageoid
        {
            get { if (ifexists == true) {return (obj_dataset.Tables[0].Rows[0][7].ToString());} return (null); }
        }

        public string homepageotype
        {
            get { if (ifexists == true) {return (obj_dataset.Tables[0].Rows[0][8].ToString());} return (null); }
        }

        public string accesstype
        {
            get { if (ifexists == true) {return (obj_dataset.Tables[0].Rows[0][9].ToString());} return (null); }
        }

        public string tenantid
        {
            get { if (ifexists == true) {return (obj_dataset.Tables[0].Rows[0][10].ToString());} return (null); }
        }

        #endregion "end "

        #region "CRUD Operations"
        #region Load

        /// <summary>
        /// Joins appl_tree to appl_version on version_id and to portal_user on created_by, filtered
        /// by tree_id. A tree with no matching version row or creator row therefore returns no row,
        /// and ifexists stays false.
        /// </summary>
        public int load(string  str_treeid)
        {
            string str_extraselect = "";
            int int_retval = -1;
            try
            {
                str_extraselect =
                        " select " + selectedcolumns +

                        " from " + obj_db.configdb + "appl_tree appl_tree " + obj_db.nolock +
                        " inner join " + obj_db.configdb + "appl_version appl_version " + obj_db.nolock +
                            " on appl_tree.tree_id = '" + sqlescape(str_treeid) + "' and appl_tree.version_id=appl_version.version_id " +
                        " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock +
                            " on portal_user.user_kid = appl_tree.created_by";
				// The GetDataSet status is returned as it is. A zero status with an empty table
				// means the tree was not found, and import depends on that distinction.
				int_retval = obj_db.GetDataSet(str_extraselect, out obj_dataset);

            }
            catch (Exception ex)
            {
                // The SQL text is logged with the exception, and the method returns -1.
                obj_db.logerror(ex, "Fendetec.Application.tree.load", str_extraselect);
            }
            return (int_retval);
        }

        /// <summary>
        /// Runs the same join as load but matches on tree_name. If several rows matched, the
        /// accessors would read only the first, but add and edit reject duplicate names.
        /// </summary>
        public int loadbyname(string str_treename)
        {
            string str_extraselect = "";
            int int_retval = -1;
            try
            {
                str_extraselect =
                        " select " + selectedcolumns +

                        " from " + obj_db.configdb + "appl_tree appl_tree " + obj_db.nolock +
                        " inner join " + obj_db.configdb + "appl_version appl_version " + obj_db.nolock +
                            " on appl_tree.tree_name = '" + sqlescape(str_treename) + "' and appl_tree.version_id=appl_version.version_id " +
                        " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock +
                            " on portal_user.user_kid = appl_tree.created_by";
                int_retval = obj_db.GetDataSet(str_extraselect, out obj_dataset);

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.tree.loadbyname", str_extraselect);
            }
            return (int_retval);
        }

        #endregion

        #region "Ifexists"
        
        /// <summary>
        /// True only when a DataSet is held and its first table has at least one row; the
        /// accessors, edit and delete all use it as their precondition.
        /// </summary>
        public bool ifexists
        {
            get
            {
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0) { return (true); }
                return (false);
            }
        }
        #endregion
         #region "getrootlabelid" 
       
        /// <summary>
        /// Finds the label whose parent_labelid is empty for the current tree, which is the root
        /// row that add inserts. The status from GetSingleValue is not checked, so the caller
        /// receives only the string.
        /// </summary>
        public string getrootlabelid()
        {          
            string str_query = "";
            string str_rootnodeid = "";

            str_query = "Select labelid from " + obj_db.configdb + "appl_tree_label appl_tree_label where tree_id='" + id + "'and parent_labelid=''";
            obj_db.GetSingleValue(str_query,0,out str_rootnodeid);
            return str_rootnodeid;
        }
        #endregion
        #region "addCRUD"
        /// <summary>
        /// Generates new tree and root label ids with getuniquenumber seeded by the current user's
        /// user_kid, then passes them to the overload below. obj_user must therefore be set.
        /// </summary>
        public int add(string str_versionid, string str_name, string str_homepageoid, string str_homepageotype, int int_accesstype, out tree obj_tree)
        {
            obj_tree = null;
            string  str_labelid = "";
            string str_treeid = "";
            int int_retval = -1;
            try
            {
                str_treeid = glbfunctions.getuniquenumber(obj_user.user_kid);
                str_labelid = glbfunctions.getuniquenumber(obj_user.user_kid);
                int_retval = add(str_versionid, str_name, str_treeid, str_labelid, str_homepageoid, str_homepageotype, int_accesstype, out obj_tree);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.tree.add", "");
            }
            return (int_retval); 
         }

        /// <summary>
        /// Validates the inputs, rejects a name that any tree already has, inserts the tree row and
        /// then its root label, and returns a freshly loaded instance in obj_tree. import uses this
        /// overload so the ids from the exported XML are kept.
        /// </summary>
        public int add(string str_versionid, string str_name, string str_treeid, string str_labelid, string str_homepageoid, string str_homepageotype, int int_accesstype, out tree obj_tree)
        {
            obj_tree = null;
            int int_retval = -1;
            string str_query = "";
            string str_count = "";
            try
            {
                // Returns 501 when ValidateParameter rejects the name, and 108 when it rejects the
                // home object id.
                if (!(glbfunctions.ValidateParameter(str_name, true, true, true, 50))) { return (501);}
                if (!(glbfunctions.ValidateParameter(str_homepageoid, false,false,false, 30))) { return (108); }
                //checking duplicate Name
                str_query = "select count(tree_name) from " + obj_db.configdb + "appl_tree  " + obj_db.nolock +
                            " where tree_name = N'" + str_name.Replace("'", "''") + "' ";
                // A failing count query returns its own status; otherwise a count above zero
                // returns 503. The count covers every row of appl_tree, with no tenant or version
                // filter.
                int_retval = obj_db.GetSingleValue(str_query, 0, out str_count);
                if (int_retval != 0) { return (int_retval); }
                if (Convert.ToInt32(str_count) > 0) { return (503); }
                
                // The row is stamped with the current user, the database's getdate() and
                // obj_db.tenantid; accesstype is written unquoted as a number.
                str_query =
                        "insert into " + obj_db.configdb + "appl_tree " + obj_db.rowlock +
                        " (tree_id," + "version_id" + ",tree_name,created_by,created_date,home_objectid,home_objecttype,tenant_id,accesstype)" +
                        "values " +
                            "('" + sqlescape(str_treeid) +
                            "','" + sqlescape(str_versionid) + "',N'" +            
                            str_name.Replace("'", "''") + "','" + 
                            obj_user.user_kid + "',getdate(),'" +
                            str_homepageoid.Replace("'", "''") + "','" +
                            str_homepageotype.Replace("'", "''") + "','" +
                            obj_db.tenantid + "'," +
                            int_accesstype +
                            ")";
                // The tree row is inserted before the root label, so if the label insert fails the
                // tree row stays in place.
                int_retval = obj_db.Execute(str_query);
                if (int_retval != 0) { return (int_retval); }

                // The empty parent_labelid marks this label as the root, which getrootlabelid and
                // addtree both rely on. It gets fixed lid, rid and level values, and its text is
                // the tree name. updatetreename keeps that text in step by updating level=1.
                str_query = "Insert into " + obj_db.configdb + "appl_tree_label " + obj_db.rowlock +
                                " (tree_id,labelid,parent_labelid,lid,rid,level,text) " +
                                " Values ('" + sqlescape(str_treeid) + "','" + sqlescape(str_labelid) + "','','1','2','1',N'" + str_name.Replace("'", "''") + "')";
                int_retval = obj_db.Execute(str_query);

                if (int_retval != 0) { return (int_retval); }
                // The result goes into a new instance, so this object's own obj_dataset is left
                // unchanged; the new instance's load status becomes the return value.
                obj_tree = new tree();
                obj_tree.db = obj_db;
                obj_tree.loggedinuser = obj_user;
                int_retval = obj_tree.load(str_treeid);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.tree.add", str_query);
            }
            return (int_retval);
        }
        #endregion

        #region "Editing Tree"
        /// <summary>
        /// Returns 502 unless a tree is loaded, then runs the same validation as add. Because the
        /// duplicate check excludes this tree's own id, keeping the current name passes. After
        /// updating appl_tree it renames the root label. obj_dataset is not reloaded, so name and
        /// the other accessors show the old values until load runs again.
        /// </summary>
        public int edit(string str_name, string str_homepageoid, string str_homepageotype, int int_accesstype)
        {
            int int_retval = -1;
            string str_query = "";
            string str_count = "";
            try
            {
                if (!ifexists)
                {
                    return (502);
                }
                if (!(glbfunctions.ValidateParameter(str_name, true, true, true, 50))) { return (501); }
                if (!(glbfunctions.ValidateParameter(str_homepageoid, false, false, false, 30))) { return (108); }

                str_query = "select count(tree_name) from " + obj_db.configdb + "appl_tree  " + obj_db.nolock +
                            " where tree_name = N'" + str_name.Replace("'", "''") + "' and tree_id != '" + id + "' ";
                int_retval = obj_db.GetSingleValue(str_query, 0, out str_count);
                if (int_retval != 0) { return (int_retval); }
                if (Convert.ToInt32(str_count) > 0) { return (503); }
                
                str_query = "update " + obj_db.configdb + "appl_tree  " + obj_db.rowlock + "  set tree_name = N'" + str_name.Replace("'", "''") + "',home_objectid='" + str_homepageoid.Replace("'", "''") + "',home_objecttype='" + str_homepageotype.Replace("'", "''") + "',accesstype=" + int_accesstype + " where tree_id = '" + id + "'";
                int_retval = obj_db.Execute(str_query);
                if (int_retval != 0) { return (int_retval); }
                // The root label text has to match the tree name, so the label rename follows the
                // tree update; if the label check or update fails, the tree row already holds the
                // new name.
                int_retval = updatetreename(str_name);
                if (int_retval != 0) { return (int_retval); }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.tree.edit", str_query);
            }
            return (int_retval);
        }

        /// <summary>
        /// Rejects the name when another tree has a level-1 label with the same text, then sets the
        /// text of this tree's level-1 labels. It uses id, so a tree must be loaded.
        /// </summary>
        public int updatetreename(string str_name)
        {            
            int int_retval = -1;
            string str_query = "";
            string str_count = "";
            try
            {               
                if (!(glbfunctions.ValidateParameter(str_name, true, true, true, 50)))
                {
                    return (501);
                }

                str_query = "select count(text) from " + obj_db.configdb + "appl_tree_label  " + obj_db.nolock +
                            " where text = N'" + str_name.Replace("'", "''") + "' and tree_id != '" + id + "' and level=1";
                int_retval = obj_db.GetSingleValue(str_query, 0, out str_count);
                if (int_retval != 0) { return (int_retval); }
                if (Convert.ToInt32(str_count) > 0) { return (503); }
                
                str_query = "update " + obj_db.configdb + "appl_tree_label  " + obj_db.rowlock + "  set text = N'" + str_name.Replace("'", "''") + "' where tree_id = '" + id + "' and level=1";
                int_retval = obj_db.Execute(str_query);

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.tree.updatetreename", str_query);
            }
            return (int_retval);
        }
        #endregion
        #region "Delete Tree"
        /// <summary>
        /// Removes the tree row, then its labels, tree items and search items, in that order, and
        /// stops at the first nonzero status. The statements run one at a time with no transaction
        /// here, so a failure leaves the earlier deletes in place. obj_dataset still holds the row
        /// afterwards, so ifexists remains true.
        /// </summary>
        public int delete()
        {
            string str_query = "";
            int int_retval = -1;
            try
            {
                if (!ifexists)
                {
                    return (502);
                }
                
                str_query = "delete from " + obj_db.configdb + "appl_tree  " + obj_db.rowlock + " where tree_id ='" + id + "'";
                int_retval = obj_db.Execute(str_query);
                if ((int_retval != 0)) { return (int_retval); }

                str_query = "delete from " + obj_db.configdb + "appl_tree_label  " + obj_db.rowlock + " where tree_id ='" + id + "'";
                int_retval = obj_db.Execute(str_query);
                if ((int_retval != 0)) { return (int_retval); }

                // appl_treeitems and appl_searchitems key on a column named treeid, not tree_id.
                str_query = "delete from " + obj_db.configdb + "appl_treeitems  " + obj_db.rowlock + " where treeid ='" + id + "'";
                int_retval = obj_db.Execute(str_query);
                if ((int_retval != 0)) { return (int_retval); }            

                str_query = "delete from " + obj_db.configdb + "appl_searchitems  " + obj_db.rowlock + " where treeid ='" + id + "'";
                int_retval = obj_db.Execute(str_query);

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.tree.edit", str_query);
            }
            return (int_retval);
        }
        
        #endregion

        #region "Export Import"
        /// <summary>
        /// Builds an Object element holding the Tree element, then Treelabels, then the search XML,
        /// which are the element paths import reads. A failing step returns its status with str_xml
        /// only partly built; an exception returns -1.
        /// </summary>
        public int export(out string str_xml)
        {
            str_xml = "";
            int int_retval = -1;
            string str_contents = "";

            string str_treelabelxml = "";
            string str_treesearchxml = "";
            try
            {
                str_xml = "<Object id=\"" + glbfunctions.encodexml(id) + "\" type=\"" + glbfunctions.encodexml("2110") + "\" versionid=\"" + versionid + "\">";
                int_retval = gettreexml(out str_contents);
                if (int_retval != 0) { return (int_retval); }
                str_xml = str_xml + str_contents;
                int_retval = gettreelabelxml(out str_treelabelxml);
                if (int_retval != 0) { return (int_retval); }
                str_xml = str_xml + str_treelabelxml;
                int_retval = gettreesearchxml(out str_treesearchxml);
                if (int_retval != 0) { return (int_retval); }
                str_xml = str_xml + str_treesearchxml;
                str_xml = str_xml + "</Object>";
               
             }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.tree.export", "");
                int_retval = -1;
            }
            return (int_retval);
        }

        /// <summary>
        /// Fetches every label of this tree and concatenates each label's own export output inside
        /// Treelabels, disposing each label after use. An empty list produces an empty Treelabels
        /// element. addtree expects each Label to carry id, parent_labelid, lid, rid, level and
        /// text attributes, with its object entries under the first child.
        /// </summary>
        private int gettreelabelxml(out string str_xml)
        {
            str_xml = "";
            string str_labelsxml = "";
            int int_retval = 0;

            treelabellist obj_list = null;
            try
            {
                int_retval = gettreelabellist(out obj_list);
                if (int_retval != 0) { return (int_retval); }
                str_xml = "<Treelabels>";
                if (obj_list != null)
                {
                    if (obj_list.items.Count > 0)
                    {
                        foreach (treelabel item in obj_list)
                        {
                            item.export(out str_labelsxml);
                            // A label whose export returns null or an empty string adds nothing.
                            if (str_labelsxml != "" && str_labelsxml != null)
                            {
                                str_xml = str_xml + str_labelsxml;
                            }
                            item.Dispose();
                        }
                    }
                }
                obj_list = null;
                str_xml = str_xml + "</Treelabels>";
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.tree.gettreelabelxml()", "");
            }
            return (int_retval);
        }

        /// <summary>
        /// Delegates to treesearchitems bound to this tree's id and appends its XML as it is. The
        /// export status is not captured, and int_retval is never changed from 0, so this method
        /// always returns 0.
        /// </summary>
        private int gettreesearchxml(out string str_xml)
        {
            str_xml = "";
            int int_retval = 0;

            treesearchitems obj_treesearch = null;
            try
            {
                obj_treesearch = new treesearchitems();
                obj_treesearch.db = obj_db;
                obj_treesearch.loggedinuser = obj_user;
                if (int_retval != 0) { return (int_retval); }

                obj_treesearch.treeid = id;
                obj_treesearch.export(out str_xml);         
                obj_treesearch.Dispose();
                obj_treesearch = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.tree.gettreesearchxml()", "");
            }
            return (int_retval);
        }

        /// <summary>
        /// Creates a label list bound to this tree and returns the getlabels status; the list is
        /// handed back even when that status is nonzero.
        /// </summary>
        private int gettreelabellist(out treelabellist obj_list)
        {
            obj_list = null;
            obj_list = new treelabellist();
            obj_list.db = obj_db;
            obj_list.loggedinuser = obj_user;
            obj_list.treeid = id;
             
            return(obj_list.getlabels()); 
        }

        /// <summary>
        /// Produces an empty Tree element whose attributes pass through encodexml. import reads
        /// homepageoid, homepageotype and accesstype from it, and addtreexml reads name and
        /// createdby. It always returns 0.
        /// </summary>
        private int gettreexml(out string str_xml)
        {
            str_xml = "";
            int int_retval = 0;
                str_xml = "<Tree id=\"" + glbfunctions.encodexml(id) + "\" name=\"" + glbfunctions.encodexml(name) + "\" createdby=\"" + glbfunctions.encodexml(createdby) + "\" created_date=\"" + glbfunctions.encodexml(createddate) + "\" homepageoid =\"" + glbfunctions.encodexml(homepageoid) + "\" homepageotype =\"" + glbfunctions.encodexml(homepageotype) + "\" accesstype =\"" + glbfunctions.encodexml(accesstype.ToString()) + "\">";
                str_xml = str_xml + "</Tree>";
            return (int_retval);
        }

        /// <summary>
        /// Restores a tree from export XML. Setting XmlResolver to null stops external entity and
        /// DTD references from being fetched. The method reads the ids, replaces any existing tree
        /// with the same id, recreates the tree and its labels, then reloads the search items. Each
        /// step returns its status on failure.
        /// </summary>
        public int import(string str_xml)
        {
            int int_retval = -1;
            string str_xmltreeid = "";
            string str_versionid = "";
            string str_homepageoid = "";
            string str_homepageotype = "";
            string str_accesstype = "";
            int int_accesstype = 0;
            try
            {
                XmlDocument objXMLDoc = new XmlDocument();
                objXMLDoc.XmlResolver = null;
                objXMLDoc.LoadXml(str_xml);

                XmlNode obj_node = objXMLDoc.SelectSingleNode("//Object");
                xmlutil.getattribute(null, obj_node, "id", out str_xmltreeid);
                xmlutil.getattribute(null, obj_node, "versionid", out str_versionid);
                // homepageoid, homepageotype and accesstype are read from the Tree element. Each
                // is empty when that attribute is absent.
                XmlNode obj_treenode = objXMLDoc.SelectSingleNode("//Object/Tree") ?? obj_node;
                xmlutil.getattribute(null, obj_treenode, "homepageoid", out str_homepageoid);
                xmlutil.getattribute(null, obj_treenode, "homepageotype", out str_homepageotype);
                xmlutil.getattribute(null, obj_treenode, "accesstype", out str_accesstype);
                // accesstype defaults to 1 when it is missing, not numeric, or 0. For example, ""
                // fails TryParse and becomes 1, "0" becomes 1, and "3" stays 3.
                if (!int.TryParse(str_accesstype, out int_accesstype))
                { 
                    int_accesstype = 1; 
                }
                if (int_accesstype == 0)
                { 
                    int_accesstype = 1; 
                }
                // A zero status with no row means the tree is new. When a row does come back, the
                // old tree is deleted first so the exported ids and name can be reused; without
                // that, add's all-tree duplicate-name check would return 503.
                int_retval = load(str_xmltreeid);
                if (int_retval != 0) { return (int_retval); }
                if (ifexists == true)
                {
                    int_retval = this.delete();
                    if (int_retval != 0) { return (int_retval); } 
                }
                int_retval = addtree(objXMLDoc, str_xmltreeid, str_versionid, str_homepageoid, str_homepageotype, int_accesstype);
                if (int_retval != 0) { return (int_retval); } 

                int_retval = addsearchtree(objXMLDoc, str_xmltreeid);
                if (int_retval != 0) { return (int_retval); } 

                objXMLDoc = null;
                obj_node = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.tree.import", "");
                int_retval = -1;
            }
            return (int_retval);
        }

        #region "Label"
        
        /// <summary>
        /// Walks Label elements in document order. The label with an empty parent_labelid creates
        /// the tree row and root label, keeping its exported id. Every other label loads its parent
        /// and adds itself as a child, so a parent must appear before its children in the XML. With
        /// no Label elements, nothing sets int_retval and the method returns -1.
        /// </summary>
        private int addtree(XmlDocument obj_xmldoc, string str_treeid, string str_versionid, string str_homepageid, string str_homepageotype, int int_accesstype)
        {
            int int_retval = -1;
            treelabel obj_treelabel = null;
            treelabel obj_newtreelabel = null;
            string str_labelid = "";
            string str_parentlabelid = "";
            string str_lid = "";
            string str_rid = "";
            string str_level = "";
            string str_displayname = "";
            try
            {
                foreach (XmlNode obj_node in obj_xmldoc.SelectNodes("//Object/Treelabels/Label"))
                {
                    Fendetec.Util.xmlutil.getattribute(null, obj_node, "id", out str_labelid);
                    Fendetec.Util.xmlutil.getattribute(null, obj_node, "parent_labelid", out str_parentlabelid);
                    Fendetec.Util.xmlutil.getattribute(null, obj_node, "lid", out str_lid);
                    Fendetec.Util.xmlutil.getattribute(null, obj_node, "rid", out str_rid);
                    Fendetec.Util.xmlutil.getattribute(null, obj_node, "level", out str_level);
                    Fendetec.Util.xmlutil.getattribute(null, obj_node, "text", out str_displayname);
                    obj_treelabel = new treelabel();
                    obj_treelabel.db = obj_db;
                    obj_treelabel.loggedinuser = obj_user;
                    if (str_parentlabelid == "")
                    {
                        // addtreexml takes the tree name from the Tree element's name attribute,
                        // not from this label's text.
                        int_retval = addtreexml(str_treeid, str_versionid, str_labelid, str_displayname, str_homepageid, str_homepageotype, int_accesstype, obj_xmldoc);
                        if (int_retval != 0) { return (int_retval); }

                        // The root label was inserted by add under str_labelid, so loading it here
                        // lets its object entries be attached.
                        int_retval = obj_treelabel.load(str_labelid);
                        if (int_retval != 0) { return (int_retval); }

                        int_retval = addlabelitems(obj_treelabel, obj_node);
                        if (int_retval != 0) { return (int_retval); }
                    }
                    else
                    {
                        int_retval = obj_treelabel.load(str_parentlabelid);
                        if (int_retval != 0) { return (int_retval); }

                        // Each child is created under its exported id and is disposed once its
                        // items have been added.
                        int_retval = obj_treelabel.addchildlabel(str_labelid, str_displayname, out obj_newtreelabel);
                        if (int_retval != 0) { return (int_retval); }

                        int_retval = addlabelitems(obj_newtreelabel, obj_node);
                        if (int_retval != 0) { return (int_retval); }

                        obj_newtreelabel.Dispose();
                        obj_newtreelabel = null;
                    }
                    obj_treelabel.Dispose();
                    obj_treelabel = null;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.tree.addtree", "");
            }
            return (int_retval);
        }
        
        #endregion
        #region "search"
        /// <summary>
        /// Clears this tree's existing search items, then adds one item for each Searchitem
        /// element. The loop does not stop on a failed addobject, and only the last status is
        /// returned. With no Searchitem elements, the truncateitems status is returned.
        /// </summary>
        private int addsearchtree(XmlDocument obj_xmldoc, string str_treeid)
        {
            int int_retval = -1;
            
            XmlNodeList obj_nodelist;
            treesearchitems obj_tree = null;

            string str_objectid = "";
            string str_objecttype = "";
            try
            {

                obj_tree = new treesearchitems();
                obj_tree.db = obj_db;
                obj_tree.loggedinuser = obj_user;
                obj_tree.treeid = str_treeid;

                int_retval = obj_tree.truncateitems();
                obj_nodelist = obj_xmldoc.SelectNodes("//Object/Searchitems/Searchitem");
                if (obj_nodelist != null && obj_nodelist.Count > 0)
                {
                    foreach (XmlNode obj_node in obj_nodelist)
                    {
                        Fendetec.Util.xmlutil.getattribute(null, obj_node, "objectid", out str_objectid);
                        Fendetec.Util.xmlutil.getattribute(null, obj_node, "objecttype", out str_objecttype);
                        int_retval = obj_tree.addobject(str_objectid, str_objecttype);
                    }
                }
                obj_nodelist = null;
                obj_xmldoc = null;
                obj_tree.Dispose();
                obj_tree = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.tree.addsearchtree", "");
            }
            return (int_retval);
        }
        #endregion
        
        /// <summary>
        /// Reads object entries from the label element's first child node. Each entry is added to
        /// the label, and then its order is set. It returns 0 when the label has no children or its
        /// first child is empty, and it stops at the first nonzero status.
        /// </summary>
        private int addlabelitems(treelabel obj_newtreelabel, XmlNode obj_xmlnode)
        {
            string str_objectid = "";
            string str_orderid = "";
            int int_orderid;
            string str_objecttype = "";
            int int_retval = -1;
            try
            {
                if (obj_xmlnode.ChildNodes.Count > 0)
                {
                    if (obj_xmlnode.ChildNodes[0].ChildNodes.Count > 0)
                    {
                        foreach (XmlNode obj_node in obj_xmlnode.ChildNodes[0].ChildNodes)
                        {
                            Fendetec.Util.xmlutil.getattribute(null, obj_node, "objectid", out str_objectid);
                            Fendetec.Util.xmlutil.getattribute(null, obj_node, "orderid", out str_orderid);
                            // When orderid is missing or not numeric, TryParse leaves int_orderid
                            // at 0, so that order is applied.
                            int.TryParse(str_orderid, out int_orderid);
                            Fendetec.Util.xmlutil.getattribute(null, obj_node, "objecttype", out str_objecttype);
                            int_retval = obj_newtreelabel.addobject(str_objectid, str_objecttype);
                            if (int_retval != 0) { return (int_retval); }
                            int_retval = obj_newtreelabel.updateobjectorder(str_objectid, int_orderid);
                            if (int_retval != 0) { return (int_retval); }
                        }
                    }
                    else
                    {
                        return(0);
                    }
                }
                else
                {
                    return(0);
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.tree.addlabelitems", "");
            }
            return (int_retval);
        }

     

        #region "add Tree"
        /// <summary>
        /// Reads name and createdby from the Tree element and inserts through the id-preserving add
        /// overload. It then reloads this instance under the new id, so id and the other accessors
        /// refer to the imported tree. The separate instance that add returns is disposed.
        /// </summary>
        private int addtreexml(string str_treeid, string str_versionid,string str_labelid, string str_displayname, string str_homepageoid, string str_homepageotype, int int_accesstype, XmlDocument obj_xmldoc)
        {
            int int_retval = -1;
            XmlNode obj_node = null;

            tree obj_tree = null;
            
            string str_name;
            string str_createdby;
            try
            {
                obj_node = obj_xmldoc.SelectSingleNode("//Object/Tree");
                Fendetec.Util.xmlutil.getattribute(null, obj_node, "name", out str_name);
                Fendetec.Util.xmlutil.getattribute(null, obj_node, "createdby", out str_createdby);
                checkUserId(str_createdby);
                int_retval = add(str_versionid, str_name, str_treeid, str_labelid, str_homepageoid, str_homepageotype, int_accesstype, out obj_tree);
                if (int_retval != 0) { return (int_retval); }
                // Reloading matters here because addtree next loads labels by id and later steps
                // use this object's id.
                int_retval = load(str_treeid);
                if (obj_tree != null)
                {
                    obj_tree.Dispose();
                }
                obj_tree = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.tree.addtreexml", "");
            }
            return (int_retval);
        }
        #endregion

        #region "Check User"

        /// <summary>
        /// Asks the current user object for the default creator matching the given id. Exceptions
        /// are logged through errorlogger, and an empty string is returned instead.
        /// </summary>
        private string checkUserId(string str_userid)
        {
            string str_defaultuser = "";
            try
            {
                str_defaultuser = obj_user.getdefaultcreator(str_userid);
            }
            catch (Exception ex)
            {
                Fendetec.Util.errorlogger.logerror(ex);
            }
            return str_defaultuser;

        }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Clears the user and database references and disposes the held DataSet only when called
        /// with true. IsDisposed is also set only in that branch, so the finalizer's call with
        /// false changes nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_user = null;
                    obj_db = null;
                    if (obj_dataset != null) { obj_dataset.Dispose(); }
                    obj_dataset = null;
                    IsDisposed = true;
                }
            }
        }
        /// <summary>
        /// Runs the releasing path, then suppresses finalization because nothing is left for the
        /// finalizer to do.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Calls Dispose(false), which has no effect in this class.
        /// </summary>
        ~tree()
        {
            Dispose(false);
        }
        #endregion IDisposable Members

        #endregion
        #endregion
    }
}
