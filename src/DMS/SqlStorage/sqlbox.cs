/*
 * Holds one box of the current tenant as a private one-row DataSet, filled by load, by loadbyname
 * or by datarow from a list. field reads a column of that row and gives "" when there is no row.
 * Loading a found box also fills the dmsassociated helper and a rights checker for object type
 * 2024, which hasaccess consults. The folder and file objects it hands out share its db, user and
 * helper, and the caller disposes them. Most write methods first require a loaded row and return
 * DMS_BOXNOTEXIST otherwise. Methods with a try block log exceptions under their own name and
 * return -1.
 */
using System;
using System.Data;
using Fendetec.Util;
using Fendetec.Global;
using Fendetec.Security;

namespace Fendetec.DMS.SqlStorage
{
    /// <summary>
    /// One box of a repository in a tenant (a kb_box row): the folder tree below its root folder,
    /// its rights (object type 2024, passed on to the root folder), its content types and its
    /// storage place (storage_location 2 keeps content in folders under storage_path).
    /// </summary>
    public class sqlbox : IDisposable
    {
        karomidb obj_db;
        user obj_user;
        DataSet obj_dataset;
        dmsassociated obj_associated;
        dmschecksecurity obj_rightsecurity;
        /// <summary>
        /// Set only when loadassociated created the helper, so Dispose disposes only a helper that
        /// this box made.
        /// </summary>
        bool initialisation;
        bool IsDisposed;

        public sqlbox()
        {
        }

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

        public dmsassociated dmsassociated
        {
            get { return obj_associated; }
            set { obj_associated = value; }
        }

        /// <summary>
        /// The lists select from kb_box as kb_box joined to kb_repository as kb_repository.
        /// </summary>
        public string selectedcolumns
        {
            get
            {
                return "kb_box.box_id,kb_box.box_name,kb_box.repository_id,kb_box.ownerid,kb_box.storage_path,kb_box.storage_location,kb_box.isdefault," +
                    "kb_box.box_fullname,kb_box.created_date,kb_repository.repository_name";
            }
        }

        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            // Clone copies only the schema and ImportRow copies the one row. This path does not
            // call loadassociated, so obj_rightsecurity stays null until loadassociated runs, and
            // until then hasaccess holds only for the owner.
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }

        public bool ifexists
        {
            // Every field read uses Rows[0]. Without a load, or after a failed one, this is false
            // and every field is "".
            get { return obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0; }
        }

        string field(string str_column)
        {
            return ifexists ? obj_dataset.Tables[0].Rows[0][str_column].ToString() : "";
        }

        public string id
        {
            get { return field("box_id"); }
        }

        public int load(string str_boxid)
        {
            // The one value is bound twice. It matches a box with that id, or the default box
            // (isdefault=1) of a repository with that id, so passing a repository id loads that
            // repository's default box.
            return load("(kb_box.box_id=? or (kb_box.repository_id=? and kb_box.isdefault=1))", str_boxid, str_boxid);
        }

        public int loadbyname(string str_repositoryid, string str_boxname)
        {
            return load("kb_box.repository_id=? and kb_box.box_name=?", str_repositoryid, str_boxname);
        }

        int load(string str_condition, params object[] arr_values)
        {
            int int_result = -1;
            string str_sql = "";
            try
            {
                str_sql = "select " + selectedcolumns + " from " + obj_db.datadb + "kb_box kb_box " + obj_db.nolock + " inner join " + obj_db.configdb + "kb_repository kb_repository " + obj_db.nolock +
                    " on kb_repository.repository_id=kb_box.repository_id where kb_box.tenant_id=? and " + str_condition;
                // The tenant id goes first because its placeholder comes first in the SQL, and the
                // condition's values follow in their order. Example: loadbyname("r1", "Main")
                // binds tenant, "r1", "Main".
                object[] arr_all = new object[arr_values.Length + 1];
                arr_all[0] = obj_db.tenantid;
                arr_values.CopyTo(arr_all, 1);
                int_result = dbparameters.getdataset(obj_db, str_sql, out obj_dataset, arr_all);
                // The helper and the rights load only for a found box. When no row matches,
                // int_result keeps the query's result and ifexists is false.
                if (int_result == 0 && ifexists)
                {
                    int_result = loadassociated();
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlbox.load", str_sql);
                int_result = -1;
            }
            return int_result;
        }

        public int loadassociated()
        {
            int int_result = -1;
            try
            {
                // A helper that is already set, whether handed in or created earlier, is reused.
                if (obj_associated == null)
                {
                    obj_associated = new dmsassociated();
                    obj_associated.db = obj_db;
                    obj_associated.loggedinuser = obj_user;
                    initialisation = true;
                }
                if (obj_associated.pageconfig == null)
                {
                    obj_associated.loadassociated(field("repository_id"), "2001");
                }
                if (obj_associated.dmssecurity == null)
                {
                    obj_associated.loadsecurity();
                }
                // A previous rights checker is disposed before the new one replaces it, so calling
                // loadassociated again does not leave the old one open.
                if (obj_rightsecurity != null)
                {
                    obj_rightsecurity.Dispose();
                }
                // The box id serves as both the object id and the box id, with object type 2024.
                // This result alone becomes the method's return value.
                int_result = obj_associated.dmssecurity.loadsecurity(id, id, "2024", false, "", out obj_rightsecurity);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlbox.loadassociated", "");
                int_result = -1;
            }
            return int_result;
        }

        /// <summary>
        /// The owner may do everything; anyone else needs the right (a DMS_SECURITY_ number).
        /// </summary>
        public bool hasaccess(int int_right)
        {
            // The owner test compares ownerid with user_kid as strings. A non-owner gets false
            // when no rights checker is loaded.
            if (ifexists && field("ownerid") == obj_user.user_kid)
            {
                return true;
            }
            return obj_rightsecurity != null && obj_rightsecurity.hasaccess(int_right);
        }

        public sqlfolder rootfolder
        {
            // Each read runs a new query and returns a new folder that the caller must dispose.
            // The root is the folder with vpath /root in this box.
            get { return getfolderbyvpath("/root"); }
        }

        /// <summary>
        /// The get methods always return an object, loaded or not; the caller disposes it.
        /// </summary>
        public sqlfolder getfolder(string str_folderid)
        {
            sqlfolder obj_folder = newfolder();
            obj_folder.loadfolder(str_folderid);
            return obj_folder;
        }

        public sqlfolder getfolderbyvpath(string str_vpath)
        {
            sqlfolder obj_folder = newfolder();
            // Looks the path up within this box's id. With no row loaded, id is "".
            obj_folder.loadfolderbyvpath(id, str_vpath);
            return obj_folder;
        }

        sqlfolder newfolder()
        {
            sqlfolder obj_folder = new sqlfolder();
            obj_folder.db = obj_db;
            obj_folder.loggedinuser = obj_user;
            // The folder gets this box's db, user and helper instance.
            obj_folder.dmsassociated = obj_associated;
            return obj_folder;
        }

        public sqlfile getfile(string str_fileid)
        {
            sqlfile obj_file = new sqlfile();
            obj_file.db = obj_db;
            obj_file.loggedinuser = obj_user;
            obj_file.dmsassociated = obj_associated;
            obj_file.load(str_fileid);
            return obj_file;
        }

        /// <summary>
        /// Gives the id and type (2003 folder, 2002 file) of what a path such as /root/a/b.pdf names
        /// in this box; both stay empty when it names nothing.
        /// </summary>
        public int getobjectype(string str_vpath, out string str_objectid, out string str_objecttype)
        {
            str_objectid = "";
            str_objecttype = "";
            int int_result = -1;
            sqlfile obj_file = null;
            try
            {
                // A folder match wins: if a folder and a file share the path, the folder is
                // reported. The early return of 0 leaves the using block, which disposes the
                // folder.
                using (sqlfolder obj_folder = getfolderbyvpath(str_vpath))
                {
                    if (obj_folder.ifexists)
                    {
                        str_objectid = obj_folder.id;
                        str_objecttype = "2003";
                        return 0;
                    }
                }
                obj_file = new sqlfile();
                obj_file.db = obj_db;
                obj_file.loggedinuser = obj_user;
                obj_file.dmsassociated = obj_associated;
                // When no file matches either, the method returns what loadfilebyvpath gave, and
                // both outputs stay empty.
                int_result = obj_file.loadfilebyvpath(id, str_vpath);
                if (obj_file.ifexists)
                {
                    str_objectid = obj_file.id;
                    str_objecttype = "2002";
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlbox.getobjectype", str_vpath);
                int_result = -1;
            }
            finally
            {
                if (obj_file != null)
                {
                    obj_file.Dispose();
                }
            }
            return int_result;
        }

        /// <summary>
        /// Creates the folders of a path such as /root/a/b that do not exist yet, each below the one
        /// before it.
        /// </summary>
        public int reconstructpath(string str_vpath)
        {
            int int_result = -1;
            sqlfolder obj_folder = null;
            try
            {
                if (!ifexists)
                {
                    return errorconstants.DMS_BOXNOTEXIST;
                }
                // Every path is built below /root, which must already exist.
                string str_path = "/root";
                obj_folder = getfolderbyvpath(str_path);
                if (!obj_folder.ifexists)
                {
                    return errorconstants.DMS_FOLDERNOTEXIST;
                }
                // A null path becomes "". Splitting it yields one empty part, so nothing is
                // created and 0 is returned.
                string str_rest = str_vpath ?? "";
                // Example: /root/a/b loses its /root prefix, leaving /a/b. Splitting gives "",
                // "a", "b"; the empty part is skipped, so /root/a and then /root/a/b are checked.
                // A path without the prefix, such as a/b, is taken whole below /root and gives the
                // same folders.
                if (str_rest == str_path || str_rest.StartsWith(str_path + "/"))
                {
                    str_rest = str_rest.Substring(str_path.Length);
                }
                int_result = 0;
                foreach (string str_name in str_rest.Split('/'))
                {
                    if (str_name == "")
                    {
                        continue;
                    }
                    str_path = str_path + "/" + str_name;
                    sqlfolder obj_child = getfolderbyvpath(str_path);
                    if (!obj_child.ifexists)
                    {
                        // The missing child is disposed before addchildfolder hands the new folder
                        // out through the same variable.
                        obj_child.Dispose();
                        int_result = obj_folder.addchildfolder(str_name, "", out obj_child);
                    }
                    // The parent is disposed and the child becomes the parent for the next name.
                    // On failure the loop returns, and finally disposes the current folder.
                    obj_folder.Dispose();
                    obj_folder = obj_child;
                    if (int_result != 0)
                    {
                        return int_result;
                    }
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlbox.reconstructpath", str_vpath);
                int_result = -1;
            }
            finally
            {
                if (obj_folder != null)
                {
                    obj_folder.Dispose();
                }
            }
            return int_result;
        }

        /// <summary>
        /// Adds the root folder (/root) of the box unless it has one; str_folderid stays empty then.
        /// The root takes the box's content types and rights.
        /// </summary>
        public int addrootfolder(string str_desc, out string str_folderid)
        {
            str_folderid = "";
            int int_result = -1;
            DataSet obj_ds = null;
            try
            {
                if (!ifexists)
                {
                    return errorconstants.DMS_BOXNOTEXIST;
                }
                // Any folder of the box with a null or empty parent_folder counts as a root,
                // whatever its name.
                int_result = dbparameters.getdataset(obj_db, "select count(*) from " + obj_db.datadb + "kb_folder " + obj_db.nolock + " where box_id=? and (parent_folder is null or parent_folder='')", out obj_ds, id);
                if (Convert.ToInt32(obj_ds.Tables[0].Rows[0][0]) > 0)
                {
                    return 0;
                }
                // The new id is bound twice, as folderid and as security_folder. parent_folder is
                // written as '', so the count above finds this folder as the root on a later call.
                str_folderid = glbfunctions.getuniquenumber(obj_user.user_kid);
                int_result = dbparameters.execute(obj_db, "insert into " + obj_db.datadb + "kb_folder " + obj_db.rowlock +
                    " (folderid,repository_id,box_id,lid,rid,folder_name,description,vpath,owner_id,security_folder,parent_folder,inherit_sec,inherit_approver,inherit_distribution,binflag)" +
                    " values (?,?,?,1,2,N'root',?,N'/root',?,?,'',1,0,0,0)",
                    str_folderid, field("repository_id"), id, str_desc ?? "", obj_user.user_kid, str_folderid);
                contenttypeassociation obj_contenttypes = new contenttypeassociation();
                obj_contenttypes.db = obj_db;
                obj_contenttypes.loggedinuser = obj_user;
                // Content types are copied from the box (2024) to the new folder (2003). Rights
                // are inherited only when this copy returned 0.
                int_result = obj_contenttypes.copycontenttypes(id, "2024", str_folderid, "2003");
                if (int_result == 0)
                {
                    using (sqlfolder obj_root = getfolder(str_folderid))
                    {
                        int_result = obj_root.inheritrights();
                    }
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlbox.addrootfolder", "");
                int_result = -1;
            }
            finally
            {
                if (obj_ds != null)
                {
                    obj_ds.Dispose();
                }
            }
            return int_result;
        }

        /// <summary>
        /// Gives the administrator and the global group their default rights on the box.
        /// </summary>
        public int adddefaultrights()
        {
            int int_result = -1;
            try
            {
                if (!ifexists)
                {
                    return errorconstants.DMS_BOXNOTEXIST;
                }
                // This call needs the helper that load fills for a found box. Without it the call
                // throws, and the catch returns -1.
                obj_associated.dmssecurity.adddefaultrights(id);
                int_result = 0;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlbox.adddefaultrights", "");
                int_result = -1;
            }
            return int_result;
        }

        public int addlocalrights(string str_securityids)
        {
            // Only the owner or a holder of the change-security right gets past this check.
            // internal_addlocalrights skips the check for callers that have already decided.
            if (!hasaccess(dmsconstants.DMS_SECURITY_CHANGESECURITY))
            {
                return errorconstants.DMS_ERROR_CHANGESECURITY;
            }
            return internal_addlocalrights(str_securityids);
        }

        /// <summary>
        /// Sets the box's rights rows to the comma-separated security ids and passes them on to the
        /// root folder and the folders below.
        /// </summary>
        public int internal_addlocalrights(string str_securityids)
        {
            int int_result = -1;
            try
            {
                if (!ifexists)
                {
                    return errorconstants.DMS_BOXNOTEXIST;
                }
                // Both the object id and the box id are this box's id, with type 2024. The root
                // inherits only when saving returned 0, and sinkinternalrights runs only after
                // inheritance returned 0. A box without a root returns the result of saving.
                int_result = sqlfile.savelocalrights(obj_db, id, id, "2024", str_securityids);
                using (sqlfolder obj_root = rootfolder)
                {
                    if (int_result == 0 && obj_root.ifexists)
                    {
                        int_result = obj_root.inheritrights();
                        if (int_result == 0)
                        {
                            int_result = obj_root.sinkinternalrights();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlbox.internal_addlocalrights", "");
                int_result = -1;
            }
            return int_result;
        }

        public int addfile(string str_folderid, string str_title, string str_description, string str_contenttypeid, string str_metadata, int int_hasdoc, out sqlfile obj_file)
        {
            obj_file = null;
            // The folder is disposed when the method returns. obj_file stays null when the folder
            // does not exist; otherwise it is whatever the folder's addfile gives.
            using (sqlfolder obj_folder = getfolder(str_folderid))
            {
                if (!obj_folder.ifexists)
                {
                    return errorconstants.DMS_FOLDERNOTEXIST;
                }
                return obj_folder.addfile(str_title, str_description, str_contenttypeid, str_metadata, int_hasdoc, out obj_file);
            }
        }

        public int addcontenttypes(string str_contenttypeids, bool bool_clearexisting)
        {
            int int_result = -1;
            try
            {
                contenttypeassociation obj_contenttypes = new contenttypeassociation();
                obj_contenttypes.db = obj_db;
                obj_contenttypes.loggedinuser = obj_user;
                // The box's repository id, its id and type 2024 name the target, and
                // bool_clearexisting is passed on unchanged.
                int_result = obj_contenttypes.addcontenttypes(str_contenttypeids, field("repository_id"), id, "2024", bool_clearexisting);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlbox.addcontenttypes", "");
                int_result = -1;
            }
            return int_result;
        }

        /// <summary>
        /// Gives every folder of the box the box's content types it does not have yet.
        /// </summary>
        public int sinkcontenttype()
        {
            int int_result = -1;
            try
            {
                // A single statement inserts a row for each folder of the box that is not in the
                // bin (binflag 0) and each box content type that folder lacks. The not exists test
                // means a repeated call adds nothing new. Example: with box types A and B and a
                // folder holding A, only B is added. The values bind as user kid, then box id.
                int_result = dbparameters.execute(obj_db, "insert into " + obj_db.datadb + "kb_ref_contenttype " + obj_db.rowlock + " (content_typeid,object_id,object_typeid,added_by,tenant_id)" +
                    " select ref.content_typeid,folder.folderid,'2003',?,ref.tenant_id from " + obj_db.datadb + "kb_ref_contenttype ref " + obj_db.nolock +
                    " inner join " + obj_db.datadb + "kb_folder folder " + obj_db.nolock + " on folder.box_id=ref.object_id and folder.binflag=0" +
                    " where ref.object_id=? and ref.object_typeid='2024' and not exists (select 1 from " + obj_db.datadb + "kb_ref_contenttype own " + obj_db.nolock +
                    " where own.object_id=folder.folderid and own.object_typeid='2003' and own.content_typeid=ref.content_typeid)", obj_user.user_kid, id);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlbox.sinkcontenttype", "");
                int_result = -1;
            }
            return int_result;
        }

        /// <summary>
        /// Lists the boxes whose ids are in the first column of obj_ds, with the columns a tree or
        /// version lists objects by (as adminrepository.getobjects does for repositories).
        /// </summary>
        public int getobjects(ref DataSet obj_ds, out DataSet obj_boxds)
        {
            obj_boxds = null;
            int int_result = -1;
            try
            {
                // Builds one placeholder per id and binds each id as a string. Example: three rows
                // give ?,?,? and three values.
                object[] arr_ids = new object[obj_ds.Tables[0].Rows.Count];
                string str_marks = "";
                for (int i = 0; i < arr_ids.Length; i++)
                {
                    arr_ids[i] = obj_ds.Tables[0].Rows[i][0].ToString();
                    str_marks += (i == 0 ? "?" : ",?");
                }
                // Columns take the shared object-list aliases. For every box, createdby is empty,
                // mode is 0, module_linked is 2 and moduleid is '2'.
                int_result = dbparameters.getdataset(obj_db, "select kb_box.box_id \"primaryid\",kb_box.box_id \"objectid\",kb_box.box_name \"objectname\",kb_box.box_fullname \"displayname\"," +
                    "'' \"createdby\",kb_box.created_date \"createddate\",0 \"mode\",cast(2 as int) \"module_linked\",cast('2024' as varchar(20)) \"objecttype\",cast('2' as varchar(20)) \"moduleid\"" +
                    " from " + obj_db.datadb + "kb_box kb_box " + obj_db.nolock + " where kb_box.box_id in (" + str_marks + ") order by box_name", out obj_boxds, arr_ids);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlbox.getobjects", "");
                int_result = -1;
            }
            return int_result;
        }

        /// <summary>
        /// The Box element adminrepository.export embeds and its import reads back: the box
        /// attributes, content types, subscribers and the Allow and Deny rights items.
        /// </summary>
        public int export(out string str_xml)
        {
            str_xml = "";
            int int_result = -1;
            DataSet obj_ds = null;
            try
            {
                if (!ifexists)
                {
                    return errorconstants.DMS_BOXNOTEXIST;
                }
                string str_contenttypes;
                contenttypeassociation obj_contenttypes = new contenttypeassociation();
                obj_contenttypes.db = obj_db;
                obj_contenttypes.loggedinuser = obj_user;
                int_result = obj_contenttypes.export(id, "2024", out str_contenttypes);
                // Attribute values go through encodexml, while str_contenttypes is inserted as it
                // came from export.
                str_xml = "<Box boxid=\"" + glbfunctions.encodexml(id) + "\" boxname=\"" + glbfunctions.encodexml(field("box_name")) + "\" storagepath=\"" + glbfunctions.encodexml(field("storage_path")) +
                    "\" storagelocation=\"" + glbfunctions.encodexml(field("storage_location")) + "\"><Contenttypes>" + str_contenttypes + "</Contenttypes><Subscribers>";
                // The subscriber list is disposed right away. The DataSet it returned is kept in
                // obj_ds, read below and disposed in finally.
                using (subscribelist obj_subscribers = new subscribelist())
                {
                    obj_subscribers.db = obj_db;
                    obj_subscribers.loggedinuser = obj_user;
                    obj_subscribers.objectid = id;
                    obj_subscribers.objecttype = "2024";
                    int_result = obj_subscribers.getallsubscribeuser(out obj_ds);
                }
                foreach (DataRow obj_row in obj_ds.Tables[0].Rows)
                {
                    str_xml += "<Subscriber usergroupid=\"" + glbfunctions.encodexml(obj_row["user_group_id"].ToString()) + "\" usertype=\"" + glbfunctions.encodexml(obj_row["user_type"].ToString()) +
                        "\" instanceid=\"" + glbfunctions.encodexml(obj_row["instance_id"].ToString()) + "\" moduleid=\"" + glbfunctions.encodexml(obj_row["module_id"].ToString()) +
                        "\" objecttype=\"" + glbfunctions.encodexml(obj_row["object_type"].ToString()) + "\" eventid=\"" + glbfunctions.encodexml(obj_row["event_id"].ToString()) + "\"/>";
                }
                string str_inheritxml, str_allowxml, str_denyxml;
                using (dmssecurity obj_security = new dmssecurity())
                {
                    obj_security.db = obj_db;
                    obj_security.loggedinuser = obj_user;
                    // Only the Allow and Deny parts go into the XML; the inherit part is read and
                    // not used.
                    obj_security.getsecurityxml(id, "2024", id, out str_inheritxml, out str_allowxml, out str_denyxml);
                }
                str_xml += "</Subscribers><Security><Allow>" + str_allowxml + "</Allow><Deny>" + str_denyxml + "</Deny></Security></Box>";
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlbox.export", "");
                int_result = -1;
            }
            finally
            {
                if (obj_ds != null)
                {
                    obj_ds.Dispose();
                }
            }
            return int_result;
        }

        /// <summary>
        /// Removes the box with its folders, their rights and content types. adminrepository
        /// deletes a box only while it holds no file.
        /// </summary>
        public int delete()
        {
            int int_result = -1;
            try
            {
                if (!ifexists)
                {
                    return errorconstants.DMS_BOXNOTEXIST;
                }
                // Kept as SQL text so that the content-type delete below can select the box's
                // folders before kb_folder loses them.
                string str_folders = "select folderid from " + obj_db.datadb + "kb_folder " + obj_db.nolock + " where box_id=?";
                // User entries of the box's own rights (inherit=0) go first, while kb_rights still
                // names them. The rights rows themselves go next.
                int_result = dbparameters.execute(obj_db, "delete from " + obj_db.datadb + "kb_rights_user " + obj_db.rowlock + " where security_id in (select security_id from " + obj_db.datadb + "kb_rights " + obj_db.nolock + " where box_id=? and inherit=0)", id);
                int_result = dbparameters.execute(obj_db, "delete from " + obj_db.datadb + "kb_rights " + obj_db.rowlock + " where box_id=?", id);
                // Removes the content types of the box (2024) and of its folders (2003). The box
                // id is bound once for each placeholder.
                int_result = dbparameters.execute(obj_db, "delete from " + obj_db.datadb + "kb_ref_contenttype " + obj_db.rowlock + " where (object_id=? and object_typeid='2024') or (object_typeid='2003' and object_id in (" + str_folders + "))", id, id);
                // Folders and then the box go last, once nothing above still needs to look them
                // up.
                int_result = dbparameters.execute(obj_db, "delete from " + obj_db.datadb + "kb_folder " + obj_db.rowlock + " where box_id=?", id);
                int_result = dbparameters.execute(obj_db, "delete from " + obj_db.datadb + "kb_box " + obj_db.rowlock + " where box_id=?", id);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlbox.delete", "");
                int_result = -1;
            }
            return int_result;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposedStatus)
        {
            // Repeated calls do nothing. The finalizer path (false) releases nothing and leaves
            // IsDisposed false.
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    // A helper that was handed in is only dropped, not disposed. The rights
                    // checker and the DataSet always belong to this box.
                    if (initialisation && obj_associated != null)
                    {
                        obj_associated.Dispose();
                    }
                    obj_associated = null;
                    if (obj_rightsecurity != null)
                    {
                        obj_rightsecurity.Dispose();
                    }
                    obj_rightsecurity = null;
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

        ~sqlbox()
        {
            // Runs only if Dispose was never called, and releases nothing.
            Dispose(false);
        }
    }
}
