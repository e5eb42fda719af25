/*
 * Reads and updates tenant records and lists tenant users and tenants. tenantinformation holds one
 * tenant_information row, either loaded by id or copied in from a parent DataSet through datarow.
 * Its typed properties read that row by column position. update writes back through the tenant id
 * of the loaded row. tenantlist is a typed collection of tenant objects. Its query methods build
 * SQL from the logged-in user's kusertype and the db tenant id and return a DataSet or fill the
 * list. Failures are logged through the db object, and the methods return -1.
 */
using System;
using System.Collections;
using System.Data;

using Fendetec.Util;
using Fendetec.Global;
using Fendetec.Security;

namespace Fendetec.Portal
{
    /// <summary>
    /// this is to maintain the tennat information 
    /// </summary>
    public class tenantinformation : IDisposable
    {
        #region variables
        /// <summary>
        /// Needed by load and update for the schema prefix, lock hints, execution and error
        /// logging.
        /// </summary>
        karomidb obj_db = null;
        /// <summary>
        /// Holds one row at most in normal use. It is the source for every property, and ifexists
        /// reflects whether it holds a row.
        /// </summary>
        DataSet obj_dataset = null;

        private bool IsDisposed = false;
        #endregion
        
        /// <summary>
        /// constructor
        /// </summary>
        /// <returns></returns>
        public tenantinformation()
        {
        }

        #region properties
        /// <summary>
        /// db property
        /// </summary>
        /// <returns></returns>
        public karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }
        /// <summary>
        /// build data set with data row
        /// </summary>
        /// <returns></returns>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            // Clone copies the schema with no rows, so after ImportRow the set holds only this
            // row. The parent DataSet is left unchanged.
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }
        /// <summary>
        /// is dataset built?
        /// </summary>
        /// <returns></returns>
        public bool ifexists
        {
            get
            {
                // Touches Tables[0], so a DataSet with no tables throws here rather than returning
                // false.
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// return value 
        /// </summary>
        /// <returns></returns>
        public string tenantid
        {
            get
            {
                if (ifexists)
                {
                    // Properties read by position, so indexes 0 to 17 must keep the order of
                    // selectedcolumns. Before a row exists each returns null.
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                }
                return null;
            }
        }
        /// <summary>
        /// return value 
        /// </summary>
        /// <returns></returns>
        public string groupname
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
        /// return value 
        /// </summary>
        /// <returns></returns>
        public string firstname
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
        /// return value 
        /// </summary>
        /// <returns></returns>
        public string lastname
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
        /// <summary>
        /// return value 
        /// </summary>
        /// <returns></returns>
        public string mailid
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
        /// <summary>
        /// return value 
        /// </summary>
        /// <returns></returns>
        public string mobileno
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
        /// <summary>
        /// return value 
        /// </summary>
        /// <returns></returns>
        public string language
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
        /// return value 
        /// </summary>
        /// <returns></returns>
        public string street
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
        /// <summary>
        /// return value 
        /// </summary>
        /// <returns></returns>
        public string city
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
        /// <summary>
        /// return value 
        /// </summary>
        /// <returns></returns>
        public string state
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
        /// return value 
        /// </summary>
        /// <returns></returns>
        public string postalcode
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
        /// <summary>
        /// return value 
        /// </summary>
        /// <returns></returns>
        public string country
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
        /// <summary>
        /// return value 
        /// </summary>
        /// <returns></returns>
        public string paymentmode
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
        /// <summary>
        /// return value 
        /// </summary>
        /// <returns></returns>
        public string company_name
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
        /// return value 
        /// </summary>
        /// <returns></returns>
        public string status
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][14].ToString();
                }
                return null;
            }
        }
        /// <summary>
        /// return value 
        /// </summary>
        /// <returns></returns>
        public string address
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][15].ToString();
                }
                return null;
            }
        }
        /// <summary>
        /// return value 
        /// </summary>
        /// <returns></returns>
        public string phone_number
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][16].ToString();
                }
                return null;
            }
        }
        /// <summary>
        /// return value 
        /// </summary>
        /// <returns></returns>
        public string website
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][17].ToString();
                }
                return null;
            }
        }
        /// <summary>
        /// selected column names
        /// </summary>
        /// <returns></returns>
        public string selectedcolumns
        {
            get
            {
                // Its column order sets the positions the properties read, and load selects
                // exactly these columns.
                return "tenant_id,group_name,firstname,lastname,mailid,mobileno,language,street,city,state,postalcode,country,payment_mode,company_name,status,address,phone_number,website";
            }
        }
        #endregion
        /// <summary>
        /// getting the detail from db
        /// </summary>
        /// <returns></returns>
        public int load(string str_tenantid)
        {
            string selectscript = "";
            int int_returnvalue = -1;
            try
            {
                // Single quotes in the id are doubled, so the id a'b is sent as 'a''b'. A null id
                // throws, which is caught and logged, and load returns -1.
                selectscript = "select " + selectedcolumns + " from " + obj_db.sessiondb + "tenant_information tenant_information " + obj_db.nolock
                        + " where tenant_id = '" + str_tenantid.Replace("'", "''") + "'";
                // Replaces obj_dataset with the query result, so ifexists turns false if the id
                // matches no row.
                int_returnvalue = obj_db.GetDataSet(selectscript, out obj_dataset);
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "FendetecTravel.tenantinformation.load", selectscript);
            }
            return int_returnvalue;
        }
        /// <summary>
        /// update tenant information
        /// </summary>
        /// <returns></returns>
        public int update(string str_companyname, string str_country, string str_status, string str_address, string str_phonenumber, string str_website)
        {
            int int_recordsaffected = -1;
            string str_script = "";
            try
            {
                // Returns 1003 without touching the database when nothing has been loaded, so load
                // or datarow must run first.
                if (!ifexists)
                {
                    return 1003;
                }
                // The N prefix marks company_name, address, phone_number and website as Unicode
                // literals; country and status are sent as plain literals. A null argument throws
                // on Replace, which is caught and logged, and update returns -1.
                str_script = "update " + obj_db.sessiondb + "tenant_information  " + obj_db.rowlock
                    + " set company_name = N'" + str_companyname.Replace("'", "''") + "',country = '" + str_country.Replace("'", "''")
                    + "',status = '" + str_status.Replace("'", "''") + "',address=N'" + str_address.Replace("'", "''")
                    + "',phone_number = N'" + str_phonenumber.Replace("'", "''") 
                    + "',website = N'" + str_website.Replace("'", "''") 
                    + "' where tenant_id = '" + tenantid + "'";
                // Returns what Execute reports, or -1 if an exception was caught.
                int_recordsaffected = obj_db.Execute(str_script);
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "FendetecTravel.tenantinformation.update", str_script);
            }
            return int_recordsaffected;
        }

        #region destructor
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_db = null;
                    if (obj_dataset != null)
                    {
                        // Rows are cleared before the set is disposed. Only an explicit Dispose
                        // releases the DataSet.
                        obj_dataset.Clear();
                        obj_dataset.Dispose();
                    }
                    obj_dataset = null;
                    IsDisposed = true;
                }
            }
        }
        ~tenantinformation()
        {
            Dispose(false);
        }
        #endregion
    }
    /// <summary>
    /// A list typed to tenant, built on CollectionBase. getitems(string) fills it, while the other
    /// query methods only return DataSets. db and loggedinuser must be set before any query.
    /// </summary>
    public class tenantlist : CollectionBase, IDisposable
    {
        #region variables
        karomidb obj_db = null;
        user obj_user = null;
        private bool IsDisposed = false;
        #endregion
        #region properties
        /// <summary>
        /// db property
        /// </summary>
        /// <returns></returns>
        public karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }
        /// <summary>
        /// user property
        /// </summary>
        /// <returns></returns>
        public user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }
        #endregion
        #region list functions
        public int Add(tenant item)
        {
            // Returns the new item's index. Duplicates are allowed.
            return List.Add(item);
        }
        public void Remove(tenant item)
        {
            List.Remove(item);
        }
        public bool Contains(tenant item)
        {
            return List.Contains(item);
        }
        public int IndexOf(tenant item)
        {
            return List.IndexOf(item);
        }
        public void CopyTo(tenant[] array, int index)
        {
            List.CopyTo(array, index);
        }
        public tenant this[int index]
        {
            get { return (tenant)List[index]; }
            set { List[index] = value; }
        }
        /// <summary>
        /// Collection property
        /// </summary>
        /// <returns></returns>
        public ICollection items
        {
            // Exposes the inner list itself, so changes made through it change this collection.
            get { return List; }
        }

        #endregion		
        /// <summary>
        /// constructor 
        /// </summary>
        /// <returns></returns>
        public tenantlist()
        {

        }
        /// <summary>
        /// get all items 
        /// </summary>
        /// <returns></returns>
        public int getitems(string str_search)
        {
            DataSet obj_ds = null;
            DataRow obj_row = null;
            tenant obj_item;
            int int_returnvalue = -1;
            try
            {
                // Reads kusertype from the logged-in user, so loggedinuser must be set first. Any
                // nonzero result from the query is returned as is, and nothing is added.
                int_returnvalue = getitems(str_search, obj_user.kusertype, out obj_ds);
                if (int_returnvalue != 0)
                {
                    return int_returnvalue;
                }
                if (obj_ds != null)
                {
                    if (obj_ds.Tables[0].Rows.Count > 0)
                    {
                        for (int irow = 0; irow < obj_ds.Tables[0].Rows.Count; irow++)
                        {
                            obj_row = obj_ds.Tables[0].Rows[irow];
                            // Each row becomes its own tenant sharing this list's db, filled from
                            // the DataSet and row. Items are added after any already in the list;
                            // the list is not cleared first.
                            obj_item = new tenant();
                            obj_item.db = obj_db;
                            obj_item.datarow(ref obj_ds, ref obj_row);
                            this.Add(obj_item);
                            obj_item = null;
                            obj_row = null;
                        }
                    }
                    // After this cleanup obj_ds is null, so the finally block disposes only when
                    // an exception skipped this path.
                    obj_ds.Clear();
                    obj_ds.Dispose();
                }
                obj_ds = null;
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.Portal.tenantlist.getitems", "");
            }
            finally
            {
                if (obj_ds != null)
                {
                    obj_ds.Clear();
                    obj_ds.Dispose();
                }
                obj_ds = null;
            }
            return int_returnvalue;
        }
        /// <summary>
        /// get all items 
        /// </summary>
        /// <returns></returns>
        public int getitems(string str_search, int int_kusertype, out DataSet obj_dataset)
        {
            obj_dataset = null;
            string selectscript = "";
            int int_returnvalue = -1;
            try
            {
                // Created only to read tenant's column list; it is disposed right after the query
                // text is built.
                tenant obj_modelparameter = new tenant();
                obj_modelparameter.db = obj_db;
                selectscript = "select " + obj_modelparameter.selectedcolumns + " from " + obj_db.sessiondb + "tenant_user tenant_user" + obj_db.nolock;
                // kusertype 1 lists users of kusertype 5 across tenants. 5 lists kusertype 4 users
                // of the db tenant. 4 lists only the logged-in user's own kusertype 4 record. With
                // an empty search, any other kusertype adds no WHERE clause at all.
                if (int_kusertype == 1)
                {
                    selectscript = selectscript + " where tenant_user.kusertype = " + 5;
                }
                else if (int_kusertype == 5)
                {
                    selectscript = selectscript + " where tenant_user.tenantid = '" + obj_db.tenantid + "' and  tenant_user.kusertype = " + 4 + "";
                }
                else if (int_kusertype == 4)
                {
                    // Reads user_kid from the logged-in user, so loggedinuser must be set for
                    // kusertype 4.
                    selectscript = selectscript + " where tenant_user.tenantid = '" + obj_db.tenantid + "' and "
                    + " tenant_user.kusertype = " + 4 + " and user_kid = '" + this.obj_user.user_kid + "'";
                }
                obj_modelparameter.Dispose();
                obj_modelparameter = null;
                // The search clause begins with "and". For any other kusertype no branch above
                // opened a WHERE, so one is opened with WHERE 1 = 0, which lists nobody. A null
                // search is turned into "" and becomes like '%%'. A search of O'Ne becomes like
                // '%O''Ne%'.
                if (str_search != "")
                {
                    selectscript = selectscript + (int_kusertype == 1 || int_kusertype == 5 || int_kusertype == 4 ? "" : " where 1 = 0") + " and tenant_user.user_lastname like '%" + ("" + str_search).Replace("'", "''") + "%'";
                }
 
                // Results are always sorted by last name, ascending.
                selectscript = selectscript + " order by tenant_user.user_lastname asc  ";
                
                // The caller owns the returned DataSet and must dispose it; it stays null if an
                // exception occurred before the query ran.
                int_returnvalue = obj_db.GetDataSet(selectscript, out obj_dataset);
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.Portal.tenantlist.getitems", selectscript);
            }
            return int_returnvalue;
        }

        /// <summary>
        /// get activated employees as per the alphabet chosen. If alphabet null, then return all employee details
        /// </summary>
        /// <param name="str_value"></param>
        /// <param name="int_kusertype"></param>
        /// <param name="obj_ds"></param>
        /// <returns></returns>
        public int getactivatedusers(string str_value, int int_kusertype, out DataSet obj_ds)
        {
            obj_ds = null;
            string str_script = "";
            string str_where = "";
            string str_wherebase = "";
            string str_scriptbase = "";
            int int_returnvalue = -1;
            try
            {
                tenant obj_employee = new tenant();
                obj_employee.db = obj_db;
                // The first letter of the last name is returned as the alphabets column, for
                // grouping by letter, ahead of tenant's columns.
                str_scriptbase = " substring(tenant_user.user_lastname,1,1) alphabets," + obj_employee.selectedcolumns;
                str_script = "SELECT " + str_scriptbase + " FROM " + obj_db.sessiondb + "tenant_user tenant_user";
                // Only kusertype 1 and 5 add a base filter. The clause built below begins with
                // "and", so an empty base is opened with WHERE 1 = 0, which lists nobody.
                if (int_kusertype == 1)
                {
                    str_wherebase = " WHERE tenant_user.kusertype = " + 5 + " ";
                }
                else if (int_kusertype == 5)
                {
                    str_wherebase = " WHERE tenantid = '" + obj_db.tenantid + "' and tenant_user.kusertype = " + 4 + " ";
                }
                if (str_value != "" && str_value != null)
                {
                    // Input is trimmed and upper-cased and used as a prefix, so " ab " matches
                    // last names starting with AB, case-insensitively. Status 1 selects activated
                    // users.
                    str_value = str_value.Trim();
                    str_where = " and (upper(user_lastname) like '" + str_value.ToUpper().Replace("'", "''") + "%') AND " + 
                    " (tenant_user.user_status = " + 1 + ") ";
                }
                else
                {
                    str_where = " and (tenant_user.user_status = " + 1 + ") ";
                }
                str_where = (str_wherebase != "" ? str_wherebase : " WHERE 1 = 0 ") + str_where;
                str_script = str_script + str_where + " order by upper(tenant_user.user_lastname)";
                
                // The DataSet goes to the caller. The helper tenant is disposed only when no
                // exception occurred first.
                int_returnvalue = obj_db.GetDataSet(str_script, out obj_ds);
                obj_employee.Dispose();
                obj_employee = null;
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.Portal.tenantlist.getactivatedusers", str_script);
            }
            return int_returnvalue;
        }

        /// <summary>
        /// get deactivated employees as per the alphabet chosen. If alphabet null, then return all employee details
        /// </summary>
        /// <param name="str_value"></param>
        /// <param name="int_kusertype"></param>
        /// <param name="obj_ds"></param>
        /// <returns></returns>
        public int getdeactivatedusers(string str_value, int int_kusertype, out DataSet obj_ds)
        {
            obj_ds = null;
            string str_script = "";
            string str_where = "";
            string str_wherebase = "";
            string str_scriptbase = "";
            int int_returnvalue = -1;
            try
            {
                tenant obj_employee = new tenant();
                obj_employee.db = obj_db;
                str_scriptbase = " substring(tenant_user.user_lastname,1,1) alphabets," + obj_employee.selectedcolumns;
                str_script = "SELECT " + str_scriptbase + " FROM " + obj_db.sessiondb + "tenant_user tenant_user";
                // Uses the same kusertype base filters as getactivatedusers, and any other
                // kusertype also lists nobody.
                if (int_kusertype == 1)
                {
                    str_wherebase = " WHERE tenant_user.kusertype = " + 5 + " ";
                }
                else if (int_kusertype == 5)
                {
                    str_wherebase = " WHERE tenantid = '" + obj_db.tenantid + "' and tenant_user.kusertype = " + 4 + " ";
                }
                if (str_value != "" && str_value != null)
                {
                    str_value = str_value.Trim();
                    // Status 2 selects deactivated users; the prefix match works as in
                    // getactivatedusers.
                    str_where = " and (upper(user_lastname) like '" + str_value.ToUpper().Replace("'", "''") + "%') AND " + 
                    " (tenant_user.user_status = " + 2 + ") ";
                }
                else
                {
                    str_where = " and (tenant_user.user_status = " + 2 + ") ";
                }
                str_where = (str_wherebase != "" ? str_wherebase : " WHERE 1 = 0 ") + str_where;
                str_script = str_script + str_where + " order by upper(tenant_user.user_lastname)";
                
                int_returnvalue = obj_db.GetDataSet(str_script, out obj_ds);
                obj_employee.Dispose();
                obj_employee = null;
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.Portal.tenantlist.getdeactivatedusers", str_script);
            }
            return int_returnvalue;
        }
        /// <summary>
        /// get activated tenants as per the alphabet chosen. If alphabet null, then return all tenant details
        /// </summary>
        /// <param name="str_value"></param>
        /// <returns></returns>
        public int getactivatedtenants(string str_value, out DataSet obj_ds)
        {
            obj_ds = null;
            string str_script = "";
            string str_where = "";
            int int_returnvalue = -1;
            try
            {
                // Queries tenant_master with no kusertype or tenant filter and returns the first
                // letter of the name, tenant_id and tenant_name.
                str_script = "SELECT substring(tenant_name,1,1) alphabets,tenant_id,tenant_name FROM " + obj_db.sessiondb + "tenant_master tenant_master " + obj_db.nolock;
                if (str_value != "" && str_value != null)
                {
                    str_value = str_value.Trim();
                    // A prefix of o'b is sent as like 'O''B%'. A null or empty prefix lists every
                    // activated tenant.
                    str_where = " where (upper(tenant_name) like '" + str_value.ToUpper().Replace("'", "''") + "%') AND " + 
                    " (tenant_isactivated = 1) ";
                }
                else
                {
                    str_where = " where (tenant_isactivated = 1) ";
                }
                // Sorted by the upper-cased name, so letter case does not change the order.
                str_script = str_script + str_where + " order by upper(tenant_name)";
                
                int_returnvalue = obj_db.GetDataSet(str_script, out obj_ds);
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.Portal.tenantlist.getactivatedtenants", str_script);
            }
            return int_returnvalue;
        }
        /// <summary>
        /// get deactivated tenants as per the alphabet chosen. If alphabet null, then return all tenant details
        /// </summary>
        /// <param name="str_value"></param>
        /// <returns></returns>
        public int getdeactivatedtenants(string str_value, out DataSet obj_ds)
        {
            obj_ds = null;
            string str_script = "";
            string str_where = "";
            int int_returnvalue = -1;
            try
            {
                // Same as getactivatedtenants except that tenant_isactivated must be 0.
                str_script = "SELECT substring(tenant_name,1,1) alphabets,tenant_id,tenant_name FROM " + obj_db.sessiondb + "tenant_master tenant_master " + obj_db.nolock;
                if (str_value != "" && str_value != null)
                {
                    str_value = str_value.Trim();
                    str_where = " where (upper(tenant_name) like '" + str_value.ToUpper().Replace("'", "''") + "%') AND " + 
                    " (tenant_isactivated = 0) ";
                }
                else
                {
                    str_where = " where (tenant_isactivated = 0) ";
                }
                str_script = str_script + str_where + " order by upper(tenant_name)";
                
                int_returnvalue = obj_db.GetDataSet(str_script, out obj_ds);
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.Portal.tenantlist.getdeactivatedtenants", str_script);
            }
            return int_returnvalue;
        }
        /// <summary>
        /// used to clear the items arraylist ..
        /// </summary>
        /// <returns></returns>
        private void disposechilds()
        {
            if (List.Count > 0)
            {
                // Removes from the last index down, so the indexes still to visit stay valid as
                // the list shrinks. The tenants are only removed, not disposed.
                for (int i = (List.Count - 1); i >= 0; i--)
                {
                    List.Remove(List[i]);
                }
            }
        }
        #region destructor
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    // Only an explicit Dispose empties the list and drops the references.
                    disposechilds();
                    obj_user = null;
                    obj_db = null;
                    IsDisposed = true;
                }

            }
        }//End of dispose (Overloaded)
        public void Dispose()                    //Implementing IDiposable's Dispose method. Do not Override.
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        ~tenantlist()
        {
            Dispose(false);
        }
        #endregion
    }
}
