/*
 * Wraps one row of the content data link table, which ties an item to a content type's form
 * version and to the master and version ids of its saved form data, and carries out form data
 * actions through that row. A metadataobject gets its row in one of two ways: load queries it by
 * item, item type, content type and form version, or metadataobjectlist.getobjects reads many rows
 * and hands each to datarow as a one-row copy. The getters read columns by position in the order
 * set by selectedcolumns. The action methods (trash, checkout, checkin, publish and others) load a
 * formdata from masterid, call it, then update the link row's master_id or version_id by its five
 * key columns. db and loggedinuser must be set before any database work. objectviews separately
 * inserts a view row into kb_object_views when no matching row exists yet.
 */
using System;
using System.Data;
using System.Xml;
using Fendetec.Util;
using Fendetec.Security;
using Fendetec.Forms;
using Fendetec.Global;

namespace Fendetec.DMS
{
     #region object
    //encapsulates metadata object properties
    public class metadataobject : IDisposable
    {
        #region private variables
        /// <summary>
        /// Database handle used by load, every update and every form data helper built here; it is
        /// handed on to formdata, formdataversion, formversion, objects and contenttype objects.
        /// </summary>
        private karomidb obj_db;
        /// <summary>
        /// User handed on to every helper object this class creates, so those objects act for the
        /// same logged in user.
        /// </summary>
        private user obj_user;
        /// <summary>
        /// Holds the link row; every column getter reads Tables[0].Rows[0]. It stays null until
        /// load or datarow runs, and it is null again after Dispose.
        /// </summary>
        private DataSet obj_dataset = null;
        /// <summary>
        /// Set by Dispose(true) so that a second Dispose call skips the cleanup.
        /// </summary>
        private bool IsDisposed;
        #endregion
        #region constructor
        /// <summary>
        /// Does no work, so the caller must assign db and loggedinuser and then call load or
        /// datarow before reading any property.
        /// </summary>
        public metadataobject()
		{
			
		}
        #endregion
        #region common properties
        //fendetec database object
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
        //logged in user object
        public Fendetec.Security.user loggedinuser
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
        #endregion

        #region common methods
        //fill metadata info from datarow
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            //clone the dataset
            obj_dataset = obj_parentdataset.Clone();
            //import the row
            obj_dataset.Tables[0].ImportRow(obj_row);
        }
        #endregion

        #region property to check if the metadata exists or not
        public bool ifexists
        {
            get
            {
                // An object that was never loaded, or whose query matched no row, reports false.
                // The getters below check this first and return null, "" or false instead of
                // indexing a missing row.
                if (this.obj_dataset != null && this.obj_dataset.Tables[0].Rows.Count > 0)
                    return true;
                else
                    return false;
            }
        }
        #endregion
        #region metadata properties
        //get the repository id
        public string repositoryid
        {
            get
            {
                // Column 0 is repository_id in the selectedcolumns order. The getters below follow
                // that order by index, for example 5 is master_id, 6 is version_id and 9 is
                // form_version.form_model.
                if (ifexists)
                    return this.obj_dataset.Tables[0].Rows[0][0].ToString();
                else
                    return null;
            }
        }
        //get the item id
        public string itemid
        {
            get
            {
                if (ifexists)
                    return this.obj_dataset.Tables[0].Rows[0][1].ToString();
                else
                    return null;
            }
        }
        //get the item type
        public string itemtype
        {
            get
            {
                if (ifexists)
                    return this.obj_dataset.Tables[0].Rows[0][2].ToString();
                else
                    return null;
            }
        }
        //get the content id
        public string contentid
        {
            get
            {
                if (ifexists)
                    return this.obj_dataset.Tables[0].Rows[0][3].ToString();
                else
                    return null;
            }
        }
        //get the instance no
        public string instanceno
        {
            get
            {
                if (ifexists)
                    return this.obj_dataset.Tables[0].Rows[0][4].ToString();
                else
                    return null;
            }
        }
        //get the master id
        public string masterid
        {
            get
            {
                if (ifexists)
                    return this.obj_dataset.Tables[0].Rows[0][5].ToString();
                else
                    return null;
            }
        }
        //get the version id
        public string versionid
        {
            get
            {
                if (ifexists)
                    return this.obj_dataset.Tables[0].Rows[0][6].ToString();
                else
                    return null;
            }
        }
        //get the is default
        public string isdefault
        {
            get
            {
                if (ifexists)
                    return this.obj_dataset.Tables[0].Rows[0][7].ToString();
                else
                    return null;
            }
        }
        //get the form version id
        public string formversionid
        {
            get
            {
                if (ifexists)
                    return this.obj_dataset.Tables[0].Rows[0][8].ToString();
                else
                    return null;
            }
        }
        //get the form xml
        public string formmodelxml
        {
            get
            {
                // Unlike the other getters, this returns "" rather than null when no row is
                // loaded; formdefaultinstance passes the value straight to LoadXml.
                if (ifexists)
                    return this.obj_dataset.Tables[0].Rows[0][9].ToString();
                else
                    return "";
            }
        }
        //check if data security to be applied or not
        public bool checkdatasecurity
        {
            get
            {
                // Column 10 is kb_contenttypes.sec_action. The flag is passed to formdata trash,
                // delete, checkout, checkin and publish.
                bool blnvalue = false;
                // True only when the value reads exactly "1". Any other value, a DBNull (which
                // ToString turns into "") or a missing row gives false.
                if (ifexists && this.obj_dataset.Tables[0].Rows[0][10].ToString() == "1")
                    blnvalue = true;
                return blnvalue;
            }
        }
        //get the object name of the current version of the document
        public string objectname
        {
            get
            {
                string strobjectname = "";
                // Uses a separate objects helper with the same db and user, so this lookup runs
                // its own query each time the property is read.
                objects obj_objects = new objects();
                obj_objects.loggedinuser = this.obj_user;
                obj_objects.db = obj_db;
                // This local shadows the field of the same name, so the lookup result never
                // replaces the loaded link row.
                DataSet obj_dataset = null;
                // Looks up the object named by formversionid with the type code "1702" and takes
                // column 2 of the first returned row as the name.
                obj_objects.getobject(this.formversionid, "1702", out obj_dataset);
                obj_objects.Dispose();
                // Returns "" when the lookup gave no dataset or no rows; the result dataset is
                // disposed once the name has been read.
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                        strobjectname = obj_dataset.Tables[0].Rows[0][2].ToString();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
                return strobjectname;
            }
        }
        #endregion

        #region methods to delete/trash/restore metadata objects
        //delete/trash/restore the object
        //below function sends to trash
        public int trash()
        {
            // Starts at -1, so an item type that matches neither branch, or a target object that
            // cannot be built, returns -1. Any exception is logged and also returns -1.
            int intretvalue = -1;
            formdata obj_data = null;
            formdataversion obj_dataversion = null;
            try
            {
                //if formdata
                if (this.itemtype == "2002")
                {
                    // Item type "2002" trashes the formdata loaded from masterid and passes
                    // checkdatasecurity; item type "2010" below trashes the formdataversion loaded
                    // from versionid instead.
                    obj_data = this.formdata;
                    if (obj_data != null)
                        intretvalue = obj_data.trash(this.checkdatasecurity);

                    if (obj_data != null)
                        obj_data.Dispose();
                    // Nulled right after disposing so the finally block does not dispose the same
                    // object a second time.
                    obj_data = null;
                }
                //else if form data version
                else if (this.itemtype == "2010")
                {
                    obj_dataversion = this.formdataversion;
                    if (obj_dataversion != null)
                        intretvalue = obj_dataversion.trash();

                    if (obj_dataversion != null)
                        obj_dataversion.Dispose();
                    obj_dataversion = null;
                }
                return intretvalue;
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                return -1;
            }
            finally
            {
                // On the normal path both locals are already null here, so this disposal only runs
                // when an exception left one of them alive.
                if (obj_data != null)
                    obj_data.Dispose();
                obj_data = null;
                if (obj_dataversion != null)
                    obj_dataversion.Dispose();
                obj_dataversion = null;
            }
        }
        //below function restores from trash
        public int restore()
        {
            // Only item type "2002" is handled. Any other type returns -1 without touching the
            // database.
            int intretvalue = -1;
            formdata obj_data = null;
            formdataversion obj_dataversion = null;
            try
            {
                //if formdata
                if (this.itemtype == "2002")
                {
                    obj_data = this.formdata;
                    // No checkdatasecurity flag is passed here, unlike trash and delete.
                    if (obj_data != null)
                        intretvalue = obj_data.restore();

                    if (obj_data != null)
                        obj_data.Dispose();
                    obj_data = null;
                }
                return intretvalue;
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                return -1;
            }
            finally
            {
                if (obj_data != null)
                    obj_data.Dispose();
                obj_data = null;
                if (obj_dataversion != null)
                    obj_dataversion.Dispose();
                obj_dataversion = null;
            }
        }
        //below function deletes from trash
        public int delete()
        {
            // Starts at 0, not -1. An item type other than "2002", or a masterid that yields no
            // formdata, therefore returns 0, whereas trash and restore return -1 in those cases.
            int intretvalue = 0;
            formdata obj_data = null;
            formdataversion obj_dataversion = null;
            try
            {
                //if formdata
                if (this.itemtype == "2002")
                {
                    obj_data = this.formdata;
                    if (obj_data != null)
                        intretvalue = obj_data.delete(this.checkdatasecurity);

                    if (obj_data != null)
                        obj_data.Dispose();
                    obj_data = null;
                }
                return intretvalue;
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                return -1;
            }
            finally
            {
                if (obj_data != null)
                    obj_data.Dispose();
                obj_data = null;
                if (obj_dataversion != null)
                    obj_dataversion.Dispose();
                obj_dataversion = null;
            }
        }
        #endregion

        #region method to return default form instance xml
        //get the default form instance xml
        public string formdefaultinstance
        {
            // Builds a blank data instance from the form model. Every element named instance with
            // no namespace, anywhere in the document, gets its no attribute set to "0", and their
            // OuterXml strings are joined in document order.
            get
            {
                string strinstancexml = "";
                XmlDocument obj_modelxml = new XmlDocument();
                // Works on a parsed copy, so setting the attribute changes only the returned
                // string and never the stored model.
                obj_modelxml.LoadXml(this.formmodelxml);
                if (obj_modelxml.HasChildNodes == true)
                {
                    XmlNodeList obj_formnodes = obj_modelxml.SelectNodes("//instance");
                    if (obj_formnodes.Count > 0)
                    {
                        for (int intcount = 0; intcount < obj_formnodes.Count; intcount++)
                        {
                            ((XmlElement)(obj_formnodes.Item(intcount))).SetAttribute("no", "0");
                            // Example: a model with two instance elements returns both elements,
                            // each with no="0", joined with no separator. A model with no instance
                            // element returns "".
                            strinstancexml = strinstancexml + obj_formnodes.Item(intcount).OuterXml;
                        }
                    }
                    obj_formnodes = null;
                }
                obj_modelxml = null;
                return strinstancexml;
            }

        }
        #endregion

        #region method to return data xml
        public string dataxml
        {
            get
            {
                // Picks the data XML in this order: the exact version named by versionid, then the
                // current version of the formdata named by masterid, then formdefaultinstance.
                formdataversion obj_version = null;
                string strdataxml = "";
                string strversionid = "";
                strversionid = this.versionid;
                // Both ids are null when no row is loaded, so this check also covers an unloaded
                // object, which goes straight to the default instance.
                if ((strversionid != "" && strversionid != null) || (this.masterid != "" && this.masterid != null))
                {
                    formdata obj_data = new formdata();
                    obj_data.db = this.obj_db;
                    obj_data.loggedinuser = this.obj_user;
                    if (strversionid != "" && strversionid != null)
                        obj_data.getversionbyid(strversionid, out obj_version);
                    else
                    {
                        obj_data.load(this.masterid);
                        obj_version = obj_data.currentversion;
                    }
                    if (obj_version != null)
                    {
                        strdataxml = obj_version.modelxml;
                        // Only the version is disposed here; obj_data is disposed just below,
                        // after the XML string has been copied out.
                        obj_version.Dispose();
                    }
                    obj_version = null;
                    obj_data.Dispose();
                    obj_data = null;
                }
                // An empty or missing version XML also falls back to the default instance, so the
                // caller gets the form's blank instance rather than "".
                if (strdataxml == "" || strdataxml == null)
                    strdataxml = this.formdefaultinstance;

                return strdataxml;
            }
        }
        #endregion

        #region method to get selected columns
        public string selectedcolumns
        {
            get
            {
                // This order fixes the index each getter reads: 0 repository_id, 1 item_id, 2
                // item_type, 3 content_id, 4 instance_no, 5 master_id, 6 version_id, 7 isdefault,
                // 8 form_version_id, 9 form_model, 10 sec_action. load and
                // metadataobjectlist.getobjects both select with it, so adding, removing or
                // reordering a column shifts every getter.
                return "kb_contentdatalink.repository_id,kb_contentdatalink.item_id,kb_contentdatalink.item_type,kb_contentdatalink.content_id,kb_contentdatalink.instance_no,kb_contentdatalink.master_id,kb_contentdatalink.version_id,kb_contentdatalink.isdefault,kb_contentdatalink.form_version_id,form_version.form_model,kb_contenttypes.sec_action";
            }
        }
        #endregion


        #region method to get form data link
        //this will not come as associate form can exists in many folder, so it is item based not folder based
        public int load(
                        string str_repositoryid
                        ,string str_objectid
                        ,string str_objecttype
                        ,string str_contenttypeid
                        ,string str_formversionid
                        )
        {

            // Inner joins the content type, this item's link row and the form version, with the
            // content type id and form version id pinned in the join. Only links that have a
            // form_version row appear. A null content type id or form version id becomes ''
            // through ??, while a null object id or item type makes Replace throw, which the catch
            // logs as -1.
            int intretvalue = -1;
            try
            {
                //--get all form datalink based on current folder
                //--since there is now one to one mapping of folder to content type form for a content type, no need to join tables
                string strsql = "Select " + selectedcolumns + " from " +
                                obj_db.configdb + "kb_contenttypes kb_contenttypes " + obj_db.nolock + " inner join  " +
                                obj_db.datadb + "kb_contentdatalink kb_contentdatalink " + obj_db.nolock + " on  " +
                                " kb_contenttypes.content_typeid='" + (str_contenttypeid ?? "").Replace("'", "''") + "' and kb_contentdatalink.content_id=kb_contenttypes.content_typeid and " +
                                "kb_contentdatalink.item_id = '" + str_objectid.Replace("'", "''") + "' and kb_contentdatalink.item_type='" + str_objecttype.Replace("'", "''") + "'  inner join " +
                                obj_db.configdb + "form_version form_version  " + obj_db.nolock + " on " +
                                "kb_contentdatalink.form_version_id='" + (str_formversionid ?? "").Replace("'", "''") + "' and " +
                                "kb_contentdatalink.form_version_id=form_version.version_id";
                        
                            
                // The query result is written straight into the row field, replacing any row set
                // by datarow or an earlier load, so ifexists and every getter then reflect this
                // query.
                intretvalue = obj_db.GetDataSet(strsql, out this.obj_dataset);
                // The database error code is passed through unchanged. On success it falls through
                // to the final return with the same value.
                if (intretvalue != (int)karomierror.noerror)
                    return intretvalue;
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                intretvalue = -1;
            }
            return intretvalue;
        }
        #endregion
        #region update methods
        #region method to update master id
        public int copymetadata(string str_masterid)
        {
            int intretvalue = -1;
            try
            {
                // Changes master_id on this link row only. The row is found by the five key values
                // read from the loaded row, so load or datarow must have run first.
                string strsql = "update " + obj_db.datadb + "kb_contentdatalink " + obj_db.rowlock + " set master_id='" + str_masterid.Replace("'", "''") + "' where repository_id='" + this.repositoryid +
                                "' and  item_id='" + this.itemid + "' and item_type='" + this.itemtype + "' and content_id='" + this.contentid + "' and form_version_id='" + this.formversionid + "'";
                // Returns whatever obj_db.Execute reports; -1 is returned only when an exception
                // is caught and logged.
                intretvalue = obj_db.Execute(strsql);
                return intretvalue;
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                intretvalue = -1;
                return intretvalue;
            }
        }
        #endregion
        #region method to inherit metadata from another link
        public int inherit(metadataobject obj_metadataobject)
        {
            // Points this link at the same master and version ids as another loaded link, so both
            // links then share one set of form data.
            int intretvalue = -1;
            try
            {
                // Returns 0 without touching the database when this object has no row, when the
                // other object is null, or when the other object is not loaded.
                if (this.ifexists && obj_metadataobject != null)
                {
                    if (obj_metadataobject.ifexists == true)
                    {
                        // The source ids have quotes doubled. The key values come from this
                        // object's own loaded row.
                        string strsql = "update " + obj_db.datadb + "kb_contentdatalink " + obj_db.rowlock + " set master_id='" + obj_metadataobject.masterid.Replace("'", "''") + "',version_id='" + obj_metadataobject.versionid.Replace("'", "''") +
                                "' where repository_id='" + this.repositoryid + "' and  item_id='" + this.itemid + "' and item_type='" + this.itemtype + "' and content_id='" + this.contentid + "'  and form_version_id='" + this.formversionid + "' ";
                        intretvalue = obj_db.Execute(strsql);
                    }
                    else
                        intretvalue = 0;
                }
                else
                    intretvalue = 0;
                return intretvalue;
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                intretvalue = -1;
                return intretvalue;
            }
        }
        #endregion
        #region method to update latest version
        /// <summary>
        /// Moves this link's version_id to the given version. checkout, updatexml and publish call
        /// it with the formdata's currentversion.id after a successful action, so the link follows
        /// the newest version.
        /// </summary>
        private int linkversions(string str_versionid)
        {
            int intretvalue = -1;
            try
            {
                string strsql = "update " + obj_db.datadb + "kb_contentdatalink " + obj_db.rowlock + " set version_id='" + str_versionid.Replace("'", "''") +
                            "' where repository_id='" + this.repositoryid + "' and  item_id='" + this.itemid + "' and item_type='" + this.itemtype + "' and content_id='" + this.contentid + "'  and form_version_id='" + this.formversionid + "' ";


                intretvalue = obj_db.Execute(strsql);
                return intretvalue;
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                intretvalue = -1;
                return intretvalue;
            }
        }
        #endregion
        #endregion

        #region object oriented functionality to get form data objects
        #region get form data object
        public formdata formdata
        {
            get
            {
                // Each read builds and loads a new formdata, so the database is queried every
                // time. The caller owns the returned object and must dispose it, which is why the
                // methods here keep it in a local.
                formdata obj_formdata = null;
                // Returns null when masterid is empty or no row is loaded, meaning no form data
                // has been saved for this link yet.
                if (this.masterid != "" && this.masterid != null)
                {
                    obj_formdata = new formdata();
                    obj_formdata.db = obj_db;
                    obj_formdata.loggedinuser = obj_user;
                    obj_formdata.load(this.masterid);
                }
                return obj_formdata;
            }
        }
        #endregion
        #region get form data version object
        public formdataversion formdataversion
        {
            get
            {
                // Same pattern as formdata, but loads the single version named by versionid. It
                // returns null when versionid is empty, and the caller must dispose the result.
                formdataversion obj_formdata = null;
                if (this.versionid != "" && this.versionid != null)
                {
                    obj_formdata = new formdataversion();
                    obj_formdata.db = obj_db;
                    obj_formdata.loggedinuser = obj_user;
                    obj_formdata.load(this.versionid);
                }
                return obj_formdata;
            }
        }
        #endregion
        #endregion

        #region method to perform checkout
        public int checkout()
        {
            // Starts as noerror, so a link with no masterid, or whose formdata does not exist,
            // reports success without checking anything out.
            int intretvalue = (int)karomierror.noerror;
            formdata obj_formdata = null;
            try
            {
                obj_formdata = this.formdata;
                if (obj_formdata != null)
                {
                    if (obj_formdata.ifexists == true)
                    {
                        intretvalue = obj_formdata.checkout(this.checkdatasecurity);
                        if (intretvalue != (int)karomierror.noerror)
                            return intretvalue;
                        // After a successful checkout, the link is re-pointed to whatever
                        // currentversion the formdata reports, so later dataxml reads use it.
                        intretvalue = this.linkversions(obj_formdata.currentversion.id);
                    }
                    obj_formdata.Dispose();
                    obj_formdata = null;
                }
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.DMS.metadataobject.checkout", "");
                intretvalue = -1;
            }
            return intretvalue;
        }
        #endregion

        #region method to update form xml
        public int updatexml(string str_xml)
        {
            // Saves form XML either by creating new form data (adddata) or by updating the
            // existing form data and re-linking to its current version.
            int intretvalue = -1;
            try
            {
                //if master id is empty, add, else update
                if (this.masterid == null || this.masterid == "")
                    intretvalue = this.adddata(str_xml);
                else
                {
                    //get the form data object
                    formdata obj_formdata = this.formdata;
                    // A null formdata, or one whose ifexists is false, is treated as no data, so
                    // the XML is added as new form data instead of failing.
                    if (obj_formdata != null)
                    {
                        ///update data
                        if (obj_formdata.ifexists == true)
                        {
                            // On failure the code returns at once and skips re-linking, so
                            // version_id keeps pointing at the previous version.
                            intretvalue = obj_formdata.updatedata(str_xml);
                            if (intretvalue != (int)karomierror.noerror)
                                return intretvalue;
                            intretvalue = this.linkversions(obj_formdata.currentversion.id);
                        }
                        else ///add new data
                            intretvalue = this.adddata(str_xml);
                        obj_formdata.Dispose();
                    }
                    else ///add new data
                        intretvalue = this.adddata(str_xml);
                    obj_formdata = null;
                }
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.DMS.metadataobject.checkout", "");
                intretvalue = -1;
            }
            return intretvalue;
        }
        #endregion

        #region method to insert data
        private int adddata(string str_xml)
        {
            // Creates form data from XML. It loads the formversion named by this link's
            // formversionid, adds a new formdata for this instanceno, then writes the new master
            // and version ids into the link row.
            int intretvalue = -1;
            formdata obj_formdata = null;
            formversion obj_formversion = new formversion();
            try
            {
                obj_formversion.db = obj_db;
                obj_formversion.loggedinuser = this.obj_user;
                // A form version that fails to load stops the method before anything is added.
                intretvalue = obj_formversion.load(this.formversionid);
                if (intretvalue != (int)karomierror.noerror)
                    return intretvalue;
                intretvalue = obj_formversion.add(str_xml, this.instanceno, false, out obj_formdata);
                if (intretvalue != (int)karomierror.noerror)
                    return intretvalue;
                // Stores the new ids on the link row; without this step masterid stays empty and
                // later calls would add form data again.
                this.updatemasterid(obj_formdata);
                if (obj_formdata!=null)
                    obj_formdata.Dispose();
                obj_formdata = null;
                obj_formversion.Dispose();
                obj_formversion = null;
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.DMS.metadataobject.checkout", "");
                intretvalue = -1;
            }
            return intretvalue;
        }
        #endregion

        #region method to update master id
        private int updatemasterid(formdata obj_formdata)
        {
            // Writes both master_id and version_id from the given formdata and its currentversion
            // in a single update.
            int intretvalue = -1;
            string strsql = "";
            try
            {
                formdataversion obj_version = obj_formdata.currentversion;
                // With no current version nothing is written, and -1 is returned.
                if (obj_version != null)
                {
                    strsql = "update " + obj_db.datadb + "kb_contentdatalink " + obj_db.rowlock + " set master_id='" + obj_formdata.id + "',version_id='" + obj_version.id +
                            "' where repository_id='" + this.repositoryid + "' and  item_id='" + this.itemid + "' and item_type='" + this.itemtype + "' and content_id='" + this.contentid + "'  and form_version_id='" + this.formversionid + "'";
                    intretvalue = obj_db.Execute(strsql);
                    obj_version.Dispose();
                }
                obj_version = null;
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.DMS.metadataobject.checkout", "");
                intretvalue = -1;
            }
            return intretvalue;
        }
        #endregion

        #region method to perform checkin
        public int checkin()
        {
            // Two paths: existing form data is checked in directly, and that result is returned.
            // Otherwise the XML is saved first, the row is reloaded to get the new ids, and the
            // new data is checked in.
            int intretvalue = (int)karomierror.noerror;
            bool alreadycheckedin = false;
            formdata obj_formdata = null;
            try
            {
                obj_formdata = this.formdata;
                if (obj_formdata != null)
                {
                    if (obj_formdata.ifexists == true)
                    {
                        intretvalue = obj_formdata.checkin(this.checkdatasecurity);
                        // Marks that check-in was attempted, so the method returns after this
                        // first pass instead of creating new data.
                        alreadycheckedin = true;
                    }
                    obj_formdata.Dispose();
                }
                obj_formdata = null;

                //if error while saving the form data then just return
                if (intretvalue != (int)karomierror.noerror)
                    return intretvalue;

                //save the form xml if not checked in
                if (alreadycheckedin == false)
                {
                    // dataxml gives the linked version's XML when one can be read, otherwise the
                    // form's blank default instance, so a link with no data still saves a valid
                    // instance.
                    string strxml = this.dataxml;
                    intretvalue = updatexml(strxml);
                }
                else
                    return intretvalue;

                //reload the objects as new id has been created
                intretvalue = this.load(this.repositoryid, this.itemid, this.itemtype, this.contentid,this.formversionid);

                //return the error if there is an error loading the data
                if (intretvalue != (int)karomierror.noerror)
                    return intretvalue;

                //check in the object
                obj_formdata = this.formdata;
                // Reads formdata again from the freshly loaded row, which now carries the master
                // id set by updatexml.
                if (obj_formdata != null)
                {
                    if (obj_formdata.ifexists == true)
                    {
                        // Second check-in, on the data just created by updatexml.
                        intretvalue = obj_formdata.checkin(this.checkdatasecurity);
                        alreadycheckedin = true;
                    }
                    obj_formdata.Dispose();
                }
                obj_formdata = null;

                //if the form data has not been created
                if (alreadycheckedin == false)
                    intretvalue = 172154;

                // Returns 172154 when the form data still did not exist after saving and
                // reloading.
                return intretvalue;
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.DMS.metadataobject.checkin", "");
                intretvalue = -1;
                return intretvalue;
            }
        }
        #endregion

        #region method to publish
        public int publish()
        {
            // Starts at -1, so a formdata that is built but whose ifexists is false returns -1. A
            // missing masterid returns 172154 instead.
            int intretvalue = -1;
            formdata obj_formdata = null;
            try
            {
                obj_formdata = this.formdata;
                if (obj_formdata != null)
                {
                    if (obj_formdata.ifexists == true)
                    {
                        intretvalue = obj_formdata.publish(this.checkdatasecurity);
                        if (intretvalue != (int)karomierror.noerror)
                            return intretvalue;
                        // After a successful publish, the link is re-pointed to the formdata's
                        // current version, as checkout does.
                        intretvalue = this.linkversions(obj_formdata.currentversion.id);
                    }
                    obj_formdata.Dispose();
                    obj_formdata = null;
                }
                else
                    intretvalue = 172154;
                return intretvalue;
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.DMS.metadataobject.publish", "");
                intretvalue = -1;
                return intretvalue;
            }
        }
        #endregion

        #region method to undo checkout
        public int undocheckout()
        {
            // Unlike checkout, this neither checks ifexists nor updates version_id; it passes the
            // formdata result through.
            int intretvalue = -1;
            formdata obj_formdata = null;
            try
            {
                obj_formdata = this.formdata;
                if (obj_formdata != null)
                {
                    // Returns 172154 when masterid is empty, so no formdata could be built.
                    intretvalue = obj_formdata.undocheckout();
                    obj_formdata.Dispose();
                    obj_formdata = null;
                }
                else
                    intretvalue = 172154;
                return intretvalue;
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.DMS.metadataobject.undocheckout", "");
                intretvalue = -1;
                return intretvalue;
            }

        }
        #endregion


        #region get content type object
        private int getcontentype(string str_id, out contenttype obj_contenttype)
        {
            int intretvalue = -1;
            // Set to null first so the out parameter is assigned even if the constructor throws.
            obj_contenttype = null;
            try
            {
                obj_contenttype = new contenttype();
                obj_contenttype.db = this.obj_db;
                obj_contenttype.loggedinuser = this.obj_user;
                // The contenttype object is handed back even when load returns an error code, so
                // the caller must dispose it in both cases.
                intretvalue = obj_contenttype.load(str_id);
                return intretvalue;
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                intretvalue = -1;
                return intretvalue;
            }
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Standard dispose pattern: runs the managed cleanup, then tells the garbage collector
            // not to run the finalizer.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed)
            {
                // All cleanup happens only when called from Dispose(); the finalizer path does
                // nothing and leaves IsDisposed false.
                if (disposedStatus)
                {
                    this.obj_db = null;
                    this.obj_user = null;
                    // Once the row is released, ifexists reads false, so the getters return null
                    // or "" after Dispose rather than throwing.
                    if (obj_dataset != null)
                        obj_dataset.Dispose();
                    obj_dataset = null;
                    IsDisposed = true;
                }
            }
        }
        ~metadataobject()
        {
            // Calls Dispose(false), which does nothing in this class.
            Dispose(false);
        }
        #endregion
    }
    #endregion

    #region form object list
    /// <summary>
    /// Typed list of metadataobject items on top of CollectionBase. getobjects fills it, giving
    /// each item this list's db and user and its own copy of one row.
    /// </summary>
    public class metadataobjectlist : System.Collections.CollectionBase, IDisposable
    {
        #region private variables
        private karomidb obj_db;
        private user obj_user;
        private bool IsDisposed;
        #endregion

        #region constructor
        public metadataobjectlist()
        {
            
        }
        #endregion
        #region collection based methods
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
        public int Add(metadataobject item)
        {
            // Returns the index the item was stored at, as IList.Add does.
            return List.Add(item);
        }

        public void Remove(metadataobject item)
        {
            List.Remove(item);
        }
        public bool Contains(metadataobject item)
        {
            return List.Contains(item);
        }

        public int IndexOf(metadataobject item)
        {
            return List.IndexOf(item);
        }

        public void CopyTo(metadataobject[] array, int index)
        {
            List.CopyTo(array, index);
        }

        public metadataobject this[int index]
        {
            get
            {
                // The cast throws if an item of another type was placed in the list through items.
                return (metadataobject)List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        public System.Collections.ICollection items
        {
            get
            {
                // Exposes the untyped inner list, so code holding it can add items that are not
                // metadataobject.
                return List;
            }
        }
        #endregion


        #region object collection

        public int getobjects(
                        string str_repositoryid
                        , string str_objectid
                        , string str_objecttype
                        , string str_contenttypeid
                        )
        {
            // Runs the query overload, then for each result row builds a metadataobject that holds
            // its own copy of that row.
            DataSet obj_dataset = null;
            int intretvalue = -1;
            try
            {
                intretvalue = this.getobjects(
                        str_repositoryid
                        , str_objectid
                        , str_objecttype
                        , str_contenttypeid
                        , out obj_dataset
                        );
                // Any error from the query is passed through, and the list is left as it was.
                if (intretvalue != (int)karomierror.noerror)
                    return intretvalue;

                if (obj_dataset.Tables[0].Rows.Count > 0)
                {
                    for (int intloop = 0; intloop < obj_dataset.Tables[0].Rows.Count; intloop++)
                    {

                        metadataobject obj_metadataobject = new metadataobject();
                        DataRow obj_row = obj_dataset.Tables[0].Rows[intloop];
                        obj_metadataobject.db = this.obj_db;
                        obj_metadataobject.loggedinuser = this.obj_user;
                        // datarow clones the schema of the shared dataset and imports only this
                        // row, so each item keeps its own one-row dataset that outlives the shared
                        // one disposed below.
                        obj_metadataobject.datarow(ref obj_dataset, ref obj_row);

                        // Items are appended and the list is never cleared first, so calling
                        // getobjects twice on the same list leaves duplicate entries.
                        this.Add(obj_metadataobject);

                        obj_row = null;
                        obj_metadataobject = null;
                    }
                }
                // Nulled here after disposing, so the finally block only disposes when an
                // exception skipped this step.
                if (obj_dataset != null)
                    obj_dataset.Dispose();
                obj_dataset = null;
                return intretvalue;
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.DMS.metadataobjectlist.getobjects", "");
                intretvalue = -1;
                return intretvalue;
            }
            finally
            {
                if (obj_dataset != null)
                    obj_dataset.Dispose();
                obj_dataset = null;
            }
        }
        #region get datalinks
        /// <summary>
        /// Returns -1 with a null dataset, and runs no query, unless the object id, item type and
        /// content type id are all non-empty.
        /// </summary>
        public int getobjects( string str_repositoryid
                        , string str_objectid
                        , string str_objecttype
                        , string str_contenttypeid
                        , out DataSet obj_dataset
                        )
        {
            obj_dataset = null;
            int intretvalue = -1;
            string strsql = "";
            obj_dataset = null;
            try
            {
                //--get all form datalink based on workfolder id and other clauses
                if (str_objectid != "" && str_objectid != null && str_objecttype != "" && str_objecttype != null && str_contenttypeid != "" && str_contenttypeid != null)
                {
                    // Every item type except "2003" uses inner joins, which return only link rows
                    // that exist for this item and whose form version is listed among the content
                    // type's items.
                    if (str_objecttype != "2003")
                    {
                        // Built only to read selectedcolumns, so the returned columns match the
                        // indexes the metadataobject getters use.
                        metadataobject obj_metadataobject = new metadataobject();
                        strsql = "Select " + obj_metadataobject.selectedcolumns + " from " +
                                                obj_db.configdb + "kb_contenttypes kb_contenttypes " + obj_db.nolock + " inner join " +
                                                obj_db.configdb + "kb_contenttype_items kb_contenttype_items " + obj_db.nolock + " on " +
                                                " kb_contenttypes.content_typeid='" + str_contenttypeid.Replace("'", "''") + "' and kb_contenttypes.content_typeid=kb_contenttype_items.content_typeid  inner join " +
                                                obj_db.datadb + "kb_contentdatalink kb_contentdatalink " + obj_db.nolock + " on " +
                                                "kb_contentdatalink.item_id = '" + str_objectid.Replace("'", "''") + "' and kb_contentdatalink.item_type='" + str_objecttype.Replace("'", "''") + "' and kb_contentdatalink.content_id=kb_contenttypes.content_typeid and " +
                                                "kb_contenttype_items.item_id=kb_contentdatalink.form_version_id  inner join " +
                                                 obj_db.configdb + "form_version form_version  " + obj_db.nolock + " on " +
                                                 " kb_contentdatalink.form_version_id=form_version.version_id";

                        obj_metadataobject.Dispose();
                        obj_metadataobject=null;
                        intretvalue = obj_db.GetDataSet(strsql, out obj_dataset);
                        if (intretvalue != (int)karomierror.noerror)
                            return intretvalue;
                    }
                    else
                    {
                        metadataobject obj_metadataobject = new metadataobject();
                        // For item type "2003" the query starts from the content type's items with
                        // left outer joins. Every configured form version is returned even when
                        // this item has no link row, and those rows carry null link columns, such
                        // as an empty master_id.
                        strsql = "Select " + obj_metadataobject.selectedcolumns + " from " +
                                                obj_db.configdb + "kb_contenttypes kb_contenttypes " + obj_db.nolock + " inner join " +
                                                obj_db.configdb + "kb_contenttype_items kb_contenttype_items " + obj_db.nolock + " on " +
                                                " kb_contenttypes.content_typeid='" + str_contenttypeid.Replace("'", "''") + "' and kb_contenttypes.content_typeid=kb_contenttype_items.content_typeid  left outer join " +
                                                 obj_db.configdb + "form_version form_version  " + obj_db.nolock + " on " +
                                                 " kb_contenttype_items.item_id=form_version.version_id  left outer join " +
                                                obj_db.datadb + "kb_contentdatalink kb_contentdatalink " + obj_db.nolock + " on " +
                                                "kb_contentdatalink.item_id = '" + str_objectid.Replace("'", "''") + "' and kb_contentdatalink.item_type='" + str_objecttype.Replace("'", "''") + "' and kb_contentdatalink.content_id=kb_contenttypes.content_typeid and " +
                                                "kb_contenttype_items.item_id=kb_contentdatalink.form_version_id " ;

                        obj_metadataobject.Dispose();
                        obj_metadataobject = null;
                        intretvalue = obj_db.GetDataSet(strsql, out obj_dataset);
                        if (intretvalue != (int)karomierror.noerror)
                            return intretvalue;
                    }
                    
                }
                
                
                return intretvalue;
            }
            catch (Exception e)
            {
                // The SQL text is logged with the exception to help trace which query failed.
                this.obj_db.logerror(e, "Fendetec.DMS.metadataobjectlist.getobjects", strsql);
                intretvalue = -1;
                return intretvalue;
            }
        }
        #endregion
        #endregion

        private void disposechilds()
        {
            //dispose all childs in collection;
            if (this.List.Count > 0)
            {
                if (List.Count > 0)
                {
                    // Walks backwards so that each removal leaves the indexes still to be visited
                    // unchanged. It only removes items from the list.
                    for (int intloop = List.Count - 1; intloop >= 0; intloop--)
                    {
                        List.Remove(List[intloop]);
                    }
                }
            }
        }
        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    // Empties the list before dropping the shared db and user references.
                    this.disposechilds();
                    this.obj_user = null;
                    this.obj_db = null;
                    IsDisposed = true;
                }
            }
        }
        ~metadataobjectlist()
        {
            // Calls Dispose(false), which does nothing in this class.
            Dispose(false);
        }
        #endregion
    }
    #endregion
    #region object views
    /// <summary>
    /// Records object views in kb_object_views. Like the classes above, it needs db and
    /// loggedinuser set before add is called.
    /// </summary>
    public class objectviews : IDisposable
    {
        #region private variables
        private karomidb obj_db;
        private user obj_user;
        private bool IsDisposed;
        #endregion

        #region constructor
        public objectviews()
		{
		
		}
        #endregion
        #region common properties
        public Fendetec.Util.karomidb db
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
        public Fendetec.Security.user loggedinuser
        {
            get
            {
                return this.obj_user;
            }
            set
            {
                this.obj_user = value;
            }
        }
        #endregion
        #region method to add an object
        //record that the logged in user viewed an object
        public int add(
                        string str_viewedid
                        , string str_repositoryid
                        ,string str_objectid
                        , string str_objecttype
                        , string str_eventid
                        )
        {
            // Inserts a view row only when no row yet matches the viewed id, repository, object id
            // and object type.
            int intretvalue = -1;
            string strsql = "";
            string strcount="";
            try
            {
                // The check ignores user and event, so a later view with the same four values by
                // another user or for another event adds no row.
                strsql = "select count(*) from " + this.obj_db.datadb + "kb_object_views " + this.obj_db.nolock + " where viewed_id = '" + str_viewedid.Replace("'", "''") +"' and repository_id='" + str_repositoryid.Replace("'", "''") + "' and object_id='" + str_objectid.Replace("'", "''") +
                    "' and object_type='" + str_objecttype.Replace("'", "''") + "'";
                intretvalue = this.obj_db.GetSingleValue(strsql, 0, out strcount);
                // A failed count returns at once, so no insert is tried.
                if (intretvalue != (int)karomierror.noerror)
                    return intretvalue;
                // The count comes back as a string and is converted here; an insert happens only
                // at zero, so this method adds at most one row per matching set of four values.
                if (Convert.ToInt32(strcount) == 0)
                {
                    strsql = "insert into " + this.obj_db.datadb + "kb_object_views " + this.obj_db.rowlock + " (viewed_id,repository_id,object_id,object_type,user_kid,event_id) values  ('" +
                        str_viewedid.Replace("'", "''") + "','" +
                        str_repositoryid.Replace("'", "''") + "','" +
                        str_objectid.Replace("'", "''") + "','" +
                        str_objecttype.Replace("'", "''") + "','" +
                        this.obj_user.user_kid + "','" +
                        str_eventid.Replace("'", "''") +"')";
                    intretvalue = this.obj_db.Execute(strsql);
                }
                // Returns Execute's result when a row was inserted, and the count query's result
                // when one already existed.
                return intretvalue;
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e,"Fendetec.DMS.objectviews.add",strsql);
                intretvalue = -1;
                return intretvalue;
            }
        }
        #endregion
        #region Dispose
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed)
            {
                // Cleanup runs only from Dispose(); the finalizer call does nothing and leaves
                // IsDisposed false.
                if (disposedStatus)
                {
                    this.obj_user = null;
                    this.obj_db = null;
                    IsDisposed = true;
                }
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        ~objectviews()
        {
            // Calls Dispose(false), which does nothing in this class.
            Dispose(false);
        }
        #endregion
    }
    #endregion
}
