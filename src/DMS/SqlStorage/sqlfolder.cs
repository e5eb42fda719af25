/*
 * Holds one kb_folder row, joined with its box's storage columns, in a private one-row DataSet. It
 * runs the folder operations against that row: adding child folders and files, moving a subtree
 * into the bin, changing owner, and setting rights, approver and distribution lists, plus
 * importing an exported document. A caller sets db and loggedinuser, may hand in a dmsassociated
 * to share, and then calls loadfolder or loadfolderbyvpath, which fetches the row and the user's
 * rights that hasaccess checks. Database writes are mirrored into the cached row. Inheritance is
 * pushed down the tree by sink, which visits descendants parents first. Methods return 0 on
 * success and otherwise an error code or -1, with exceptions logged through obj_db.logerror.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Xml;
using Fendetec.Util;
using Fendetec.Global;
using Fendetec.Security;
using Fendetec.Messaging;

namespace Fendetec.DMS.SqlStorage
{
    /// <summary>
    /// One folder of a box (a kb_folder row). Rows of kb_rights, kb_approverlist and kb_distribution
    /// with inherit=0 are set on the folder itself; rows with inherit=1 are the rows of the parent,
    /// copied with the same ids while the folder's inherit_sec, inherit_approver or
    /// inherit_distribution flag is 1. security_folder names the folder whose rights rows apply: the
    /// folder itself once rights were set on it, else the nearest such ancestor. The root folder
    /// inherits its rights from the box (object type 2024).
    /// </summary>
    public class sqlfolder : IDisposable
    {
        karomidb obj_db;
        user obj_user;
        /// <summary>
        /// One-row copy of the loaded folder with the selectedcolumns schema. field and flag read
        /// it, and it is null before any load and after Dispose.
        /// </summary>
        DataSet obj_dataset;
        /// <summary>
        /// Page settings and security, possibly shared with other objects. Whether this object may
        /// dispose it is tracked by initialisation.
        /// </summary>
        dmsassociated obj_associated;
        /// <summary>
        /// The logged-in user's rights on this folder, produced by loadassociated and replaced on
        /// each call to it.
        /// </summary>
        dmschecksecurity obj_rightsecurity;
        /// <summary>
        /// True only while obj_associated was created by this object in loadassociated, so that
        /// Dispose releases only an object this folder owns.
        /// </summary>
        bool initialisation;
        bool IsDisposed;

        // table, id column, further columns copied with a row, folder flag that turns inheritance on
        static readonly string[] arr_rights = { "kb_rights", "security_id", ",box_id,tenant_id", "inherit_sec" };
        /// <summary>
        /// Index 2 starts with a comma so it can be appended straight to index 1, giving for
        /// example "security_id,box_id,tenant_id". These arrays are compared by reference in
        /// parentsource and sink, so callers must pass these exact instances.
        /// </summary>
        static readonly string[] arr_approvers = { "kb_approverlist", "approver_id", "", "inherit_approver" };
        static readonly string[] arr_distribution = { "kb_distribution", "distribution_id", ",tenant_id", "inherit_distribution" };

        public sqlfolder()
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

        /// <summary>
        /// Handing in a different object clears initialisation, so a shared dmsassociated is never
        /// disposed by this folder. addchildfolder relies on this when the child shares its
        /// parent's object.
        /// </summary>
        public dmsassociated dmsassociated
        {
            get { return obj_associated; }
            set { if (obj_associated != value) initialisation = false; obj_associated = value; }
        }

        /// <summary>
        /// The lists select from kb_folder as folder joined to kb_box as kb_box.
        /// </summary>
        public string selectedcolumns
        {
            get
            {
                // storage_path and storage_location come from the box row; addchildfolder reads
                // them to decide whether to create a directory.
                return "folder.folderid,folder.folder_name,folder.description,folder.vpath,folder.parent_folder,folder.box_id,folder.repository_id," +
                    "folder.owner_id,folder.security_folder,folder.inherit_sec,folder.inherit_approver,folder.inherit_distribution,folder.binflag,folder.binid," +
                    "kb_box.storage_path,kb_box.storage_location";
            }
        }

        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            // Clone copies only the schema and ImportRow adds a copy of the row, so this object
            // owns a table independent of the caller's list. Rights are not loaded here; hasaccess
            // answers from the owner check and any earlier rights until loadassociated runs.
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }

        public bool ifexists
        {
            // Assumes any non-null dataset has a first table. After Dispose it is false because
            // obj_dataset is null.
            get { return obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0; }
        }

        string field(string str_column)
        {
            // Gives "" when nothing is loaded and also for a DBNull column, since DBNull.ToString
            // returns "". That is why id, vpath and parentfolder are "" before a load and
            // parentfolder is "" for the root.
            return ifexists ? obj_dataset.Tables[0].Rows[0][str_column].ToString() : "";
        }

        int flag(string str_column)
        {
            int int_value;
            // TryParse leaves 0 on failure, so "1" gives 1 while "", null or text gives 0. Every
            // inherit flag therefore reads as off when the row is absent.
            int.TryParse(field(str_column), out int_value);
            return int_value;
        }

        public string id
        {
            get { return field("folderid"); }
        }

        string vpath
        {
            get { return field("vpath"); }
        }

        string boxid
        {
            get { return field("box_id"); }
        }

        string parentfolder
        {
            get { return field("parent_folder"); }
        }

        public string securityfolder
        {
            get { return field("security_folder"); }
        }

        /// <summary>
        /// 1 when rights rows are set on this folder itself, 0 when it takes them from an ancestor.
        /// </summary>
        public int localsecurity
        {
            // Plain string comparison: folderid "F7" with security_folder "F7" gives 1, and
            // security_folder "F2" gives 0.
            get { return (ifexists && securityfolder == id) ? 1 : 0; }
        }

        public int loadfolder(string str_folderid)
        {
            // The tenant id is not passed here because load prepends it.
            return load("folder.folderid=?", str_folderid);
        }

        public int loadfolderbyvpath(string str_boxid, string str_vpath)
        {
            return load("folder.box_id=? and folder.vpath=?", str_boxid, str_vpath);
        }

        /// <summary>
        /// Only folders outside the recycle bin of a box of this tenant load.
        /// </summary>
        int load(string str_condition, params object[] arr_values)
        {
            int int_result = -1;
            string str_sql = "";
            try
            {
                // The tenant check sits in the join, so a folder of another tenant's box returns
                // no row. binflag=0 keeps folders in the bin out.
                str_sql = "select " + selectedcolumns + " from " + obj_db.datadb + "kb_folder folder " + obj_db.nolock + " inner join " + obj_db.datadb + "kb_box kb_box " + obj_db.nolock +
                    " on kb_box.box_id=folder.box_id and kb_box.tenant_id=? where folder.binflag=0 and " + str_condition;
                // The tenant id goes first because its placeholder precedes those of str_condition
                // in the SQL text. loadfolderbyvpath therefore ends up passing tenant, box, vpath
                // in that order.
                object[] arr_all = new object[arr_values.Length + 1];
                arr_all[0] = obj_db.tenantid;
                arr_values.CopyTo(arr_all, 1);
                // obj_dataset is replaced by the query result, so a failed or empty query leaves
                // the object without a loaded row.
                int_result = dbparameters.getdataset(obj_db, str_sql, out obj_dataset, arr_all);
                // An empty result still returns 0 with ifexists false, so callers must test
                // ifexists as well, as importfile does.
                if (int_result == 0 && ifexists)
                {
                    int_result = loadassociated();
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfolder.load", str_sql);
                int_result = -1;
            }
            return int_result;
        }

        /// <summary>
        /// Creates the shared page settings and security when none were handed in, then loads the
        /// user's rights on this folder.
        /// </summary>
        public int loadassociated()
        {
            int int_result = -1;
            try
            {
                // With nothing handed in, this object creates and owns its own dmsassociated.
                if (obj_associated == null)
                {
                    obj_associated = new dmsassociated();
                    obj_associated.db = obj_db;
                    obj_associated.loggedinuser = obj_user;
                    initialisation = true;
                }
                if (obj_associated.pageconfig == null)
                {
                    // Page settings are loaded once per shared object, from the folder's
                    // repository with object type 2001.
                    obj_associated.loadassociated(field("repository_id"), "2001");
                }
                if (obj_associated.dmssecurity == null)
                {
                    obj_associated.loadsecurity();
                }
                if (obj_rightsecurity != null)
                {
                    // The previous rights object is released before the out parameter below
                    // replaces it.
                    obj_rightsecurity.Dispose();
                }
                // Rights are resolved for object type 2003 from the box, the folder, whether the
                // folder holds its own rows, and the folder whose rows apply.
                int_result = obj_associated.dmssecurity.loadsecurity(boxid, id, "2003", localsecurity == 1, securityfolder, out obj_rightsecurity);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfolder.loadassociated", "");
                int_result = -1;
            }
            return int_result;
        }

        /// <summary>
        /// The owner may do everything; anyone else needs the right (a DMS_SECURITY_ number).
        /// </summary>
        public bool hasaccess(int int_right)
        {
            // Ownership is compared as strings with the user's kid. Without a loaded row only
            // obj_rightsecurity decides, and a null rights object means no access.
            if (ifexists && field("owner_id") == obj_user.user_kid)
            {
                return true;
            }
            return obj_rightsecurity != null && obj_rightsecurity.hasaccess(int_right);
        }

        public int addchildfolder(string str_foldername, string str_desc, out sqlfolder obj_newfolder)
        {
            obj_newfolder = null;
            int int_result = -1;
            string str_folderid = "";
            string str_vpath = "";
            DataSet obj_ds = null;
            try
            {
                if (!ifexists)
                {
                    return errorconstants.DMS_FOLDERNOTEXIST;
                }
                if (!hasaccess(dmsconstants.DMS_SECURITY_ADDFOLDER))
                {
                    return errorconstants.DMS_ERROR_ADDFOLDER;
                }
                // Names are limited to 100 characters and also pass the folder-name character
                // check; descriptions allow 250.
                if (!glbfunctions.ValidateParameter(str_foldername, true, true, false, 100) || glbfunctions.isinvalidfoldername(str_foldername))
                {
                    return errorconstants.DMS_FOLDERNAMEINVALID;
                }
                if (!glbfunctions.ValidateParameter(str_desc, false, false, false, 250))
                {
                    return errorconstants.DMS_FOLDERDESCINVLALID;
                }
                // The child path extends the parent's: vpath "/Projects" with name "Q1" gives
                // "/Projects/Q1".
                str_vpath = vpath + "/" + str_foldername;
                // Only non-trashed folders of the same box count, so a folder in the bin with the
                // same path does not block the name.
                int_result = dbparameters.getdataset(obj_db, "select count(*) from " + obj_db.datadb + "kb_folder " + obj_db.nolock + " where box_id=? and vpath=? and binflag=0", out obj_ds, boxid, str_vpath);
                if (Convert.ToInt32(obj_ds.Tables[0].Rows[0][0]) > 0)
                {
                    return errorconstants.DMS_FOLDERNAMEEXIST;
                }
                // The new folder takes its rights from where its parent takes them, and inherits all.
                str_folderid = glbfunctions.getuniquenumber(obj_user.user_kid);
                // The value list follows the column list; lid and rid start at 0, the three
                // inherit flags at 1 and binflag at 0. security_folder is copied from the parent,
                // and parent_folder is this folder's id.
                int_result = dbparameters.execute(obj_db, "insert into " + obj_db.datadb + "kb_folder " + obj_db.rowlock +
                    " (folderid,repository_id,box_id,lid,rid,folder_name,description,vpath,owner_id,security_folder,parent_folder,inherit_sec,inherit_approver,inherit_distribution,binflag)" +
                    " values (?,?,?,0,0,?,?,?,?,?,?,1,1,1,0)",
                    str_folderid, field("repository_id"), boxid, str_foldername, str_desc ?? "", str_vpath, obj_user.user_kid, securityfolder, id);
                // A directory is made only for file-system storage: storage_path plus the vpath
                // with slashes turned to backslashes, so "/Projects/Q1" appends "\Projects\Q1".
                if (flag("storage_location") == (int)storageconstants.storagetype.filesystem)
                {
                    fileoperation obj_file = new fileoperation();
                    obj_file.db = obj_db;
                    obj_file.loggedinuser = obj_user;
                    int_result = obj_file.createpath(field("storage_path") + str_vpath.Replace("/", "\\"));
                    obj_file.Dispose();
                    if (int_result != 0)
                    {
                        return int_result;
                    }
                }
                contenttypeassociation obj_contenttypes = new contenttypeassociation();
                obj_contenttypes.db = obj_db;
                obj_contenttypes.loggedinuser = obj_user;
                // The child receives this folder's content types, both sides as object type 2003.
                int_result = obj_contenttypes.copycontenttypes(id, "2003", str_folderid, "2003");
                if (int_result != 0)
                {
                    return int_result;
                }
                // The child shares this folder's dmsassociated, so disposing the child leaves it
                // alone. obj_newfolder stays assigned for the caller even when a later step
                // returns an error.
                obj_newfolder = new sqlfolder();
                obj_newfolder.db = obj_db;
                obj_newfolder.loggedinuser = obj_user;
                obj_newfolder.dmsassociated = obj_associated;
                // Reloading through load also fetches the child's rights. Because its
                // security_folder already names the right source, no rights rows are copied.
                int_result = obj_newfolder.loadfolder(str_folderid);
                if (int_result == 0)
                {
                    // Because the child's inherit flags are 1, it copies the approver and
                    // distribution lists from this folder.
                    int_result = obj_newfolder.inheritlists();
                }
                if (int_result == 0)
                {
                    int_result = obj_newfolder.raisevent(Fendetec.globalconstants.DMS_EVENT_ADDFOLDER);
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfolder.addchildfolder", "");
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
        /// Adds an empty document to this folder; its content follows through updatecontent.
        /// </summary>
        public int addfile(string str_title, string str_description, string str_contenttypeid, string str_metadata, int int_doctype, out sqlfile obj_file)
        {
            obj_file = null;
            int int_result = -1;
            DataSet obj_ds = null;
            try
            {
                if (!ifexists)
                {
                    return errorconstants.DMS_FOLDERNOTEXIST;
                }
                if (!hasaccess(dmsconstants.DMS_SECURITY_CREATECONTENT))
                {
                    return errorconstants.DMS_ERROR_CREATECONTENT;
                }
                // Titles are limited to 200 characters. The description is not validated here.
                if (!glbfunctions.ValidateParameter(str_title, true, true, false, 200))
                {
                    return errorconstants.DMS_FILETITLEINVALID;
                }
                // The duplicate check covers only non-trashed files of this folder, comparing
                // titles exactly as the database does.
                int_result = dbparameters.getdataset(obj_db, "select count(*) from " + obj_db.datadb + "kb_file " + obj_db.nolock + " where folderid=? and title=? and binflag=0", out obj_ds, id, str_title);
                if (Convert.ToInt32(obj_ds.Tables[0].Rows[0][0]) > 0)
                {
                    return errorconstants.DMS_FILENAMEEXIST;
                }
                obj_file = new sqlfile();
                obj_file.db = obj_db;
                obj_file.loggedinuser = obj_user;
                obj_file.dmsassociated = obj_associated;
                // The file's path is built like a folder path, vpath plus "/" plus title. A null
                // description or metadata becomes "". The caller owns obj_file.
                int_result = obj_file.add(id, vpath + "/" + str_title, str_title, str_description ?? "", str_contenttypeid, str_metadata ?? "", int_doctype);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfolder.addfile", "");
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
        /// Moves the folder, its subfolders and their files into the recycle bin under one bin entry.
        /// Stored content stays where it is until the bin is emptied. The root folder stays.
        /// </summary>
        public int delete()
        {
            int int_result = -1;
            dmsbin obj_bin = null;
            try
            {
                if (!ifexists)
                {
                    return errorconstants.DMS_FOLDERNOTEXIST;
                }
                if (!hasaccess(dmsconstants.DMS_SECURITY_DELETEFOLDER))
                {
                    return errorconstants.DMS_ERROR_DELETEFOLDER;
                }
                // The root has an empty parent_folder and cannot be deleted.
                if (parentfolder == "")
                {
                    return errorconstants.DMS_FOLDERPARENTINVALID;
                }
                dmsbin obj_newbin = new dmsbin();
                obj_newbin.db = obj_db;
                obj_newbin.loggedinuser = obj_user;
                // The bin entry is created first because its id tags every row moved below.
                int_result = obj_newbin.add(boxid, id, "2003", out obj_bin);
                obj_newbin.Dispose();
                if (int_result != 0)
                {
                    return int_result;
                }
                // The "/%" pattern keeps siblings out: deleting "/A" matches "/A/x" but not "/A2".
                // The placeholders are box, folder and prefix in that order.
                string str_tree = " box_id=? and binflag=0 and (folderid=? or vpath like ?)";
                // Files go first because the subquery only selects folders still at binflag=0.
                // Updating the folders first would leave their files unmatched.
                int_result = dbparameters.execute(obj_db, "update " + obj_db.datadb + "kb_file " + obj_db.rowlock + " set binflag=1,binid=? where binflag=0 and folderid in (select folderid from " + obj_db.datadb + "kb_folder " + obj_db.nolock + " where" + str_tree + ")",
                    obj_bin.id, boxid, id, vpath + "/%");
                int_result = dbparameters.execute(obj_db, "update " + obj_db.datadb + "kb_folder " + obj_db.rowlock + " set binflag=1,binid=? where" + str_tree, obj_bin.id, boxid, id, vpath + "/%");
                int_result = raisevent(Fendetec.globalconstants.DMS_EVENT_DELETEFOLDER);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfolder.delete", "");
                int_result = -1;
            }
            finally
            {
                if (obj_bin != null)
                {
                    obj_bin.Dispose();
                }
            }
            return int_result;
        }

        /// <summary>
        /// Makes the user the owner of this folder and of every folder below it.
        /// </summary>
        public int sinkowner(string str_userkid)
        {
            int int_result = -1;
            try
            {
                if (!ifexists)
                {
                    return errorconstants.DMS_FOLDERNOTEXIST;
                }
                if (!hasaccess(dmsconstants.DMS_SECURITY_SETOWNER))
                {
                    return errorconstants.DMS_ERROR_SETOWNER;
                }
                // The update applies to every row of the box at or below this path, found by vpath
                // prefix as in delete.
                int_result = dbparameters.execute(obj_db, "update " + obj_db.datadb + "kb_folder " + obj_db.rowlock + " set owner_id=? where box_id=? and (folderid=? or vpath like ?)", str_userkid, boxid, id, vpath + "/%");
                // The cached row takes the new owner so that hasaccess and the event model see it
                // without a reload.
                obj_dataset.Tables[0].Rows[0]["owner_id"] = str_userkid;
                int_result = raisevent(Fendetec.globalconstants.DMS_EVENT_UPDATEFOLDEROWNER);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfolder.sinkowner", "");
                int_result = -1;
            }
            return int_result;
        }

        public int addrefconfig(string str_configid, int int_inherit)
        {
            // Delegates to the shared sqlfile helper with this folder's id and object type 2003.
            return sqlfile.saverefconfig(obj_db, str_configid, id, "2003", int_inherit);
        }

        /// <summary>
        /// Sets the folder's own rights rows to the comma-separated security ids. The folder then
        /// holds its rights itself, and the folders below are brought in line.
        /// </summary>
        public int internal_addlocalrights(string str_securityids)
        {
            int int_result = -1;
            try
            {
                if (!ifexists)
                {
                    return errorconstants.DMS_FOLDERNOTEXIST;
                }
                // The folder's own rows are saved first; inherited rows are handled by
                // inheritrights below.
                int_result = sqlfile.savelocalrights(obj_db, boxid, id, "2003", str_securityids);
                // Only the first time the folder gets its own rows: security_folder is pointed at
                // itself, which makes localsecurity 1. inheritrights then adds the source's rows
                // as inherit=1 rows if inherit_sec is 1.
                if (int_result == 0 && localsecurity == 0)
                {
                    int_result = setcolumn("security_folder", id);
                    if (int_result == 0)
                    {
                        int_result = inheritrights();
                    }
                }
                if (int_result == 0)
                {
                    // Descendants that took their rights from the old source are repointed to this
                    // folder, or re-copied if they hold their own rows.
                    int_result = sinkinternalrights();
                }
                if (int_result == 0)
                {
                    int_result = raisevent(Fendetec.globalconstants.DMS_EVENT_ADDFOLDERRERIGHTS);
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfolder.internal_addlocalrights", "");
                int_result = -1;
            }
            return int_result;
        }

        /// <summary>
        /// Turning inheritance off drops the rows taken from the parent (the callers have copied
        /// them to rows of the folder's own first); turning it on is followed by inheritrights.
        /// </summary>
        public int change_inheritance(bool bool_inherit)
        {
            // setcolumn also updates the cached flag, so inheritrights below reads 0.
            int int_result = setcolumn("inherit_sec", bool_inherit ? 1 : 0);
            if (int_result == 0 && !bool_inherit)
            {
                // With the flag at 0, syncrights passes an empty source. A folder holding its own
                // rows then only loses its inherit=1 rows, while any other folder is repointed at
                // its parent's security folder.
                int_result = inheritrights();
                if (int_result == 0)
                {
                    int_result = sinkinternalrights();
                }
            }
            return int_result;
        }

        /// <summary>
        /// The next addapproverslists drops the inherited approvers when inheritance is off.
        /// </summary>
        public int change_approvers(bool bool_inherit)
        {
            // Only the flag is written here; no list rows change until savelist runs.
            return setcolumn("inherit_approver", bool_inherit ? 1 : 0);
        }

        public int change_distribution(bool bool_inherit)
        {
            // Same rule as change_approvers: only the flag changes, and the next
            // adddistributionlists applies it.
            return setcolumn("inherit_distribution", bool_inherit ? 1 : 0);
        }

        /// <summary>
        /// Takes the rights of the parent again: a folder holding its own rows gets the parent's
        /// rows as inherit=1 rows (or none when it does not inherit), any other folder points at the
        /// parent's security folder.
        /// </summary>
        public int inheritrights()
        {
            int int_result = -1;
            try
            {
                string str_sourceid, str_sourcetype;
                // The source is the parent's security folder, or the box with type 2024 for the
                // root.
                int_result = parentsource(arr_rights, out str_sourceid, out str_sourcetype);
                if (int_result == 0)
                {
                    // inherit_sec matters only for a folder with its own rows; any other folder is
                    // simply repointed.
                    int_result = syncrights(id, securityfolder, flag("inherit_sec"), str_sourceid, str_sourcetype);
                }
                if (int_result == 0 && localsecurity == 0)
                {
                    // For a folder without its own rows the cache follows the new pointer: a
                    // parent whose security folder is "F2" makes this row's security_folder "F2".
                    obj_dataset.Tables[0].Rows[0]["security_folder"] = str_sourceid;
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfolder.inheritrights", "");
                int_result = -1;
            }
            return int_result;
        }

        public int sinkinternalrights()
        {
            // Run after this folder's own rights or source change, so the whole subtree agrees
            // with it.
            return sink(arr_rights);
        }

        /// <summary>
        /// Copies the parent's approver and distribution lists for each list this folder inherits,
        /// then passes them on to the folders below.
        /// </summary>
        public int inheritlists()
        {
            // Starts at 0 so the first list runs; once any step fails, the remaining steps of both
            // lists are skipped.
            int int_result = 0;
            try
            {
                foreach (string[] arr_spec in new string[][] { arr_approvers, arr_distribution })
                {
                    if (int_result == 0 && flag(arr_spec[3]) == 1)
                    {
                        // The parent itself is the source. For the root parentfolder is "", so the
                        // inherited rows are only deleted.
                        int_result = copyinherited(arr_spec, id, parentfolder, "2003");
                    }
                    if (int_result == 0)
                    {
                        // sink runs even when this folder does not inherit the list, because the
                        // descendants copy from this folder directly.
                        int_result = sink(arr_spec);
                    }
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfolder.inheritlists", "");
                int_result = -1;
            }
            return int_result;
        }

        public int addapproverslists(string str_approverids)
        {
            return savelist(arr_approvers, str_approverids);
        }

        public int adddistributionlists(string str_distributionids)
        {
            return savelist(arr_distribution, str_distributionids);
        }

        /// <summary>
        /// Imports a document exported by sqlfile.exportxml into the default box of the repository:
        /// a File element with title, description, contenttypeid, doctype, foldervpath and
        /// contenttype attributes, a Metadata element and the base64 Content. The folder path is
        /// built when bool_createpath is set; a document at the same place is trashed first when
        /// bool_overwrite is set. This object is loaded with the target folder.
        /// </summary>
        public int importfile(string str_repositoryid, string str_xml, bool bool_createpath, bool bool_overwrite)
        {
            int int_result = -1;
            sqlrepository obj_repository = new sqlrepository();
            sqlbox obj_box = null;
            sqlfile obj_file = null;
            try
            {
                XmlDocument obj_doc = new XmlDocument();
                // With no resolver, external DTDs and entities are not fetched while loading the
                // XML.
                obj_doc.XmlResolver = null;
                obj_doc.LoadXml(str_xml);
                // "//File" takes the first File element anywhere. Without one, obj_node is null,
                // the next call throws, and the catch returns -1.
                XmlElement obj_node = (XmlElement)obj_doc.SelectSingleNode("//File");
                XmlNode obj_content = obj_node.SelectSingleNode("Content");
                XmlNode obj_metadata = obj_node.SelectSingleNode("Metadata");
                // GetAttribute returns "" for a missing attribute, so a missing foldervpath or
                // title becomes an empty path part.
                string str_foldervpath = obj_node.GetAttribute("foldervpath");
                string str_title = obj_node.GetAttribute("title");
                int int_doctype;
                // A missing or non-numeric doctype becomes 0.
                int.TryParse(obj_node.GetAttribute("doctype"), out int_doctype);

                obj_repository.db = obj_db;
                obj_repository.loggedinuser = obj_user;
                int_result = obj_repository.load(str_repositoryid);
                if (int_result != 0 || !obj_repository.ifexists)
                {
                    // Separates a failed query from a repository that does not exist.
                    return int_result != 0 ? int_result : errorconstants.REPOSITORY_NOTEXISTS;
                }
                // The default box is disposed in finally.
                obj_box = obj_repository.defaultbox;
                if (bool_createpath)
                {
                    // Builds any missing folders along the path before the lookup below.
                    int_result = obj_box.reconstructpath(str_foldervpath);
                    if (int_result != 0)
                    {
                        return int_result;
                    }
                }
                // This object is reloaded with the target folder, replacing whatever it held
                // before the call.
                int_result = loadfolderbyvpath(obj_box.id, str_foldervpath);
                if (int_result != 0 || !ifexists)
                {
                    return int_result != 0 ? int_result : errorconstants.DMS_FOLDERNOTEXIST;
                }
                // A missing earlier document is not an error; only a failed load or trash stops
                // the import.
                if (bool_overwrite)
                {
                    obj_file = new sqlfile();
                    obj_file.db = obj_db;
                    obj_file.loggedinuser = obj_user;
                    obj_file.dmsassociated = obj_associated;
                    int_result = obj_file.loadfilebyvpath(obj_box.id, str_foldervpath + "/" + str_title);
                    if (int_result == 0 && obj_file.ifexists)
                    {
                        int_result = obj_file.trash();
                    }
                    obj_file.Dispose();
                    // Reset so that finally does not dispose it twice before addfile assigns a new
                    // one.
                    obj_file = null;
                    if (int_result != 0)
                    {
                        return int_result;
                    }
                }
                // addfile applies the create right and the duplicate-title check, so without
                // overwrite an existing title returns DMS_FILENAMEEXIST.
                int_result = addfile(str_title, obj_node.GetAttribute("description"), obj_node.GetAttribute("contenttypeid"), obj_metadata == null ? "" : obj_metadata.InnerXml, int_doctype, out obj_file);
                if (int_result == 0 && obj_content != null)
                {
                    // Content that is not valid base64 throws a FormatException, which the catch
                    // turns into -1.
                    byte[] byt_content = Convert.FromBase64String(obj_content.InnerText);
                    int_result = obj_file.updatecontent(byt_content, byt_content.Length, obj_node.GetAttribute("contenttype"));
                }
                if (int_result == 0)
                {
                    // Checkin and publish run even when there was no Content element, leaving an
                    // empty document published.
                    int_result = obj_file.checkin("");
                }
                if (int_result == 0)
                {
                    int_result = obj_file.publish("");
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfolder.importfile", "");
                int_result = -1;
            }
            finally
            {
                if (obj_file != null)
                {
                    obj_file.Dispose();
                }
                if (obj_box != null)
                {
                    obj_box.Dispose();
                }
                obj_repository.Dispose();
            }
            return int_result;
        }

        /// <summary>
        /// Raises a folder event (object type 2003) with the folder row as its model.
        /// </summary>
        int raisevent(string str_actionid)
        {
            string str_model;
            bool bool_raised = false;
            eventms obj_event = null;
            // The cached row becomes the model XML under the name "dmsfolder", so a row must be
            // loaded before calling.
            xform.converttoxform(obj_dataset.Tables[0].Rows[0], "dmsfolder", out str_model);
            // Only the folder name is XML-encoded; the model is inserted as converttoxform
            // produced it.
            string str_xml = "<Event><source><objectid>" + id + "</objectid><objecttype>2003</objecttype><actionid>" + str_actionid + "</actionid><name>" +
                glbfunctions.encodexml(field("folder_name")) + "</name><model>" + str_model + "</model></source></Event>";
            eventms obj_eventms = new eventms();
            obj_eventms.db = obj_db;
            obj_eventms.loggedinuser = obj_user;
            // The result of addevent is returned, and both the event and the service are released
            // before returning.
            int int_result = obj_eventms.addevent("2", id, "2003", str_actionid, (int)eventstatus.pendingread, "", str_xml, out obj_event, out bool_raised);
            if (obj_event != null)
            {
                obj_event.Dispose();
            }
            obj_eventms.Dispose();
            return int_result;
        }

        int setcolumn(string str_column, object obj_value)
        {
            if (!ifexists)
            {
                return errorconstants.DMS_FOLDERNOTEXIST;
            }
            // The column name is concatenated into the SQL; each call in this class passes a fixed
            // column name.
            int int_result = dbparameters.execute(obj_db, "update " + obj_db.datadb + "kb_folder " + obj_db.rowlock + " set " + str_column + "=? where folderid=?", obj_value, id);
            // The cached value is set as well, so flag and localsecurity see it without a reload.
            obj_dataset.Tables[0].Rows[0][str_column] = obj_value;
            return int_result;
        }

        /// <summary>
        /// Where a folder inherits from: for rights the parent's security folder, for the lists the
        /// parent itself. The root folder takes its rights from the box and has no lists to inherit.
        /// </summary>
        int parentsource(string[] arr_spec, out string str_sourceid, out string str_sourcetype)
        {
            str_sourceid = parentfolder;
            str_sourcetype = "2003";
            // For the root, rights come from the box as object type 2024, and the lists get an
            // empty source so copyinherited only deletes.
            if (str_sourceid == "")
            {
                str_sourceid = arr_spec == arr_rights ? boxid : "";
                str_sourcetype = "2024";
                return 0;
            }
            // For the lists the parent folder itself is the source.
            if (arr_spec != arr_rights)
            {
                return 0;
            }
            DataSet obj_ds;
            // For rights the parent's own security folder is the source: a parent "F2" whose
            // security_folder is "F1" gives "F1". A missing parent row gives "".
            int int_result = dbparameters.getdataset(obj_db, "select security_folder from " + obj_db.datadb + "kb_folder " + obj_db.nolock + " where folderid=?", out obj_ds, str_sourceid);
            str_sourceid = obj_ds.Tables[0].Rows.Count > 0 ? obj_ds.Tables[0].Rows[0][0].ToString() : "";
            obj_ds.Dispose();
            return int_result;
        }

        int syncrights(string str_folderid, string str_securityfolder, int int_inherit, string str_sourceid, string str_sourcetype)
        {
            // A folder without its own rows only needs its pointer moved. When the pointer already
            // names the source, nothing is written.
            if (str_securityfolder != str_folderid)
            {
                if (str_securityfolder == str_sourceid)
                {
                    return 0;
                }
                return dbparameters.execute(obj_db, "update " + obj_db.datadb + "kb_folder " + obj_db.rowlock + " set security_folder=? where folderid=?", str_sourceid, str_folderid);
            }
            // A folder with its own rows gets its inherit=1 rows replaced by the source's rows, or
            // just deleted when it does not inherit.
            return copyinherited(arr_rights, str_folderid, int_inherit == 1 ? str_sourceid : "", str_sourcetype);
        }

        /// <summary>
        /// Replaces the inherit=1 rows of a folder by all rows of the source (none for no source).
        /// </summary>
        int copyinherited(string[] arr_spec, string str_folderid, string str_sourceid, string str_sourcetype)
        {
            // Only inherit=1 rows are removed, so rows set on the folder itself survive.
            int int_result = dbparameters.execute(obj_db, "delete from " + obj_db.datadb + arr_spec[0] + " " + obj_db.rowlock + " where object_id=? and object_type='2003' and inherit=1", str_folderid);
            if (int_result == 0 && str_sourceid != "")
            {
                // For rights this gives "security_id,box_id,tenant_id"; for approvers it gives
                // just "approver_id".
                string str_columns = arr_spec[1] + arr_spec[2];
                // Every row of the source is copied, including the rows it inherited itself, so
                // values inherited higher up pass down as inherit=1 rows. The type parameter lets
                // a box (2024) be the source.
                int_result = dbparameters.execute(obj_db, "insert into " + obj_db.datadb + arr_spec[0] + " " + obj_db.rowlock + " (object_id,object_type,inherit," + str_columns + ") select ?,'2003',1," + str_columns +
                    " from " + obj_db.datadb + arr_spec[0] + " " + obj_db.nolock + " where object_id=? and object_type=?", str_folderid, str_sourceid, str_sourcetype);
            }
            return int_result;
        }

        /// <summary>
        /// Brings the folders below this one in line with their parents, parents first.
        /// </summary>
        int sink(string[] arr_spec)
        {
            DataSet obj_ds = null;
            int int_result = -1;
            try
            {
                // Ordering by vpath length visits each parent before its children, because a
                // child's path extends its parent's.
                int_result = dbparameters.getdataset(obj_db, "select folderid,parent_folder,security_folder," + arr_spec[3] + " from " + obj_db.datadb + "kb_folder " + obj_db.nolock +
                    " where box_id=? and binflag=0 and vpath like ? order by len(vpath)", out obj_ds, boxid, vpath + "/%");
                Dictionary<string, string> obj_sources = new Dictionary<string, string>();
                // Seeds the map with what this folder passes on: its security folder for rights,
                // or its own id for the lists.
                obj_sources[id] = arr_spec == arr_rights ? securityfolder : id;
                foreach (DataRow obj_row in obj_ds.Tables[0].Rows)
                {
                    string str_folderid = obj_row[0].ToString();
                    string str_securityfolder = obj_row[2].ToString();
                    string str_sourceid;
                    int int_inherit;
                    int.TryParse(obj_row[3].ToString(), out int_inherit);
                    // A row whose parent is not yet in the map, such as a parent outside the
                    // query, is skipped. After a failure all remaining rows are skipped too.
                    if (int_result != 0 || !obj_sources.TryGetValue(obj_row[1].ToString(), out str_sourceid))
                    {
                        continue;
                    }
                    if (arr_spec == arr_rights)
                    {
                        // A child with its own rows becomes the source for its subtree; otherwise
                        // it passes its parent's source on. For example, under security folder F1
                        // a child without its own rows is repointed to F1, and so are its own
                        // children.
                        obj_sources[str_folderid] = str_securityfolder == str_folderid ? str_folderid : str_sourceid;
                        int_result = syncrights(str_folderid, str_securityfolder, int_inherit, str_sourceid, "2003");
                    }
                    else
                    {
                        // For lists every folder is the source for its children, whether or not it
                        // inherits.
                        obj_sources[str_folderid] = str_folderid;
                        if (int_inherit == 1)
                        {
                            int_result = copyinherited(arr_spec, str_folderid, str_sourceid, "2003");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfolder.sink", "");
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
        /// Sets the folder's own rows of a list to the comma-separated ids; the inherited rows go
        /// too while the folder does not inherit the list.
        /// </summary>
        int savelist(string[] arr_spec, string str_ids)
        {
            int int_result = -1;
            try
            {
                if (!ifexists)
                {
                    return errorconstants.DMS_FOLDERNOTEXIST;
                }
                // When the list is inherited, only the folder's own rows (inherit=0) are deleted;
                // otherwise every row goes, inherited ones included.
                int_result = dbparameters.execute(obj_db, "delete from " + obj_db.datadb + arr_spec[0] + " " + obj_db.rowlock + " where object_id=? and object_type='2003'" +
                    (flag(arr_spec[3]) == 1 ? " and inherit=0" : ""), id);
                // "a, b,,c" yields a, b and c. A null or empty value inserts nothing, which simply
                // clears the rows deleted above.
                foreach (string str_part in (str_ids ?? "").Split(','))
                {
                    string str_id = str_part.Trim();
                    if (str_id != "")
                    {
                        string str_sql = "insert into " + obj_db.datadb + arr_spec[0] + " " + obj_db.rowlock + " (object_id,object_type,inherit," + arr_spec[1] + arr_spec[2] + ") values (?,'2003',0,?";
                        // The tenant id is added only when the array names further columns, which
                        // among the lists is the distribution list, so the placeholder count
                        // matches the column list.
                        int_result = arr_spec[2] == "" ? dbparameters.execute(obj_db, str_sql + ")", id, str_id) : dbparameters.execute(obj_db, str_sql + ",?)", id, str_id, obj_db.tenantid);
                    }
                }
                // Descendants that inherit this list copy the new rows.
                int_result = sink(arr_spec);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfolder.savelist", "");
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
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    // A shared dmsassociated is only dropped, not disposed.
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

        /// <summary>
        /// Dispose(false) releases nothing, because all cleanup runs only in the disposing branch.
        /// </summary>
        ~sqlfolder()
        {
            Dispose(false);
        }
    }
}
