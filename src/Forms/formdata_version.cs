/*
 * Wraps one stored version of a form's data record, and lists the versions of a master record. A
 * formdataversion gets its single row in one of two ways: load or loadbyno query the database
 * through db, or datarow copies one row out of a list result. The row accessors then read that
 * cached row, and until a row is present they return defaults (null, 0, "0" or empty). updatedata
 * writes new model XML through formcontent, reloads the row and may raise an event; update, trash
 * and export act on the loaded version id. formdataversionlist builds its queries with the same
 * select list and turns each result row into its own formdataversion.
 */
using System;
using System.Web;
using System.Xml;
using System.Data;
using System.Collections;
using Fendetec.Util;
using Fendetec.Security;
using Fendetec.Messaging;

namespace Fendetec.Forms
{
    /// <summary>
    /// Holds one form_data_version row together with the db and user it acts with. db must be
    /// assigned before load, loadbyno or any write, since every query goes through it.
    /// </summary>
    public class formdataversion : IDisposable
    {
        karomidb obj_db;
        user obj_user;
        /// <summary>
        /// Cached result. After load or loadbyno it is whatever GetDataSet returned; after datarow
        /// it is a one-row copy. Only table 0, row 0 is ever read.
        /// </summary>
        DataSet obj_dataset;
        /// <summary>
        /// Set to true only by Dispose(true); a later Dispose call then does nothing.
        /// </summary>
        public bool IsDisposed = false;

        public formdataversion()
        {
        }

        public karomidb db
        {
            get
            {
                return obj_db;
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
                return obj_user;
            }
            set
            {
                obj_user = value;
            }
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil. Null is returned unchanged, and string concatenation then adds nothing
        /// for it.
        /// </summary>
        internal static string sqlvalue(string str_value)
        {
            if (str_value == null) return str_value;
            return str_value.Replace("'", "''");
        }
     
        /// <summary>
        /// Clone copies only the schema of the parent set, and ImportRow then copies the one row
        /// into table 0. This instance therefore keeps its own one-row data, which stays readable
        /// after the caller disposes the parent set, as the list loaders do. The ref arguments are
        /// not reassigned here.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            this.obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }

        /// <summary>
        /// True once a cached set exists with at least one row in table 0. Each row accessor checks
        /// this before touching Rows[0].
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
        //column names

        public string versionnocolname
        {
            get
            {
                return "version_no";
            }
        }

        /// <summary>
        /// Raw version number as stored in version_no, read by column name rather than by position;
        /// 0 when nothing is loaded. versionno and getpreviousversion both build on this value.
        /// </summary>
        public int internalversionno
        {
            get
            {
                if (ifexists)
                {
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][versionnocolname].ToString());
                }
                return 0;
            }
        }        

        /// <summary>
        /// Reads position 0 of selectedcolumns (master_id). The accessors below read by index, so
        /// their positions must stay in step with the order of selectedcolumns: 1 form_data_id, 2
        /// version_id, 3 updated_by, 4 user_lastname, 5 updated_date, 7 model_xml and so on up to
        /// 13 form_version_id.
        /// </summary>
        public string masterid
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

        public string formdataid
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
        /// The version id (column 2). updatedata, update, trash, raisevent and export use it as the
        /// key of the row they act on.
        /// </summary>
        public string id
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

        public string updatedby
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
        /// Column 4 comes from portal_user through the left outer join, so it is empty when no user
        /// row matches updated_by.
        /// </summary>
        public string updatedbyname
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

        public string updateddate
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
        /// Splits the stored number into a whole part and a remainder of 512 for display. 1030
        /// gives 1030/512 = 2 and 1030%512 = 6, shown as "2.6". 1024 gives "2", because a zero
        /// remainder is left off. With nothing loaded the result is "0".
        /// </summary>
        public string versionno
        {
            get
            {
                if (ifexists)
                {
                    int n_wholenumber = internalversionno / 512;
                    int n_decimalpart = internalversionno % 512;
                    string str_returnval = n_wholenumber.ToString();

                    if (n_decimalpart > 0) str_returnval += "." + n_decimalpart.ToString();

                    return str_returnval;
                }
                return "0";
            }
        }


        public string modelxml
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

        public string linkedid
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

        public string linkedmodule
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

        public string lockeddate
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

        public string unlockeddate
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
        /// Parses column 12 with Int32.Parse. A DBNull value turns into an empty string, and Parse
        /// then throws FormatException.
        /// </summary>
        public int datastatus
        {
            get
            {
                if (ifexists)
                {
                    return Int32.Parse(obj_dataset.Tables[0].Rows[0][12].ToString());
                }
                return 0;
            }
        }

        /// <summary>
        /// Unlike the other string accessors, returns an empty string rather than null when nothing
        /// is loaded.
        /// </summary>
        public string form_versionid
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][13].ToString();
                }
                return "";
            }
        }

        /// <summary>
        /// Select list shared by load, loadbyno and the list loaders. Its order fixes the indexes
        /// the accessors read, so adding or moving a column means updating those indexes too.
        /// </summary>
        public string selectedcolumns
        {
            get
            {
                return "form_data_version.master_id,form_data_version.form_data_id," +
                    "form_data_version.version_id,form_data_version.updated_by,portal_user.user_lastname,form_data_version.updated_date," +
                    "form_data_version.version_no,form_data_version.model_xml,form_data_version.linked_id,form_data_version.linked_module,form_data_version.locked_date," +
                    "form_data_version.unlocked_date,form_data_version.data_status,form_data_master.form_version_id";
            }
        }

        
        /// <summary>
        /// Loads the version whose version_id matches, joined to its master row, so only versions
        /// whose master has the current tenant id are found. A nonzero code from GetDataSet is
        /// returned as is. An exception is logged with the query text and rethrown. When no row
        /// matches, 0 is still returned and ifexists reports false.
        /// </summary>
        public int load(string str_versionid) 
        {
            int n = 0;
            string str_method = "";
            try
            {                
                str_method = "select " + selectedcolumns + " from " + obj_db.datadb + "form_data_version form_data_version " + obj_db.nolock + " inner join " +
                    obj_db.datadb + "form_data_master form_data_master " + obj_db.nolock + " on " + " form_data_version.version_id='" + sqlvalue(str_versionid) +
                    "' and form_data_version.master_id=form_data_master.master_id and form_data_master.tenant_id='" + obj_db.tenantid +
                    "' left outer join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock +
                    " on form_data_version.updated_by = portal_user.user_kid";
                n = obj_db.GetDataSet(str_method, out obj_dataset);
                if (n != 0)
                {
                    return n;
                }   
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Forms.formdataversion.load", str_method); 
                n = -1;
                throw;
            }
            return n;
        }

        /// <summary>
        /// Loads a version by master id and raw version number. The number is the stored value that
        /// internalversionno returns, not the dotted text of versionno, so version 2.6 is looked up
        /// with 1030. If glbfunctions.ValidateParameter rejects the master id, 172210 is returned
        /// without querying.
        /// </summary>
        public int loadbyno(string str_masterid , int int_versionno)
        {
            int n = 0;
            string str_method = "";
            try
            {
                if (!glbfunctions.ValidateParameter(str_masterid, true, true, true, 30))
                {
                    return 172210;
                }
                str_method = "select " + this.selectedcolumns + " from " + obj_db.datadb + "form_data_version form_data_version " + obj_db.nolock + " inner join " +
                    obj_db.datadb + "form_data_master form_data_master " + obj_db.nolock + " on " + " form_data_version.master_id='" + sqlvalue(str_masterid) +
                    "' and form_data_version.version_no=" + int_versionno + " and form_data_version.master_id=form_data_master.master_id and form_data_master.tenant_id='" + obj_db.tenantid +
                    "' left outer join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock +
                    "  on form_data_version.updated_by = portal_user.user_kid";
                n = obj_db.GetDataSet(str_method, out obj_dataset);
                if (n != 0)
                {
                    return n;
                }   
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Forms.formdataversion.loadbyno", str_method); 
                n = -1;
                throw;
            }
            return n;
        }

        /// <summary>
        /// Finds the closest earlier version of the same master: the highest version_no below this
        /// one, taken with top 1 in descending order. This instance must be loaded, since the
        /// master id and the number come from its row.
        /// </summary>
        public int getpreviousversion(out formdataversion obj_version)
        {
            obj_version = null;
            int n = 0;
            string str_method = string.Empty;
            string str_valueout = string.Empty;
            try
            {
                str_method = "Select top 1 version_id,version_no from " + obj_db.datadb + "form_data_version " + obj_db.nolock + "Where master_id = '" +
                    sqlvalue(masterid) + "' and version_no < " + internalversionno + " order by version_no desc";

                // GetSingleValue reads column 0, the version_id. An empty result means there is no
                // earlier version, so obj_version stays null and 0 is returned.
                n = obj_db.GetSingleValue(str_method, 0, out str_valueout);
                if (n != 0) return n;
                if (str_valueout != "")
                {
                    // The earlier version is loaded into a new instance that shares this db and
                    // user, and is handed back to the caller.
                    obj_version = new formdataversion();
                    obj_version.db = obj_db;
                    obj_version.loggedinuser = obj_user;
                    n = obj_version.load(str_valueout);
                    if (n != 0) return n;
                }                
            }
            catch (Exception ex)
            {
                // Exceptions here are logged and not rethrown, so the caller only sees -1.
                obj_db.logerror(ex, "Fendetec.Forms.formdataversion.getversionbyno", str_method); 
                n = -1;
            }
            return n;
        }

        /// <summary>
        /// Publishes an event for this version. The cached row, converted by
        /// Util.xform.converttoxform, is followed by modelxml, and the result becomes the model of
        /// an Event message that eventms.addevent records. A loaded row is required, because
        /// Rows[0] is read directly without checking ifexists.
        /// </summary>
        public int raisevent(string str_actionid)
        {
            int n = 0;
            string str_servicemsg;
            string str_model;

            bool bln_async = false;

            str_model = "";
            Util.xform.converttoxform(obj_dataset.Tables[0].Rows[0], "formdata", out str_model);

            str_model += this.modelxml;

            str_servicemsg = "<Event>" +
            "<source>" +
                "<objectid>" + id + "</objectid>" +
                "<objecttype>1704</objecttype>" +
                "<actionid>" + str_actionid + "</actionid>" +
                "<model>" + str_model + "</model>" +
            "</source>" +
            "</Event>";

            Fendetec.Messaging.eventms obj_eventms = null;
            Fendetec.Messaging.eventms obj_msgservice;
            obj_msgservice = new Fendetec.Messaging.eventms();
            obj_msgservice.db = obj_db;
            obj_msgservice.loggedinuser = obj_user;
            n = obj_msgservice.addevent(
                        "17",
                        id,
                        "1704",
                        str_actionid,
                        3,
                        "",
                        str_servicemsg,
                        out obj_eventms, out bln_async);
            // When addevent hands back an event object, form_versionid is attached to it as a
            // related object before it is disposed. This happens even when addevent returned a
            // nonzero code, which is returned right after.
            if (obj_eventms != null)
            {
                obj_eventms.addobjects(
                                    form_versionid,
                                    "1702");
                obj_eventms.Dispose();
            }
            if (n != 0) return n;
            if (obj_eventms != null) obj_eventms.Dispose();
            obj_eventms = null;
             obj_msgservice.Dispose();
             obj_msgservice = null;
            return 0;
        }

        /// <summary>
        /// Saves new form data XML for this version; empty or null input changes nothing and
        /// returns 0. Otherwise the text must parse as XML, or LoadXml throws and the exception is
        /// logged and rethrown. With no form_data_id yet, formcontent.add creates the content and
        /// the new id is written onto the version row. With an id, formcontent.update changes the
        /// content and then the version row's model_xml. Both paths reload the row, but only the
        /// update path raises an event.
        /// </summary>
        public int updatedata(string str_xml)
        {
            int n = 0;
            // Local copy of the property. On the add path, formcontent.add fills it with the new
            // id that the next statement writes.
            string formdataid = this.formdataid;
            XmlDocument formdatadoc;
            try
            {
                if (str_xml != "" && str_xml != null)
                {
                    formdatadoc = new XmlDocument();
                    formdatadoc.LoadXml(str_xml);
                    if (formdataid == null || formdataid == "")
                    {
                        formcontent obj_content = new formcontent();
                        obj_content.db = this.obj_db;
                        obj_content.loggedinuser = obj_user;
                        n = obj_content.add(this.form_versionid, ref formdatadoc, out formdataid);
                        if (n != 0) return n;
                                    
                        obj_content.Dispose();
                        obj_content = null;
                        if (n != 0)
                        {
                            return n;
                        }
                        // Stores the new id and the XML. The N prefix makes the XML a Unicode
                        // literal, and the Replace doubles quotes the same way sqlvalue does.
                        n = obj_db.Execute("update " + obj_db.datadb + "form_data_version " + obj_db.rowlock + " set form_data_id='" + sqlvalue(formdataid) +
                          "',model_xml=N'" + formdatadoc.OuterXml.Replace("'", "''") + "' where version_id='" + sqlvalue(this.id) + "'");
                        if (n != 0)
                        {
                            return n;
                        }

                        // Reloads by id so the cached row, and accessors such as formdataid and
                        // modelxml, reflect what was just written.
                        n = this.load(this.id);
                        if (n != 0)
                        {
                            return n;
                        }
                    }
                    else
                    {    
                        formcontent obj_content = new formcontent();
                        obj_content.db = obj_db;
                        obj_content.loggedinuser = obj_user;
                        n = obj_content.update(this.form_versionid, ref formdatadoc, formdataid);
                        if (n != 0) return n;
                        obj_content.Dispose();
                        obj_content = null;

                        if (n == 0)
                        {
                            n = obj_db.Execute("update " + obj_db.datadb + "form_data_version " + obj_db.rowlock + " set model_xml=N'" + formdatadoc.OuterXml.Replace("'", "''") +
                                "' where version_id='" + sqlvalue(this.id) + "'");
                            if (n != 0)
                            {
                                return n;
                            }
                            n = this.load(this.id);
                            if (n != 0)
                            {
                                return n;
                            }
                            // Raised only after the content update, the version row write and the
                            // reload all succeed; any earlier failure returns before the event.
                            n = this.raisevent("17E0011");
                            if (n != 0) return n;
                        }
                    }
                    formdatadoc = null;
                }
                else
                {
                    n = 0;
                }
            }

            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Forms.formdataversion.updatedata", "");   
                n = -1;
                throw;
            }           

            return n;            
        }

        /// <summary>
        /// Sets data_status and stamps the server time from getdate(): into locked_date for the
        /// locked status, into unlocked_date for the unlocked one. Any other status value leaves
        /// the row alone and returns 0. The cached row is not reloaded, so datastatus and the date
        /// accessors keep their old values until load is called.
        /// </summary>
        internal int update(int int_vstatus)
        {
            string str_method = string.Empty;
            int n = 0;
            try
            {                
                if (int_vstatus == (int)extensionmethods.datastatus.locked)
                {
                    str_method = "Update " + obj_db.datadb + "form_data_version " + obj_db.rowlock + " set data_status" +
                        " = " + int_vstatus + ",locked_date=getdate() where version_id = '" + sqlvalue(id) + "'";
                    n = obj_db.Execute(str_method);
                    if (n != 0) return n;
                }
                else if (int_vstatus == (int)extensionmethods.datastatus.unlocked)
                {
                    str_method = "Update " + obj_db.datadb + "form_data_version " + obj_db.rowlock + " set data_status" +
                        " = " + int_vstatus + ",unlocked_date=getdate() where version_id = '" + sqlvalue(id) + "'";
                    n = obj_db.Execute(str_method);
                    if (n != 0) return n;
                }                                
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Forms.formdataversion.update", str_method); 
                n = -1;
                throw;
            }
            return n;
        }

        /// <summary>
        /// Deletes only this version's form_data_version row, and returns 172159 when nothing is
        /// loaded. The cached row is kept, so the accessors still answer after the delete.
        /// Exceptions are logged and turned into -1 instead of being rethrown.
        /// </summary>
        public int trash()
        {
            string str_method = string.Empty;
            int n = 0;
            try
            {
                if (!ifexists)
                {
                    return 172159;
                }                

                str_method = "Delete from " + obj_db.datadb + "form_data_version " + obj_db.rowlock + " Where version_id = '" + sqlvalue(id) + "'";
                n = obj_db.Execute(str_method);
                if (n != 0) return n;            
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Forms.formdataversion.trash", str_method); 
                n = -1;
            }
            return n;
        }

        /// <summary>
        /// Wraps the Version element from getversionxml in an Object element that carries the id
        /// and type 1704, e.g. &lt;Object id="v1" type="1704" &gt;&lt;Version
        /// ...&gt;&lt;/Version&gt;&lt;/Object&gt;.
        /// </summary>
        public int export(out string str_xml)
        {
            str_xml = "";
            int n = 0;
            string str_wfsxml = "";

            try
            {
                str_xml = "<Object id=\"" + glbfunctions.encodexml(this.id) + "\" type=\"1704\" >";
                n = this.getversionxml(out str_wfsxml);
                if (n != 0)
                {
                    return n;
                }                
                str_xml += str_wfsxml;
                str_xml += "</Object>";

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Forms.formdataversion.export", "");   
                n = -1;
            }

            return n;

        }

        /// <summary>
        /// Writes each accessor as an XML-encoded attribute of one Version element that has no
        /// children. versionno goes out in its dotted display form rather than the raw number, and
        /// datastatus as its decimal text.
        /// </summary>
        private int getversionxml(out string str_versionsxml)
        {
            str_versionsxml = "";
            int n = 0;
            try
            {
                str_versionsxml = str_versionsxml + "<Version masterid=\"" + glbfunctions.encodexml(this.masterid) + "\" formdataid=\"" + glbfunctions.encodexml(this.formdataid) +
                    "\" versionid=\"" + glbfunctions.encodexml(this.id) + "\" updatedby=\"" + glbfunctions.encodexml(this.updatedby) +
                    "\" updateddate=\"" + glbfunctions.encodexml(this.updateddate) + "\" versionno=\"" + glbfunctions.encodexml(this.versionno) +
                    "\" modelxml=\"" + glbfunctions.encodexml(this.modelxml) + "\" linkedid=\"" + glbfunctions.encodexml(this.linkedid) +
                    "\" linkedmodule=\"" + glbfunctions.encodexml(this.linkedmodule) + "\" lockeddate=\"" + glbfunctions.encodexml(this.lockeddate) +
                    "\" unlockeddate=\"" + glbfunctions.encodexml(this.unlockeddate) + "\" datastatus=\"" + glbfunctions.encodexml(this.datastatus.ToString()) +
                    "\" formversionid=\"" + glbfunctions.encodexml(this.form_versionid) + "\" >";                
                n = 0;
                str_versionsxml = str_versionsxml + "</Version>";
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Forms.formdataversion.getversionxml", ""); 
                n = -1;
            }
            return n;
        }

        /// <summary>
        /// Only the explicit Dispose path releases anything: it drops the db and user references
        /// and disposes the cached set. The finalizer passes false, which does nothing, and
        /// IsDisposed then stays false.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_db = null;
                    obj_user = null;
                    if (obj_dataset != null)  obj_dataset.Dispose();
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

        ~formdataversion()
        {
            Dispose(false);
        }
    }

    /// <summary>
    /// Collection of formdataversion objects for one master record, whose id must be set through id
    /// before any loader runs. Each loader appends to the list without clearing it, so calling one
    /// twice, or two of them in turn, adds the versions again.
    /// </summary>
    public class formdataversionlist : CollectionBase, IDisposable
    {
        karomidb obj_db;
        user obj_user;
        public bool IsDisposed = false;
        /// <summary>
        /// Master id the loaders filter on. It is public and is also reachable through id.
        /// </summary>
        public string str_masterid;
        public formdataversionlist()
        {
        }

        public karomidb db
        {
            get
            {
                return obj_db;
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
                return obj_user;
            }
            set
            {
                obj_user = value;
            }
        }

        public string id
        {
            get
            {
                return str_masterid;
            }
            set
            {
                str_masterid = value;
            }
        }


        public int Add(formdataversion obj_frmversion)
        {
            return List.Add(obj_frmversion);
        }

        public void Remove(formdataversion obj_frmversion)
        {
            List.Remove(obj_frmversion);
        }

        public bool Contains(formdataversion obj_frmversion)
        {
            return List.Contains(obj_frmversion);
        }

        public int IndexOf(formdataversion obj_frmversion)
        {
            return List.IndexOf(obj_frmversion);
        }

        public void CopyTo(formdataversion[] array, int index)
        {
            List.CopyTo(array, index);
        }

        public formdataversion this[int index]
        {
            get
            {
                return (formdataversion)List[index];
            }
            set
            {
                this.List[index] = value;
            }
        }

        public ICollection items
        {
            get
            {
                return List;
            }
        }

        /// <summary>
        /// Loads every version of the master into this list, ordered by version_no ascending.
        /// datarow copies each row into its own formdataversion, so the shared set can be disposed
        /// right after the loop. Disposing and nulling it in the try leaves the finally nothing to
        /// do, except after an exception. Errors are logged and rethrown.
        /// </summary>
        public int getitems()
        {
            DataSet obj_dataset = null;
            DataRow obj_row;
            formdataversion obj_version;
            int n = 0;
            try
            {
                n = getitems(out obj_dataset);
                if (n != 0)
                {
                    return n;
                }
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                    {
                        obj_row = obj_dataset.Tables[0].Rows[i];
                        obj_version = new formdataversion();
                        obj_version.db = obj_db;
                        obj_version.loggedinuser = this.obj_user;
                        obj_version.datarow(ref obj_dataset, ref obj_row);
                        this.Add(obj_version);
                        obj_version = null;
                        obj_row = null;
                    }
                }
                if (obj_dataset != null) obj_dataset.Dispose();
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Forms.formdataversionlist.getitems", ""); 
                
                n = -1;
                throw;
            }            
            finally
            {
                if (obj_dataset != null) obj_dataset.Dispose();
                obj_dataset = null;
            }
            return n;
        }

        /// <summary>
        /// Builds the query with a short-lived formdataversion used only to read selectedcolumns,
        /// so the row layout matches what the formdataversion accessors expect. Unlike the loader
        /// above, exceptions here are logged and reported as -1 without rethrowing.
        /// </summary>
        public int getitems(out DataSet obj_dataset)
        {
            string str_method = "";
            int n = 0;
            obj_dataset = null;
            try
            {
                formdataversion obj_frmdataversion = new formdataversion();
                obj_frmdataversion.db = obj_db;
                obj_frmdataversion.loggedinuser = this.obj_user;
                str_method = "select " + obj_frmdataversion.selectedcolumns + " from " + obj_db.datadb + "form_data_version form_data_version " + obj_db.nolock + " inner join " +
                    obj_db.datadb + "form_data_master form_data_master " + obj_db.nolock + " on " + " form_data_version.master_id='" + formdataversion.sqlvalue(this.id) + "'" +
                    " and form_data_version.master_id=form_data_master.master_id and form_data_master.tenant_id='" + obj_db.tenantid +  "'" +
                    " left outer join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock +
                    " on form_data_version.updated_by = portal_user.user_kid order by form_data_version.version_no";
                obj_frmdataversion.Dispose();
                obj_frmdataversion = null;
                n = obj_db.GetDataSet(str_method, out obj_dataset);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Forms.formdataversionlist.getitems", str_method); 
                n = -1;
            }
            return n;
        }

        /// <summary>
        /// Same flow as getitems(), limited to versions whose data_status equals
        /// datastatus.versioned.
        /// </summary>
        public int getmajorversions()
        {
            DataSet obj_dataset = null;
            DataRow obj_row;
            formdataversion obj_version;
            int n = 0;
            try
            {
                n = getmajorversions(out obj_dataset);
                if (n != 0)
                {
                    return n;
                }
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                    {
                        obj_row = obj_dataset.Tables[0].Rows[i];
                        obj_version = new formdataversion();
                        obj_version.db = obj_db;
                        obj_version.loggedinuser = this.obj_user;
                        obj_version.datarow(ref obj_dataset, ref obj_row);
                        this.Add(obj_version);
                        obj_version = null;
                        obj_row = null;
                    }
                }
                if (obj_dataset != null) obj_dataset.Dispose();
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Forms.formdataversionlist.getmajorversions", ""); 
                n = -1;
                throw;
            }
            finally
            {
                if (obj_dataset != null) obj_dataset.Dispose();
                obj_dataset = null;
            }
            return n;
        }

        /// <summary>
        /// Filters on data_status = versioned, while getminorversions uses the opposite test. Each
        /// version with a non-null data_status therefore falls into exactly one of the two lists.
        /// </summary>
        public int getmajorversions(out DataSet obj_dataset)
        {
            obj_dataset = null;
            int n = 0;
            string str_method = "";
            obj_dataset = null;
            try
            {
                formdataversion obj_frmdataversion = new formdataversion();
                obj_frmdataversion.db = obj_db;
                obj_frmdataversion.loggedinuser = this.obj_user;
                str_method = "select " + obj_frmdataversion.selectedcolumns + " from " + obj_db.datadb + "form_data_version form_data_version " + obj_db.nolock + " inner join " +
                    obj_db.datadb + "form_data_master form_data_master " + obj_db.nolock + " on " + " form_data_version.master_id='" + formdataversion.sqlvalue(this.id) + "'" +
                    " and form_data_version.data_status=" + (int)extensionmethods.datastatus.versioned + " and form_data_version.master_id=form_data_master.master_id" +
                    " and form_data_master.tenant_id='" + obj_db.tenantid +  "' left outer join " + obj_db.sessiondb + "portal_user portal_user "
                    + obj_db.nolock + " on form_data_version.updated_by = portal_user.user_kid  order by form_data_version.version_no";
                obj_frmdataversion.Dispose();
                obj_frmdataversion = null;
                n = obj_db.GetDataSet(str_method, out obj_dataset);
                
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.formdataversionlist.getmajorversions", str_method);
                n = -1;
            }
            return n;
        }

        /// <summary>
        /// Same flow as getmajorversions(), for versions whose data_status is not versioned. Here
        /// an exception is logged and returned as -1 rather than rethrown.
        /// </summary>
        public int getminorversions()
        {
            DataSet obj_dataset = null;
            DataRow obj_row;
            formdataversion obj_version;
            int n = 0;
            try
            {
                n = getminorversions(out obj_dataset);
                if (n != 0)
                {
                    return n;
                }
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                    {
                        obj_row = obj_dataset.Tables[0].Rows[i];
                        obj_version = new formdataversion();
                        obj_version.db = obj_db;
                        obj_version.loggedinuser = this.obj_user;
                        obj_version.datarow(ref obj_dataset, ref obj_row);
                        this.Add(obj_version);
                        obj_version = null;
                        obj_row = null;
                    }
                }
                if (obj_dataset != null) obj_dataset.Dispose();
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Forms.formdataversionlist.getminorversions", ""); 
                n = -1;
            }
            finally
            {
                if (obj_dataset != null) obj_dataset.Dispose();
                obj_dataset = null;
            }
            return n;
        }

        public int getminorversions(out DataSet obj_dataset)
        {
            obj_dataset = null;
            int n = 0;
            string str_method = "";
            obj_dataset = null;
            try
            {
                formdataversion obj_frmdataversion = new formdataversion();
                obj_frmdataversion.db = obj_db;
                obj_frmdataversion.loggedinuser = this.obj_user;
                str_method = "select " + obj_frmdataversion.selectedcolumns + " from " + obj_db.datadb + "form_data_version form_data_version " + obj_db.nolock + " inner join " +
                    obj_db.datadb + "form_data_master form_data_master " + obj_db.nolock + " on " + " form_data_version.master_id='" + formdataversion.sqlvalue(this.id) + "'" +
                    " and form_data_version.data_status<>" + (int)extensionmethods.datastatus.versioned + " and form_data_version.master_id=form_data_master.master_id" +
                    " and form_data_master.tenant_id='" + obj_db.tenantid + "'" +
                     " left outer join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on form_data_version.updated_by = portal_user.user_kid" +
                    " order by form_data_version.version_no";
                obj_frmdataversion.Dispose();
                obj_frmdataversion = null;
                n = obj_db.GetDataSet(str_method, out obj_dataset);
                
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.formdataversionlist.getminorversions", str_method);
                n = -1;
            }
            return n;
        }

        /// <summary>
        /// Removes entries from the last index down to 0, so a removal never shifts an index still
        /// to be visited. The items are only detached from the list; their own Dispose is not
        /// called here.
        /// </summary>
        private void disposechilds()
        {
            if (List.Count > 0)
            {
                for (int i = List.Count - 1; i >= 0; i--)
                {
                    List.Remove(List[i]);
                }
            }
        }

        /// <summary>
        /// As in formdataversion, only a true argument clears the list and drops db and user; the
        /// finalizer's false call does nothing.
        /// </summary>
        public virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    disposechilds();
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

        ~formdataversionlist()
        {
            Dispose(false);
        }
    }
}
