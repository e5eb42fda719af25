/*
 * Manages the form data attached to one repository object through kb_contentdatalink rows, using
 * the form versions that a content type lists. Callers set db, loggedinuser and the four keys
 * (repository id, object id, object type, content type id), then call load, which inserts any
 * missing link rows and fills a metadataobjectlist. The workflow methods then walk that list and
 * pass each call to its metadataobject, stopping at the first failing item, so load has to come
 * first or they throw, log and return -1. dataxml joins every item's XML under one model element,
 * and getobjects is a separate query that returns the link rows as a DataSet.
 */
using System;
using System.Data;
using System.Collections;
using Fendetec.Util;
using Fendetec.Security;
using System.Web;


namespace Fendetec.DMS
{
	/// <summary>
	/// Summary description for MetaData.
	/// </summary>
    public class metadata : IDisposable
	{
        /// <summary>
        /// Set through db; every query and the item list built by loadmetadatalist use it.
        /// </summary>
        private karomidb obj_db = null;
        private user obj_user = null;
        /// <summary>
        /// The four keys below must all be non-empty for link rows to be inserted; an empty or null
        /// key skips the insert.
        /// </summary>
        private string str_repositoryid ="";
        private string str_objectid ="";
        private string str_objecttype = "";
        private string str_contenttypeid = "";
        /// <summary>
        /// Filled by load; the workflow methods read its items without a null check, so they throw
        /// and return -1 if load was not called first.
        /// </summary>
        private metadataobjectlist obj_metaobjectlist = null;
        private bool IsDisposed;
        //******************************************************
        public metadata()
        {
           
        }
        //******************************************************
        public karomidb db{
            get { return obj_db; }
            set { obj_db = value; }
        }
        public user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }
        public string repositoryid
        {
            get { return str_repositoryid; }
            set { str_repositoryid = value; }
        }
        public string objectid
        {
            get { return str_objectid; }
            set { str_objectid = value; }
        }
        public string objecttype
        {
            get { return str_objecttype; }
            set { str_objecttype = value; }
        }
        public string contenttypeid
        {
            get { return str_contenttypeid; }
            set { str_contenttypeid = value; }
        }
        public metadataobjectlist metadataobjectlist
        {
            // Read-only; replaced each time loadmetadatalist runs.
            get { return obj_metaobjectlist; }
        }
        private static string sqlsafe(string str_value)
        {
            // Null becomes an empty string and each single quote is doubled so the value stays
            // inside its SQL literal.
            if (str_value == null) { return ""; }
            return str_value.Replace("'", "''");
        }
        public string datainstancexml
        {
            
            get {
                string str_dataxml = "";
                try
                {
                    if (obj_metaobjectlist != null)
                    {
                        // Items are joined in the list's order with no separator.
                        System.Collections.ICollection obj_collection = obj_metaobjectlist.items;
                        if (obj_collection != null)
                        {
                            foreach (metadataobject obj_metaobj in obj_collection)
                            {
                                // The result is empty when the list is missing or has no items.
                                str_dataxml = str_dataxml + obj_metaobj.dataxml;
                            }

                        }
                        obj_collection = null;
                    }

                }
                catch (Exception er)
                {
                    errorlogger.logerror(er);
                }
                return str_dataxml; }
        }
        public string dataxml
        {
            get
            {
                string str_dataxml = "";
                try
                {
                    // Wrapping gives the XML a single root even with several items, e.g. items A
                    // and B give <model>AB</model>.
                    str_dataxml = "<model>" + datainstancexml + "</model>";
                }
                catch (Exception er)
                {
                    errorlogger.logerror(er);
                }
                return str_dataxml;
            }
        }
        private int loadmetadatalist()
        {
            int int_errorcode = -1;
            try
            {
                // The previous list is disposed before a new one replaces it, so reloading drops
                // earlier items.
                if (obj_metaobjectlist != null)
                {
                    obj_metaobjectlist.Dispose();

                }
                obj_metaobjectlist = new metadataobjectlist();
                obj_metaobjectlist.db = obj_db;
                obj_metaobjectlist.loggedinuser = obj_user;
                // The new list gets the same db and user and loads by all four keys.
                int_errorcode = obj_metaobjectlist.getobjects(str_repositoryid, str_objectid, str_objecttype, str_contenttypeid);
            }
            catch (Exception er)
            {
                errorlogger.logerror(er);
                int_errorcode = -1;
            }
            return int_errorcode;
        }
        public int getobjects(out DataSet obj_dataset)
        {
            string str_sql = "";
            obj_dataset = null;
            int int_errorcode = -1;
            try
            {
                // Lists each form version of the content type as a row, left-joined to this
                // object's link rows, so forms with no link still appear with null link and data
                // columns; instance_no falls back to '0' when no data master matches.
                str_sql = "select kb_contenttype_items.item_id,form_master.form_name,form_master.display_name,coalesce(form_data_master.instance_no,'0') as  instance_no,form_data_master.master_id,form_data_version.model_xml,kb_contentdatalink.version_id,kb_contenttypes.sec_action  from " + obj_db.configdb + "kb_contenttypes kb_contenttypes " + obj_db.nolock + " inner join " + obj_db.configdb + "kb_contenttype_items kb_contenttype_items " + obj_db.nolock + " on kb_contenttypes.content_typeid='" + sqlsafe(str_contenttypeid) + "' and kb_contenttypes.content_typeid=kb_contenttype_items.content_typeid " + " inner join  " + obj_db.configdb + "form_version form_version  " + obj_db.nolock + "  on kb_contenttype_items.item_id=form_version.version_id" + " inner join " + obj_db.configdb + "form_master form_master  " + obj_db.nolock + "  on form_version.form_id=form_master.form_id " +
                    " left outer join " + obj_db.datadb + "kb_contentdatalink kb_contentdatalink  " + obj_db.nolock + " on kb_contentdatalink.repository_id='" + sqlsafe(str_repositoryid) + "' and kb_contentdatalink.item_id='" + sqlsafe(str_objectid) + "' and kb_contentdatalink.item_type='" + sqlsafe(str_objecttype) + "' ";
                // With a content type set, link rows must also belong to that content type; the
                // condition is added to the join only then.
                if(str_contenttypeid!="" && str_contenttypeid!=null)
                {
                    str_sql = str_sql + " and kb_contentdatalink.content_id=kb_contenttypes.content_typeid ";
                }
                // Only links with inherit 0 whose form version matches are joined; form data is
                // limited to the current tenant and to the version the link names, and rows sort
                // by display name.
                str_sql = str_sql + " and form_version.version_id=kb_contentdatalink.form_version_id and kb_contentdatalink.inherit=0 " +
                    " left outer join " + obj_db.datadb + "form_data_master form_data_master  " + obj_db.nolock + "  on kb_contentdatalink.master_id=form_data_master.master_id and form_data_master.tenant_id='" + obj_db.tenantid + "'" +
                    " left outer join " + obj_db.datadb + "form_data_version form_data_version  " + obj_db.nolock + "  on form_data_master.master_id=form_data_version.master_id and kb_contentdatalink.version_id=form_data_version.version_id" + " " +
                     "order by display_name";
                int_errorcode = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception er)
            {
                errorlogger.logerror(er);
                int_errorcode = -1;

            }
            return int_errorcode;
        }
        public int load()
        {
            int int_returnvalue = -1;
            try
            {
                // add_linker runs first so missing link rows exist before the list is read; its
                // code is then overwritten by the list's.
                int_returnvalue = add_linker();
                int_returnvalue = loadmetadatalist();
                // An empty list triggers one more load, and that second call's code is returned.
                if (obj_metaobjectlist.items.Count == 0)
                {
                    int_returnvalue = loadmetadatalist();
                }
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                int_returnvalue = -1;
            }
            return int_returnvalue;
        }
        private int add_linker()
        {
            int int_errorcode = 0;
            try
            {
                // Object type 2003 is excluded here and goes only through addfolderlinker.
                if (str_objecttype != "2003" && str_repositoryid != "" && str_repositoryid != null && str_objectid != "" && str_objectid != null && str_objecttype != "" && str_objecttype != null && str_contenttypeid != "" && str_contenttypeid != null)
                {
                    int_errorcode = addlinkerrecord();
                }

            }
            catch (Exception er)
            {
                errorlogger.logerror(er);
                int_errorcode = -1;
            }
            return int_errorcode;
        }
        private int addlinkerrecord()
        {
            int int_errorcode = 0;
            string str_sql = "";
            try
            {
                // The key check is repeated so the insert also refuses empty keys when reached
                // from either caller.
                if (str_repositoryid != "" && str_repositoryid != null && str_objectid != "" && str_objectid != null && str_objecttype != "" && str_objecttype != null && str_contenttypeid != "" && str_contenttypeid != null)
                {
                    // Insert-select adds one link row per form version of the content type, with
                    // instance_no '0', isdefault 0 and inherit 0, skipping versions that already
                    // have a link for this repository, object id and content type; run twice with
                    // the same keys, the second run adds nothing.
                    str_sql = "Insert into " + obj_db.datadb + "kb_contentdatalink" + obj_db.rowlock + " (repository_id,item_id,item_type,content_id,instance_no,isdefault,inherit,form_version_id) select '" + str_repositoryid.Replace("'", "''") + "','" + str_objectid.Replace("'", "''") + "','" + str_objecttype.Replace("'", "''") + "','" + str_contenttypeid.Replace("'", "''") + "','0',0,0,item_id from " + obj_db.configdb + "kb_contenttype_items kb_contenttype_items " + obj_db.nolock + " where  kb_contenttype_items.content_typeid='" + str_contenttypeid.Replace("'", "''") + "' and item_id not in (select form_version_id from " + obj_db.datadb + "kb_contentdatalink kb_contentdatalink " + obj_db.nolock + " where kb_contentdatalink.repository_id='" + str_repositoryid.Replace("'", "''") + "' and kb_contentdatalink.item_id='" + str_objectid.Replace("'", "''") + "' and kb_contentdatalink.content_id='" + str_contenttypeid.Replace("'", "''") + "' and kb_contentdatalink.form_version_id=kb_contenttype_items.item_id)";
                    int_errorcode = obj_db.Execute(str_sql);
                }

            }
            catch (Exception er)
            {
                errorlogger.logerror(er);
                int_errorcode = -1;
            }
            return int_errorcode;
        }
        public int addfolderlinker()
        {
            int int_errorcode = 0;
            try
            {
                // Same as add_linker, but only for object type 2003.
                if (str_objecttype == "2003" && str_repositoryid != "" && str_repositoryid != null && str_objectid != "" && str_objectid != null && str_objecttype != "" && str_objecttype != null && str_contenttypeid != "" && str_contenttypeid != null)
                {
                    int_errorcode = addlinkerrecord();
                }

            }
            catch (Exception er)
            {
                errorlogger.logerror(er);
                int_errorcode = -1;
            }
            return int_errorcode;
        }
        
        public int trash()
        {
            string str_sql = "";
            int int_errorcode = -1;
            try
            {
                System.Collections.ICollection obj_collection = obj_metaobjectlist.items;
                if (obj_collection != null)
                {
                    foreach (metadataobject obj_metaobj in obj_collection)
                    {
                        // An item with no saved data has nothing to trash and gives -1; only an
                        // item with data can fail.
                        bool bool_hasdata = (obj_metaobj.itemtype == "2002" && obj_metaobj.masterid != "") || (obj_metaobj.itemtype == "2010" && obj_metaobj.versionid != "");
                        int_errorcode = obj_metaobj.trash();
                        // Each item is disposed right after its call, so the list is spent once
                        // trash has run.
                        obj_metaobj.Dispose();
                        if (int_errorcode != 0 && bool_hasdata)
                        {
                            return int_errorcode;
                        }
                    }
                    // Link rows are removed only after every item with data trashed, and this
                    // removes links for all content types of the object, since content_id is not
                    // filtered.
                    str_sql = "delete from " + obj_db.datadb + "kb_contentdatalink " + obj_db.rowlock + " where repository_id='" + sqlsafe(str_repositoryid) + "' and item_id='" + sqlsafe(str_objectid) + "' and item_type='" + sqlsafe(str_objecttype) + "'";
                    int_errorcode = obj_db.Execute(str_sql);
                }
                else
                {
                    // With no items there is nothing to trash, which counts as success.
                    int_errorcode = 0;
                }
                obj_collection = null;

            }
            catch (Exception er)
            {
                errorlogger.logerror(er);
                int_errorcode = -1;
            }
            return int_errorcode;
        }
        public int restore()
        {
            int int_errorcode = -1;
            try
            {
                System.Collections.ICollection obj_collection = obj_metaobjectlist.items;
                if (obj_collection != null)
                {
                    foreach (metadataobject mdo in obj_collection)
                    {
                        // As in trash, an item with no saved form data has nothing to restore.
                        bool bool_hasdata = (mdo.itemtype == "2002" && mdo.masterid != "");
                        int_errorcode = mdo.restore();
                        mdo.Dispose();
                        if (int_errorcode != 0 && bool_hasdata)
                        {
                            return int_errorcode;
                        }
                    }
                }
                // Failures from items without data do not change the result, which is success once
                // the loop ends.
                int_errorcode = 0;
                obj_collection = null;

            }
            catch (Exception er)
            {
                errorlogger.logerror(er);
                int_errorcode = -1;
            }
            return int_errorcode;
        }
        public int delete()
        {
            int int_errorcode = 0;
            try
            {
                System.Collections.ICollection obj_collection = obj_metaobjectlist.items;
                if (obj_collection != null)
                {
                    foreach (metadataobject mdo in obj_collection)
                    {
                        // Unlike trash and restore, any nonzero code stops the loop, leaving later
                        // items neither deleted nor disposed.
                        int_errorcode = mdo.delete();
                        mdo.Dispose();
                        if (int_errorcode != 0)
                        {
                            return int_errorcode;
                        }
                    }
                }
                obj_collection = null;

            }
            catch (Exception er)
            {
                errorlogger.logerror(er);
                int_errorcode = -1;
            }
            return int_errorcode;
        }
        public int copymetadata(metadata obj_metadata)
        {
            int int_errorcode = -1;
            try
            {
                System.Collections.ICollection obj_collection = obj_metaobjectlist.items;
                if (obj_collection != null)
                {
                    foreach (metadataobject mdo in obj_collection)
                    {
                        // Matches by form version id in the other metadata's list; items with no
                        // match are skipped.
                        metadataobject obj_newmetaobj = getmetaobject(obj_metadata, mdo.formversionid);
                        if (obj_newmetaobj != null)
                        {
                            // The matched item's master id is handed to this item's copy.
                            int_errorcode = mdo.copymetadata(obj_newmetaobj.masterid);
                            if (int_errorcode != 0)
                            {
                                obj_newmetaobj.Dispose();
                                mdo.Dispose();
                                return int_errorcode;
                            }
                            obj_newmetaobj.Dispose();
                        }
                        obj_newmetaobj = null;
                        // Matched items from the other list are disposed here too, as is each item
                        // of this list.
                        mdo.Dispose();
                    }
                }
                int_errorcode = 0;
                obj_collection = null;

            }
            catch (Exception er)
            {
                errorlogger.logerror(er);
                int_errorcode = -1;
            }
            return int_errorcode;
        }
        private metadataobject getmetaobject(metadata obj_metadata, string str_formversionid)
        {
            try
            {
                // Returns the first item with the same form version id, or null when none matches
                // or the other list is missing.
                System.Collections.ICollection obj_collection = obj_metadata.metadataobjectlist.items;
                if (obj_collection != null)
                {
                    foreach (metadataobject mdo in obj_collection)
                    {
                        if (mdo.formversionid == str_formversionid)
                        {
                            return mdo;
                        }
                    }
                }
                obj_collection = null;

            }
            catch (Exception er)
            {
                errorlogger.logerror(er);
            }
            return null;
        }
        public int inherit(metadata obj_metadata)
        {
            int int_errorcode = -1;
            try
            {
                System.Collections.ICollection obj_collection = obj_metaobjectlist.items;
                if (obj_collection != null)
                {
                    foreach (metadataobject mdo in obj_collection)
                    {
                        metadataobject obj_newmetaobj = getmetaobject(obj_metadata, mdo.formversionid);
                        if (obj_newmetaobj != null)
                        {
                            // The matched item is passed whole, and neither item is disposed, so
                            // both lists stay in use afterwards.
                            int_errorcode = mdo.inherit(obj_newmetaobj);
                            if (int_errorcode != 0)
                            {
                                return int_errorcode;
                            }
                        }
                        obj_newmetaobj = null;
                    }
                }
                int_errorcode = 0;
                obj_collection = null;

            }
            catch (Exception er)
            {
                errorlogger.logerror(er);
                int_errorcode = -1;
            }
            return int_errorcode;
        }
        public int checkout()
        {
            int int_errorcode = -1;
            try
            {
                System.Collections.ICollection obj_collection = obj_metaobjectlist.items;
                if (obj_collection != null)
                {
                    foreach (metadataobject mdo in obj_collection)
                    {
                        // Stops at the first failing item; items already checked out are not
                        // undone here.
                        int_errorcode = mdo.checkout();
                        if (int_errorcode != 0)
                        {
                            return int_errorcode;
                        }
                    }
                }
                int_errorcode = 0;
                obj_collection = null;

            }
            catch (Exception er)
            {
                obj_db.logerror(er, "Fendetec.DMS.metadata.checkout", "");
                int_errorcode = -1;
            }
            return int_errorcode;
        }
        public int updatexml(string str_xml)
        {
            int int_errorcode = -1;
            try
            {
                System.Collections.ICollection obj_collection = obj_metaobjectlist.items;
                if (obj_collection != null)
                {
                    foreach (metadataobject mdo in obj_collection)
                    {
                        string str_code = "";
                        string str_objectname = mdo.objectname;
                        // Each item is given the result of getinstancexml for its own object name,
                        // so one submitted document feeds all items.
                        str_code=glbfunctions.getinstancexml(str_xml, str_objectname, "", true);
                        int_errorcode = mdo.updatexml(str_code);
                        if (int_errorcode != 0)
                        {
                            return int_errorcode;
                        }
                    }
                }
                int_errorcode = 0;
                obj_collection = null;

            }
            catch (Exception er)
            {
                obj_db.logerror(er, "Fendetec.DMS.metadata.checkout", "");
                int_errorcode = -1;
            }
            return int_errorcode;
        }
        public int checkin()
        {
            int int_errorcode = -1;
            try
            {
                System.Collections.ICollection obj_collection = obj_metaobjectlist.items;
                if (obj_collection != null)
                {
                    foreach (metadataobject mdo in obj_collection)
                    {
                        // Same stop-at-first-failure rule as checkout.
                        int_errorcode = mdo.checkin();
                        if(int_errorcode!=0)
                        {
                            return int_errorcode;
                        }
                    }
                }
                int_errorcode = 0;
                obj_collection = null;

            }
            catch (Exception er)
            {
                obj_db.logerror(er, "Fendetec.DMS.metadata.checkin", "");
                int_errorcode = -1;
            }
            return int_errorcode;
        }
        public int publish()
        {
            int int_errorcode = -1;
            try
            {
                System.Collections.ICollection obj_collection = obj_metaobjectlist.items;
                if (obj_collection != null)
                {
                    foreach (metadataobject mdo in obj_collection)
                    {
                        // Same stop-at-first-failure rule as checkout.
                        int_errorcode = mdo.publish();
                        if (int_errorcode != 0)
                        {
                            return int_errorcode;
                        }
                    }
                }
                int_errorcode = 0;
                obj_collection = null;

            }
            catch (Exception er)
            {
                obj_db.logerror(er, "Fendetec.DMS.metadata.publish", "");
                int_errorcode = -1;
            }
            return int_errorcode;
        }
        public int undocheckout()
        {
            int int_errorcode = -1;
            try
            {
                System.Collections.ICollection obj_collection = obj_metaobjectlist.items;
                if (obj_collection != null)
                {
                    foreach (metadataobject mdo in obj_collection)
                    {
                        // Same stop-at-first-failure rule as checkout.
                        int_errorcode = mdo.undocheckout();
                        if (int_errorcode != 0)
                        {
                            return int_errorcode;
                        }
                    }
                }
                int_errorcode = 0;
                obj_collection = null;

            }
            catch (Exception er)
            {
                obj_db.logerror(er, "Fendetec.DMS.metadata.undocheckout", "");
                int_errorcode = -1;
            }
            return int_errorcode;
        }
        public void Dispose()
        {
            // Cleanup code
            Dispose(true);     // Dispose of resources
            // Stops the finalizer from running once managed cleanup is done.
            GC.SuppressFinalize(this);  // Suppress finalization
        }
        /// <summary>
        /// Disposes every item but keeps the list itself; Dispose(true) calls this before disposing
        /// the list.
        /// </summary>
        public int close()
        {
            int int_errorcode = -1;
            try
            {
                if (obj_metaobjectlist != null)
                {
                    System.Collections.ICollection obj_collection = obj_metaobjectlist.items;
                    if (obj_collection != null)
                    {
                        foreach (metadataobject mdo in obj_collection)
                        {
                            mdo.Dispose();
                        }
                    }
                    obj_collection = null;
                }
            }
            catch (Exception er)
            {
                obj_db.logerror(er, "Fendetec.DMS.metadata.undocheckout", "");
                int_errorcode = -1;
            }
            return int_errorcode;
        }
        // Finalize method called by GC before object is removed
        ~metadata()
        {
            // With false, Dispose does nothing, since all cleanup sits in the true branch.
            Dispose(false);  // Dispose of unmanaged Resources
        }

        // Pass true if Dispose() was explicitly called
        // false if Dispose() was called by Finalize()
        // placed in user-defined method for resource cleaning
        // and freeing
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    // Items are disposed through close before the list, then the db and user
                    // references are dropped.
                    if (obj_metaobjectlist != null)
                    {
                        close();
                        obj_metaobjectlist.Dispose();
                    }
                    obj_metaobjectlist = null;
                    obj_db = null;
                    obj_user = null;
                    this.IsDisposed = true;
                }
            }
        }

	}
}
