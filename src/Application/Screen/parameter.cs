/*
 * Lists screen menu rows and lists, loads, adds, edits and deletes screen parameter rows in
 * database tables, building SQL text by concatenation and running it through karomidb.
 * screenparameterslist and screenmenulist each run one select for a screen, then wrap every
 * returned row in an item object given the same db and logged-in user. screenparameters holds a
 * one-row DataSet, filled by load or by datarow from the list, and reads its properties from fixed
 * column positions; add, edit and delete return karomidb's code or an errorcodelist value. db must
 * be set before any query, and loggedinuser before add.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.Sql;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Fendetec.Security;
using Fendetec.Util;

using System.Web.Configuration;
using System.Xml.XPath;

namespace Fendetec.Application.Screen
{
        /// <summary>
        /// Typed collection of screenmenu items for one screen; getallitems fills it and
        /// disposechilds empties it.
        /// </summary>
        public class screenmenulist : CollectionBase, IDisposable
        {

            private karomidb obj_db;
            private user obj_user;
            #region security callable members

            public karomidb db
            {
                set
                {
                    obj_db = value;
                }
                get
                {
                    return obj_db;
                }
            }
            public user loggedinuser
            {
                set
                {
                    obj_user = value;
                }
                get
                {
                    return obj_user;
                }
            }

            #endregion

            #region CollectionBase

            /// <summary>
            /// Returns the zero-based position List.Add assigned to the new entry.
            /// </summary>
            public int Add(screenmenu item)
            {
                return List.Add(item);
            }
            public void Remove(screenmenu item)
            {
                List.Remove(item);
            }
            public Boolean Contains(screenmenu item)
            {
                return List.Contains(item);
            }
            public int IndexOf(screenmenu item)
            {
                return List.IndexOf(item);
            }
            public void CopyTo(screenmenu[] array, int index)
            {
                List.CopyTo(array, index);
            }

            /// <summary>
            /// The getter casts, so an entry that is not a screenmenu throws InvalidCastException.
            /// </summary>
            public screenmenu this[int index]
            {
                get
                {
                    return (screenmenu)List[index];
                }
                set
                {
                    List[index] = value;
                }
            }
            public System.Collections.ICollection items
            {
                get { return List; }
            }
            #endregion

            #region getalluserdetails
            /// <summary>
            /// Runs the query overload, then turns each row of the first table into a screenmenu
            /// carrying this list's db and user, appending them in menu_name order. Nothing is
            /// cleared first, so repeated calls add to the items already held. Returns the query's
            /// code.
            /// </summary>
            public int getallitems(string str_screenid,string str_search)
            {
                int int_retcode = -1;
                DataSet obj_dataset = null;

                int_retcode = getallitems( str_screenid, str_search, out obj_dataset);

                // Reads Tables[0] straight away, so this path needs GetDataSet to have produced a
                // dataset with at least one table.
                if (obj_dataset.Tables[0].Rows.Count > 0)
                {
                    for (int int_row = 0; int_row < obj_dataset.Tables[0].Rows.Count; int_row++)
                    {
                        DataRow obj_row = obj_dataset.Tables[0].Rows[int_row];

                        screenmenu obj_screenmenu = new screenmenu();

                        obj_screenmenu.db = obj_db;
                        obj_screenmenu.loggedinuser = obj_user;
                        // Passes the shared dataset and the row by ref; that dataset is cleared
                        // and disposed below once every row has been handed over.
                        obj_screenmenu.datarow(ref obj_dataset, ref obj_row);

                        Add(obj_screenmenu);
                        
                        obj_screenmenu = null;
                        obj_row = null;

                    }
                }
                if (obj_dataset != null)
                {
                    obj_dataset.Clear();
                    obj_dataset.Dispose();

                }
                obj_dataset = null;
                return int_retcode;
            }
            /// <summary>
            /// Builds and runs the select for one screen, returning GetDataSet's code and the
            /// dataset through the out parameter. A screenmenu is created only to read its
            /// selectedcolumns, then disposed.
            /// </summary>
            public int getallitems(string str_screenid, string str_search, out DataSet obj_dataset)
            {
                string str_sql = "";
                string str_criteria = "";

                int int_retcode = -1;
                try
                {
                    // A non-empty search adds a where clause with a contains match on menu_name:
                    // search "ab" gives where ( menu_name like N'%ab%'). A null search is not
                    // equal to "" and reaches Replace, whose NullReferenceException the catch logs
                    // and rethrows.
                    if (str_search != "")
                    {

                        str_criteria = " where ( menu_name like N'%" + str_search.Replace("'", "''") + "%')";

                    }
                    screenmenu obj_screenmenu = new screenmenu();
                    obj_screenmenu.db = obj_db;
                    
                    // The screen filter sits in the join's on clause after the created_by match,
                    // so the optional where clause can follow directly. Single quotes in the id
                    // are doubled to keep it inside its literal, e.g. a'b becomes a''b.
                    str_sql = " select " + obj_screenmenu.selectedcolumns + " from " + obj_db.configdb + "appl_screenmenu_master appl_screenmenu_master " + obj_db.nolock + " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on  portal_user.user_kid = appl_screenmenu_master.created_by " +
                                   "and screen_id='" + str_screenid.Replace("'","''") + "'";
                    
                    
                    
                    if (str_criteria != "")
                    {
                        str_sql = str_sql + str_criteria;
                    }

                    
                    str_sql = str_sql + " order by appl_screenmenu_master.menu_name asc  ";

                    obj_screenmenu.Dispose();
                    obj_screenmenu = null;


                    int_retcode = obj_db.GetDataSet(str_sql, out obj_dataset);
                }
                catch (Exception e)
                {
                    // Logs the exception with the method name and the SQL built so far, then
                    // rethrows it unchanged so callers still see the failure.
                    obj_db.logerror(e, "Fendetec.Application.Screen.screenmenulist.getallitems", str_sql);
                    throw;
                }
                return int_retcode;
            }
            #endregion

        
        #region IDisposable Members
        private bool IsDisposed = false;
        /// <summary>
        /// Walks from the last index down to 0 so each removal never shifts an index still to be
        /// visited. It only takes entries out of the list; the items themselves are not disposed
        /// here.
        /// </summary>
        private void disposechilds()
        {
            if (List.Count > 0)
            {
                for (int j = List.Count - 1; j >= 0; j--)
                {
                    screenmenu obj_screenmenu = (screenmenu)List[j];
                    List.Remove(obj_screenmenu);
                    obj_screenmenu = null;
                }
            }
        }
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
        /// <summary>
        /// disposechilds runs here and again inside Dispose(true), where the second pass finds an
        /// empty list. After the first call IsDisposed is true, yet this method still runs
        /// disposechilds on any later call.
        /// </summary>
        public void Dispose()
        {

            disposechilds();
            Dispose(true);
            GC.SuppressFinalize(this);

        }
        // Use C# destructor syntax for finalization code.
        // This destructor will run only if the Dispose method 
        // does not get called.
        // It gives your base class the opportunity to finalize.
        // Do not provide destructors in types derived from this class.
        ~screenmenulist()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            Dispose(false);
        }

        #endregion



    }



    /// <summary>
    /// One screen parameter row. Values come from obj_dataset, which load or datarow fills with a
    /// single row; until then ifexists is false and every getter returns null or 0.
    /// </summary>
    public class screenparameters : IDisposable
    {
        private karomidb obj_db;
        /// <summary>
        /// Owned by this object and disposed in Dispose(true); load replaces it with a new result
        /// each time.
        /// </summary>
        private DataSet obj_dataset;
        private user obj_user;

        #region security callable members

        public karomidb db
        {
            set
            {
                obj_db = value;
            }
            get
            {
                return obj_db;
            }
        }
        public user loggedinuser
        {
            set
            {
                obj_user = value;
            }
            get
            {
                return obj_user;
            }
        }

        #endregion


        #region constructors
        public screenparameters()
        {
            
        }
        #endregion


        #region clone members
        /// <summary>
        /// DataSet.Clone copies the parent's schema without its rows and ImportRow copies the one
        /// row in, so this object holds its own one-row table apart from the list's dataset, which
        /// the list then disposes.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }
        #endregion

        #region properties
        /// <summary>
        /// Read only by add, as the screen_id of a new row.
        /// </summary>
        string str_screenid="";
        /// <summary>
        /// Setter and getter touch different data: set fills str_screenid for add, while get reads
        /// column 0 of the loaded row, so a value set here is not what the getter returns.
        /// </summary>
        public string screenid
        {
            set
            {
                str_screenid=value;
            }
            get
            {
                if (ifexists)
                {              
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                }
                return null;
            }
        }

        /// <summary>
        /// Column order here fixes the indexes the getters use: 0 screen_id, 1 parameter_id, 2
        /// parameter_name, 3 data_type, 4 control_type, 5 default_value, 6 xpath, 7 mode, 8
        /// isarray. Reordering or inserting a column shifts every getter after it.
        /// </summary>
        public string selectedcolumns
        {
            get
            {
                return " appl_screen_parameters.screen_id,appl_screen_parameters.parameter_id,appl_screen_parameters.parameter_name,appl_screen_parameters.data_type,appl_screen_parameters.control_type,appl_screen_parameters.default_value,appl_screen_parameters.xpath,appl_screen_parameters.mode,appl_screen_parameters.isarray ";
            }

        }


        /// <summary>
        /// loads the screen parameter details.
        /// </summary>
        /// <param name="str_id">Parameter Id</param>
        /// <returns></returns>
        public int load(string str_id)
        {
            string str_sql = "";

            int int_retcode = -1;
            try
            {
                // Selects by parameter_id; a null id becomes an empty string before its quotes are
                // doubled.
                str_sql = " select " + selectedcolumns + " from " + obj_db.configdb + "appl_screen_parameters appl_screen_parameters " + obj_db.nolock + " where appl_screen_parameters.parameter_id = '" + (str_id ?? "").Replace("'", "''") + "'";
                int_retcode = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.Screen.screenparameters.load", str_sql);
                throw;
            }
            return int_retcode;
        }


        /// <summary>
        /// checks if it is set.
        /// </summary>
        public bool ifexists
        {
            get
            {
                // A null dataset or zero rows both count as not loaded; once the dataset is set,
                // Tables[0] must exist.
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                {
                    return true;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// Gets the Parameter Id.
        /// </summary>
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

        /// <summary>
        /// Gets the Parameter Name.
        /// </summary>
        public string name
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


        public string datatype
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][3].ToString();
                }
                return null;
            }
        }

        public string controltype
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][4].ToString();
                }
                return null;
            }
        }

        public string defaultvalue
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

        public string xpath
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


        public int mode
        {
            get
            {
                if (ifexists)
                {
                    // The value is converted through its text form; a NULL column gives an empty
                    // string, which Convert.ToInt32 rejects with a FormatException. isarray reads
                    // column 8 the same way.
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][7].ToString());
                }
                return 0;
            }
        }

        public int isarray
        {
            get
            {
                if (ifexists)
                {
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][8].ToString());
                }
                return 0;
            }
        }

 #endregion

        #region Add function

        /// <summary>
        /// Adds a parameter to the screen.
        /// </summary>
        /// <param name="str_paramname">Parameter Name</param>
        /// <param name="str_datatype">Data type of the parameter</param>
        /// <param name="str_controltype">Control type of the parameter</param>
        /// <param name="str_defaultvalue">Default value</param>
        /// <param name="str_xpath">XPath of the parameter</param>
        /// <param name="int_mode">Mode of the parameter</param>
        /// <param name="int_isarray">Whether the parameter is an array</param>
        /// <param name="str_parameterid">out:Parameter id for the new parameter</param>
        /// <returns>0 = Successful execution, other values indicate error code.</returns>
        public int add(string str_paramname, string str_datatype, string str_controltype, string str_defaultvalue, string str_xpath, int int_mode, int int_isarray, out string str_parameterid)
        {

            int int_retcode = -1;

            string str_sql = "";


            str_parameterid = "";
            string str_val = "";
            try
            {
                // Validates the five text fields in order before any database work; the first that
                // fails returns its own errorcodelist value and leaves str_parameterid empty.
                if (!glbfunctions.ValidateParameter(str_paramname, true, true, true, 50))
                {
                    return (int)errorcodelist.screen_paramname_missing;
                }
                if (!glbfunctions.ValidateParameter(str_datatype, true, true, true, 25))
                {
                    return (int)errorcodelist.screen_datatype_missing;
                }

                if (!glbfunctions.ValidateParameter(str_controltype, true, true, true, 25))
                {
                    return (int)errorcodelist.screen_controltype_missing;
                }

                // Default value and xpath are checked with a different third argument from the
                // name, data type and control type checks.
                if (!glbfunctions.ValidateParameter(str_defaultvalue, true, false, true,300))
                {
                    return (int)errorcodelist.screen_defaultvalue_warning;
                }

                if (!glbfunctions.ValidateParameter(str_xpath, true, false, true, 1000))
                {
                    return (int)errorcodelist.screen_xpath_warning;
                }

                // Counts rows with the same parameter_name across the whole table, not only this
                // screen, so a name used on any screen is refused.
                str_sql = "select count(parameter_name) from " + obj_db.configdb + "appl_screen_parameters " + obj_db.nolock + " where parameter_name = N'" + str_paramname.Replace("'","''") + "'";
                int_retcode = obj_db.GetSingleValue(str_sql, (int)ExecuteSingleColumns.IntToStr, out str_val);

                // The count comes back as text through IntToStr: "0" lets the insert go ahead, "1"
                // or more returns screen_paramname_redundant.
                if (Convert.ToInt32(str_val) > 0)
                {
                    return (int)errorcodelist.screen_paramname_redundant;
                }

               

                // The new id is generated from the logged-in user's user_kid, so loggedinuser must
                // be set or this line throws a NullReferenceException, which is logged and
                // rethrown below.
                str_parameterid = glbfunctions.getuniquenumber(obj_user.user_kid);
                // Inserts with str_screenid from the screenid setter (null becomes empty) and the
                // fresh id; mode and isarray go in as bare integers. The new row is not loaded
                // into obj_dataset, so the getters still show whatever was loaded before.
                str_sql = "insert into " + obj_db.configdb + "appl_screen_parameters " + obj_db.rowlock + " (screen_id,parameter_id,parameter_name,data_type,control_type,default_value,xpath,mode,isarray) values ('" + (str_screenid ?? "").Replace("'", "''") + "','" + str_parameterid + "',N'" + str_paramname.Replace("'", "''") + "','" + str_datatype.Replace("'", "''") + "','" + str_controltype.Replace("'", "''") + "',N'" + str_defaultvalue.Replace("'", "''") + "',N'" + str_xpath.Replace("'", "''") + "'," + int_mode + "," + int_isarray + ")";


                // The method returns Execute's code; str_parameterid is already set even if that
                // code is non-zero.
                int_retcode = obj_db.Execute(str_sql);


            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.Screen.screenparameters.add", str_sql);
                throw;
            }

            return int_retcode;

        }

        #endregion

        #region Edit function


        /// <summary>
        /// Edits the parameter details.
        /// </summary>
        /// <param name="str_paramname">Parameter Name</param>
        /// <param name="str_datatype">Data type of the parameter</param>
        /// <param name="str_controltype">Control type of the parameter</param>
        /// <param name="str_defaultvalue">Default value</param>
        /// <param name="str_xpath">XPath of the parameter</param>
        /// <param name="int_mode">Mode of the parameter</param>
        /// <param name="int_isarray">Whether the parameter is an array</param>
        /// <returns>0 = Successful execution, 401 = parameter does not exist, 201 = duplicate parameter name,
        ///       other values indicate error code.</returns>
        public int edit(string str_paramname, string str_datatype, string str_controltype, string str_defaultvalue, string str_xpath, int int_mode, int int_isarray)
        {

            int int_retcode = -1;

            string str_sql = "";
            try
            {

                // Needs a loaded row because both the duplicate check and the update key on
                // this.id from that row.
                if (!ifexists)
                {
                    return (int)errorcodelist.screen_paramname_not_exists;
                }

                

                if (!glbfunctions.ValidateParameter(str_paramname, true, true, true, 50))
                {
                    return (int)errorcodelist.screen_paramname_missing;
                }
                if (!glbfunctions.ValidateParameter(str_datatype, true, true, true, 25))
                {
                    return (int)errorcodelist.screen_datatype_missing;
                }

                if (!glbfunctions.ValidateParameter(str_controltype, true, true, true, 25))
                {
                    return (int)errorcodelist.screen_controltype_missing;
                }

                if (!glbfunctions.ValidateParameter(str_defaultvalue, true, false, true, 300))
                {
                    return (int)errorcodelist.screen_defaultvalue_warning;
                }

                if (!glbfunctions.ValidateParameter(str_xpath, true, false, true, 1000))
                {
                    return (int)errorcodelist.screen_xpath_warning;
                }


                // Same name check as add but skipping this parameter's own id, so keeping the
                // current name is allowed; a clash returns name_exists.
                str_sql = "select count(parameter_name) from " + obj_db.configdb + "appl_screen_parameters  " + obj_db.nolock + " where parameter_name = N'" + str_paramname.Replace("'", "''") + "' and parameter_id != '" + this.id + "' ";
                string str_val;
                int_retcode = obj_db.GetSingleValue(str_sql, (int)ExecuteSingleColumns.IntToStr, out str_val);

                if (Convert.ToInt32(str_val) > 0)
                {
                    return (int)errorcodelist.name_exists;
                }



                // Updates every column except screen_id and parameter_id; obj_dataset is not
                // refreshed, so getters keep returning the values from before the edit.
                str_sql = "update " + obj_db.configdb + "appl_screen_parameters  " + obj_db.rowlock + "  set parameter_name = N'" + str_paramname.Replace("'", "''") + "', data_type = '" + str_datatype.Replace("'", "''") + "',control_type = '" + str_controltype.Replace("'", "''") + "',default_value = N'" + str_defaultvalue.Replace("'", "''") + "',xpath = N'" + str_xpath.Replace("'", "''") + "',mode = " + int_mode + ",isarray = " + int_isarray + " where parameter_id = '" + this.id + "' ";


                int_retcode = obj_db.Execute(str_sql);

                // A non-zero code from Execute is returned here; zero falls through to the same
                // return below.
                if (int_retcode != 0)
                {
                    return int_retcode;
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.Screen.screenparameters.Edit", str_sql);
                throw;
            }
            return int_retcode;

        }

        #endregion

        #region Delete function
        /// <summary>
        /// Deletes the parameter.
        /// </summary>
        /// <returns>0 = Successful execution, 401 = parameter does not exist,
        ///       other values indicate error code.</returns>
        public int delete()
        {
            
            int int_retcode = -1;

            string str_sql = "";
            try
            {
                
                // Without a loaded row there is no id to delete, so the call returns
                // screen_paramname_not_exists.
                if (!ifexists)
                {
                    return (int)errorcodelist.screen_paramname_not_exists;
                }


                 
                 
                    // Deletes by the loaded id; obj_dataset is left as it was.
                    str_sql = "delete from " + obj_db.configdb + "appl_screen_parameters  " + obj_db.rowlock + " where parameter_id ='" + id + "'";
                    int_retcode = obj_db.Execute(str_sql);
                
                
                


            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.Screen.screenparameters.Delete", str_sql);
                throw;
            }
            

            return int_retcode;
        }

        #endregion

        #region generate xml

        /// <summary>
        /// Builds a one-field XML fragment from the loaded name, xpath and mode and returns 0.
        /// Exceptions are logged but not rethrown, so a failure shows only as -1 with str_xml
        /// empty.
        /// </summary>
        public int createxml(out string str_xml)
        {
            int int_retcode = -1;
            str_xml = "";
            string str_mode = "";
            StringBuilder str_temp = new StringBuilder();
            try
            {

                str_temp.Append("<fields>");

                // Mode 1 maps to "extractpaste", 2 to "extract", and any other value, including 0
                // when nothing is loaded, leaves the attribute empty: mode 2 yields
                // mode="extract".
                if (mode == 1)
                {
                    str_mode = "extractpaste";
                }
                else if (mode == 2)
                {
                    str_mode = "extract";
                }

                // name and xpath pass through glbfunctions.encodexml before going into
                // double-quoted attributes; str_mode comes only from the fixed strings above.
                str_temp.Append("<field id=\"" + glbfunctions.encodexml(name) + "\" xpath=\"" + glbfunctions.encodexml(xpath) + "\" mode=\"" + str_mode + "\"/>");



                str_temp.Append("</fields>");

                str_xml = str_temp.ToString();
                int_retcode = 0;

                str_temp.Remove(0, str_temp.Length);
                str_temp = null;
                

            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.screenparameters.createxml","");
                
            }

            return int_retcode;

        }
        #endregion


        #region IDisposable Members
        private bool IsDisposed = false;
        /// <summary>
        /// Drops the db and user references and clears and disposes the owned dataset; only the
        /// disposing branch acts, so the finalizer's Dispose(false) changes nothing.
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
                        obj_dataset.Clear();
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
        // Use C# destructor syntax for finalization code.
        // This destructor will run only if the Dispose method 
        // does not get called.
        // It gives your base class the opportunity to finalize.
        // Do not provide destructors in types derived from this class.
        ~screenparameters()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            Dispose(false);
        }

        #endregion
    }

    
    /// <summary>
    /// Typed collection of screenparameters for one screen; each item holds a copy of its row, so
    /// items stay readable after the query dataset is disposed.
    /// </summary>
    public class screenparameterslist : CollectionBase, IDisposable
    {

        private karomidb obj_db;
        private user obj_user;
        #region security callable members

        public karomidb db
        {
            set
            {
                obj_db = value;
            }
            get
            {
                return obj_db;
            }
        }
        public user loggedinuser
        {
            set
            {
                obj_user = value;
            }
            get
            {
                return obj_user;
            }
        }

        #endregion

        #region CollectionBase

        public int Add(screenparameters item)
        {
            return List.Add(item);
        }
        public void Remove(screenparameters item)
        {
            List.Remove(item);
        }
        public Boolean Contains(screenparameters item)
        {
            return List.Contains(item);
        }
        public int IndexOf(screenparameters item)
        {
            return List.IndexOf(item);
        }
        public void CopyTo(screenparameters[] array, int index)
        {
            List.CopyTo(array, index);
        }

        public screenparameters this[int index]
        {
            get
            {
                return (screenparameters)List[index];
            }
            set
            {
                List[index] = value;
            }
        }
        public System.Collections.ICollection items
        {
            get { return List; }
        }
        #endregion

        #region getalluserdetails
        /// <summary>
        /// Runs the query, then wraps each row in a screenparameters given this list's db and user,
        /// appending in parameter_name order. Existing items are kept, so repeated calls add to
        /// them.
        /// </summary>
        public int getallitems(string str_screenid, string str_search)
        {
            int int_retcode = -1;
            DataSet obj_dataset = null;

            int_retcode = getallitems(str_screenid, str_search, out obj_dataset);

            if (obj_dataset.Tables[0].Rows.Count > 0)
            {
                for (int int_row = 0; int_row < obj_dataset.Tables[0].Rows.Count; int_row++)
                {
                    DataRow obj_row = obj_dataset.Tables[0].Rows[int_row];

                    screenparameters obj_screenparameters = new screenparameters();

                    obj_screenparameters.db = obj_db;
                    obj_screenparameters.loggedinuser = obj_user;
                    // datarow copies the row into the item's own dataset, which is why disposing
                    // obj_dataset below leaves the items readable.
                    obj_screenparameters.datarow(ref obj_dataset, ref obj_row);

                    Add(obj_screenparameters);
                    
                    obj_screenparameters = null;
                    obj_row = null;

                }
            }
            if (obj_dataset != null)
            {
                obj_dataset.Clear();
                obj_dataset.Dispose();

            }
            obj_dataset = null;
            return int_retcode;
        }
        /// <summary>
        /// A throwaway screenparameters supplies selectedcolumns, so the list reads columns in
        /// exactly the order the item getters expect.
        /// </summary>
        public int getallitems(string str_screenid, string str_search, out DataSet obj_dataset)
        {
            string str_sql = "";
            string str_criteria = "";

            int int_retcode = -1;
            try
            {
                // The search is appended with and, because the screen filter already opened the
                // where clause: search "ab" adds and ( parameter_name like N'%ab%'). A null search
                // reaches Replace and throws.
                if (str_search != "")
                {

                    str_criteria = " and ( parameter_name like N'%" + str_search.Replace("'","''") + "%')";

                }
                screenparameters obj_screenparameters = new screenparameters();
                obj_screenparameters.db = obj_db;
                
                str_sql = " select " + obj_screenparameters.selectedcolumns + " from " + obj_db.configdb + "appl_screen_parameters appl_screen_parameters " + obj_db.nolock +
                               " where screen_id='" + str_screenid.Replace("'","''") + "'";
                    
                
                if (str_criteria != "")
                {
                    str_sql = str_sql + str_criteria;
                }

                // Sorting happens in the database, by parameter_name ascending.
                str_sql = str_sql + " order by appl_screen_parameters.parameter_name asc  ";
                
                obj_screenparameters.Dispose();
                obj_screenparameters = null;


                int_retcode = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.Screen.screenparameterslist.getallitems", str_sql);
                throw;
            }
            return int_retcode;
        }
        #endregion

        #region IDisposable Members
        private bool IsDisposed = false;
        /// <summary>
        /// Same backward removal as in screenmenulist; entries leave the list but are not disposed.
        /// </summary>
        private void disposechilds()
        {
            if (List.Count > 0)
            {
                for (int j = List.Count - 1; j >= 0; j--)
                {
                    screenparameters obj_screenparameters = (screenparameters)List[j];
                    List.Remove(obj_screenparameters);
                    obj_screenparameters = null;
                }
            }
        }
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
        /// <summary>
        /// disposechilds runs here and again inside Dispose(true).
        /// </summary>
        public void Dispose()
        {

            disposechilds();
            Dispose(true);
            GC.SuppressFinalize(this);

        }
        // Use C# destructor syntax for finalization code.
        // This destructor will run only if the Dispose method 
        // does not get called.
        // It gives your base class the opportunity to finalize.
        // Do not provide destructors in types derived from this class.
        ~screenparameterslist()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            Dispose(false);
        }

        #endregion



    }


}
