/*
 * Maintains the search settings of a single tree, stored in appl_searchitems (object links) and
 * appl_searchfreetext (classification links), all keyed by treeid. The add methods check whether a
 * row exists before inserting it, and the truncate methods delete groups of rows by objecttype.
 * The readers either return raw rows or pass the stored object ids to the class for that object
 * type, which builds the full records. db and treeid must be set before any call; loggedinuser is
 * passed on to those helper classes. Each method returns the karomidb status, where 0 means
 * success, and -1 after a caught exception, which is logged with the query.
 */
using System;
using System.Management;
using System.Linq;
using Fendetec.Util;

using System.Data;
using Fendetec.Security;
using Fendetec.DMS;
using Fendetec.DMS.SqlStorage;
using Fendetec.Forms;
using Fendetec.Workflow;
using Fendetec.Global;
namespace Fendetec.Application
{
    /// <summary>
    /// Holds no cached rows between calls, so every method reads or writes the database directly
    /// for the current treeid.
    /// </summary>
    public class treesearchitems:IDisposable
    {
        /// <summary>
        /// Connection used to build, run and log every query; it is also given to each helper
        /// object created while resolving ids.
        /// </summary>
        private karomidb obj_db = null;
        private DataSet obj_dataset = null;
        /// <summary>
        /// Logged-in user passed to the helper classes that turn ids into records; the SQL here
        /// never reads it.
        /// </summary>
        private user obj_user = null;
        private bool IsDisposed;
        /// <summary>
        /// Key for every query. It starts as an empty string; if it is set to null, Replace throws
        /// in each method that reads it, and the catch logs the error and returns -1.
        /// </summary>
        private string str_treeid = "";
       
        
        public karomidb db { get { return obj_db; } set { obj_db = value; } }
        public user loggedinuser { get { return obj_user; } set { obj_user = value; } }
        public string treeid { get { return str_treeid; } set { str_treeid = value; } }

        public treesearchitems() { }


        /// <summary>
        /// Deletes every appl_searchitems row of the tree, whatever its objecttype;
        /// appl_searchfreetext is not touched. The result is whatever Execute returns.
        /// </summary>
        public int truncateitems()
        {
            Int32 _retval = -1;
            String strQuery = "";

            try
            {
               
                strQuery = "Delete from " + obj_db.configdb + "appl_searchitems " + obj_db.rowlock + " where treeid = '" + str_treeid.Replace("'","''") + "'";
                _retval = obj_db.Execute(strQuery);

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.treesearchitems.truncateitems", strQuery);
                _retval = -1;
            }
            return (_retval);
        }

        /// <summary>
        /// Deletes only the tree's appl_searchitems rows with objecttype 2104, the same code
        /// getobject sends to getsearchobjects, and keeps every other linked object.
        /// </summary>
        public int truncatesearchitems()
        {
            Int32 _retval = -1;
            String strQuery = "";

            try
            {

                strQuery = "Delete from " + obj_db.configdb + "appl_searchitems " + obj_db.rowlock + " where treeid = '" + str_treeid.Replace("'", "''") + "' and objecttype='2104'";
                _retval = obj_db.Execute(strQuery);

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.treesearchitems.truncatesearchitems", strQuery);
                _retval = -1;
            }
            return (_retval);
        }
        /// <summary>
        /// Deletes the tree's appl_searchitems rows with any objecttype except 2104, then its
        /// appl_searchfreetext rows except 2104. That second delete covers the '0022' rows written
        /// by the addfreetext methods.
        /// </summary>
        public int truncatefreetextitems()
        {
            Int32 _retval = -1;
            String strQuery = "";

            try
            {

                strQuery = "Delete from " + obj_db.configdb + "appl_searchitems " + obj_db.rowlock + " where treeid = '" + str_treeid.Replace("'", "''") + "' and objecttype<>'2104'";
                _retval = obj_db.Execute(strQuery);
                strQuery = "Delete from " + obj_db.configdb + "appl_searchfreetext " + obj_db.rowlock + " where treeid = '" + str_treeid.Replace("'", "''") + "' and objecttype<>'2104'";
                // _retval is overwritten here, so the method returns only the status of the second
                // delete.
                _retval = obj_db.Execute(strQuery);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.treesearchitems.truncatesearchitems", strQuery);
                _retval = -1;
            }
            return (_retval);
        }
 
        /// <summary>
        /// Links an object to the tree only if the exact treeid, objectid and objecttype triple is
        /// not stored yet, so repeated calls leave one row. When the row already exists, the status
        /// of the count query is returned. A null id or type is stored as an empty string.
        /// </summary>
        public Int32 addobject(string str_objectid, string str_objecttype)
        {
            Int32 _retval = -1;
            String strQuery = "";
            string str_value = "";

            try
            {
                strQuery = "select count(*) from " + obj_db.configdb + "appl_searchitems " + obj_db.nolock + " where treeid='" + str_treeid.Replace("'","''") + "' and objectid='" + (str_objectid ?? "").Replace("'", "''") + "' and objecttype='" + (str_objecttype ?? "").Replace("'", "''") + "'";
                _retval = obj_db.GetSingleValue(strQuery, 0, out str_value);

                // The count comes back as text in str_value; a value that is not numeric makes
                // Convert.ToInt32 throw, and the catch returns -1.
                if (Convert.ToInt32(str_value)==0)
                {
                    strQuery = "Insert into " + obj_db.configdb + "appl_searchitems " + obj_db.rowlock + " (treeid,objectid,objecttype) Values ('" + str_treeid.Replace("'", "''") + "','" + (str_objectid ?? "").Replace("'", "''") + "','" + (str_objecttype ?? "").Replace("'", "''") + "')";
                    _retval = obj_db.Execute(strQuery);
                }
                
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.treesearchitems.addobject", strQuery);
                _retval = -1;
            }
            return (_retval);
        }


        /// <summary>
        /// Stores a classification as a facet, which is classificationtype 1 with objecttype
        /// '0022', at position int_orderid. If that classification is already a facet of the tree,
        /// nothing is written, so its order_id keeps its old value.
        /// </summary>
        public Int32 addfreetextfacet(string str_classficiationid, int int_orderid)
        {
            Int32 _retval = -1;
            String strQuery = "";
            string str_value = "";

            try
            {
                // The existence check includes classificationtype, so one classification can be
                // stored separately as a facet, a search-by field and a display field.
                strQuery = "select count(*) from " + obj_db.configdb + "appl_searchfreetext " + obj_db.nolock + " where treeid='" + str_treeid.Replace("'", "''") + "' and objectid='" + (str_classficiationid ?? "").Replace("'", "''") + "' and objecttype='0022' and classificationtype=1";
                _retval = obj_db.GetSingleValue(strQuery, 0, out str_value);

                if (Convert.ToInt32(str_value) == 0)
                {
                    strQuery = "Insert into " + obj_db.configdb + "appl_searchfreetext " + obj_db.rowlock + " (treeid,objectid,objecttype,classificationtype,order_id) Values ('" + str_treeid.Replace("'", "''") + "','" + (str_classficiationid ?? "").Replace("'", "''") + "','0022',1," + int_orderid + ")";
                    _retval = obj_db.Execute(strQuery);
                }

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.treesearchitems.addfreetextfacet", strQuery);
                _retval = -1;
            }
            return (_retval);
        }

        /// <summary>
        /// Same check-then-insert as addfreetextfacet, but with classificationtype 2. For example,
        /// addfreetextsearchby("C1", 4) inserts (treeid, 'C1', '0022', 2, 4) unless C1 is already
        /// stored with type 2 for this tree.
        /// </summary>
        public Int32 addfreetextsearchby(string str_classficiationid, int int_orderid)
        {
            Int32 _retval = -1;
            String strQuery = "";
            string str_value = "";

            try
            {
                strQuery = "select count(*) from " + obj_db.configdb + "appl_searchfreetext " + obj_db.nolock + " where treeid='" + str_treeid.Replace("'", "''") + "' and objectid='" + (str_classficiationid ?? "").Replace("'", "''") + "' and objecttype='0022' and classificationtype=2";
                _retval = obj_db.GetSingleValue(strQuery, 0, out str_value);

                if (Convert.ToInt32(str_value) == 0)
                {
                    strQuery = "Insert into " + obj_db.configdb + "appl_searchfreetext " + obj_db.rowlock + " (treeid,objectid,objecttype,classificationtype,order_id) Values ('" + str_treeid.Replace("'", "''") + "','" + (str_classficiationid ?? "").Replace("'", "''") + "','0022',2," + int_orderid + ")";
                    _retval = obj_db.Execute(strQuery);
                }

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.treesearchitems.addfreetextfacet", strQuery);
                _retval = -1;
            }
            return (_retval);
        }

        /// <summary>
        /// Same check-then-insert with classificationtype 3; an existing row keeps its order_id.
        /// </summary>
        public Int32 addfreetextdisplayfield(string str_classficiationid, int int_orderid)
        {
            Int32 _retval = -1;
            String strQuery = "";
            string str_value = "";

            try
            {
                strQuery = "select count(*) from " + obj_db.configdb + "appl_searchfreetext " + obj_db.nolock + " where treeid='" + str_treeid.Replace("'", "''") + "' and objectid='" + (str_classficiationid ?? "").Replace("'", "''") + "' and objecttype='0022' and classificationtype=3";
                _retval = obj_db.GetSingleValue(strQuery, 0, out str_value);

                if (Convert.ToInt32(str_value) == 0)
                {
                    strQuery = "Insert into " + obj_db.configdb + "appl_searchfreetext " + obj_db.rowlock + " (treeid,objectid,objecttype,classificationtype,order_id) Values ('" + str_treeid.Replace("'", "''") + "','" + (str_classficiationid ?? "").Replace("'", "''") + "','0022',3," + int_orderid + ")";
                    _retval = obj_db.Execute(strQuery);
                }

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.treesearchitems.addfreetextfacet", strQuery);
                _retval = -1;
            }
            return (_retval);
        }

        /// <summary>
        /// Returns every appl_searchitems row of the tree sorted by order_id. export reads the
        /// columns by position, so the order objectid, order_id, objecttype must stay as it is.
        /// </summary>
        public Int32 getorderobjects(out DataSet obj_ds)
        {
            obj_ds = null;
            String str_query = "";
            Int32 _retval = -1;
            try
            {
               
            str_query = "Select objectid,order_id,objecttype from " + obj_db.configdb + "appl_searchitems appl_searchitems " + obj_db.nolock + " where treeid='" + str_treeid.Replace("'","''") + "' order by order_id";            
            _retval = obj_db.GetDataSet(str_query, out obj_ds);

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.treesearchitems.getorderobjects", str_query);
                _retval = -1;
            }
            return (_retval);

        }

        /// <summary>
        /// Sends the request to the private reader for the type code: 2024 to boxes, 9001 to
        /// workflow definitions, 1702 to forms and 2104 to searches. Any other code runs nothing
        /// and returns -1 with obj_objectds null.
        /// </summary>
        public Int32 getobject(string str_objecttype, out DataSet obj_objectds)
        {
            obj_objectds = null;
            Int32 _retval = -1;


            try
            {
                if (str_objecttype == "2024")
                {
                    _retval = getboxobjects(out obj_objectds);
                }
                else if (str_objecttype == "9001")
                {
                    _retval = getworkflowobjects(out obj_objectds);
                }
                else if (str_objecttype == "1702")
                {
                    _retval = getformobjects(out obj_objectds);
                }
                else if (str_objecttype == "2104")
                {
                    _retval = getsearchobjects(out obj_objectds);
                }





            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.treesearchitems.getobject", "");
                _retval = -1;
            }
            return (_retval);

        }
        /// <summary>
        /// Lists only the links with codes 2024, 1702 and 9001, so saved searches (2104) are left
        /// out.
        /// </summary>
        public Int32 getsearchableobjects(out DataSet obj_ds)
        {
            obj_ds = null;
            String str_query = "";
            Int32 _retval = -1;
            try
            {

                str_query = "Select objectid,objecttype from " + obj_db.configdb + "appl_searchitems appl_searchitems " + obj_db.nolock + " where treeid='" + str_treeid.Replace("'", "''") + "' and objecttype in ('2024','1702','9001')";
                _retval = obj_db.GetDataSet(str_query, out obj_ds);

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.treesearchitems.getorderobjects", str_query);
                _retval = -1;
            }
            return (_retval);

        }


        /// <summary>
        /// Reads the facet classification ids (classificationtype 1) in order_id order and passes
        /// that dataset to classificationlist.getitems, which fills obj_objectds and gives the
        /// returned status. If the tree has no facets, the method returns the query's 0 while
        /// obj_objectds stays null, so callers must handle a null dataset on success.
        /// </summary>
        public Int32 getfacets(out DataSet obj_objectds)
        {
            obj_objectds = null;
            String str_query = "";
            Int32 _retval = -1;

            DataSet obj_ds = null;
            try
            {

                str_query = "Select objectid from " + obj_db.configdb + "appl_searchfreetext " + obj_db.nolock + " Where treeid='" + str_treeid.Replace("'", "''") + "' and classificationtype=1 order by order_id asc";
                _retval = obj_db.GetDataSet(str_query, out obj_ds);

                if (_retval != 0)
                {
                    return (_retval);
                }

                if (obj_ds != null)
                {
                    if (obj_ds.Tables[0].Rows.Count > 0)
                    {
                        classificationlist obj_classifications = new classificationlist();
                        obj_classifications.db = obj_db;
                        obj_classifications.loggedinuser = obj_user;
                        _retval = obj_classifications.getitems(ref obj_ds, out obj_objectds);
                        // The helper is disposed once it has built its output; the id dataset is
                        // disposed next, after the helper no longer needs it.
                        obj_classifications.Dispose();
                    }
                    obj_ds.Dispose();
                }
                obj_ds = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.treesearchitems.getfreetextsearchby", str_query);
                _retval = -1;
            }
            return (_retval);

        }
        /// <summary>
        /// Works like getfacets for classificationtype 2: the ids are read in order_id order and
        /// resolved through classificationlist.getitems, and an empty result gives status 0 with a
        /// null dataset.
        /// </summary>
        public Int32 getfreetextsearchby(out DataSet obj_objectds)
        {
            obj_objectds = null;
            String str_query = "";
            Int32 _retval = -1;

            DataSet obj_ds = null;
            try
            {

                str_query = "Select objectid from " + obj_db.configdb + "appl_searchfreetext " + obj_db.nolock + " Where treeid='" + str_treeid.Replace("'", "''") + "' and classificationtype=2 order by order_id asc";
                _retval = obj_db.GetDataSet(str_query, out obj_ds);

                if (_retval != 0)
                {
                    return (_retval);
                }

                if (obj_ds != null)
                {
                    if (obj_ds.Tables[0].Rows.Count > 0)
                    {
                        classificationlist obj_classifications = new classificationlist();
                        obj_classifications.db = obj_db;
                        obj_classifications.loggedinuser = obj_user;
                        _retval = obj_classifications.getitems(ref obj_ds, out obj_objectds);
                        obj_classifications.Dispose();
                    }
                    obj_ds.Dispose();
                }
                obj_ds = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.treesearchitems.getfreetextsearchby", str_query);
                _retval = -1;
            }
            return (_retval);

        }

        /// <summary>
        /// Works like getfacets for classificationtype 3, the display fields, with the same null
        /// result when the tree has none.
        /// </summary>
        public Int32 getfreetextdisplayfields(out DataSet obj_objectds)
        {
            obj_objectds = null;
            String str_query = "";
            Int32 _retval = -1;

            DataSet obj_ds = null;
            try
            {

                str_query = "Select objectid from " + obj_db.configdb + "appl_searchfreetext " + obj_db.nolock + " Where treeid='" + str_treeid.Replace("'", "''") + "' and classificationtype=3 order by order_id asc";
                _retval = obj_db.GetDataSet(str_query, out obj_ds);

                if (_retval != 0)
                {
                    return (_retval);
                }

                if (obj_ds != null)
                {
                    if (obj_ds.Tables[0].Rows.Count > 0)
                    {
                        classificationlist obj_classifications = new classificationlist();
                        obj_classifications.db = obj_db;
                        obj_classifications.loggedinuser = obj_user;
                        _retval = obj_classifications.getitems(ref obj_ds, out obj_objectds);
                        obj_classifications.Dispose();
                    }
                    obj_ds.Dispose();
                }
                obj_ds = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.treesearchitems.getfreetextsearchby", str_query);
                _retval = -1;
            }
            return (_retval);

        }


        /// <summary>
        /// Collects the ids linked with code 2104 and hands them to searchlist.getobjects, which
        /// builds obj_searchds. With no linked ids, the status is 0 and obj_searchds is null.
        /// </summary>
        private Int32 getsearchobjects(out DataSet obj_searchds)
        {

            Int32 _retval = -1;
            String str_query = "";
            obj_searchds = null;
            DataSet obj_ds = null;

            try
            {
                str_query = "Select objectid from " + obj_db.configdb + "appl_searchitems " + obj_db.nolock + " Where objecttype = '2104' and treeid='" + str_treeid.Replace("'","''") + "'";
                _retval = obj_db.GetDataSet(str_query, out obj_ds);

                if (_retval != 0)
                {
                    return (_retval);
                }

                if (obj_ds != null)
                {
                    if (obj_ds.Tables[0].Rows.Count > 0)
                    {
                        searchlist obj_search = new searchlist();
                        obj_search.db = obj_db;
                        obj_search.loggedinuser = obj_user;
                        _retval = obj_search.getobjects(ref obj_ds, out obj_searchds);
                        obj_search.Dispose();
                    }
                    obj_ds.Dispose();
                }
                obj_ds = null;

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.treesearchitems.getsearchobjects", str_query);
                _retval = -1;
            }

            return (_retval);
        }


        /// <summary>
        /// Same pattern for code 2024: sqlbox.getobjects turns the linked ids into box records.
        /// </summary>
        private Int32 getboxobjects(out DataSet obj_repds)
        {

            Int32 _retval = -1;
            String str_query = "";
            obj_repds = null;
            DataSet obj_ds = null;

            try
            {
                str_query = "Select objectid from " + obj_db.configdb + "appl_searchitems " + obj_db.nolock + " Where objecttype = '2024' and treeid='" + str_treeid.Replace("'","''") + "'";
                _retval = obj_db.GetDataSet(str_query, out obj_ds);

                if (_retval != 0)
                {
                    return (_retval);
                }

                if (obj_ds != null)
                {
                    if (obj_ds.Tables[0].Rows.Count > 0)
                    {
                        sqlbox obj_box = new sqlbox();
                        obj_box.db = obj_db;
                        obj_box.loggedinuser = obj_user;
                        _retval = obj_box.getobjects(ref obj_ds, out obj_repds);
                        obj_box.Dispose();
                    }
                    obj_ds.Dispose();
                }
                obj_ds = null;



            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.treesearchitems.getrepositoryobjects", str_query);
                _retval = -1;
            }

            return (_retval);
        }


        /// <summary>
        /// Same pattern for code 9001: definition.getobjects turns the linked ids into workflow
        /// definition records.
        /// </summary>
        private Int32 getworkflowobjects(out DataSet obj_defds)
        {

            Int32 _retval = -1;
            String str_query = "";
            obj_defds = null;
            DataSet obj_ds = null;

            try
            {
                str_query = "Select objectid from " + obj_db.configdb + "appl_searchitems " + obj_db.nolock + " Where objecttype = '9001' and treeid='" + str_treeid.Replace("'","''") + "'";
                _retval = obj_db.GetDataSet(str_query, out obj_ds);

                if (_retval != 0)
                {
                    return (_retval);
                }

                if (obj_ds != null)
                {
                    if (obj_ds.Tables[0].Rows.Count > 0)
                    {
                        definition obj_def=new definition();
                        obj_def.db=obj_db;
                        obj_def.loggedinuser=obj_user;
                        _retval = obj_def.getobjects(ref obj_ds, out obj_defds);
                        obj_def.Dispose();
                    }
                    obj_ds.Dispose();
                }
                obj_ds = null;



            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.treesearchitems.getworkflowobjects", str_query);
                _retval = -1;
            }

            return (_retval);
        }






        /// <summary>
        /// Same pattern for code 1702: karomiforms.getobjects turns the linked ids into form
        /// records.
        /// </summary>
        private Int32 getformobjects(out DataSet obj_formds)
        {

            Int32 _retval = -1;
            String str_query = "";
            obj_formds = null;
            DataSet obj_ds = null;

            try
            {
                str_query = "Select objectid from " + obj_db.configdb + "appl_searchitems " + obj_db.nolock + " Where objecttype = '1702' and treeid='" + str_treeid.Replace("'","''") + "'";
                _retval = obj_db.GetDataSet(str_query, out obj_ds);

                if (_retval != 0)
                {
                    return (_retval);
                }

                if (obj_ds != null)
                {
                    if (obj_ds.Tables[0].Rows.Count > 0)
                    {
                        karomiforms obj_forms = new karomiforms();
                        obj_forms.db = obj_db;
                        obj_forms.loggedinuser = obj_user;
                        _retval = obj_forms.getobjects(ref obj_ds, out obj_formds);
                        obj_forms.Dispose();
                    }
                    obj_ds.Dispose();
                }
                obj_ds = null;



            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.treesearchitems.getformobjects", str_query);
                _retval = -1;
            }

            return (_retval);
        }
        /// <summary>
        /// Returns the classificationtype 2 classifications in one query, with a subquery on
        /// appl_searchfreetext, using the columns named by classification.selectedcolumns. Unlike
        /// getfreetextsearchby, rows come back sorted by display_name rather than order_id, and a
        /// null treeid is treated as an empty string here instead of throwing.
        /// </summary>
        public Int32 getfreetextsearchbyobjects(out DataSet obj_objectds)
        {

            Int32 _retval = -1;
            String str_query = "";
            obj_objectds = null;
          

            try
            {
               
                classification obj = new classification();
                obj.db = obj_db;
                str_query = "select " + obj.selectedcolumns + " from " + obj_db.configdb + "portal_classification portal_classification " + obj_db.nolock + " where classification_id in (select objectid from " + obj_db.configdb + "appl_searchfreetext appl_searchfreetext " + obj_db.nolock + " Where treeid='" + (this.treeid ?? "").Replace("'", "''") + "' and classificationtype=2) order by display_name asc";
                obj.Dispose();
                obj = null;
                _retval = obj_db.GetDataSet(str_query, out obj_objectds);                

           

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.treesearchitems.getfreetextsearchbyobjects", str_query);
                _retval = -1;
            }

            return (_retval);
        }
        


      

  

        /// <summary>
        /// Writes the tree's appl_searchitems links as an XML string built from getorderobjects. If
        /// that query fails, its status is returned and str_xml stays empty. For treeid T and one
        /// row (A1, 3, 2024), the result is &lt;Searchitems treeid='T'&gt;&lt;Searchitem
        /// objectid="A1" orderid="3" objecttype="2024"&gt;&lt;/Searchitem&gt;&lt;/Searchitems&gt;.
        /// </summary>
        public Int32 export(out String str_xml)
        {
            str_xml = "";
            DataSet obj_dataset = null;
            Int32 _retval = -1;
            try
            {
                
                _retval = this.getorderobjects(out obj_dataset);
                if (_retval != 0)
                {
                    return (_retval);
                }

                str_xml = "<Searchitems treeid='" + this.treeid + "'>";
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {

                        for (Int32 int_row = 0; int_row < obj_dataset.Tables[0].Rows.Count; int_row++)
                        {
                            // Columns are read by index 0, 1 and 2, which rely on the select order
                            // in getorderobjects; values are written as their ToString text with
                            // nothing escaped.
                            str_xml = str_xml + "<Searchitem objectid=\"" + obj_dataset.Tables[0].Rows[int_row][0].ToString() + "\" orderid=\"" + obj_dataset.Tables[0].Rows[int_row][1].ToString() + "\" objecttype=\"" + obj_dataset.Tables[0].Rows[int_row][2].ToString() + "\"></Searchitem>";

                        }
                    }
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
                // The closing tag is added even when the tree has no rows, so an empty tree gives
                // just the root element.
                str_xml = str_xml + "</Searchitems>";

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.tree.getitemsxml()", "");

            }

            return (_retval);
        }
      
        #region IDisposable Members

        /// <summary>
        /// Only a call with true clears the db and user references and marks the object disposed;
        /// repeated calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {

                    obj_user = null;
                    obj_db = null;
                    IsDisposed = true;

                }
            }
        }

        /// <summary>
        /// Runs the full cleanup and suppresses finalization, so the finalizer will not run
        /// afterwards.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// Passes false, so running it leaves every field as it was.
        /// </summary>
        ~treesearchitems()
        {
            this.Dispose(false);
        }

    }
}
