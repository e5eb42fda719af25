/*
 * Loads a user's single user_details form record by joining f_FSI38L5SUM7DS to form_data_master,
 * and creates an empty record through the user_details form version when none exists. The caller
 * assigns db and loggedinuser, then calls load. The read-only properties read the form version id,
 * master id and user kid from the first row by column position, in the order set by
 * selectedcolumns. iseditable allows editing only by the record's own user or an admin.
 */
#region "using"
using System;
using System.Data;
using Fendetec.Util;
using Fendetec.Forms;
using System.Xml;
#endregion

namespace Fendetec.Security
{
    /// <summary>
    /// Does not own the connection or user passed in; Dispose only drops its references to them.
    /// </summary>
    public class moredetails:IDisposable
    {

        private karomidb obj_db;

        public karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }

        private user obj_user;

        public user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }
    

        /// <summary>
        /// Holds either the result of load or a one-row copy from datarow; every property reads
        /// Tables[0].Rows[0].
        /// </summary>
        DataSet obj_dataset;


        /// <summary>
        /// Sets the row to the dataset
        /// </summary>
        /// <param name="obj_row"></param>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            // Clone copies only the schema, so ImportRow then adds exactly the given row to an
            // otherwise empty table.
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }
        private string selectedcolumns
        {
            get
            {
                // The column order fixes the indices 0, 1 and 2 used by formversionid, masterid
                // and userkid.
                return " form_data_master.form_version_id,form_data_master.master_id,f_FSI38L5SUM7DS.user_kid ";
            }
        }

        /// <summary>
        /// used to check whether dataset exists or not
        /// </summary>
        /// <returns></returns>
        public bool ifexists
        {
            get
            {
                // False when load has not run, the query failed, or no row matched.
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

        public string formversionid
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
        public string masterid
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
        public string userkid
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

        public bool iseditable
        {
            get
            {
                bool bool_editable = false;
                if (ifexists)
                {
                    // Compares the kid strings directly; loggedinuser must be set whenever a
                    // record exists, or this line throws.
                    if (userkid == obj_user.user_kid || obj_user.isadmin)
                    {
                        bool_editable = true;
                    }
                }
                return bool_editable;
            }
        }
        public int load(string str_userkid)
        {
            int intretcode = -1;
            string strselect = "";
            try
            {
                // The user kid has its quotes doubled, and the join condition itself limits the
                // rows to that user.
                strselect = "select " + selectedcolumns + " from " + obj_db.datadb + "f_FSI38L5SUM7DS f_FSI38L5SUM7DS " + obj_db.nolock +
                                                                            " inner join " + obj_db.datadb + "form_data_master form_data_master " + obj_db.nolock +
                                                                            " on form_data_master.form_data_id=f_FSI38L5SUM7DS.form_data_id" +
                                                                            " and  f_FSI38L5SUM7DS.user_kid='" +  str_userkid.Replace("'","''") + "'";
                intretcode = obj_db.GetDataSet(strselect, out obj_dataset);
                // A database error code is returned without trying to create a record.
                if (intretcode != 0)
                {
                    return intretcode ;
                }
                //check whether the row is exists or not
                if (!ifexists)
                {
                    // The result of the creation becomes the result of load.
                    intretcode = addemptyrecord(str_userkid);
                }

            }
            catch (Exception ex)
            {
                // A logged exception leaves -1, or the last code assigned, as the result.
                obj_db.logerror(ex, "Fendetec.Security.moredetails.load", strselect);
            }
            return intretcode;
        }
        /// <summary>
        /// Loads the "user_details" form version and builds an instance XML from its model. It sets
        /// user_kid in the instance node and adds the record inside a transaction, committing on
        /// code 0 and rolling back otherwise. When the form version is missing or the instance is
        /// empty, nothing is added and loadbyname's code is returned.
        /// </summary>
        private int addemptyrecord(string str_userkid)
        {
            int intretcode = -1;
            string strinserquery = "";
            string strinstance = "";
            formversion obj_formversion = null;
            formdata obj_formdata = null;
            XmlNode obj_node = null;
            bool bool_intran = false;
            try 
            {
	             obj_formversion = new formversion();
                obj_formversion.db = this.obj_db;
                obj_formversion.loggedinuser = obj_user;
                intretcode = obj_formversion.loadbyname("user_details");
                if (obj_formversion.ifexists)
                {
                    //getting the instance
                    strinstance = glbfunctions.getinstancexml(obj_formversion.formmodel, "", "0",true);
                }

                //check whether the record already exists
                if (!ifexists)
                {
                    //instance is not empty
                    if(strinstance !="" && strinstance !=null)
                    {
                        XmlDocument obj_xmldoc = new XmlDocument();
                        obj_xmldoc.LoadXml(strinstance);
                        obj_node = obj_xmldoc.SelectSingleNode("//instance");
                        if (obj_node != null)
                        {

                            // The new record is tied to the user by writing the kid into the
                            // instance before it is saved.
                            xmlutil.setvalue(null, obj_node, "user_kid", str_userkid);

                            strinserquery = obj_node.OuterXml;


                            //begin tran
                            obj_db.begintran();
                            // Records that a transaction is open so the catch block rolls back
                            // only a transaction that was never finished.
                            bool_intran = true;
                            intretcode = obj_formversion.add(strinserquery, "0",true,out obj_formdata);
                            if (intretcode == 0)
                            {
                                //commit the transation
                                obj_db.committran();
                                bool_intran = false;
                                // Reloads so that the properties read the newly added row.
                                intretcode = load(str_userkid);
                                if (intretcode != 0)
                                {
                                    return intretcode;
                                }

                            }
                            else
                            {
                                //rollback
                                obj_db.rollbacktran();
                                bool_intran = false;
                            }
                            if (obj_formdata != null)
                            {
                                obj_formdata.Dispose();
                            }
                            obj_formdata = null;
                        }
                        obj_node = null;
                    }
                    
                }
                else
                {
                    intretcode =0;
                }

                // Setting the reference to null afterwards keeps the finally block from disposing
                // it a second time.
                obj_formversion.Dispose();
                obj_formversion = null;
            }
            catch (Exception ex)
            {
                if (bool_intran)
                {
                    obj_db.rollbacktran();
                }
                obj_db.logerror(ex, "Fendetec.Security.moredetails.addemptyrecord", "");
            }
            finally
            {
                if (obj_formversion != null)
                {
                    obj_formversion.Dispose();
                }
                obj_formversion = null;

                if (obj_formdata != null)
                {
                    obj_formdata.Dispose();
                }
                obj_formdata = null;
            }
            return intretcode;
        }



        private bool IsDisposed;
        /// <summary>
        /// Disposes only the dataset; the connection and user are dereferenced, not closed, and the
        /// finalizer path does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    if (obj_dataset != null)
                    {
                        obj_dataset.Dispose();
                    }
                    obj_dataset = null;
                    obj_db = null;
                    obj_user = null;
                    IsDisposed = true;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~moredetails()
        {
            Dispose(false);
        }
    }
}
