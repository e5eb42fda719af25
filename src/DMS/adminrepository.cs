/*
 * Keeps one repository record in memory and creates, edits, deletes, exports and imports it. load
 * runs a query that joins the repository with the user who added it and with its default box, and
 * caches the single-row result; the many read-only properties then read that row by column
 * position. add, edit and delete write SQL built against the database prefixes and lock hints of
 * the shared karomidb, hand box, folder, rendition, subscriber and content-type work to helper
 * objects that get the same db and user, and end by publishing an event built from the cached row.
 * export writes the loaded repository, its default box, content types and renditions as one XML
 * string, and import reads such a string and rebuilds those parts in a fixed order. Callers must
 * set db and loggedinuser before any database call, and most members also need a successful load
 * first; methods return int status codes with 0 meaning success, and most log exceptions instead
 * of throwing.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Fendetec.Security;
using Fendetec.Util;
using Fendetec.DMS.SqlStorage;
using Fendetec.Global;
using System.IO;
namespace Fendetec.DMS
{
    /// <summary>
    /// Implements IDisposable so callers can release the cached DataSet and drop the db and user
    /// references when they finish with the instance.
    /// </summary>
    public class adminrepository : IDisposable
    {
        /// <summary>
        /// Used for every query and statement in this class. It also supplies the configdb, datadb,
        /// sessiondb and defaultdb prefixes and the nolock and rowlock hints that are added into
        /// the SQL text, so it must be set before any data method runs. Dispose sets it to null.
        /// </summary>
        private karomidb obj_db;
        /// <summary>
        /// The caller's user. Its user_kid becomes owner_id and lasteditedby, and seeds
        /// glbfunctions.getuniquenumber when a new repository id is created.
        /// </summary>
        private user obj_user;
        /// <summary>
        /// Holds the rows from the latest load or datarow call. Every column property reads Rows[0]
        /// of Tables[0], and raisevent turns that row into the event model, so replacing this field
        /// changes what every property reports.
        /// </summary>
        private System.Data.DataSet obj_dataset;
        private bool IsDisposed;

        private string str_repositoryid;

        /// <summary>
        /// Every helper object this class creates gets this same instance, so one db serves the
        /// whole operation.
        /// </summary>
        public karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }
        /// <summary>
        /// Passed on to every helper object along with db. add and addrepository read its user_kid
        /// without a null check, so it must be set before they run.
        /// </summary>
        public user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }

         /// <summary>
         /// Clone copies only the schema of the parent DataSet, and ImportRow then adds the one
         /// given row, so the instance acts as if load had returned that row and the properties
         /// work without a query. The row must use the column order of selectedcolumns, or the
         /// positional properties return the wrong fields.
         /// </summary>
         internal void datarow(ref System.Data.DataSet obj_parentdataset, ref System.Data.DataRow obj_row)
        {
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }

        /// <summary>
        /// Sets nothing; db and loggedinuser must be assigned before any method that touches the
        /// database.
        /// </summary>
        public adminrepository()
        {

        }
        /// <summary>
        /// Column list for generic object listings, used by getobjects and getallobjects.
        /// repository_id is emitted as both primaryid and objectid, and the name as both objectname
        /// and displayname. createdby is an empty literal, mode is 0, module_linked is cast to int
        /// 2, and objecttype '2001' and moduleid '2' are cast to varchar(20), so every row has the
        /// same shape and types.
        /// </summary>
        public string allobjectscolumn
        {
            get
            {
                return "kb_repository.repository_id \"primaryid\"," +
                            "kb_repository.repository_id \"objectid\"," +
                    "kb_repository.repository_name \"objectname\"," +
                    "kb_repository.repository_name \"displayname\"," +
                    "'' \"createdby\"," +
                    "kb_repository.created_date  \"createddate\"," +
                    "0 \"mode\"," +
                    "cast(2 as int) \"module_linked\"," +
                    "cast('2001' as varchar(20)) \"objecttype\"," +
                    "cast('2' as varchar(20)) \"moduleid\"";
            }
        }
        /// <summary>
        /// True only when a DataSet is cached and its first table has at least one row. Every
        /// column property checks this first, so reading a property before load, or after a load
        /// that matched nothing, returns a default instead of throwing.
        /// </summary>
        public bool ifexists
        {
            get
            {
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                    return true;

                return false;
            }
        }
        /// <summary>
        /// The getter reads column 0 of the cached row, repository_id, and returns null when no row
        /// is loaded.
        /// </summary>
        public string id
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][0].ToString();

                return null;
            }
            set
            {
                str_repositoryid = value; ;
            }
        }
        /// <summary>
        /// Like every column property here, this reads Rows[0] by ordinal, and the ordinal matches
        /// the numbered entries in selectedcolumns, here 1 for repository_name. A database NULL
        /// comes back as an empty string, because DBNull.ToString() returns "", while a missing row
        /// gives null. Reordering selectedcolumns therefore shifts what each property returns.
        /// </summary>
        public string name
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][1].ToString();

                return null;
            }
        }
        public string description
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][2].ToString();

                return null;
            }
        }
        public string adapterid
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][3].ToString();

                return null;
            }
        }
        public string addedby
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][4].ToString();

                return null;
            }
        }
        public string lasteditedby
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][5].ToString();

                return null;
            }
        }
        /// <summary>
        /// Column 6 is the unqualified lastediteddate column. The value is whatever
        /// DataRow.ToString() produces, so a date is formatted with the current culture, and a NULL
        /// date gives "".
        /// </summary>
        public string lasteditdate
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][6].ToString();

                return null;
            }
        }
        public string iconvpath
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][7].ToString();

                return null;
            }
        }
        public string config
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][8].ToString();

                return null;
            }
        }
        public string dataxml
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][9].ToString();

                return null;
            }
        }
        public string createddate
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][10].ToString();

                return null;
            }
        }
        public string rightsid
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][11].ToString();

                return null;
            }
        }
        public string ownerid
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][12].ToString();

                return null;
            }
        }
        public string viewid
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][13].ToString();

                return null;
            }
        }
        /// <summary>
        /// Unlike hasassembly and the other TryParse-based properties, this uses Convert.ToInt32 on
        /// the string, so an empty or non-numeric column value raises FormatException instead of
        /// yielding 0. Without a loaded row it returns 0.
        /// </summary>
        public int reptype
        {
            get
            {
                if (ifexists)
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][14].ToString());
                return 0;
            }
        }
        /// <summary>
        /// Parsed the same way as reptype. A value of 2 turns on the storage-path uniqueness check
        /// in addrepository and the creation of file-system folders in edit.
        /// </summary>
        public int storagelocation
        {
            get
            {
                if (ifexists)
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][15].ToString());
                return 0;
            }
        }

        public string storagepath
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][16].ToString();

                return null;
            }
        }
        /// <summary>
        /// Column 18 is defined in selectedcolumns as the literal '' aliased catalog_path, so
        /// whenever a row is loaded this returns an empty string, and null otherwise.
        /// </summary>
        public string catalogpath
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][18].ToString();

                return null;
            }
        }
        /// <summary>
        /// Unlike the properties above, this and typename return an empty string rather than null
        /// when no row is loaded.
        /// </summary>
        public string assemblypath
        {
            get
            {
                string str_returnvalue = "";
                if (ifexists)
                    str_returnvalue = obj_dataset.Tables[0].Rows[0][19].ToString();
                return str_returnvalue;
            }
        }
        public string typename
        {
            get
            {
                string str_returnvalue = "";
                if (ifexists)
                    str_returnvalue = obj_dataset.Tables[0].Rows[0][20].ToString();
                return str_returnvalue;
            }
        }
        /// <summary>
        /// TryParse leaves 0 whenever parsing fails. For example "1" gives 1, while "", "yes" and
        /// the no-row case all give 0. fileevents, folderevents and repositoryevents below follow
        /// the same rule.
        /// </summary>
        public int hasassembly
        {
            get
            {
                string str_returnvalue = "";
                int int_returnvalue = 0;
                if (ifexists)
                    str_returnvalue = obj_dataset.Tables[0].Rows[0][21].ToString();
                Int32.TryParse(str_returnvalue, out int_returnvalue);
                return int_returnvalue;
            }
        }
        public int fileevents
       {
            get
            {
                string str_returnvalue = "";
                int int_returnvalue = 0;
                if (ifexists)
                    str_returnvalue = obj_dataset.Tables[0].Rows[0][22].ToString();
                Int32.TryParse(str_returnvalue, out int_returnvalue);
                return int_returnvalue;
            }
        }
        public int folderevents
        {
            get
            {
                string str_returnvalue = "";
                int int_returnvalue = 0;
                if (ifexists)
                    str_returnvalue = obj_dataset.Tables[0].Rows[0][23].ToString();
                Int32.TryParse(str_returnvalue, out int_returnvalue);
                return int_returnvalue;
            }
        }
        public int repositoryevents
        {
            get
            {
                string str_returnvalue = "";
                int int_returnvalue = 0;
                if (ifexists)
                    str_returnvalue = obj_dataset.Tables[0].Rows[0][24].ToString();
                Int32.TryParse(str_returnvalue, out int_returnvalue);
                return int_returnvalue;
            }
        }
        
        /// <summary>
        /// Column 25 comes from the left join to kb_box, which is limited to isdefault=1. When the
        /// repository has no default box the column is NULL and this returns "". edit and
        /// getrepositorydetails branch on that empty value.
        /// </summary>
        public string boxid
        {
            get
            {
                string str_returnvalue = "";
                if (ifexists)
                    str_returnvalue = obj_dataset.Tables[0].Rows[0][25].ToString();
                return str_returnvalue;
            }
        }
        
        /// <summary>
        /// Column 17, the last name of the portal_user whose user_kid matches
        /// kb_repository.addedby.
        /// </summary>
        public string lastname
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][17].ToString();

                return null;
            }
        }

        /// <summary>
        /// The numbered positions are a contract with the column properties above. Both load and
        /// getitems select this list, so rows returned by getitems can be fed to datarow. Column
        /// 26, tenant_id, is selected but has no property.
        /// </summary>
        public string selectedcolumns
        {
            get
            {
                return "kb_repository.repository_id,"/*0*/
                    + "kb_repository.repository_name,"/*1*/
                    + "kb_repository.description,"/*2*/
                    + "kb_repository.adapter_id,"/*3*/
                    + "kb_repository.addedby,"/*4*/
                    + "kb_repository.lasteditedby,"/*5*/
                    + "lastediteddate lastediteddate,"/*6*/
                    + "kb_repository.iconvpath,"/*7*/
                    + "kb_repository.config,"/*8*/
                    + "kb_repository.dataxml,"/*9*/
                    + "kb_repository.created_date created_date,"/*10*/
                    + "kb_repository.rights_id,"/*11*/
                    + "kb_repository.owner_id,"/*12*/
                    + "kb_repository.view_id,"/*13*/
                    + "kb_repository.rep_type,"/*14*/
                    + "kb_repository.storage_location,"/*15*/
                    + "kb_box.storage_path,"/*16*/
                    + "portal_user.user_lastname,"/*17*/
                    + "'' as 'catalog_path',"/*18*/
                    + "assembly_path,"/*19*/
                    + "typename,"/*20*/
                    + "hasassembly,"/*21*/
                    + "fileevents,"/*22*/
                    + "folderevents,"/*23*/
                    + "repositoryevents,"/*24*/
                    + "kb_box.box_id,"/*25*/
                    + "kb_repository.tenant_id";/*26*/
            }
        }
        /// <summary>
        /// Because portal_user is inner-joined on addedby, a repository whose addedby matches no
        /// user yields no row, and ifexists becomes false. The default box is left-joined, so a
        /// repository without one still loads with NULL box columns. A return of 0 with no rows is
        /// still success, so callers test ifexists and not only the status.
        /// </summary>
        public int load(string str_repositoryid)
        {
            string str_sql = "";
            int int_retval = -1;

            try
            {
                
                // The id filter sits in the inner join's ON clause, which for an inner join keeps
                // the same rows as a WHERE clause would. escapesql doubles quotes, so an id of
                // ab'c is sent as 'ab''c'.
                str_sql = "select " + this.selectedcolumns + " from "
                    + obj_db.configdb + "kb_repository kb_repository" + obj_db.nolock + " inner join "
                    + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on portal_user.user_kid=kb_repository.addedby "
                    + " and kb_repository.repository_id = '" + escapesql(str_repositoryid) + "' "
                    + " left outer join " + obj_db.datadb + "kb_box kb_box " + obj_db.nolock 
                    + " on kb_repository.repository_id=kb_box.repository_id and kb_box.isdefault=1";
                
                // obj_dataset is passed as an out argument, so the previously cached row is
                // replaced by whatever GetDataSet assigns, even when it returns a failure status.
                int_retval = obj_db.GetDataSet(str_sql, out obj_dataset);
                if (int_retval != 0)
                    return int_retval;
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.DMS.adminrepository.load", str_sql);
                int_retval = -1;
            }
            return int_retval;
        }
        /// <summary>
        /// Creates a repository with a freshly generated id. It passes true for both bool_default
        /// and bool_adddefaultbox, so a new repository gets a default box and, unless it is named
        /// download or system, the four default renditions. The generated id is written to the out
        /// parameter before any validation runs, so the caller gets it even when addrepository
        /// rejects the name.
        /// </summary>
        public int add(string str_repositoryname, string str_desc, string str_addedby, int int_storagetype, string str_storagepath, string str_catalogpath, int int_hasassembly, string str_assemblypath, string str_typename, int int_fileevents, int int_folderevents, int int_repositoryevents,out string str_repositoryid)
        {
            str_repositoryid = "";
            int int_retval = -1;

            try
            {
                str_repositoryid = glbfunctions.getuniquenumber(obj_user.user_kid.ToString());
                int_retval = addrepository(str_repositoryid, str_repositoryname, str_desc, str_addedby, int_storagetype, str_storagepath, str_catalogpath, true, int_hasassembly, str_assemblypath, str_typename, int_fileevents, int_folderevents, int_repositoryevents, true);
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.DMS.adminrepository.add", "");
                int_retval = -1;
            }
            return int_retval;
        }
        /// <summary>
        /// Adds the default renditions only when the repository has no kb_file_access rows yet, so
        /// calling it again, as edit does on every save, adds nothing once any rendition exists. It
        /// looks up three system folder ids and four document group ids by fixed names and adds one
        /// fileaccess per group. It always returns 0; failures are only logged, and the results of
        /// fileaccess.add are not checked.
        /// </summary>
        private int defaultrendition(string str_repositoryid)
        {
            int int_retval = 0;
            string str_sql="";
            string str_createdby = "";
            string str_imagegroup = "";
            string str_videogroup = "";
            string str_sysfolderid = "";
            string str_pdfgroup = "";
            string str_officegroup = "";
            string str_graphicsgroup = "";
            string str_groupid = "";
            try
            {
                string str_count = "0";
                Int32 int_count = 0;
                // A count that does not parse is treated as 0, which lets the renditions be
                // created.
                obj_db.GetSingleValue("select count(*) from " + obj_db.datadb + "kb_file_access kb_file_access " + obj_db.nolock + " where repository_id='" + str_repositoryid.Replace("'", "''") + "'", 0, out str_count);
                if (!Int32.TryParse(str_count, out int_count))
                    int_count = 0;
                if (int_count == 0)
                {

                    obj_db.GetSingleValue("select folder_id from " + obj_db.defaultdb + "kb_sysfolders kb_sysfolders " + obj_db.nolock + " where folder_name='_thumbnail'", 0, out str_imagegroup);
                    obj_db.GetSingleValue("select folder_id from " + obj_db.defaultdb + "kb_sysfolders kb_sysfolders " + obj_db.nolock + " where folder_name='_video'", 0, out str_videogroup);
                    obj_db.GetSingleValue("select folder_id from " + obj_db.defaultdb + "kb_sysfolders kb_sysfolders " + obj_db.nolock + " where folder_name='_dms_prop'", 0, out str_sysfolderid);

                    obj_db.GetSingleValue("select doc_groupid from " + obj_db.defaultdb + "kb_documentgroup kb_documentgroup " + obj_db.nolock + " where group_name='DMS_PDF'", 0, out str_pdfgroup);
                    obj_db.GetSingleValue("select doc_groupid from " + obj_db.defaultdb + "kb_documentgroup kb_documentgroup " + obj_db.nolock + " where group_name='DMS_OFFICEDOCUMENTS'", 0, out str_officegroup);
                    obj_db.GetSingleValue("select doc_groupid from " + obj_db.defaultdb + "kb_documentgroup kb_documentgroup " + obj_db.nolock + " where group_name='DMS_GRAPHICS'", 0, out str_graphicsgroup);
                    obj_db.GetSingleValue("select doc_groupid from " + obj_db.defaultdb + "kb_documentgroup kb_documentgroup " + obj_db.nolock + " where group_name='DMS_VIDEOFILES'", 0, out str_groupid);
                    // The trailing comma gives a trailing empty element. For example, an image
                    // folder id A becomes ["A", ""], and A plus video folder V becomes ["A", "V",
                    // ""].
                    string[] arr_sysfolders = (str_imagegroup + ",").Split(',');
                    string[] arr_sysfolderswithvideo = (str_imagegroup + "," + str_videogroup + ",").Split(',');
                    string[] arr_dynamicfilters = null;

                    // One fileaccess instance, sharing this db and user, is reused for all four
                    // adds and disposed after them. The literal arguments "0", "2015" and "0" are
                    // passed as they stand.
                    fileaccess obj_transaction = new fileaccess();
                    obj_transaction.db = obj_db;
                    obj_transaction.loggedinuser = obj_user;
                    obj_transaction.add("Graphics", str_repositoryid, "0", str_graphicsgroup, "2015", "0", str_sysfolderid, arr_sysfolders, "", arr_dynamicfilters);
                    obj_transaction.add("PDF", str_repositoryid, "0", str_pdfgroup, "2015", "0", str_sysfolderid, arr_sysfolders, "", arr_dynamicfilters);
                    // Only the video rendition maps to both the thumbnail and the video system
                    // folders; the other three map to the thumbnail folder alone.
                    obj_transaction.add("VIDEO FILES", str_repositoryid, "0", str_groupid, "2015", "0", str_sysfolderid, arr_sysfolderswithvideo, "", arr_dynamicfilters);
                    obj_transaction.add("OFFICE DOCUMENTS", str_repositoryid, "0", str_officegroup, "2015", "0", str_sysfolderid, arr_sysfolders, "", arr_dynamicfilters);
                    obj_transaction.Dispose();
                }
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.DMS.adminrepository.defaultrendition", str_sql);
            }
            return int_retval;
        }
        /// <summary>
        /// Runs in this order: validate the name (length argument 100) and the description (250),
        /// reject a duplicate name, and for storage type 2 reject a storage path already used by
        /// any box. Then it inserts the row, reloads it, optionally creates the default box and
        /// default renditions, and raises event 2E0001. Each check returns its own code before
        /// anything is written: 201002, 201003, 201001, 201021, and 201009 for a failed insert.
        /// </summary>
        private int addrepository(string str_repositoryid,string str_repositoryname, string str_desc, string str_addedby, int int_storagetype,string str_storagepath, string str_catalogpath,bool bool_default, int int_hasassembly, string str_assemblypath, string str_typename, int int_fileevents, int int_folderevents, int int_repositoryevents,bool bool_adddefaultbox)
        {
            string str_sql = "";
            string str_ifexists = "";
            string str_boxifexists = "";
            int int_retval = -1;
            sqlbox obj_box = null;
            try
            {
                // Check if Repository Name is Valid
                if (glbfunctions.ValidateParameter(str_repositoryname, true, true, false, 100) == false)
                    return 201002;

                if (glbfunctions.ValidateParameter(str_desc,true,false,false,250)==false)
                    return 201003;

                // Check for Duplicate Document Name
                str_sql = "select count(*) from "
                            + obj_db.configdb + "kb_repository " + obj_db.nolock
                            + " where repository_name = N'" + str_repositoryname.Replace("'", "''") + "'";
                // A nonzero status from the count query is returned as is, before any duplicate
                // test.
                int_retval = obj_db.GetSingleValue(str_sql, 0, out str_ifexists);
                if (int_retval != 0)
                    return int_retval;

                // The name check counts exact matches across all kb_repository rows. Whether case
                // or trailing spaces count as the same name depends on the database collation.
                if (Convert.ToInt32(str_ifexists) > 0)
                    return 201001;

                // Only storage type 2 checks the path. Other types may share a storage path with
                // existing boxes.
                if (int_storagetype == 2)
                {
                    str_sql = "select count(*) from "
                          + obj_db.datadb + "kb_box " + obj_db.nolock
                          + " where storage_path = N'" + str_storagepath.Replace("'", "''") + "'";
                    int_retval = obj_db.GetSingleValue(str_sql, 0, out str_boxifexists);
                    if (int_retval != 0)
                        return int_retval;

                    if (Convert.ToInt32(str_boxifexists) > 0)
                        return 201021;
                }
                // adapter_id and iconvpath are written empty. owner_id comes from the logged-in
                // user, while addedby comes from the parameter. tenant_id comes from
                // obj_db.tenantid. Text values have their quotes doubled, and the numeric values
                // are concatenated directly.
                str_sql = "insert into " + obj_db.configdb 
                            + "kb_repository " + obj_db.rowlock
                            + "(repository_id,repository_name,description,adapter_id,addedby,iconvpath,owner_id,storage_location,assembly_path,typename,hasassembly,fileevents,folderevents,repositoryevents,tenant_id) values ('"
                            + str_repositoryid.Replace("'", "''") + "',N'" + str_repositoryname.Replace("'", "''") + "',N'" + str_desc.Replace("'", "''") + "','','" + str_addedby.Replace("'", "''") + "',N'','" +obj_user.user_kid + "'," + int_storagetype + ",'" + str_assemblypath.Replace("'", "''") + "','" + str_typename.Replace("'", "''") + "'," + int_hasassembly + "," + int_fileevents + "," + int_folderevents + "," + int_repositoryevents + ",'" + obj_db.tenantid + "')";
                int_retval = obj_db.Execute(str_sql);
                if (int_retval != 0)
                {
                    // Any nonzero Execute status is replaced by 201009, so the caller does not see
                    // the original code.
                    int_retval = 201009;
                    return int_retval;
                }
                
                // The reload is needed because raisevent builds its payload from Rows[0] of the
                // cached row, and because id and name must reflect the inserted record.
                int_retval = load(str_repositoryid);
                if (int_retval != 0)
                    return int_retval;
                if (bool_adddefaultbox)
                {
                    // A separate sqlrepository is loaded with the same id to create the default
                    // box, using the repository name, storage path and storage type.
                    sqlrepository obj_repository = new sqlrepository();
                    obj_repository.db = obj_db;
                    obj_repository.loggedinuser = obj_user;
                    obj_repository.load(str_repositoryid);
                    int_retval = obj_repository.adddefaultbox(str_repositoryname,str_storagepath, int_storagetype,out obj_box);
                    obj_repository.Dispose();
                }
                // The names are compared in lower case, so Download and SYSTEM are skipped too. On
                // the import path bool_default is false, and no default renditions are added
                // there.
                if (bool_default && str_repositoryname.ToLower() != "download" && str_repositoryname.ToLower() != "system")
                {
                    defaultrendition(str_repositoryid);
                }
                // The event is raised only after every earlier step has run, and its status
                // becomes the method's result.
                int_retval = raisevent("2E0001");
                if (int_retval != 0)
                    return int_retval;
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.DMS.adminrepository.addrepository", str_sql);
            }
            return int_retval;
        }
        /// <summary>
        /// Builds &lt;Object id type="2001"&gt;&lt;Repository .../&gt;, then the default box XML,
        /// &lt;Contenttypes&gt; and &lt;Renditions&gt;, then &lt;/Object&gt;. Every attribute goes
        /// through encodexml. It relies on a prior load, because without a row the properties give
        /// null, "" or 0. repositoryxmltodb reads back only some of these attributes: name,
        /// description, addedby, storagelocation, storagepath, catalogpath, assemblypath, typename
        /// and the four flags.
        /// </summary>
        public int export(out string str_xml)
        {
            str_xml = "";
            string str_contenttypexml = string.Empty;
            string str_renditionxml = string.Empty;
            string str_xml1 = string.Empty;
            int int_retval = -1;
            try
            {
                str_xml = "<Object id=\"" + glbfunctions.encodexml(this.id) + "\" type=\""
                        +glbfunctions.encodexml("2001")+ "\">";
                str_xml = str_xml + "<Repository name=\"" + glbfunctions.encodexml(this.name) +
                "\" description=\"" + glbfunctions.encodexml(this.description) +
                "\" adapterid=\"" + glbfunctions.encodexml(this.adapterid) +
                "\" addedby=\"" + glbfunctions.encodexml(this.addedby) +
                "\" lasteditedby=\"" + glbfunctions.encodexml(this.lasteditedby) +
                "\" lastediteddate=\"" + glbfunctions.encodexml(this.lasteditdate) +
                 "\" iconvpath=\"" + glbfunctions.encodexml(this.iconvpath) +
                "\" config=\"" + glbfunctions.encodexml(this.config) +
                "\" dataxml=\"" + glbfunctions.encodexml(this.dataxml) +
                "\" createddata=\"" + glbfunctions.encodexml(this.createddate) +
                "\" rightsid=\"" + glbfunctions.encodexml(this.rightsid) +
                "\" ownerid=\"" + glbfunctions.encodexml(this.ownerid) +
                "\" viewid=\"" + glbfunctions.encodexml(this.viewid) +
                 "\" reptype=\"" + glbfunctions.encodexml(this.reptype.ToString()) +
               "\" storagelocation=\"" + glbfunctions.encodexml(this.storagelocation.ToString()) +
                "\" storagepath=\"" + glbfunctions.encodexml(this.storagepath) +
                "\" catalogpath=\"" + glbfunctions.encodexml(this.catalogpath) +
                "\" assemblypath=\"" + glbfunctions.encodexml(this.assemblypath) +
                "\" typename=\"" + glbfunctions.encodexml(this.typename) +
                "\" hasassembly=\"" + glbfunctions.encodexml(this.hasassembly.ToString()) +
                "\" fileevents=\"" + glbfunctions.encodexml(this.fileevents.ToString()) +
                "\" folderevents=\"" + glbfunctions.encodexml(this.folderevents.ToString()) +
                "\" repositoryevents=\"" + glbfunctions.encodexml(this.repositoryevents.ToString()) +                
                 "\"/>";
                // The status codes of the three helpers are not inspected. Each appends whatever
                // string it produced, which may be empty, and export returns 0 unless an exception
                // reaches this method.
                getdefaultboxxml(out str_xml1);
                str_xml = str_xml + str_xml1;
                getcontenttypexml(out str_contenttypexml);
                str_xml = str_xml + str_contenttypexml;
                getrenditionxml(out str_renditionxml);
                str_xml = str_xml + str_renditionxml;
                str_xml = str_xml + "</Object>";
                int_retval = 0;
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.DMS.adminrepository.export", "");

            }
            return int_retval;
        }
        /// <summary>
        /// Loads a separate sqlrepository for this.id, takes its defaultbox and exports it only if
        /// that box exists; otherwise the output stays "". The box is set to null after Dispose on
        /// the normal path, so the finally block disposes it only when an exception interrupts the
        /// work.
        /// </summary>
        private int getdefaultboxxml(out string str_boxxml)
        {
            str_boxxml = "";
            int int_retval = -1;
            sqlbox obj_box = null;
            try
            {
                sqlrepository obj_repository = new sqlrepository();
                obj_repository.db = this.obj_db;
                obj_repository.loggedinuser = this.obj_user;

                int_retval = obj_repository.load(this.id);
                if (int_retval == 0)
                {
                    obj_box = obj_repository.defaultbox;
                }

                obj_repository.Dispose();
                obj_repository = null;
                if (obj_box != null)
                {
                    if (obj_box.ifexists)
                    {
                        int_retval = obj_box.export(out str_boxxml);
                    }
                    obj_box.Dispose();
                }
                obj_box = null;

            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.DMS.adminrepository.getdefaultboxxml","");
            }
            finally
            {
                if(obj_box !=null)
                    obj_box.Dispose();
                obj_box = null;
            }
            return int_retval;
        }
        /// <summary>
        /// Always starts with &lt;Renditions&gt;, then writes one &lt;Fileaccess&gt; element per
        /// access entry of this repository, each wrapping the &lt;Fileaccessmap&gt; elements from
        /// getaccessmapxml. The result is the last status seen: from getaccessmap for the last
        /// entry, or from getfileaccesslist when there are no entries.
        /// </summary>
        private int getrenditionxml(out string str_renditionxml)
        {
            str_renditionxml = "";
            string str_accessmapxml = "";
            int int_retval = -1;
            fileaccesslist obj_list = null;
            DataSet obj_ds = null;
            try
            {
                str_renditionxml = "<Renditions>";
                int_retval = getfileaccesslist(out obj_list);
                if (obj_list != null)
                {
                    if (obj_list.items.Count > 0)
                    {
                        foreach (fileaccess o in obj_list)
                        {
                            str_renditionxml = str_renditionxml
                                + "<Fileaccess accessid=\"" + glbfunctions.encodexml(o.accessid) + "\" accessname=\"" + glbfunctions.encodexml(o.accessname) + "\" repositoryid=\"" + glbfunctions.encodexml(o.repositoryid) + "\" contenttypeid=\"" + glbfunctions.encodexml(o.contenttypeid) + "\" documentid=\"" + glbfunctions.encodexml(o.documentid) + "\" documenttype=\"" + glbfunctions.encodexml(o.documenttype) + "\" usertype=\"" + glbfunctions.encodexml(o.usertype) + "\" defaultfolder=\"" + glbfunctions.encodexml(o.defaultfolder) + "\" >";

                            str_accessmapxml = "";
                            // obj_ds is disposed and set to null on every pass, so the next
                            // entry's getaccessmap result is never confused with the previous one.
                            int_retval = o.getaccessmap(out obj_ds);
                            if (obj_ds != null)
                            {
                                if (obj_ds.Tables[0].Rows.Count > 0)
                                {
                                    getaccessmapxml(ref obj_ds, out str_accessmapxml);
                                }
                                obj_ds.Dispose();
                            }
                            obj_ds = null;
                            // An entry without map rows still gets an empty <Fileaccess
                            // ...></Fileaccess> pair.
                            if (str_accessmapxml != "" && str_accessmapxml != null)
                                str_renditionxml = str_renditionxml + str_accessmapxml;
                            str_renditionxml = str_renditionxml + "</Fileaccess>";
                        }
                    }
                    // Cleared and disposed on the normal path, then nulled so the finally block
                    // does not repeat the cleanup.
                    obj_list.Clear();
                    obj_list.Dispose();
                }
                obj_list = null;
                str_renditionxml = str_renditionxml + "</Renditions>";
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.DMS.adminrepository.getrenditionxml", "");
            }
            finally
            {
                if (obj_list != null)
                {
                    obj_list.Clear();
                    obj_list.Dispose();
                }
                obj_list = null;
            }
            return int_retval;
        }
        /// <summary>
        /// Reads columns 0 and 1 of each row by position as accessid and sysfolderid and writes one
        /// element per row. On import, getsysfolders reads the sysfolderid attribute back from
        /// these elements.
        /// </summary>
        private void getaccessmapxml(ref DataSet obj_ds, out string str_accessmapxml)
        {
            str_accessmapxml = "";
            try
            {
                for (int i = 0; i < (obj_ds.Tables[0].Rows.Count); i++)
                {
                    str_accessmapxml = str_accessmapxml + "<Fileaccessmap accessid=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[i][0].ToString())
                                                          + "\" sysfolderid=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[i][1].ToString()) + "\"></Fileaccessmap>";

                }
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.DMS.adminrepository.getaccessmap", "");
            }
        }
        /// <summary>
        /// The caller owns the returned list and must dispose it. The list is returned even when
        /// getbyrepository reports a failure, and the first argument is passed as an empty string.
        /// </summary>
        private int getfileaccesslist(out fileaccesslist obj_list)
        {
            obj_list = null;
            int int_retval = -1;
            try
            {
                obj_list = new fileaccesslist();
                obj_list.db = this.obj_db;
                obj_list.loggedinuser = this.obj_user;

                int_retval = obj_list.getbyrepository("",this.id);
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.DMS.adminrepository.getfileaccesslist", "");
            }
            return int_retval;
        }
        /// <summary>
        /// The contenttypelist is disposed right after the query, and the returned DataSet is read
        /// afterwards. Columns 0 and 1 become id and text; on import only id is read back.
        /// </summary>
        private int getcontenttypexml(out string str_cttypexml)
        {
            str_cttypexml = "";
            int int_retval = -1;
            DataSet obj_ds = null;
            try
            {
                contenttypelist obj_list = new contenttypelist();
                obj_list.db = this.obj_db;
                obj_list.loggedinuser = this.obj_user;
                int_retval = obj_list.getrepositoryitems(this.id, "2001", out obj_ds);
                obj_list.Dispose();

                str_cttypexml = "<Contenttypes>";
                if (obj_ds != null)
                {
                    if (obj_ds.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < (obj_ds.Tables[0].Rows.Count); i++)
                        {
                            str_cttypexml = str_cttypexml + "<Contenttype id=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[i][0].ToString()) + "\" text=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[i][1].ToString()) + "\"></Contenttype>";

                        }
                    }
                    obj_ds.Dispose();
                }
                obj_ds = null;
                str_cttypexml = str_cttypexml + "</Contenttypes>";
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.DMS.adminrepository.getcontenttypexml", "");
            }
            finally
            {
                if (obj_ds != null)
                {
                    obj_ds.Dispose();
                }
                obj_ds = null;
            }
            return int_retval;
        }
        /// <summary>
        /// LoadXml throws on malformed input, which is logged and leaves the result at -1. The
        /// exported object id is reused as the repository id, so an import recreates the repository
        /// under the same id. A load that returns 0 but finds no row is not an error here, because
        /// repositoryxmltodb then creates the row.
        /// </summary>
        public int import(string str_xml)
        {
            System.Xml.XmlDocument obj_doc = null;
            System.Xml.XmlNode obj_node = null;
            string str_id = "";
            string str_type = "";
            int int_retval = -1;
            try
            {
                obj_doc = new System.Xml.XmlDocument();
                obj_doc.LoadXml(str_xml);
                obj_node = obj_doc.SelectSingleNode("//Object");
                xmlutil.getattribute(null, obj_node, "id", out str_id);
                xmlutil.getattribute(null, obj_node, "type", out str_type);
                int_retval = load(str_id);
                if (int_retval != 0)
                    return int_retval;
                int_retval = repositoryxmltodb(str_id, str_type, ref obj_doc);
                obj_node = null;
                obj_doc = null;
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.DMS.adminrepository.import", "");
            }
            return int_retval;
        }
        /// <summary>
        /// If the repository does not exist, it is created under the exported id with bool_default
        /// and bool_adddefaultbox both false. After a reload, the default box, renditions, content
        /// types and security are added in that order, stopping at the first nonzero status. An
        /// existing repository's own fields are not updated; only its parts are added. If the row
        /// is still missing after the reload, it returns 201004.
        /// </summary>
        private int repositoryxmltodb(string str_repositoryid, string str_objecttype, ref System.Xml.XmlDocument obj_xmldoc)
        {
            string str_name,str_desc,str_addedby,str_storagetype,str_storagepath,str_catalogpath,str_hasassembly,str_assembly,str_typename,str_fileevents,str_folderevents,str_repositoryevents;
            int int_location;
            int int_retval = -1;
            int int_hasassembly = 0;
            int int_fileevents = 0;
            int int_folderevents = 0;
            int int_repositoryevents = 0;
            try
            {
                System.Xml.XmlNode obj_node = obj_xmldoc.SelectSingleNode("//Object/Repository");
                xmlutil.getattribute(null, obj_node, "name", out str_name);
                xmlutil.getattribute(null, obj_node, "description", out str_desc);
                xmlutil.getattribute(null, obj_node, "addedby", out str_addedby);
                xmlutil.getattribute(null, obj_node, "storagelocation", out str_storagetype);
                // Unlike the flags below, which use TryParse and fall back to 0, a missing or
                // non-numeric storagelocation makes Convert.ToInt32 throw; the exception is logged
                // and the result stays -1.
                int_location = Convert.ToInt32(str_storagetype);
                xmlutil.getattribute(null, obj_node, "storagepath", out str_storagepath);
                xmlutil.getattribute(null, obj_node, "catalogpath", out str_catalogpath);
                xmlutil.getattribute(null, obj_node, "assemblypath", out str_assembly);
                xmlutil.getattribute(null, obj_node, "typename", out str_typename);
                xmlutil.getattribute(null, obj_node, "hasassembly", out str_hasassembly);
                xmlutil.getattribute(null, obj_node, "fileevents", out str_fileevents);
                xmlutil.getattribute(null, obj_node, "folderevents", out str_folderevents);
                xmlutil.getattribute(null, obj_node, "repositoryevents", out str_repositoryevents);

                Int32.TryParse(str_hasassembly, out int_hasassembly);
                Int32.TryParse(str_fileevents, out int_fileevents);
                Int32.TryParse(str_folderevents, out int_folderevents);
                Int32.TryParse(str_repositoryevents, out int_repositoryevents);

               

                if (this.ifexists == false)
                {
                    int_retval = addrepository(str_repositoryid, str_name, str_desc,str_addedby,int_location, str_storagepath, str_catalogpath, false,int_hasassembly, str_assembly, str_typename, int_fileevents, int_folderevents, int_repositoryevents, false);
                    if (int_retval != 0)
                        return int_retval;
                }
                // The status of this reload is not used; ifexists decides whether the import
                // continues.
                load(str_repositoryid);
                if (ifexists)
                {
                    // The box comes first because addcontenttype copies the content types to the
                    // repository's box through sinkcontenttypetobox, and addsecurity targets the
                    // exported box id.
                    int_retval = adddefaultbox(ref obj_xmldoc,str_storagepath);
                    if (int_retval != 0)
                        return int_retval;
                    int_retval = addrendition(ref obj_xmldoc);
                    if (int_retval != 0)
                        return int_retval;
                    
                    int_retval = addcontenttype(str_repositoryid, str_objecttype, ref obj_xmldoc);
                    if (int_retval != 0)
                        return int_retval;

                    int_retval = addsecurity("2024", ref obj_xmldoc);
                    if (int_retval != 0)
                        return int_retval;
                }
                else
                    return 201004;
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.DMS.adminrepository.repositoryxmltodb", "");
            }
            return int_retval;
        }
        /// <summary>
        /// When the XML has a Box element, recreates that box with its exported id, name, path and
        /// location through addbox, with a limit of 1, then adds its content types and subscribers.
        /// Without a Box element, it creates a default box from the repository's name and storage
        /// location and the given path. The result is the status of the last step that ran.
        /// </summary>
        private int adddefaultbox(ref System.Xml.XmlDocument obj_xmldoc, string str_defaultstoragepath)
        {
            int int_retval = 0;
            string str_boxid = "";
            string str_boxname = "";
            string str_storagepath = "";
            string str_storagelocation = "";
            string str_contenttypes = "";
            int int_limit = 1;
            int int_storagelocation = 0;
            sqlbox obj_box = null;
            try
            {
                System.Xml.XmlNode obj_node = obj_xmldoc.SelectSingleNode("//Box");

                if (obj_node != null)
                {
                    xmlutil.getattribute(null, obj_node, "boxid", out str_boxid);
                    xmlutil.getattribute(null, obj_node, "boxname", out str_boxname);
                    xmlutil.getattribute(null, obj_node, "storagepath", out str_storagepath);
                    xmlutil.getattribute(null, obj_node, "storagelocation", out str_storagelocation);
                    // A missing or non-numeric storagelocation leaves 0.
                    Int32.TryParse(str_storagelocation, out int_storagelocation);
                    sqlrepository obj_repository = new sqlrepository();
                    obj_repository.db = this.obj_db;
                    obj_repository.loggedinuser = this.obj_user;
                    int_retval = obj_repository.load(this.id);
                    if (obj_repository.ifexists)
                    {
                        int_retval = obj_repository.addbox(false, false, str_boxid, str_boxname, str_storagepath, int_limit, int_storagelocation, out obj_box);
                        // Content types and subscribers are added only when addbox produced a box
                        // that exists; otherwise addbox's status is returned.
                        if (obj_box != null && obj_box.ifexists)
                        {
                            str_contenttypes = getboxcontentypeids(ref obj_xmldoc);
                            if (str_contenttypes != "" && str_contenttypes != null)
                                int_retval = obj_box.addcontenttypes(str_contenttypes, false);
                            // When there are no content type ids, int_retval still holds addbox's
                            // status, so subscribers are imported whenever that status was 0.
                            if (int_retval == 0)
                                int_retval = importsubscriberstobox(obj_box.id, ref obj_xmldoc);
                        }
                    }
                    obj_repository.Dispose();
                    obj_repository = null;
                }
                else
                {
                    sqlrepository obj_repository = new sqlrepository();
                    obj_repository.db = this.obj_db;
                    obj_repository.loggedinuser = this.obj_user;
                    obj_repository.load(this.id);
                    int_retval = obj_repository.adddefaultbox(this.name,str_defaultstoragepath, this.storagelocation, out obj_box);
                    obj_repository.Dispose();
                }
                obj_node = null;
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.DMS.adminrepository.adddefaultbox", "");
            }
            return int_retval;
        }
        /// <summary>
        /// When at least one Subscriber node exists, it first deletes the box's existing
        /// subscriptions, so the import replaces them instead of merging. It then adds every
        /// subscriber even if some fail. It returns a failing deletebyobject status at once;
        /// otherwise it returns the last nonzero adduser status, or 0 when all adds succeed or
        /// there are no subscribers.
        /// </summary>
        private int importsubscriberstobox(string str_objectid, ref System.Xml.XmlDocument obj_xmldoc)
        {
            int int_retval = -1;
            string str_usergroupid, str_usertype, str_instanceid, str_moduleid, str_objecttype, str_eventid, str_createddate;
            str_usergroupid = str_usertype = str_instanceid = str_moduleid = str_objecttype = str_eventid = str_createddate = "";
            int int_subscriberexists = 0;
            try
            {
                System.Xml.XmlNodeList obj_list = obj_xmldoc.SelectNodes("//Object/Box/Subscribers/Subscriber");
                if (obj_list != null)
                {
                    if (obj_list.Count > 0)
                    {
                        subscribe obj_subs = new subscribe();
                        obj_subs.db = this.obj_db;
                        obj_subs.loggedinuser = this.obj_user;
                        int_retval = obj_subs.deletebyobject(str_objectid);

                        if (int_retval != 0)
                            return int_retval;

                        for (int i = 0; i < obj_list.Count; i++)
                        {
                            System.Xml.XmlNode node = obj_list[i];
                            xmlutil.getattribute(null, node, "usergroupid", out str_usergroupid);
                            xmlutil.getattribute(null, node, "usertype", out str_usertype);
                            xmlutil.getattribute(null, node, "instanceid", out str_instanceid);
                            xmlutil.getattribute(null, node, "moduleid", out str_moduleid);
                            xmlutil.getattribute(null, node, "objecttype", out str_objecttype);
                            xmlutil.getattribute(null, node, "eventid", out str_eventid);
                            xmlutil.getattribute(null, node, "createddate", out str_createddate);
                            node = null;
                            int_retval = obj_subs.adduser(str_usergroupid, str_usertype, str_instanceid, str_moduleid, str_objectid, str_objecttype, str_eventid);
                            if(int_retval!=0)
                                int_subscriberexists=int_retval;
                        }
                        obj_subs.Dispose();
                        obj_subs = null;
                    }
                    else
                        int_retval = 0;
                }
                else
                    int_retval = 0;
                obj_list = null;
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.Dms.adminrepository.importsubscribers", "");
                int_retval = -1;
            }
            return int_subscriberexists;
        }
        /// <summary>
        /// Joins the non-empty content type ids under the box with commas; for example ids a, ""
        /// and b give "a,b". It returns "" when there are none, and adddefaultbox then skips
        /// addcontenttypes.
        /// </summary>
        private string getboxcontentypeids(ref System.Xml.XmlDocument obj_xmldoc)
        {
            string str_returnvalue = "";
            string str_id = "";
            System.Xml.XmlNodeList obj_xmllist = obj_xmldoc.SelectNodes("//Box/Contenttypes/Contenttype");
            if (obj_xmllist != null && obj_xmllist.Count > 0)
            {
                for (int i = 0; i < obj_xmllist.Count; i++)
                {
                    System.Xml.XmlNode obj_node = obj_xmllist[i];
                    xmlutil.getattribute(null, obj_node, "id", out str_id);
                    if (str_id != "" && str_id != null)
                    {
                        if (str_returnvalue != "")
                            str_returnvalue = str_returnvalue + ",";
                        str_returnvalue = str_returnvalue + str_id;
                    }
                    obj_node = null;
                }
            }
            obj_xmllist = null;
            return str_returnvalue;
        }
        /// <summary>
        /// Adds one fileaccess per exported Fileaccess element and keeps the exported accessid and
        /// repositoryid. A failing add does not stop the loop, and only the last add's status is
        /// returned. It returns 0 when there are no elements.
        /// </summary>
        private int addrendition(ref System.Xml.XmlDocument obj_xmldoc)
        {

            string str_accessid, str_accessname, str_repositoryid, str_contenttypeid, str_documetnid, str_documenttype, str_usertype, str_defaultfolder;
            string[] arr_sysfolders = null;
            string[] arr_dynamicfilters = null;

            int int_retval = 0;
            try
            {
                System.Xml.XmlNodeList obj_nodelist = obj_xmldoc.SelectNodes("//Renditions/Fileaccess");
                if (obj_nodelist != null && obj_nodelist.Count > 0)
                {
                    fileaccess obj_fileaccess = new fileaccess();
                    obj_fileaccess.db = this.obj_db;
                    obj_fileaccess.loggedinuser = this.obj_user;
                    for (int i = 0; i < (obj_nodelist.Count); i++)
                    {
                        str_accessid = "";
                        str_accessname = "";
                        str_repositoryid = "";
                        str_contenttypeid = "";
                        str_documetnid = "";
                        str_documenttype = "";
                        str_usertype = "";
                        str_defaultfolder = "";
                        System.Xml.XmlNode obj_node = obj_nodelist[i];
                        xmlutil.getattribute(null, obj_node, "accessid", out str_accessid);
                        xmlutil.getattribute(null, obj_node, "accessname", out str_accessname);
                        xmlutil.getattribute(null, obj_node, "repositoryid", out str_repositoryid);
                        xmlutil.getattribute(null, obj_node, "contenttypeid", out str_contenttypeid);
                        xmlutil.getattribute(null, obj_node, "documentid", out str_documetnid);
                        xmlutil.getattribute(null, obj_node, "documenttype", out str_documenttype);
                        xmlutil.getattribute(null, obj_node, "usertype", out str_usertype);
                        xmlutil.getattribute(null, obj_node, "defaultfolder", out str_defaultfolder);
                        // The system folders of each entry are found through its accessid in the
                        // nested Fileaccessmap elements.
                        getsysfolders(ref obj_xmldoc, str_accessid, out arr_sysfolders);
                        int_retval = obj_fileaccess.add(str_accessid, str_accessname, str_repositoryid, str_contenttypeid, str_documetnid, str_documenttype, str_usertype, str_defaultfolder, arr_sysfolders, "", arr_dynamicfilters);

                        obj_node = null;
                    }
                    obj_fileaccess.Dispose();
                    obj_fileaccess = null;
                }
                obj_nodelist = null;
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.DMS.adminrepository.addrendition", "");
            }
            return int_retval;
        }
        /// <summary>
        /// Collects the sysfolderid of each Fileaccessmap under the Fileaccess with the given
        /// accessid and splits the comma-joined text. For example, A and B give ["A", "B"], and no
        /// matches give [""] because "".Split returns one empty element. If the query throws,
        /// arr_sysfolders stays null.
        /// </summary>
        private void getsysfolders(ref System.Xml.XmlDocument obj_doc, string str_accessid, out string[] arr_sysfolders)
        {
            arr_sysfolders = null;
            string str_returnvalue = "";
            string str_sysfolderid;
            try
            {
                System.Xml.XmlNodeList obj_list = obj_doc.SelectNodes("//Renditions/Fileaccess[@accessid='" + str_accessid + "']/Fileaccessmap");
                if (obj_list != null && obj_list.Count > 0)
                {
                    foreach (System.Xml.XmlNode node in obj_list)
                    {
                        xmlutil.getattribute(null, node, "sysfolderid", out str_sysfolderid);
                        if (str_sysfolderid != "" && str_sysfolderid != null)
                        {
                            if (str_returnvalue != "")
                                str_returnvalue = str_returnvalue + ",";
                            str_returnvalue = str_returnvalue + str_sysfolderid;
                        }
                    }
                }
                obj_list = null;
                arr_sysfolders = str_returnvalue.Split(',');
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.DMS.adminrepository.getsysfolders", "");
            }
        }
        /// <summary>
        /// Collects the Contenttype ids under any Contenttypes element in the document and links
        /// them to the repository, passing the repository id as both object arguments. Then a
        /// freshly loaded sqlrepository copies the content types to its box through
        /// sinkcontenttypetobox. The association status is returned; the copy step's result is not
        /// checked. It returns 0 when no ids are found.
        /// </summary>
        private int addcontenttype(string str_repositoryid, string str_objecttype, ref System.Xml.XmlDocument obj_xmldoc)
        {
            int int_retval = -1;
            string str_returnvalue = "";
            string str_id = "";
            try
            {
                System.Xml.XmlNodeList obj_list = obj_xmldoc.SelectNodes("//Contenttypes/Contenttype");
                if (obj_list != null && obj_list.Count > 0)
                {
                    for (int i = 0; i < obj_list.Count; i++)
                    {
                        System.Xml.XmlNode node = obj_list[i];
                        xmlutil.getattribute(null, node, "id", out str_id);
                        if (str_id != "" && str_id != null)
                        {
                            if (str_returnvalue != "")
                                str_returnvalue = str_returnvalue + ",";
                            str_returnvalue = str_returnvalue + str_id;
                        }
                        node = null;
                    }
                }
                obj_list = null;
                if (str_returnvalue != "" && str_returnvalue != null)
                {
                    contenttypeassociation obj_association = new contenttypeassociation();
                    obj_association.db = this.obj_db;
                    obj_association.loggedinuser = this.obj_user;
                    int_retval = obj_association.addrepositortcontenttypes(str_returnvalue, str_repositoryid, str_repositoryid, str_objecttype, true);
                    obj_association.Dispose();
                    sqlrepository obj_sqlrepository = new sqlrepository();
                    obj_sqlrepository.db = this.obj_db;
                    obj_sqlrepository.loggedinuser = this.obj_user;
                    obj_sqlrepository.load(str_repositoryid);
                    obj_sqlrepository.sinkcontenttypetobox();
                    obj_sqlrepository.Dispose();
                }
                else
                    int_retval = 0;
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.DMS.adminrepository.addcontenttype", "");
            }
            return int_retval;
        }
        /// <summary>
        /// The box id comes from the first Box element. InnerXml keeps the child markup of the
        /// Allow and Deny elements as strings, which are passed unparsed to setsecurity with the
        /// box id used for both id arguments. When both strings are empty, nothing is called and
        /// the result is 0.
        /// </summary>
        private int addsecurity(string str_objecttype, ref System.Xml.XmlDocument obj_xmldoc)
        {
            int int_retval = 0;
            string str_allows = "";
            string str_denies = "";
            string str_boxid = "";
            try
            {
                System.Xml.XmlNode obj_boxnode = obj_xmldoc.SelectSingleNode("//Box");
                if (obj_boxnode != null)
                {
                    xmlutil.getattribute(null, obj_boxnode, "boxid", out str_boxid);
                }
                obj_boxnode = null;
                System.Xml.XmlNode obj_node;
                obj_node = obj_xmldoc.SelectSingleNode("//Object/Box/Security/Allow");
                if (obj_node != null)
                {
                    str_allows = obj_node.InnerXml;
                }
                obj_node = null;
                obj_node = obj_xmldoc.SelectSingleNode("//Object/Box/Security/Deny");
                if (obj_node != null)
                {
                    str_denies = obj_node.InnerXml;
                }
                obj_node = null;
                if ((str_allows != "" && str_allows != null) || (str_denies != "" && str_denies != null))
                {

                    dmssecurity obj_security = new dmssecurity();
                    obj_security.db = this.obj_db;
                    obj_security.loggedinuser = this.obj_user;
                    int_retval = obj_security.setsecurity(str_boxid, str_boxid, str_objecttype, str_allows, str_denies, 0);
                    obj_security.Dispose();
                }
                else
                    int_retval = 0;
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.DMS.adminrepository.addsecurity", "");
            }
            return int_retval;
        }
        /// <summary>
        /// Turns the cached Rows[0] into a model with xform.converttoxform and wraps it in an
        /// &lt;Event&gt; carrying the repository id, object type 2001 and the action id, then
        /// records it through eventms.addevent. It has no try/catch and indexes Rows[0] directly,
        /// so it needs a loaded row, and any exception goes to the caller's handler. delete calls
        /// it after the database row is gone, which works because it reads only the cached DataSet.
        /// </summary>
        public int raisevent(string str_actionid)
        {
            int int_retval = -1;
            string str_version = "";
            string str_body;
            bool bool_raised = false;
            
            xform.converttoxform(this.obj_dataset.Tables[0].Rows[0], "dmsrepository", out str_version);
            str_body = "<Event><source><objectid>" + this.id + "</objectid><objecttype>2001</objecttype><actionid>" + str_actionid + "</actionid><model>" + str_version + "</model></source></Event>";
            
            {
                Messaging.eventms obj_transaction=null;
                Messaging.eventms obj_eventms = new Messaging.eventms();
                obj_eventms.db = this.obj_db;
                obj_eventms.loggedinuser = this.obj_user;
                int_retval = obj_eventms.addevent("2", this.id, "2001", str_actionid, 3, "", str_body, out obj_transaction, out bool_raised);
                if (int_retval != 0)
                    return int_retval;
                // addevent may return a transaction object through the out parameter, which is
                // disposed here when present.
                if (obj_transaction != null)
                    obj_transaction.Dispose();
                obj_transaction = null;
                obj_eventms.Dispose();
                obj_eventms = null;
            }
            return int_retval;
        }
        /// <summary>
        /// A thin wrapper over fileoperation.createfolder that creates str_foldername under
        /// str_path. It returns that call's status, or -1 if an exception occurs.
        /// </summary>
        private int addfolderfilesystem(string str_path, string str_foldername)
        {
            int int_retval = -1;
            try
            {
                fileoperation obj_file = new fileoperation();
                obj_file.db = obj_db;
                obj_file.loggedinuser = obj_user;
                int_retval = obj_file.createfolder(str_path, str_foldername);
                obj_file.Dispose();
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.DMS.adminrepository.addfolderfilesystem", "");
                int_retval = -1;
            }
            return int_retval;
        }
        
        private int addcatalogfolder(string str_path)
        {
            int int_retval = -1;
            try
            {
                fileoperation obj_file = new fileoperation();
                obj_file.db = obj_db;
                obj_file.loggedinuser = obj_user;
                int_retval = obj_file.createpath(str_path);
                obj_file.Dispose();
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.DMS.adminrepository.addcatalogfolder", "");
                int_retval = -1;
            }
            return int_retval;
        }
        
        /// <summary>
        /// Creates the root folder and then the bin folder under the path. If root fails, it
        /// returns that status and bin is never attempted.
        /// </summary>
        private int adddeffolderfilesystem(string str_path)
        {
            int int_retval = -1;
            try
            {
                int_retval = addfolderfilesystem(str_path,"root");
                if (int_retval != 0)
                    return int_retval;
                int_retval = addfolderfilesystem(str_path, "bin");
                if (int_retval != 0)
                    return int_retval;
                
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.DMS.adminrepository.addfolderfilesystem", "");
                int_retval = -1;
            }
            return int_retval;
        }
        private int addrootfolder(string str_desc,out string str_folderid)
        {
            int int_retval = -1;
            string str_sql = "";
            str_folderid = "";
            try
            {
                if (!this.ifexists)
                    return 201004;
                str_sql = "select count(*) from " + obj_db.datadb
                                       + "kb_folder kb_folder " + obj_db.nolock
                                       + " where repository_id='" + escapesql(this.id) + "' and (parent_folder is null or parent_folder='') ";
                string str_count;
                int_retval = obj_db.GetSingleValue(str_sql, 0, out str_count);
                if (int_retval != 0)
                    return int_retval;
                if (Convert.ToInt32(str_count) > 0)
                    return 0;
                str_folderid = glbfunctions.getuniquenumber(obj_user.user_kid.ToString());
                if (int_retval == 0)
                {
                    str_sql = "insert into " + obj_db.datadb + "kb_folder " + obj_db.rowlock
                                + " (folderid,repository_id,lid,rid,folder_name,description,vpath,owner_id,security_folder) values ('"
                                + str_folderid.Replace("'", "''") + "','" + this.id.Replace("'", "''") + "',1,2,N'root',N'" + str_desc.Replace("'", "''") + "',N'/root','" + obj_user.user_kid + "','" + str_folderid.Replace("'", "''") + "')";
                    int_retval = obj_db.Execute(str_sql);
                    if (int_retval != 0)
                    {
                        return int_retval;
                    }
                }
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.DMS.adminrepository.addrootfolder", str_sql);
                int_retval = -1;
            }
            return int_retval;
        }
        /// <summary>
        /// Needs a loaded row, otherwise it returns 201004. For storage type 2 it creates the root
        /// and bin folders first, so a folder failure returns before the database is changed. The
        /// update sets the description, assembly settings and event flags, along with lasteditedby
        /// and the database time; the name is not changed here. It then makes sure a default box
        /// and root folder exist, adds default renditions unless the name is download or system,
        /// and raises event 2E0003.
        /// </summary>
        public int edit(string str_desc, int int_hasassembly, string str_assemblypath, string str_typename, int int_fileevents, int int_folderevents, int int_repositoryevents)
        {
            int int_retval = -1;
            string str_sql = "";
            string str_folderid = "";
            sqlbox obj_box = null;
            try
            {
                if (!this.ifexists)
                    return 201004;
                if (this.storagelocation == 2)
                {
                    int_retval = adddeffolderfilesystem(this.storagepath);
                    if (int_retval != 0)
                        return int_retval;
                }
                str_sql = "update " + obj_db.configdb + "kb_repository " + obj_db.rowlock
                                    + " set description = N'" + str_desc.Replace("'", "''") + "',"
                                    + "lasteditedby = '" + obj_user.user_kid + "',"
                                    + "lastediteddate = getdate()," +
                                    "assembly_path = '" + str_assemblypath.Replace("'", "''") + "'," +
                                    "typename='" + str_typename.Replace("'", "''") + "'," +
                                    "hasassembly=" + int_hasassembly + "," +
                                    "fileevents=" + int_fileevents + "," +
                                    "folderevents=" + int_folderevents + "," +
                                    "repositoryevents=" + int_repositoryevents +
                                    " where repository_id = '" + this.id.Replace("'", "''") + "'";

                int_retval = obj_db.Execute(str_sql);
                if (int_retval != 0)
                    return int_retval;
                // boxid is empty when the load's left join found no default box, and in that case
                // a default box is created below.
                if (boxid != "" && boxid != null)
                {
                    obj_box = new sqlbox();
                    obj_box.db = this.obj_db;
                    obj_box.loggedinuser = this.obj_user;
                    int_retval = obj_box.load(this.boxid);
                    if (int_retval != 0)
                        return int_retval;
                    if (obj_box.ifexists)
                    {
                    // The root folder is added with an empty description, and the returned folder
                    // id is not used.
                    int_retval = obj_box.addrootfolder("", out str_folderid);
                    if (int_retval != 0)
                        return int_retval;
                    }
                }
                else
                {
                    sqlrepository obj_repository = new sqlrepository();
                    obj_repository.db = obj_db;
                    obj_repository.loggedinuser = obj_user;
                    // This uses the id of the loaded row.
                    obj_repository.load(this.id);

                    int_retval = obj_repository.adddefaultbox(this.name,this.storagepath, this.storagelocation, out obj_box);
                    obj_repository.Dispose();
                }
                // Lower-case comparison, as in addrepository, so differently cased names are
                // skipped too.
                if (this.name.ToLower() != "download" && this.name.ToLower() != "system")
                {
                    defaultrendition(this.id);
                }
                int_retval = raisevent("2E0003");
                if (int_retval != 0)
                    return int_retval;
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.DMS.adminrepository.edit", str_sql);
                int_retval = -1;
            }
            return int_retval;
        }
        /// <summary>
        /// The box count covers every kb_box row of the repository, not only the default one. Its
        /// query status is ignored, and an unparseable count gives 0. The folder and file counts
        /// come from lists loaded for the default box only, counted through items.Count. Exceptions
        /// go to errorlogger rather than obj_db. The result is the status of the file query.
        /// </summary>
        public int getrepositorydetails(out int int_boxcount, out int int_foldercount, out int int_filecount)
        {
            int_foldercount = 0;
            int_filecount = 0;
            int int_retval = -1;
            string str_sql = "";
            string str_cout = "";
            int_boxcount = 0;
            try
            {
                str_sql = "select count(*) from " + obj_db.datadb + "kb_box kb_box " + obj_db.nolock
                            + " where repository_id='" + escapesql(this.id) + "'";
                obj_db.GetSingleValue(str_sql, 0, out str_cout);
                Int32.TryParse(str_cout, out int_boxcount);

                sqlfolderlist obj_folders = new sqlfolderlist();
                obj_folders.db = this.obj_db;
                obj_folders.loggedinuser = this.obj_user;
                obj_folders.boxid = this.boxid;
                int_retval = obj_folders.getallfolders("");
                if (int_retval != 0)
                    return int_retval;
                int_foldercount = obj_folders.items.Count;
                obj_folders.Dispose();
                obj_folders = null;
                sqlfilelist obj_files = new sqlfilelist();
                obj_files.db = this.obj_db;
                obj_files.loggedinuser = this.obj_user;
                obj_files.boxid = this.boxid;
                int_retval = obj_files.getallfiles();
                if (int_retval != 0)
                    return int_retval;
                int_filecount = obj_files.items.Count;
                obj_files.Dispose();
                obj_files = null; 
            }
            catch (Exception err)
            {
                errorlogger.logerror(err);
            }
            return int_retval;
        }
        /// <summary>
        /// Deletes only a near-empty repository: at most one box, at most one folder (the root) and
        /// no files. It removes, in order, the default box, the content-type links, the access
        /// maps, the access rows and the repository row, then raises event 2E0005. The first
        /// failing step stops it and returns its status.
        /// </summary>
        public int delete()
        {
            string str_sql = string.Empty;
            int int_retval = -1;
            int int_filecount = 0;
            int int_foldercount = 0;
            int int_boxcount = 0;
            
            try
            {
                if (!this.ifexists)
                    return 201004;

                int_retval = getrepositorydetails(out int_boxcount, out int_foldercount, out int_filecount);
                
                    if (int_retval == 0 && int_boxcount <= 1 && int_foldercount <= 1 && int_filecount == 0)
                    {
                        sqlbox obj_box = new sqlbox();
                        obj_box.loggedinuser = this.obj_user;
                        obj_box.db = this.obj_db;
                        obj_box.load(this.boxid);
                        if (obj_box.ifexists)
                        {
                            // If the default box does not exist, int_retval keeps the 0 from
                            // getrepositorydetails, and deletion continues.
                            int_retval = obj_box.delete();
                        }
                        obj_box.Dispose();
                        obj_box = null;
                        if (int_retval != 0)
                            return int_retval;

                        str_sql = "delete from " + obj_db.configdb + "kb_rep_contenttype " + obj_db.rowlock
                                    + " where object_id ='" + escapesql(this.id) + "' and object_typeid='2001'";
                        int_retval = obj_db.Execute(str_sql);
                        if (int_retval != 0)
                            return int_retval;

                        // The map rows are deleted first because the subquery finds them through
                        // kb_file_access rows, which the next statement removes.
                        str_sql = "delete from " + obj_db.datadb + "kb_file_access_map " + obj_db.rowlock
                                + " where access_id in(select access_id from " + obj_db.datadb + "kb_file_access " + obj_db.nolock
                                + " where repository_id='" + escapesql(this.id) + "')";

                        int_retval = obj_db.Execute(str_sql);
                        if (int_retval != 0)
                            return int_retval;

                        str_sql = "delete from " + obj_db.datadb + "kb_file_access " + obj_db.rowlock + " where repository_id='" + escapesql(this.id) + "'";
                        int_retval = obj_db.Execute(str_sql);
                        if (int_retval != 0)
                            return int_retval;
                        
                        str_sql = "delete from " + obj_db.configdb + "kb_repository " + obj_db.rowlock + " where repository_id ='" + escapesql(this.id) + "'";
                        int_retval = obj_db.Execute(str_sql);
                        if (int_retval != 0)
                            return int_retval;
                        
                    }

                
                // Examples: two boxes skip the delete block, int_retval is still 0, and the method
                // returns -1; a status of 5 from getrepositorydetails returns 5.
                if (int_retval != 0 || int_boxcount > 1 || int_foldercount > 1 || int_filecount != 0)
                    return int_retval != 0 ? int_retval : -1;
                int_retval = raisevent("2E0005");
                if (int_retval != 0)
                    return int_retval;
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.DMS.adminrepository.load", str_sql);
                int_retval = -1;
            }
            return int_retval;
        }

        /// <summary>
        /// An empty search lists every repository; otherwise names must contain the text. Quotes
        /// are doubled, but % and _ in the text still act as LIKE wildcards. A null search reaches
        /// Replace, throws, and returns -1. The rows use selectedcolumns and are ordered by name.
        /// </summary>
        public int getitems(string str_search, out System.Data.DataSet obj_ds)
        {
            string str_sql = "";
            string str_where = "";
            obj_ds = null;
            int int_retval = -1;
            try
            {
                if (str_search != "")
                {
                    str_where = " where (kb_repository.repository_name like N'%" + str_search.Replace("'", "''") + "%')";
                }
                str_sql = "select " + this.selectedcolumns + " from "
                    + obj_db.configdb + "kb_repository kb_repository" + obj_db.nolock + " inner join "
                    + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on portal_user.user_kid=kb_repository.addedby "
                                       + " left outer join " + obj_db.datadb + "kb_box kb_box " + obj_db.nolock + " on kb_repository.repository_id=kb_box.repository_id and kb_box.isdefault=1 "
                                        + str_where;
                    str_sql = str_sql + " order by repository_name";

                int_retval = obj_db.GetDataSet(str_sql, out obj_ds);
                if (int_retval != 0)
                    return int_retval;

            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.DMS.adminrepository.getitems", str_sql);
                int_retval = -1;
            }
            return int_retval;
        }
        /// <summary>
        /// Returns every storage adapter as adapter_id and adapter_name rows, unfiltered.
        /// </summary>
        public int getadapters(out System.Data.DataSet obj_ds)
        {
            obj_ds = null;
            string str_sql = "";
            int int_retval = -1;
            try
            {
                str_sql = "select adapter_id,adapter_name from "
                    + obj_db.configdb + "kb_storageadapter " + obj_db.nolock;

                int_retval = obj_db.GetDataSet(str_sql, out obj_ds);
                if (int_retval != 0)
                    return int_retval;

            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.DMS.adminrepository.getadapters", str_sql);
                int_retval = -1;
            }
            return int_retval;
        }
        /// <summary>
        /// Gets the repository rows for the ids in obj_ds, recreates a Repository subfolder under
        /// str_path, and loads each listed id in turn, so afterwards the cached row belongs to the
        /// last one. Directory.Delete without the recursive flag throws IOException if that folder
        /// is not empty. This method logs and then rethrows, unlike the rest of the class.
        /// </summary>
        public int exportobjects(string str_path, ref System.Data.DataSet obj_ds)
        {
            int int_retval = -1;
            DataSet obj_repositoryds = null;
            try
            {
                int_retval = this.getobjects(ref obj_ds, out obj_repositoryds);
                if (obj_repositoryds != null)
                {
                    if (obj_repositoryds.Tables[0].Rows.Count > 0)
                    {
                        if (Directory.Exists(str_path + "\\Repository"))
                        {
                            Directory.Delete(str_path + "\\Repository");
                        }
                        Directory.CreateDirectory(str_path + "\\Repository");
                        str_path = str_path + "\\Repository";
                        string str_id = "";
                        for (int i = 0; i < obj_repositoryds.Tables[0].Rows.Count; i++)
                        {
                            // Column 1 is the objectid alias, which holds the same repository_id
                            // as column 0.
                            str_id = obj_repositoryds.Tables[0].Rows[i][1].ToString();
                            this.load(str_id);
                        }
                    }
                    obj_repositoryds.Dispose();
                }
                obj_repositoryds = null;
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.DMS.adminrepository.exportobjects", "");
                int_retval = -1;
                throw;
            }
            finally
            {
                if (obj_repositoryds != null)
                {
                    obj_repositoryds.Dispose();
                }
                obj_repositoryds = null;
            }
            return int_retval;
        }
        /// <summary>
        /// Returns the loaded repository in the object-listing shape, with createdby taken from the
        /// adding user's last name and module_linked set to 0. It has no try/catch. With nothing
        /// loaded, this.id is null, escapesql turns it into "", and the query matches repository_id
        /// = ''.
        /// </summary>
        public int getobject(out System.Data.DataSet obj_repositoryds)
        {
            obj_repositoryds = null;
            int int_retval = -1;
            string str_sql = string.Empty;
            str_sql = "select  kb_repository.repository_id \"primaryid\",kb_repository.repository_id \"objectid\","
                + "kb_repository.repository_name \"objectname\",kb_repository.repository_name \"displayname\","
                + "portal_user.user_lastname \"createdby\",kb_repository.created_date  \"createddate\","
                + "0 \"mode\",0 \"module_linked\",'2001' \"objecttype\",'2' \"moduleid\"  from "
                + obj_db.configdb + "kb_repository kb_repository " + obj_db.nolock
                + " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock
                + " on portal_user.user_kid = kb_repository.addedby where kb_repository.repository_id = '" + escapesql(this.id) + "'";
            int_retval = obj_db.GetDataSet(str_sql, out obj_repositoryds);

            return int_retval;
        }
        /// <summary>
        /// Same query as the parameterless overload, but for a given id. A null or empty id runs no
        /// query and returns -1 with a null DataSet.
        /// </summary>
        public int getobject(string str_objectid,out System.Data.DataSet obj_repositoryds)
        {
            obj_repositoryds = null;
            int int_retval = -1;
            string str_sql = "";
            try
            {

                if (str_objectid != null && str_objectid != "")
                {
                    str_sql = "select  kb_repository.repository_id \"primaryid\",kb_repository.repository_id \"objectid\","
                        + "kb_repository.repository_name \"objectname\",kb_repository.repository_name \"displayname\","
                        + "portal_user.user_lastname \"createdby\",kb_repository.created_date \"createddate\","
                        + "0 \"mode\",0 \"module_linked\",'2001' \"objecttype\",'2' \"moduleid\"   from "
                        + obj_db.configdb + "kb_repository kb_repository " + obj_db.nolock
                        + " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock
                        + " on portal_user.user_kid = kb_repository.addedby where kb_repository.repository_id = '" + escapesql(str_objectid) + "'";
                    int_retval = obj_db.GetDataSet(str_sql, out obj_repositoryds);
                    if (int_retval != 0)
                        return int_retval;
                }
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.DMS.adminrepository.getobject", str_sql);
                int_retval = -1;
            }
            return int_retval;
        }
        /// <summary>
        /// Builds a quoted list from column 0 of obj_ds, for example rows a and b give 'a' , 'b',
        /// and selects those repositories ordered by name. An empty table returns 201018. There is
        /// no portal_user join, so createdby is the empty literal from allobjectscolumn.
        /// </summary>
        public int getobjects(ref DataSet obj_ds, out System.Data.DataSet obj_repositoryds)
        {
            int int_retval;
            string str_sql = "";
            string str_list = "";
            obj_repositoryds = null;
            try
            {
                if (obj_ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < Convert.ToInt32(obj_ds.Tables[0].Rows.Count); i++)
                    {
                        if (i == 0)
                        {
                            str_list = "'" + escapesql(obj_ds.Tables[0].Rows[i][0].ToString()) + "'";
                        }
                        else if (i != 0)
                        {
                            str_list = str_list + " , '" + escapesql(obj_ds.Tables[0].Rows[i][0].ToString()) + "'";
                        }
                    }
                }
                if (obj_ds.Tables[0].Rows.Count > 0)
                {
                    str_sql = "select " + this.allobjectscolumn + " from " + obj_db.configdb
                        + "kb_repository kb_repository " + obj_db.nolock
                                    + "where kb_repository.repository_id in (" + str_list + ") order by repository_name";
                    int_retval = obj_db.GetDataSet(str_sql, out obj_repositoryds);
                    if (int_retval != 0)
                        return int_retval;
                }
                else
                {
                    int_retval = 201018;
                    return int_retval;
                }
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.DMS.adminrepository.getobjects", str_sql);
                int_retval = -1;
            }
            return int_retval;
        }
        /// <summary>
        /// Lists every repository whose addedby matches a portal_user, in allobjectscolumn shape,
        /// ordered by name.
        /// </summary>
        public int getallobjects(out System.Data.DataSet obj_repositoryds)
        {
            int int_retval = -1;
            string str_sql = "";
            string str_count = "";
            str_sql = "";
            obj_repositoryds = null;
            try
            {
                str_sql = "select " + this.allobjectscolumn + " from " + obj_db.configdb + 
                    
                    "kb_repository kb_repository " + obj_db.nolock + 
                    
                    " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + 
                    " on portal_user.user_kid = kb_repository.addedby order by repository_name";

                int_retval = obj_db.GetDataSet(str_sql, out obj_repositoryds);
                if (int_retval != 0)
                    return int_retval;
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.DMS.adminrepository.getallobjects", str_sql);
                int_retval = -1;
            }
            return int_retval;
        }
        /// <summary>
        /// Returns "" for null and doubles each single quote, for example it's becomes it''s, so
        /// the value can sit inside a quoted SQL literal.
        /// </summary>
        private static string escapesql(string str_value)
        {
            if (str_value == null)
                return "";
            return str_value.Replace("'", "''");
        }
        /// <summary>
        /// Only an explicit Dispose, with disposedStatus true, drops the db and user references,
        /// disposes the cached DataSet and sets IsDisposed. The finalizer path does nothing. The db
        /// is only dereferenced, not disposed, because the same instance is shared with callers and
        /// helpers. A second explicit call is a no-op.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    this.obj_user = null;
                    this.obj_db = null;
                    if (obj_dataset != null)
                        obj_dataset.Dispose();
                    obj_dataset = null;
                    this.IsDisposed = true;
                }
            }
        }
        /// <summary>
        /// SuppressFinalize skips the finalizer, since the explicit path has already released
        /// everything.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Calls Dispose(false), which releases nothing.
        /// </summary>
        ~adminrepository()
        {
            this.Dispose(false);
        }
    }
}
