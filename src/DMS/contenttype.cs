/*
 * Wraps one row of the kb_contenttypes table and its dependent rows (items, processes, associated
 * actions, templates, parameters) behind methods that build SQL text, run it through the database
 * helper in obj_db and return an int status. An instance starts empty. load, loaddefaultcontent or
 * datarow fill the private obj_dataset, and the record properties and most instance methods work
 * from row 0 of its first table, refusing with contenttype_notexists when ifexists is false. add,
 * edit and delete finish by posting an event through raisevent. export writes the loaded record
 * and its links as an Object/ContentTypes XML fragment, and import reads such a fragment back,
 * replacing any record with the same id. Most methods catch exceptions, log them through obj_db,
 * and treat any nonzero status from a step as failure.
 */
using System;
using System.Data;
using System.Text;
using System.Xml;
using Fendetec.Util;
using Fendetec.Global;
using Fendetec.Security;
using Fendetec.Forms;
using Fendetec.Messaging;

namespace Fendetec.DMS
{
    /// <summary>
    /// Callers set db and loggedinuser first, because nearly every method dereferences obj_db and
    /// several read obj_user.user_kid. They then load a record, call the instance methods, and
    /// finally call Dispose. Most helper objects created inside a method are given the same db and
    /// user.
    /// </summary>
    public class contenttype : IDisposable
    {
        // private variables
        karomidb obj_db;
        user obj_user;

        // class variables
        DataSet obj_dataset;
        /// <summary>
        /// Set only inside the disposing branch of Dispose(bool), so a second Dispose call does
        /// nothing, while a finalizer pass leaves it false.
        /// </summary>
        private bool IsDisposed = false;


        /// <summary>
        /// Leaves obj_dataset null, so ifexists is false and the record properties return their
        /// empty defaults until load, loaddefaultcontent or datarow runs.
        /// </summary>
        public contenttype()
        {

        }




        /// <summary>
        /// The helper's configdb, sessiondb and datadb strings are prefixed to table names. Its
        /// nolock and rowlock strings follow the table names in every statement this class builds,
        /// so the helper must be assigned before any query method runs.
        /// </summary>
        public karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }

        /// <summary>
        /// This user's user_kid is written as creator by add, by the public addprocess and
        /// addassociated, and by addtempl. checkUserId calls getdefaultcreator on this object
        /// during import.
        /// </summary>
        public user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }

        /// <summary>
        /// Builds the record from a row fetched elsewhere instead of querying. Clone copies the
        /// parent DataSet's schema without its data, then the single row is copied into table 0, so
        /// ifexists becomes true. The positional properties only give meaningful values if the
        /// parent used the selectedcolumns column order.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            //load properties from parent
            obj_dataset = obj_parentdataset.Clone();
            // ImportRow copies the values into the cloned table; obj_row itself stays in its
            // parent table.
            obj_dataset.Tables[0].ImportRow(obj_row);
        }

        /// <summary>
        /// Column list getallobjects uses to give every content type the same list-row shape.
        /// primaryid and objectid both carry content_typeid, and objectname and displayname both
        /// carry type_name. createdby is the adding user's last name. mode, module_linked,
        /// objecttype '2006' and moduleid '2' are constants.
        /// </summary>
        public string allobjectscolumn
        {
            get
            {
                return "kb_contenttypes.content_typeid \"primaryid\",kb_contenttypes.content_typeid \"objectid\",kb_contenttypes.type_name \"objectname\"," +
                    "kb_contenttypes.type_name \"displayname\",portal_user.user_lastname \"createdby\",kb_contenttypes.addeddate \"createddate\",0 \"mode\",cast(0 as int) \"module_linked\",cast('2006' as varchar(20)) \"objecttype\",cast('2' as varchar(20)) \"moduleid\"";
            }
        }

        /// <summary>
        /// True only when a record has been loaded and table 0 holds at least one row. After
        /// loaddefaultcontent table 0 can hold several rows, and the properties still read only the
        /// first.
        /// </summary>
        public bool ifexists
        {
            get
            {
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Column 0, content_typeid, or null when nothing is loaded. Most methods that splice
        /// this.id into SQL test ifexists first. Where they do not, a null id makes Replace throw
        /// NullReferenceException, which their catch logs.
        /// </summary>
        public string id
        {
            get
            {
                if (ifexists == true)
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                else
                    return null;
            }
        }

        public string typename
        {
            get
            {
                if (ifexists == true)
                    return obj_dataset.Tables[0].Rows[0][1].ToString();
                else
                    return null;
            }
        }

        /// <summary>
        /// Column 2. The integer properties convert through the cell's string form, so the column
        /// must hold an integer. A DBNull cell becomes an empty string, on which Convert.ToInt32
        /// throws FormatException.
        /// </summary>
        public int istag
        {
            get
            {
                if (ifexists == true)
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][2].ToString());
                else
                    return 0;
            }
        }

        public string description
        {
            get
            {
                if (ifexists == true)
                    return obj_dataset.Tables[0].Rows[0][3].ToString();
                else
                    return null;
            }
        }

        public string addedby
        {
            get
            {
                if (ifexists == true)
                    return obj_dataset.Tables[0].Rows[0][4].ToString();
                else
                    return null;
            }
        }

        /// <summary>
        /// Column 5 is portal_user.user_lastname from the join in load, not a kb_contenttypes
        /// column. addedby at index 4 is the raw user id.
        /// </summary>
        public string addedbyname
        {
            get
            {
                if (ifexists == true)
                    return obj_dataset.Tables[0].Rows[0][5].ToString();
                else
                    return null;
            }
        }

        public string addeddate
        {
            get
            {
                if (ifexists == true)
                    return obj_dataset.Tables[0].Rows[0][6].ToString();
                else
                    return null;
            }
        }

        /// <summary>
        /// Returns -1 when nothing is loaded, while the other integer properties return 0.
        /// </summary>
        public int isdefault
        {
            get
            {
                if (ifexists == true)
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][7].ToString());
                else
                    return -1;
            }
        }

        /// <summary>
        /// Column 8 reads doc_type, the value add and edit receive as int_isdocreq.
        /// </summary>
        public int doctype
        {
            get
            {
                if (ifexists == true)
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][8].ToString());
                else
                    return 0;
            }
        }

        public string recordkey
        {
            get
            {
                if (ifexists == true)
                    return obj_dataset.Tables[0].Rows[0][9].ToString();
                else
                    return null;
            }
        }

        public string icontype
        {
            get
            {
                if (ifexists == true)
                    return obj_dataset.Tables[0].Rows[0][10].ToString();
                else
                    return null;
            }
        }

        public string docnokey
        {
            get
            {
                if (ifexists == true)
                    return obj_dataset.Tables[0].Rows[0][11].ToString();
                else
                    return null;
            }
        }

        public string docexpirykey
        {
            get
            {
                if (ifexists == true)
                    return obj_dataset.Tables[0].Rows[0][12].ToString();
                else
                    return null;
            }
        }

        /// <summary>
        /// Columns 13 to 15 (ispdf, isthumbnail, watermark) are written only by
        /// update_fileconfiguration; the INSERT in addcontenttype leaves them out.
        /// </summary>
        public int ispdf
        {
            get
            {
                if (ifexists == true)
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][13].ToString());
                else
                    return 0;
            }
        }

        public int isthumbnail
        {
            get
            {
                if (ifexists == true)
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][14].ToString());
                else
                    return 0;
            }
        }

        public string watermark
        {
            get
            {
                if (ifexists == true)
                    return obj_dataset.Tables[0].Rows[0][15].ToString();
                else
                    return null;
            }
        }

        /// <summary>
        /// Column 16 is sec_action. add and edit write it from int_secmetadata, and export writes
        /// it as the secaction attribute.
        /// </summary>
        public int action
        {
            get
            {
                if (ifexists == true)
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][16].ToString());
                else
                    return 0;
            }
        }

        /// <summary>
        /// Posts an event for the loaded record. The in-memory row is turned into a model string
        /// and wrapped, together with the record id, object type 2006 and the caller's action id,
        /// in an Event envelope for a new eventms. Because the model comes from obj_dataset rather
        /// than the database, the event describes whatever that row held when raisevent runs. This
        /// method has no catch of its own; its callers' catch blocks handle its exceptions.
        /// </summary>
        public int raisevent(string str_actionid)
        {
            int int_ret = -1;
            string str_xfromvalue;
            bool bool_sendtoserver = false;
            // xform.converttoxform serialises row 0 under the name dmscontenttype. With nothing
            // loaded, Rows[0] throws before any event is built.
            Fendetec.Util.xform.converttoxform(obj_dataset.Tables[0].Rows[0], "dmscontenttype", out str_xfromvalue);
            string str_post = "<Event><source><objectid>" + this.id + "</objectid><objecttype>2006</objecttype><actionid>" + str_actionid + "</actionid><model>" + str_xfromvalue + "</model></source></Event>";
            Fendetec.Messaging.eventms obj_event = null;
            Fendetec.Messaging.eventms obj_systemevent = new Fendetec.Messaging.eventms();
            obj_systemevent.db = obj_db;
            obj_systemevent.loggedinuser = obj_user;
            // addevent receives the literal module "2", the record id, object type "2006", the
            // action id, the number 3, an empty string and the envelope. The status it returns
            // becomes the method's result.
            int_ret = obj_systemevent.addevent("2", this.id, "2006", str_actionid, 3, "", str_post, out obj_event, out bool_sendtoserver);

            if (int_ret != (int)errorlist.success)
                return int_ret;

            if (obj_event != null)
                obj_event.Dispose();
            obj_event = null;

            obj_systemevent.Dispose();
            obj_systemevent = null;

            return int_ret;
        }

        /// <summary>
        /// Order matters: the properties read this list by position. Index 0 is content_typeid, 1
        /// type_name, 2 istag, 3 description, 4 addedby, 5 portal_user.user_lastname, 6 addeddate,
        /// 7 isdefault, 8 doc_type, continuing up to 16 sec_action. Inserting or moving a column
        /// shifts every later property. load and loaddefaultcontent both select with this list, and
        /// a row given to datarow needs the same shape.
        /// </summary>
        public string selectedcolumns
        {
            get
            {
                return "kb_contenttypes.content_typeid,type_name,istag,description,addedby,portal_user.user_lastname,addeddate addeddate,isdefault,doc_type,recordkey,icon_type,docno_key,docexpiry_key,ispdf,isthumbnail,watermark,sec_action";
            }
        }

        /// <summary>
        /// Replaces obj_dataset with the row for str_contentid, and ifexists afterwards reports
        /// whether a row came back. The inner join on portal_user means a content type whose
        /// addedby has no portal_user row is not found either. A null str_contentid throws at
        /// Replace and is reported as methodexception.
        /// </summary>
        public int load(string str_contentid)
        {
            //constructs
            string str_SQL = "";
            int err_stat = -1;

            try
            {
                // Quotes in the id are doubled before it is placed inside the literal; for example
                // a'b is written as 'a''b'.
                str_SQL = "Select " + this.selectedcolumns + "  "
                + "from " + obj_db.configdb + "kb_contenttypes kb_contenttypes " + obj_db.nolock + " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on portal_user.user_kid = kb_contenttypes.addedby "
                + "Where content_typeid = '" + str_contentid.Replace("'", "''") + "'";

                err_stat = obj_db.GetDataSet(str_SQL, out obj_dataset);

                if (err_stat != 0)
                    return err_stat;
            }
            catch (Exception e)
            {
                // The exception is logged with the SQL built so far and reported as
                // errorlist.methodexception. A nonzero GetDataSet status is instead returned
                // unchanged from inside the try.
                obj_db.logerror(e, "Fendetec.DMS.contenttype.load", str_SQL);
                err_stat = (int)errorlist.methodexception;
            }

            return err_stat;
        }

        /// <summary>
        /// Loads every content type linked to an object into obj_dataset, ordered by type_name. The
        /// properties then describe only the first of them in that order.
        /// </summary>
        public int loaddefaultcontent(string str_objectid, string str_objecttype)
        {
            //constructs
            string str_SQL = "";
            int err_stat = -1;

            try
            {
                // Object type "2001" finds links in kb_rep_contenttype under configdb; any other
                // type uses kb_ref_contenttype under datadb. Both forms also require a portal_user
                // row for the content type's addedby.
                if (str_objecttype == "2001")
                {
                    str_SQL = "Select " + this.selectedcolumns + " "
                    + "from " + obj_db.configdb + "kb_contenttypes " + obj_db.nolock + " inner join " + obj_db.configdb + "kb_rep_contenttype kb_rep_contenttype " + obj_db.nolock + " on  "
                    + "kb_rep_contenttype.object_id='" + str_objectid.Replace("'", "''") + "' and kb_rep_contenttype.object_typeid='" + str_objecttype.Replace("'", "''") + "' and kb_rep_contenttype.content_typeid=kb_contenttypes.content_typeid inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on portal_user.user_kid = kb_contenttypes.addedby order by type_name";
                }
                else
                {
                    str_SQL = "Select " + this.selectedcolumns + " "
                    + "from " + obj_db.configdb + "kb_contenttypes " + obj_db.nolock + " inner join " + obj_db.datadb + "kb_ref_contenttype kb_ref_contenttype " + obj_db.nolock + " on  "
                    + "kb_ref_contenttype.object_id='" + str_objectid.Replace("'", "''") + "' and kb_ref_contenttype.object_typeid='" + str_objecttype.Replace("'", "''") + "' and kb_ref_contenttype.content_typeid=kb_contenttypes.content_typeid inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on portal_user.user_kid = kb_contenttypes.addedby order by type_name";
                }

                // This replaces whatever record was loaded before. If no link matches, ifexists
                // reports false afterwards.
                err_stat = obj_db.GetDataSet(str_SQL, out obj_dataset);

                if (err_stat != 0)
                    return err_stat;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.contenttype.loaddefaultcontent", str_SQL );
                err_stat = (int)errorlist.methodexception;
            }

            return err_stat;
        }

        /// <summary>
        /// Validates the name and description, makes a new id, and hands off to addcontenttype with
        /// the current user as creator. On success obj_contenttype is a new, loaded instance that
        /// the caller owns and must dispose. This instance is left unchanged.
        /// </summary>
        public int add(
            string str_typename,
            string str_desc,
            int int_isdocreq,
            string str_recordkey,
            string str_icontype,
            string str_docno,
            string str_expiredate,
            int int_secmetadata, 
            out contenttype obj_contenttype
            )
        {
            int err_stat = -1;
            string str_SQL = "";
            string str_guid = "";
            obj_contenttype = null;

            try
            {
                // A false result from either ValidateParameter call maps to
                // contenttype_empty_typename or contenttype_invalid_description, before any
                // database access.
                if (glbfunctions.ValidateParameter(str_typename, true, true, false, 50) == false)
                    return (int)errorlist.contenttype_empty_typename;

                if (glbfunctions.ValidateParameter(str_desc, true, false, false, 250) == false)
                    return (int)errorlist.contenttype_invalid_description;

                // getuniquenumber takes the current user's user_kid. If obj_user is not set this
                // throws, and the catch reports it as methodexception.
                str_guid = glbfunctions.getuniquenumber(obj_user.user_kid);
                err_stat = addcontenttype(str_guid, str_typename, str_desc, obj_user.user_kid, int_isdocreq, str_recordkey, str_icontype, str_docno, str_expiredate, int_secmetadata, out obj_contenttype);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.contenttype.add", str_SQL);
                err_stat = (int)errorlist.methodexception;
            }

            return err_stat;
        }

        /// <summary>
        /// Shared by add and by import's setcontenttypes; the latter passes the exported id and a
        /// mapped creator instead of a fresh id and the current user. The method refuses a name
        /// already in use, inserts the row, loads it into a new instance, and raises event 2E0401
        /// from that instance.
        /// </summary>
        private int addcontenttype(
            string str_contenttypeid,
            string str_typename,
            string str_desc,
            string str_user,
            int int_isdocreq,
            string str_recordkey,
            string str_icontype,
            string str_docno,
            string str_expiredate,
            int int_secmetadata,
            out contenttype obj_contenttype
            )
        {
            obj_contenttype = null;
            int err_stat = -1;
            string str_SQL = string.Empty;
            string str_result = string.Empty;
            //check for unique content type name

            try
            {
                // Counts rows with the same type_name across the whole table, and one match is
                // enough to return contenttype_alreadyexists. The count string returned is
                // converted with Convert.ToInt32, so it must be numeric.
                str_SQL = "Select Count(*) from " + obj_db.configdb + "kb_contenttypes " + obj_db.nolock + " Where type_name = N'" + str_typename.Replace("'", "''") + "'";
                err_stat = obj_db.GetSingleValue(str_SQL, 0, out str_result);

                if (err_stat != 0)
                    return err_stat;
                if (Convert.ToInt32(str_result) > 0)
                    return (int)errorlist.contenttype_alreadyexists;


                // istag and isdefault are inserted as 0 and addeddate as the server's getdate().
                // int_isdocreq goes to doc_type and int_secmetadata to sec_action. Values written
                // with the N prefix are Unicode string literals.
                str_SQL = "Insert into " + obj_db.configdb + "kb_contenttypes " + obj_db.rowlock + " (content_typeid,type_name,istag,description,addedby,addeddate,isdefault,doc_type,recordkey,icon_type,docno_key,docexpiry_key,sec_action) "
                + "values ('" + str_contenttypeid.Replace("'", "''") + "',N'" + str_typename.Replace("'", "''") + "',0,N'" + str_desc.Replace("'", "''") + "','" + str_user.Replace("'", "''") + "',getdate(),0," + int_isdocreq + ",'" + str_recordkey.Replace("'", "''") + "',N'" + str_icontype.Replace("'", "''") + "','" + str_docno.Replace("'", "''") + "','" + str_expiredate.Replace("'", "''") + "'," + int_secmetadata + ")";
                err_stat = obj_db.Execute(str_SQL);

                if (err_stat != 0)
                    return err_stat;
                // The new instance reloads the row through load instead of being built from the
                // arguments. As a result it carries addeddate and the creator's last name from the
                // join, and raisevent has a row to serialise.
                obj_contenttype = new contenttype();
                obj_contenttype.db = obj_db;
                obj_contenttype.loggedinuser = obj_user;
                err_stat = obj_contenttype.load(str_contenttypeid);
                if (err_stat != 0)
                    return err_stat;

                err_stat = obj_contenttype.raisevent("2E0401");
                if (err_stat != 0)
                    return err_stat;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.contenttype.addcontenttype", "");
            }
            return err_stat;
        }

        /// <summary>
        /// Changes name, description, doc_type, recordkey, icon_type, docno_key, docexpiry_key and
        /// sec_action of the loaded record; istag, isdefault and the file settings are untouched.
        /// obj_dataset is not reloaded afterwards, so the properties keep the values from before
        /// the edit until load runs again.
        /// </summary>
        public int edit(
            string str_typename,
            string str_desc,
            int int_isdocreq,
            string str_recordkey,
            string str_icontype,
            string str_docno,
            string str_expiredate,
            int int_secmetadata
            )
        {
            int err_stat = -1;
            string str_SQL = "";
            string str_result = "";

            try
            {
                if (this.ifexists == false)
                    return (int)errorlist.contenttype_notexists;

                if (glbfunctions.ValidateParameter(str_typename, true, true, true, 200) == false)
                    return (int)errorlist.contenttype_empty_typename;

                if (glbfunctions.ValidateParameter(str_desc, false, false, false, 1000) == false)
                    return (int)errorlist.contenttype_invalid_description;

                //check for unique content type name
                string str_countSQL = "Select Count(*) from " + obj_db.configdb + "kb_contenttypes " + obj_db.nolock + " Where type_name = N'" + str_typename.Replace("'", "''") + "' and content_typeid <>'" + this.id.Replace("'", "''") + "'";
                // The uniqueness check excludes this record's own id, so saving under an unchanged
                // name passes. A failure of the count query itself is reported as
                // contenttype_validationerror rather than the database status.
                err_stat = obj_db.GetSingleValue(str_countSQL, 0, out str_result);
                if (err_stat != 0)
                {
                    err_stat = (int)errorlist.contenttype_validationerror;
                    return err_stat;
                }
                if (Convert.ToInt32(str_result) > 0)
                    return (int)errorlist.contenttype_alreadyexists;

                str_SQL = "Update " + obj_db.configdb + "kb_contenttypes " + obj_db.rowlock + " set type_name = N'" + str_typename.Replace("'", "''") + "', description = N'" + str_desc.Replace("'", "''") + "', doc_type = " + int_isdocreq + ",recordkey = '" + str_recordkey.Replace("'", "''") + "',icon_type = N'" + str_icontype.Replace("'", "''") + "',docno_key = '" + str_docno.Replace("'", "''") + "',docexpiry_key = '" + str_expiredate.Replace("'", "''") + "',sec_action=" + int_secmetadata + " Where content_typeid = '" + this.id.Replace("'", "''") + "'";
                err_stat = obj_db.Execute(str_SQL);

                if (err_stat != 0)
                    return err_stat;

                // raisevent serialises obj_dataset, which still holds the values from before the
                // UPDATE, so the 2E0403 event carries the earlier model.
                err_stat = this.raisevent("2E0403");
                if (err_stat != 0)
                    return err_stat;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.contenttype.edit", str_SQL);
                err_stat = (int)errorlist.methodexception;
            }

            return err_stat;
        }

        /// <summary>
        /// Reports whether a repository links to this content type. bool_result is true when the
        /// lookup finds none; otherwise it is false and str_repositoryname holds that repository's
        /// name. delete does not call this, so callers that want the check run it first.
        /// </summary>
        public int deletevalidation(out bool bool_result, out string str_repositoryname)
        {
            bool_result = false;
            str_repositoryname = "";
            int err_stat = -1;
            string str_SQL = "";
            string str_result = "";
            Fendetec.DMS.SqlStorage.sqlrepository obj_rep = null;
            try
            {
                // Only links with object_typeid '2001' that still have a kb_repository row count.
                // GetSingleValue returns one object_id, so with several links one repository name
                // is reported.
                str_SQL = "Select object_id from " + obj_db.configdb + "kb_rep_contenttype kb_rep_contenttype " + obj_db.nolock + " inner join " + obj_db.configdb + "kb_repository kb_repository " + obj_db.nolock + "  on kb_rep_contenttype.content_typeid = '" + this.id.Replace("'", "''") + "' and object_typeid = '2001' and kb_rep_contenttype.object_id=kb_repository.repository_id";
                err_stat = obj_db.GetSingleValue(str_SQL, 0, out str_result);
                if (err_stat != 0)
                    return err_stat;


                // An empty lookup result is treated as no linked repository.
                if (str_result != "")
                {
                    bool_result = false;
                    obj_rep = new Fendetec.DMS.SqlStorage.sqlrepository();
                    obj_rep.db = obj_db;
                    obj_rep.loggedinuser = obj_user;
                    // The status of sqlrepository.load becomes the method's result, so a linked
                    // repository that fails to load returns that status with bool_result false.
                    err_stat = obj_rep.load(str_result);
                    str_repositoryname = obj_rep.name;
                    obj_rep.Dispose();
                    obj_rep = null;
                }
                else
                    bool_result = true;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.contenttype.deletevalidation", str_SQL);
                err_stat = (int)errorlist.methodexception;
            }

            return err_stat;
        }

        /// <summary>
        /// Removes the record and its dependent rows in a fixed order: event configuration rows
        /// keyed by source_objectid, associated actions, processes, templates, items via
        /// deletecontenttypeitems, and finally the content type row. A nonzero status at any step
        /// ends the method, and in that case the content type row is still present. The 2E0405
        /// event is raised last; it works after the row is gone because raisevent reads the
        /// in-memory row.
        /// </summary>
        public int delete()
        {
            int err_stat = -1;
            string str_SQL = "";

            try
            {
                if (this.ifexists == false)
                    return (int)errorlist.contenttype_notexists;



                //delete events
                str_SQL = "Delete from " + obj_db.configdb + "portal_msg_event_config " + obj_db.rowlock + " where source_objectid='" + this.id.Replace("'", "''") + "'";
                // Event configuration rows are matched only on source_objectid equal to this id,
                // with no object type condition.
                err_stat = obj_db.Execute(str_SQL);
                if (err_stat != 0)
                    return err_stat;

                //delete associated
                str_SQL = "Delete from " + obj_db.configdb + "kb_contenttype_action " + obj_db.rowlock + " Where contenttype_id = '" + this.id.Replace("'", "''") + "'";
                err_stat = obj_db.Execute(str_SQL);
                if (err_stat != 0)
                    return err_stat;

                //delete process
                str_SQL = "Delete from " + obj_db.configdb + "kb_contenttype_process " + obj_db.rowlock + " Where contenttype_id = '" + this.id.Replace("'", "''") + "'";
                err_stat = obj_db.Execute(str_SQL);
                if (err_stat != 0)
                    return err_stat;

                //delete template
                str_SQL = "Delete from " + obj_db.configdb + "kb_contenttype_template " + obj_db.rowlock + " Where contenttype_id = '" + this.id.Replace("'", "''") + "'";
                err_stat = obj_db.Execute(str_SQL);
                if (err_stat != 0)
                    return err_stat;

                // deletecontenttypeitems repeats the ifexists check, which has already passed at
                // this point.
                err_stat = deletecontenttypeitems();
                if (err_stat != 0)
                    return err_stat;

                //delete content 
                str_SQL = "Delete from " + obj_db.configdb + "kb_contenttypes " + obj_db.rowlock + " Where content_typeid = '" + this.id.Replace("'", "''") + "'";
                err_stat = obj_db.Execute(str_SQL);
                if (err_stat != 0)
                    return err_stat;

                // Raised only after every DELETE has returned zero; the event's status is the
                // method's result.
                err_stat = this.raisevent("2E0405");
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.contenttype.delete", str_SQL);
                err_stat = (int)errorlist.methodexception;
            }

            return err_stat;
        }

        /// <summary>
        /// Removes every kb_contenttype_items row for the loaded record. delete calls it as one of
        /// its steps, and it can also clear the links before new ones are added with
        /// addcontenttypeitems.
        /// </summary>
        public int deletecontenttypeitems()
        {
            int err_stat = -1;
            string str_SQL = "";

            try
            {
                if (this.ifexists == false)
                    return (int)errorlist.contenttype_notexists;

                str_SQL = "Delete from " + obj_db.configdb + "kb_contenttype_items " + obj_db.rowlock + " Where content_typeid='" + this.id.Replace("'", "''") + "'";
                err_stat = obj_db.Execute(str_SQL);
                if (err_stat != 0)
                    return err_stat;

            }
            catch (Exception e)
            {
                // Errors are logged under the delete method's name, so entries from a direct call
                // look like entries from delete.
                obj_db.logerror(e, "Fendetec.DMS.contenttype.delete", str_SQL);
                err_stat = (int)errorlist.methodexception;
            }

            return err_stat;
        }

        /// <summary>
        /// Links a process to this content type, with the current user as creator. The private
        /// overload below does the work, and importprocess also calls it with a creator id mapped
        /// from the imported XML.
        /// </summary>
        public int addprocess(string str_objectid, string str_eventid, string str_callback)
        {
            int err_stat = -1;
            string str_SQL = "";

            try
            {
                err_stat = addprocess(str_objectid, str_eventid, str_callback, obj_user.user_kid);
            }

            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.contenttype.addprocess", str_SQL);
                err_stat = (int)errorlist.methodexception;
            }

            return err_stat;
        }

        /// <summary>
        /// Takes the creator explicitly, checks ifexists and writes the row. Its catch only logs,
        /// so an exception before Execute returns the initial -1 rather than methodexception.
        /// </summary>
        private int addprocess(string str_objectid, string str_eventid, string str_callback, string str_user)
        {
            string str_SQL = string.Empty;
            int err_stat = -1;
            try
            {
                if (this.ifexists == false)
                    return (int)errorlist.contenttype_notexists;

                // object_type is always written as '9001'. Export does not carry this column, so a
                // re-imported process gets the same constant from here.
                str_SQL = "Insert into " + obj_db.configdb + "kb_contenttype_process " + obj_db.rowlock + " (contenttype_id,object_id,object_type,event_id,addedby,call_backevent) "
                + "Values ('" + this.id.Replace("'", "''") + "','" + str_objectid.Replace("'", "''") + "','9001','" + str_eventid.Replace("'", "''") + "','" + str_user.Replace("'", "''") + "','" + str_callback.Replace("'", "''") +"')";

                err_stat = obj_db.Execute(str_SQL);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.contenttype.addprocess(4 parameters)", str_SQL);
            }

            return err_stat;
        }

        /// <summary>
        /// Links an associated process with an order position, with the current user as creator;
        /// importassociatedprocesses uses the private overload with a mapped creator.
        /// </summary>
        public int addassociated(string str_objectid, int int_orderid)
        {
            int err_stat = -1;
            string str_SQL = "";

            try
            {
                err_stat = addassociated(str_objectid, int_orderid, obj_user.user_kid); 
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.contenttype.addassociated", str_SQL);
                err_stat = (int)errorlist.methodexception;
            }

            return err_stat;
        }

        private int addassociated(string str_objectid, int int_orderid, string str_user)
        {
            string str_SQL = string.Empty;
            int err_stat = -1;
            try
            {
                if (this.ifexists == false)
                    return (int)errorlist.contenttype_notexists;

                // object_type is written as '9', the same constant exportassociated emits as type.
                // int_orderid is placed in the statement as a bare number, and getassociated sorts
                // by it.
                str_SQL = "Insert into " + obj_db.configdb + "kb_contenttype_action " + obj_db.rowlock + " (contenttype_id,object_id,object_type,order_id,addedby) "
                + "Values ('" + this.id.Replace("'", "''") + "','" + str_objectid.Replace("'", "''") + "','9'," + int_orderid + ",'" + str_user.Replace("'", "''") +"')";

                err_stat = obj_db.Execute(str_SQL);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.contenttype.addassociated(3 parameters)", str_SQL );
            }

            return err_stat;
        }

        /// <summary>
        /// Clears every process link for the loaded record. importprocess calls it before re-adding
        /// the exported events, so an import replaces the list instead of appending to it.
        /// </summary>
        public int truncate_process()
        {
            int err_stat = -1;
            string str_SQL = "";

            try
            {
                if (this.ifexists == false)
                    return (int)errorlist.contenttype_notexists;

                str_SQL = "Delete from " + obj_db.configdb + "kb_contenttype_process " + obj_db.rowlock + " where contenttype_id = '" + this.id.Replace("'", "''") + "'";
                err_stat = obj_db.Execute(str_SQL);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.contenttype.truncate_process", str_SQL);
                err_stat = (int)errorlist.methodexception;
            }

            return err_stat;
        }

        /// <summary>
        /// Clears every associated-process link for the loaded record. importassociatedprocesses
        /// calls it before adding the imported entries, so their order_id values start from a clean
        /// list.
        /// </summary>
        public int truncate_associated()
        {
            int err_stat = -1;
            string str_SQL = "";

            try
            {
                if (this.ifexists == false)
                    return (int)errorlist.contenttype_notexists;

                str_SQL = "Delete from " + obj_db.configdb + "kb_contenttype_action " + obj_db.rowlock + " Where contenttype_id = '" + this.id.Replace("'", "''") + "'";
                err_stat = obj_db.Execute(str_SQL);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.contenttype.truncate_associated", str_SQL);
                err_stat = (int)errorlist.methodexception;
            }

            return err_stat;
        }

        /// <summary>
        /// Returns the process links of the loaded record with definition name and creator last
        /// name. Columns by index: 0 object_id, 1 event_id, 2 definition_name, 3 user_lastname, 4
        /// created_date, 5 addedby, 6 call_backevent; exportprocess reads 0, 1, 5 and 6. The inner
        /// joins drop any link whose object_id has no wf_definition row or whose addedby has no
        /// portal_user row.
        /// </summary>
        public int getprocess(
            out DataSet obj_ds)
        {
            obj_ds = null;
            int err_stat = -1;
            string str_SQL = "";

            try
            {
                if (this.ifexists == false)
                    return (int)errorlist.contenttype_notexists;


                str_SQL = "select kb_contenttype_process.object_id"
                            + ",kb_contenttype_process.event_id"
                            + ",wf_definition.definition_name"
                            + ",portal_user.user_lastname"
                            + ",kb_contenttype_process.created_date"
                            + ",kb_contenttype_process.addedby"
                            + ",kb_contenttype_process.call_backevent"
                            + " from " + obj_db.configdb + "kb_contenttype_process kb_contenttype_process " + obj_db.nolock + "inner join " + obj_db.sessiondb + "portal_user portal_user"
                            + " " + obj_db.nolock + "on portal_user.user_kid = kb_contenttype_process.addedby "

                            + " inner join " + obj_db.configdb + "wf_definition wf_definition " + obj_db.nolock + " on kb_contenttype_process.object_id = wf_definition.definition_id and contenttype_id ='" + this.id.Replace("'", "''") + "'";

                err_stat = obj_db.GetDataSet(str_SQL, out obj_ds);
            }
            catch (Exception e)
            {
                // Errors from this method are logged under the getassociated name.
                obj_db.logerror(e, "Fendetec.DMS.contenttype.getassociated", str_SQL);
                err_stat = (int)errorlist.methodexception;
            }

            return err_stat;
        }

        /// <summary>
        /// Returns object_id, object_type and call_backevent of the processes registered for one
        /// event id. There are no joins, so links without a matching definition or creator row are
        /// included here, unlike in getprocess.
        /// </summary>
        public int getprocessbyevent(
             string str_eventid,
             out DataSet obj_ds)
        {
            obj_ds = null;
            string str_SQL = "";
            int err_stat = -1;

            try
            {
                if (this.ifexists == false)
                    return (int)errorlist.contenttype_notexists;

                str_SQL = "select object_id,object_type,call_backevent from " + obj_db.configdb + "kb_contenttype_process"
                            + obj_db.nolock + "where contenttype_id ='" + this.id.Replace("'", "''") + "' and event_id='"
                            + str_eventid.Replace("'", "''") + "'";

                err_stat = obj_db.GetDataSet(str_SQL, out obj_ds);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.contenttype.getprocessbyevent", str_SQL);
                err_stat = (int)errorlist.methodexception;
            }

            return err_stat;
        }

        /// <summary>
        /// Columns by index: 0 object_id, 1 and 2 both definition_name, 3 user_lastname, 4
        /// created_date, 5 order_id, 6 addedby, with rows sorted by order_id. exportassociated
        /// reads 0, 4, 5 and 6 by these positions. As in getprocess, the inner joins omit links
        /// without a definition or creator row.
        /// </summary>
        public int getassociated(
            out DataSet obj_ds)
        {
            obj_ds = null;
            int err_stat = -1;
            string str_SQL = "";

            try
            {
                if (this.ifexists == false)
                    return (int)errorlist.contenttype_notexists;


                str_SQL = "select kb_contenttype_action.object_id"
                            + ",wf_definition.definition_name"
                            + ",wf_definition.definition_name"
                            + ",portal_user.user_lastname"
                            + ",kb_contenttype_action.created_date"
                            + ",kb_contenttype_action.order_id"
                            + ",kb_contenttype_action.addedby"
                            + " from " + obj_db.configdb + "kb_contenttype_action kb_contenttype_action " + obj_db.nolock + "inner join " + obj_db.sessiondb + "portal_user portal_user"
                            + " " + obj_db.nolock + "on portal_user.user_kid = kb_contenttype_action.addedby "

                            + " inner join " + obj_db.configdb + "wf_definition wf_definition " + obj_db.nolock + " on kb_contenttype_action.object_id = wf_definition.definition_id where contenttype_id ='" + this.id.Replace("'", "''") + "' order by order_id ";

                err_stat = obj_db.GetDataSet(str_SQL, out obj_ds);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.contenttype.getassociated", str_SQL);
                err_stat = (int)errorlist.methodexception;
            }

            return err_stat;
        }

        /// <summary>
        /// The out parameter shares its name with the field obj_dataset and hides it inside this
        /// method. The assignments here fill the caller's variable and leave the loaded record
        /// alone.
        /// </summary>
        public int getobjects(out DataSet obj_dataset)
        {
            obj_dataset = null;
            int err_stat = -1;

            try
            {
                if (this.ifexists == false)
                    return (int)errorlist.contenttype_notexists;
                err_stat = getformobjects(out obj_dataset);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.contenttype.getobjects", "");
            }
            return err_stat;
        }

        /// <summary>
        /// Lists every content type in the allobjectscolumn shape, ordered by type_name. It does
        /// not read obj_dataset, so it works on an instance with nothing loaded as long as db is
        /// set. Content types whose addedby has no portal_user row are left out by the inner join.
        /// </summary>
        public int getallobjects(out DataSet obj_conttypeds)
        {
            //initialize variable
            obj_conttypeds = null;
            string str_SQL = "";
            int err_stat = -1;


            try
            {
                //load the record set
                str_SQL = "select " + allobjectscolumn + " from " + obj_db.configdb + "kb_contenttypes kb_contenttypes" + obj_db.nolock + " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on portal_user.user_kid = kb_contenttypes.addedby order by kb_contenttypes.type_name";

                err_stat = obj_db.GetDataSet(str_SQL, out obj_conttypeds);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.contenttype.getallobjects", str_SQL );
            }

            return err_stat;
        }


        /// <summary>
        /// Concatenates an instance template for every form linked to the record inside one model
        /// element. For two linked forms with templates T1 and T2, str_xml becomes
        /// &lt;model&gt;T1T2&lt;/model&gt;; with no linked forms it stays empty. Column 1 of each
        /// getobjects row is the form id that is loaded.
        /// </summary>
        public int getinstancexml(out string str_xml)
        {
            str_xml = "";
            string str_objectid = "";
            string str_instancetemplate = "";
            int err_stat = -1;

            try
            {
                // This local hides the field of the same name, so disposing it below does not
                // touch the loaded record.
                DataSet obj_dataset = null;

                err_stat = this.getobjects(out obj_dataset);
                if (err_stat != 0)
                    return err_stat;

                if (obj_dataset != null)
                {
                    //loop through all linked forms
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        str_xml = "<model>";
                        // One formversion instance is reused for every row, each load replacing
                        // its contents. Each load's status overwrites err_stat, so the method
                        // returns the status of the last form load.
                        formversion obj_formversion = new formversion();
                        obj_formversion.db = obj_db;
                        obj_formversion.loggedinuser = this.loggedinuser;

                        for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                        {
                            str_objectid = "";
                            str_instancetemplate = "";

                            //get form id
                            str_objectid = obj_dataset.Tables[0].Rows[i][1].ToString();

                            //get instance template for the current form

                            err_stat = obj_formversion.load(str_objectid);

                            str_instancetemplate = glbfunctions.getinstancexml(obj_formversion.formmodel, obj_formversion.formname, "", true);

                            str_xml = str_xml + str_instancetemplate;
                        }
                        str_xml = str_xml + "</model>";

                        obj_formversion.Dispose();
                        obj_formversion = null;
                    }

                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.contenttype.getinstancexml", "");
            }
            return err_stat;
        }

        /// <summary>
        /// Loads the parameters of all the objects linked with content type
        /// </summary>
        /// <param name="str_xml">output parameters xml</param>
        /// <returns></returns>

        public int getparametersxml(out string str_xml)
        {
            // There is no catch here, so exceptions from getparameters or getdataset_itemxml reach
            // the caller. str_xml stays empty when no parameters are found.
            str_xml = "";
            int err_stat = -1;
            DataSet obj_parametersls = null;

            err_stat = getparameters(ref obj_parametersls);
            if (err_stat != 0)
                return err_stat;

            if (obj_parametersls != null)
            {
                if (obj_parametersls.Tables[0].Rows.Count > 0)
                    obj_db.getdataset_itemxml(ref obj_parametersls, out str_xml);
                obj_parametersls.Dispose();
            }
            obj_parametersls = null;

            return err_stat;
        }

        /// <summary>
        /// Loads the parameters of all the objects linked with content type
        /// </summary>
        /// <param name="obj_parameters">output parameters</param>
        /// <returns></returns>

        public int getparameters(ref DataSet obj_parameters)
        {
            // For every form linked to the record, fetches parameters with
            // objects.getallformparameters using column 1 as the form id and the fixed kind "17".
            // The first form's DataSet becomes obj_parameters and each later one is merged into it
            // with DataSet.Merge; for forms A and B, the result is A's DataSet with B's rows
            // merged in. With no linked form, obj_parameters is left as passed. The result is the
            // last getallformparameters status, and there is no catch.
            int err_stat = -1;
            DataSet obj_parametersls = null;
            DataSet obj_dataset = null;

            err_stat = this.getformobjects(out obj_dataset);
            if (err_stat != 0)
                return err_stat;

            if (obj_dataset != null)
            {
                //loop through all linked forms
                if (obj_dataset.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                    {
                        objects obj_objects = new objects();
                        obj_objects.db = obj_db;
                        obj_objects.loggedinuser = obj_user;
                        err_stat = obj_objects.getallformparameters(obj_dataset.Tables[0].Rows[i][1].ToString(), "17", out obj_parametersls);

                        //merges all parameters together
                        if (i == 0)
                            obj_parameters = obj_parametersls;
                        else
                            obj_parameters.Merge(obj_parametersls);

                        obj_objects.Dispose();
                        if (obj_parametersls != null)
                            obj_parametersls.Dispose();
                        obj_parametersls = null;
                    }
                }

                obj_dataset.Dispose();
            }
            obj_dataset = null;

            return err_stat;
        }

        /// <summary>
        /// Creates object xml with associated processes
        /// </summary>
        /// <returns></returns>

        public string getxml()
        {
            string str_contenttypexml = "";
            DataSet obj_formds = null;

            // The status from getformobjects is ignored. A null result or an empty table yields
            // <model></model>, and only the first linked form (row 0, column 1) contributes.
            getformobjects(out obj_formds);

            if (obj_formds != null)
            {
                if (obj_formds.Tables[0].Rows.Count > 0)
                {
                    str_contenttypexml = getcontenttypexml(obj_formds.Tables[0].Rows[0][1].ToString());
                }
                obj_formds.Dispose();
            }

            obj_formds = null;

            //include dependency xml
            str_contenttypexml = "<model>" + str_contenttypexml + "</model>";
            return str_contenttypexml;
        }

        /// <summary>
        /// Loads form version str_versionid and returns the outer XML of the first /model/instance
        /// element in its formmodel, or an empty string when the model is empty or lacks that
        /// element. The load status is ignored and there is no catch, so malformed formmodel XML
        /// throws XmlException to getxml's caller.
        /// </summary>
        private string getcontenttypexml(string str_versionid)
        {
            string str_contenttypexml = "";
            string str_templaterecord = "";
            formversion obj_formversion = new Fendetec.Forms.formversion();
            XmlDocument xdoc_process = new XmlDocument();
            // Clearing XmlResolver stops LoadXml from resolving external DTDs or entities
            // referenced by the stored model.
            xdoc_process.XmlResolver = null;

            obj_formversion.db = obj_db;
            obj_formversion.loggedinuser = obj_user;
            obj_formversion.load(str_versionid);

            str_templaterecord = obj_formversion.formmodel;

            if (str_templaterecord != null && str_templaterecord != "")
            {
                xdoc_process.LoadXml(str_templaterecord);
                XmlNodeList xnl_templaterecord = xdoc_process.SelectNodes("/model/instance");

                if (xnl_templaterecord.Count > 0)
                {
                    str_contenttypexml = xnl_templaterecord[0].OuterXml;
                }
                xnl_templaterecord = null;
                xdoc_process = null;
            }

            obj_formversion.Dispose();

            return str_contenttypexml;

        }

        /// <summary>
        /// Reads the item ids of kind 1702 linked to the record and, when there are any, expands
        /// them through karomiforms.getobjects into obj_formds. Callers take column 1 of those rows
        /// as the form id. With no such items obj_formds stays null and the GetDataSet status is
        /// returned. The method does not test ifexists itself; getobjects does.
        /// </summary>
        private int getformobjects(out DataSet obj_formds)
        {
            obj_formds = null;

            int err_stat = -1;
            string str_SQL = string.Empty;
            DataSet obj_ds;
            karomiforms obj_forms = new karomiforms();

            try
            {

                str_SQL = "select item_id from " + obj_db.configdb + "kb_contenttype_items " + obj_db.nolock + " Where object_type=1702 and content_typeid = '" + this.id.Replace("'", "''") + "'";
                err_stat = obj_db.GetDataSet(str_SQL, out obj_ds);

                obj_forms.db = obj_db;
                obj_forms.loggedinuser = obj_user;
                if (obj_ds.Tables[0].Rows.Count > 0)
                    err_stat = obj_forms.getobjects(ref obj_ds, out obj_formds);

                obj_forms.Dispose();
                obj_forms = null;
                if (obj_ds != null)
                    obj_ds.Dispose();
                obj_ds = null;

            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.contenttype.getformobjects", "");
            }

            return err_stat;
        }

        /// <summary>
        /// Returns the raw kb_rep_contenttype link rows (content type id, object id, object type
        /// id, creator, date) for the loaded record, without joins.
        /// </summary>
        public int getrefcontenttype(out DataSet obj_ds)
        {
            obj_ds = null;

            string str_SQL = string.Empty;
            int err_stat = -1;
            try
            {

                if (this.ifexists == false)
                    return (int)errorlist.contenttype_notexists;

                str_SQL = "select content_typeid,object_id,object_typeid,added_by,added_date from " + obj_db.configdb + "kb_rep_contenttype " + obj_db.nolock + " where content_typeid = '" + this.id.Replace("'", "''") + "'";

                err_stat = obj_db.GetDataSet(str_SQL, out obj_ds);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.contenttype.getrefcontenttype", str_SQL);
            }

            return err_stat;
        }

        /// <summary>
        /// Links one item to the record after passing both values through ValidateParameter. Unlike
        /// most instance methods it does not test ifexists. With nothing loaded, this.id is null,
        /// Replace throws, and the catch logs it and returns -1. setcontenttypes calls it on a
        /// freshly loaded instance.
        /// </summary>
        public int addcontenttypeitems(string str_itemid, string str_objecttype)
        {
            string str_SQL = string.Empty;
            int err_stat = -1;
            try
            {

                if (glbfunctions.ValidateParameter(str_itemid, true, true, true, 30) == false)
                    return (int)errorlist.invalid_itemid;

                if (glbfunctions.ValidateParameter(str_objecttype, true, true, true, 7) == false)
                    return (int)errorlist.invalid_objecttype;

                str_SQL = "Insert into " + obj_db.configdb + "kb_contenttype_items " + obj_db.rowlock + " (content_typeid,item_id,object_type) Values ('" + this.id.Replace("'", "''") + "','" + str_itemid.Replace("'", "''") + "','" + str_objecttype.Replace("'", "''") + "')";

                err_stat = obj_db.Execute(str_SQL);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.contenttype.addcontenttypeitems", str_SQL);
            }

            return err_stat;
        }

        /// <summary>
        /// Delegates to addtempl, which records obj_user.user_kid as created_by. Any status from
        /// addtempl, including contenttype_notexists, is passed through unchanged.
        /// </summary>
        public int addtemplate(string str_objectid, string str_objecttype, int int_iseditable, int int_isdefault, string str_userkid)
        {

            string str_SQL = "";
            int err_stat = -1;

            try
            {
                err_stat = addtempl(str_objectid, str_objecttype, int_iseditable, int_isdefault);
               
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.contenttype.addtemplate", str_SQL);
            }

            return err_stat;
        }

        /// <summary>
        /// Checks that a record is loaded and validates object id and type with ValidateParameter
        /// before inserting. int_iseditable and int_isdefault are written as plain numbers.
        /// </summary>
        private int addtempl(string str_objectid, string str_objecttype, int int_iseditable, int int_isdefault)
        {
            string str_SQL = "";
            int err_stat = -1;

            try
            {
                if (this.ifexists == false)
                    return (int)errorlist.contenttype_notexists;

                if (glbfunctions.ValidateParameter(str_objectid, true, true, true, 30) == false)
                    return (int)errorlist.invalid_itemid;

                if (glbfunctions.ValidateParameter(str_objecttype, true, true, true, 30) == false)
                    return (int)errorlist.invalid_objecttype;

                str_SQL = "Insert into " + obj_db.configdb + "kb_contenttype_template " + obj_db.rowlock + "(contenttype_id,object_id,object_type,created_by,is_editable,is_default) "
                          + "values ('" + this.id.Replace("'", "''") + "','" + str_objectid.Replace("'", "''") + "','" + str_objecttype.Replace("'", "''") + "','" + obj_user.user_kid.Replace("'", "''") + "'," + int_iseditable + "," + int_isdefault + ")";

                err_stat = obj_db.Execute(str_SQL);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.contenttype.addtemplate(5 parameters)", str_SQL); 
                err_stat = (int)errorlist.methodexception;
            }

            return err_stat;
        }

        /// <summary>
        /// Removes every template link for the loaded record; delete runs the same statement as one
        /// of its steps.
        /// </summary>
        public int truncatetemplate()
        {
            int err_stat = -1;
            string str_SQL = "";

            try
            {
                if (this.ifexists == false)
                    return (int)errorlist.contenttype_notexists;

                str_SQL = "Delete from " + obj_db.configdb + "kb_contenttype_template " + obj_db.rowlock + " Where contenttype_id = '" + this.id.Replace("'", "''") + "'";
                err_stat = obj_db.Execute(str_SQL);
                if (err_stat != 0)
                    return err_stat;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.contenttype.truncatetemplate", str_SQL);
                err_stat = (int)errorlist.methodexception;
            }

            return err_stat;
        }

        /// <summary>
        /// Sets the three file settings that the INSERT in addcontenttype leaves out. obj_dataset
        /// is not reloaded, so ispdf, isthumbnail and watermark keep their old values on this
        /// instance until load runs again. No event is raised for this change.
        /// </summary>
        public int update_fileconfiguration(
            int int_ispdf,
            int int_isthumbnail,
            string str_watermark
            )
        {
            int err_stat = -1;
            string str_SQL = "";

            try
            {
                if (this.ifexists == false)
                    return (int)errorlist.contenttype_notexists;

                str_SQL = "Update " + obj_db.configdb + "kb_contenttypes " + obj_db.rowlock + " set ispdf = " + int_ispdf + ", isthumbnail = " + int_isthumbnail + ", watermark = N'" + str_watermark.Replace("'", "''") + "' Where content_typeid = '" + this.id.Replace("'", "''") + "'";
                err_stat = obj_db.Execute(str_SQL);

                if (err_stat != 0)
                    return err_stat;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.contenttype.update_fileconfiguration", str_SQL);
                err_stat = (int)errorlist.methodexception;
            }

            return err_stat;
        }


        /// <summary>
        /// Recreates a content type from XML produced by export. The id comes from the first Object
        /// element. An existing record with that id is removed through delete, which also raises
        /// its delete event. setcontenttypes then inserts the record and its items under the same
        /// id, followed by distribution events, processes and associated processes in that order,
        /// and any nonzero status stops the import. this keeps the deleted record's row; the new
        /// record lives in the local obj_contenttype.
        /// </summary>
        public int import(string str_xml)
        {
            XmlNode obj_node;
            contenttype obj_contenttype;
            string str_contenttypeid = string.Empty;
            int err_stat = -1;

            try
            {
                //get the xml part
                XmlDocument xdoc_serialization = new XmlDocument();
                // As in getcontenttypexml, clearing XmlResolver keeps LoadXml from resolving
                // external DTDs or entities in the imported text.
                xdoc_serialization.XmlResolver = null;
                xdoc_serialization.LoadXml(str_xml);
                // //Object is searched from the document root, so the fragment may sit inside
                // other elements. With several Object elements, only the first one's id is used.
                obj_node = xdoc_serialization.SelectSingleNode("//Object");
                //@id
                xmlutil.getattribute(null, obj_node, "id", out str_contenttypeid);

                //load content type
                err_stat = this.load(str_contenttypeid);
                if (err_stat != 0)
                    return err_stat;

                // Deleting first lets the name uniqueness check in addcontenttype pass when the
                // same record is imported again under its existing name.
                if (this.ifexists == true)
                {
                    err_stat = this.delete();
                    if (err_stat != 0)
                        return err_stat;
                }

                //create content types
                err_stat = setcontenttypes(str_contenttypeid, obj_node, out obj_contenttype);
                if (err_stat != 0)
                    return err_stat;

                //set distribution
                err_stat = importdistribution(str_contenttypeid, obj_node);
                if (err_stat != 0)
                    return err_stat;

                //set processes

                err_stat = importprocess(obj_contenttype, obj_node);
                if (err_stat != 0)
                    return err_stat;

                //set associated processes
                err_stat = importassociatedprocesses(obj_contenttype, obj_node);
                if (err_stat != 0)
                    return err_stat;

                if (obj_contenttype != null)
                    obj_contenttype.Dispose();
                obj_contenttype = null;
            }
            catch (Exception e)
            {
                err_stat = -1;
                obj_db.logerror(e, "Fendetec.DMS.contenttype.import", "");
            }

            return err_stat;
        }

        /// <summary>
        /// Reads the ContentTypes attributes written by contenttypestarts, maps the addedby id
        /// through checkUserId, and calls addcontenttype with the exported id. It then adds every
        /// Items/Item element to the new instance with addcontenttypeitems, stopping at the first
        /// nonzero status.
        /// </summary>
        private int setcontenttypes(string str_contentypeid, XmlNode obj_node, out contenttype obj_contenttype)
        {
            int err_stat = -1;
            obj_contenttype = null;
            string str_typename = "";
            string str_desc = "";
            int int_istag;
            string str_istag = "";
            string str_addedby = "";
            string str_addeduserid = "";
            string str_addeddate = "";
            string str_isdefault = "";
            int int_isdefault;
            string str_doctype = "";
            int int_doctype;
            string str_recordkey = "";
            string str_icontype = "";
            string str_docnokey = "";
            string str_docexpirykey = "";
            string str_action = "";

            //content type values
            int int_action = 0;
            try
            {
                //@name
                XmlNode obj_contenttypenode = obj_node.SelectSingleNode("//ContentTypes");
                // A path starting with // is evaluated from the document root even when called on
                // obj_node. This finds the first ContentTypes element anywhere in the document,
                // and the Items, Process, Distribution and AssociatedProcess lookups behave the
                // same way.
                xmlutil.getattribute(null, obj_contenttypenode, "name", out str_typename);

                //@istag
                xmlutil.getattribute(null, obj_contenttypenode, "istag", out str_istag);
                // Int32.TryParse sets the target to 0 when the text is not a number; for example
                // doctype="x" is stored as doc_type 0.
                Int32.TryParse(str_istag, out int_istag);

                //@description
                xmlutil.getattribute(null, obj_contenttypenode, "description", out str_desc);

                //@addedby
                xmlutil.getattribute(null, obj_contenttypenode, "addedby", out str_addeduserid);

                //@addeddate
                xmlutil.getattribute(null, obj_contenttypenode, "addeddate", out str_addeddate);

                //@isdefault
                xmlutil.getattribute(null, obj_contenttypenode, "isdefault", out str_isdefault);
                Int32.TryParse(str_isdefault, out int_isdefault);

                //@doctype
                xmlutil.getattribute(null, obj_contenttypenode, "doctype", out str_doctype);
                Int32.TryParse(str_doctype, out int_doctype);

                //@recordkey
                xmlutil.getattribute(null, obj_contenttypenode, "recordkey", out str_recordkey);

                //@icontype
                xmlutil.getattribute(null, obj_contenttypenode, "icontype", out str_icontype);

                //@docnokey
                xmlutil.getattribute(null, obj_contenttypenode, "docnokey", out str_docnokey);

                //@docexpirykey
                xmlutil.getattribute(null, obj_contenttypenode, "docexpirykey", out str_docexpirykey);

                //@secaction
                xmlutil.getattribute(null, obj_contenttypenode, "secaction", out str_action);

                // If getdefaultcreator throws, checkUserId returns an empty string, and that
                // becomes addedby.
                str_addedby = checkUserId(str_addeduserid);
                Int32.TryParse(str_action, out int_action);

                err_stat = addcontenttype(str_contentypeid, str_typename, str_desc, str_addedby, int_doctype, str_recordkey, str_icontype, str_docnokey, str_docexpirykey, int_action, out obj_contenttype);
                if (err_stat != 0)
                    return err_stat;

                XmlNodeList xnl_items = obj_node.SelectNodes("//Items/Item");

                string str_itemid = "", str_objecttype = "";
                foreach (XmlNode x_items in xnl_items)
                {
                    xmlutil.getattribute(null, x_items, "id", out str_itemid);
                    xmlutil.getattribute(null, x_items, "objecttype", out str_objecttype);

                    // Items are added through obj_contenttype because addcontenttypeitems keys
                    // each row on its instance's own id, which here is the newly inserted record.
                    err_stat = obj_contenttype.addcontenttypeitems(str_itemid, str_objecttype);
                    if (err_stat != 0)
                        return err_stat;
                }

                obj_contenttypenode = null;
            }
            catch (Exception e)
            {
                err_stat = -1;
                obj_db.logerror(e, "Fendetec.DMS.contenttype.setcontenttypes", "");
            }
            return err_stat;
        }


        /// <summary>
        /// When the XML has Process/Event elements, clears the record's process links and adds one
        /// per element, taking destobjectid, sourceeventid and callbackevent and mapping userid
        /// through checkUserId. With no such elements it returns success and adds nothing.
        /// </summary>
        private int importprocess(contenttype obj_contenttype, XmlNode obj_node)
        {
            XmlNodeList xnl_events;
            int err_stat = -1;
            try
            {
                //load all process events

                xnl_events = obj_node.SelectNodes("//Process/Event");
                // truncate_process runs only when at least one Event element exists, so an empty
                // Process element leaves the current links as they are.
                if (xnl_events.Count > 0)
                {
                    err_stat = obj_contenttype.truncate_process();
                    if (err_stat != 0)
                        return err_stat;
                    string str_destobjectid = "";
                    string str_sourceeventid = "";
                    string str_callevent = "";
                    string str_addeduserid = "";
                    string str_addedby = "";

                    foreach (XmlNode obj_event in xnl_events)
                    {
                        xmlutil.getattribute(null, obj_event, "destobjectid", out str_destobjectid);
                        xmlutil.getattribute(null, obj_event, "sourceeventid", out str_sourceeventid);
                        xmlutil.getattribute(null, obj_event, "callbackevent", out str_callevent);
                        xmlutil.getattribute(null, obj_event, "userid", out str_addeduserid);
                        str_addedby = checkUserId(str_addeduserid);
                        err_stat = obj_contenttype.addprocess(str_destobjectid, str_sourceeventid, str_callevent, str_addedby);
                        if (err_stat != 0)
                            return err_stat;
                    }
                }
                else
                    err_stat = (int)errorlist.success;

                xnl_events = null;

            }
            catch (Exception e)
            {
                err_stat = -1;
                obj_db.logerror(e, "Fendetec.DMS.contenttype.importprocess", "");
            }
            return err_stat;
        }


        /// <summary>
        /// Works on the objectevent entry for source id str_contenttypeid and module "22", the
        /// module exportdistribution lists. If any Distribution/Event elements exist, it loads that
        /// entry, truncates it with "2201" when present, and imports the elements. With none, it
        /// returns success.
        /// </summary>
        private int importdistribution(string str_contenttypeid, XmlNode obj_node)
        {
            XmlNodeList xnl_distevents;
            int err_stat = -1;
            try
            {
                //load all distribution events
                xnl_distevents = obj_node.SelectNodes("//Distribution/Event");
                if (xnl_distevents.Count > 0)
                {
                    objectevent obj_evn = new objectevent();
                    obj_evn.db = obj_db;
                    obj_evn.loggedinuser = obj_user;

                    // A failed loadbysource skips both truncate and import, and its status is
                    // returned.
                    err_stat = obj_evn.loadbysource(str_contenttypeid, "22");
                    if (err_stat == (int)errorlist.success)
                    {
                        if (obj_evn.ifexists)
                        {
                            // The truncate status is overwritten by the import call that follows,
                            // so only the import result reaches the caller.
                            err_stat = obj_evn.truncate("2201");
                        }
                        //read through the dist tags
                        err_stat = obj_evn.import(xnl_distevents);
                    }
                    obj_evn.Dispose();
                    obj_evn = null;
                }
                else
                    err_stat = (int)errorlist.success;

                xnl_distevents = null;

            }
            catch (Exception e)
            {
                err_stat = -1;
                obj_db.logerror(e, "Fendetec.DMS.contenttype.importdistribution", "");
            }
            return err_stat;
        }


        /// <summary>
        /// Replaces the associated-process list with the AssociatedProcess/Object elements in
        /// document order. Each element's id is stored, its orderid is parsed with TryParse, and
        /// its addedby is mapped through checkUserId; a nonzero status from addassociated stops the
        /// loop.
        /// </summary>
        private int importassociatedprocesses(contenttype obj_contenttype, XmlNode obj_node)
        {
            XmlNodeList xnl_process;
            int err_stat = -1;

            try
            {
                //load all associated processes
                xnl_process = obj_node.SelectNodes("//AssociatedProcess/Object");
                if (xnl_process.Count > 0)
                {
                    err_stat = obj_contenttype.truncate_associated();
                    if (err_stat != 0)
                        return err_stat;

                    string str_objectid = "";
                    string str_orderid = "";
                    int int_orderid = 0;
                    string str_addeduserid = "";
                    string str_addedby = "";

                    foreach (XmlNode x_object in xnl_process)
                    {
                        xmlutil.getattribute(null, x_object, "id", out str_objectid);
                        xmlutil.getattribute(null, x_object, "orderid", out str_orderid);
                        // A non-numeric orderid becomes 0.
                        Int32.TryParse(str_orderid, out int_orderid);
                        xmlutil.getattribute(null, x_object, "addedby", out str_addeduserid);
                        str_addedby = checkUserId(str_addeduserid);
                        err_stat = obj_contenttype.addassociated(str_objectid, int_orderid, str_addedby);
                        if (err_stat != 0)
                            return err_stat;
                    }
                }
                else
                    err_stat = (int)errorlist.success;

                xnl_process = null;

            }
            catch (Exception e)
            {
                err_stat = -1;
                obj_db.logerror(e, "Fendetec.DMS.contenttype.importassociatedprocesses", "");
            }
            return err_stat;
        }

        /// <summary>
        /// Produces the XML that import consumes, for the loaded record only. For a record with one
        /// item and no links the shape is &lt;Object id=".." type="2006"&gt;&lt;ContentTypes
        /// ..&gt;&lt;Items&gt;&lt;Item
        /// ../&gt;&lt;/Items&gt;&lt;Process&gt;&lt;/Process&gt;&lt;AssociatedProcess&gt;&lt;/AssociatedProcess&gt;&lt;Distribution&gt;&lt;/Distribution&gt;&lt;/ContentTypes&gt;&lt;/Object&gt;.
        /// Each section builder logs its own exceptions and still returns a string, so export can
        /// report success even when a section could not be read.
        /// </summary>
        public int export(out string str_xml)
        {
            str_xml = "";
            StringBuilder obj_xml;
            int err_stat = -1;

            try
            {
                //check if the model object exist in database
                //or any data model to export
                if (this.ifexists != false)
                {
                    // Sections are appended in this order. import finds each section by path
                    // rather than by position.
                    obj_xml = new StringBuilder();
                    obj_xml.Append(this.objectstarts());
                    obj_xml.Append(this.contenttypestarts());
                    obj_xml.Append(this.contenttypeitems());
                    obj_xml.Append(this.exportprocess());
                    obj_xml.Append(this.exportassociated());
                    obj_xml.Append(this.exportdistribution());
                    obj_xml.Append(this.contenttypeends());
                    obj_xml.Append(this.objectends());
                    str_xml = obj_xml.ToString();
                    obj_xml = null;
                    err_stat = (int)errorlist.success;
                }
                else
                    return (int)errorlist.contenttype_notexists;
            }
            catch (Exception e)
            {
                err_stat = -1;
                obj_db.logerror(e, "Fendetec.DMS.contenttype.export", "");
            }


            return err_stat;
        }

        /// <summary>
        /// Opens the Object element with the record id and the fixed type 2006, both passed through
        /// glbfunctions.encodexml; import reads only the id attribute back.
        /// </summary>
        private string objectstarts()
        {
            string str_contentypexml;

            str_contentypexml = "<Object id=\"" + glbfunctions.encodexml(this.id) + "\" type=\"" + glbfunctions.encodexml("2006") + "\">";

            return str_contentypexml;
        }

        /// <summary>
        /// Writes each record property as an encoded attribute. The attribute names must match
        /// those setcontenttypes reads, because renaming one on either side loses that value on
        /// import. addedby is the raw user id, not the last name.
        /// </summary>
        private string contenttypestarts()
        {
            string str_contentypexml = string.Empty;

            try
            {
                str_contentypexml = "<ContentTypes name=\"" + glbfunctions.encodexml(this.typename) + "\" istag=\"" + glbfunctions.encodexml(this.istag.ToString()) + "\" description=\"" + glbfunctions.encodexml(this.description) + "\" addedby=\"" + glbfunctions.encodexml(this.addedby) + "\" addeddate=\"" + glbfunctions.encodexml(this.addeddate) + "\" isdefault=\"" + glbfunctions.encodexml(this.isdefault.ToString()) + "\" doctype=\"" + glbfunctions.encodexml(this.doctype.ToString()) + "\" recordkey=\"" + glbfunctions.encodexml(this.recordkey) + "\" icontype=\"" + glbfunctions.encodexml(this.icontype) + "\" docnokey=\"" + glbfunctions.encodexml(this.docnokey) + "\" docexpirykey=\"" + glbfunctions.encodexml(this.docexpirykey) + "\" secaction=\"" + glbfunctions.encodexml(this.action.ToString()) + "\">";
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.contenttype.contenttypestarts", "");
            }
            return str_contentypexml;
        }

        /// <summary>
        /// Wraps the item list in an Items element, which is written empty if getcontenttypeitem
        /// returns a nonzero status.
        /// </summary>
        private string contenttypeitems()
        {
            string str_contentypexml = string.Empty;
            string str_ouputxml = string.Empty;

            try
            {
                str_ouputxml = "<Items>";
                if (this.getcontenttypeitem(out str_contentypexml) == (int)errorlist.success)
                    str_ouputxml = str_ouputxml + str_contentypexml;
                str_ouputxml = str_ouputxml + "</Items>";

            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.contenttype.contenttypeitems", "");
            }

            return str_ouputxml;
        }

        /// <summary>
        /// Builds one Item element per getobjects row, using column 1 as the id and writing
        /// objecttype 1702, the kind getformobjects filters on. For rows with ids A and B it yields
        /// &lt;Item id="A" objecttype="1702"/&gt;&lt;Item id="B" objecttype="1702"/&gt;. Items of
        /// other kinds in kb_contenttype_items are not exported.
        /// </summary>
        private int getcontenttypeitem(out string str_itemxml)
        {
            //initialize variable
            str_itemxml = "";
            DataSet obj_ds = null;
            int err_stat = -1;
            string str_itemid = string.Empty;
            string str_objecttype = string.Empty;

            try
            {
                err_stat = getobjects(out obj_ds);

                if (err_stat == (int)errorlist.success && obj_ds != null)
                {
                    //load the xml from the dataset
                    if (obj_ds.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < obj_ds.Tables[0].Rows.Count; i++)
                        {
                            str_itemid = obj_ds.Tables[0].Rows[i][1].ToString();
                            str_objecttype = "1702";
                            str_itemxml = str_itemxml + "<Item id=\"" + glbfunctions.encodexml(str_itemid) + "\"" + " objecttype=\"" + glbfunctions.encodexml(str_objecttype) + "\"/>";
                        }
                    }
                    obj_ds.Dispose();
                }
                obj_ds = null;

            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.contenttype.getcontenttypeitem", "");
            }
            return err_stat;
        }

        /// <summary>
        /// Lists the objectevent entries whose source is this record and whose destination module
        /// is "22", appends each entry's exportobject XML inside a Distribution element, and
        /// disposes each entry after use.
        /// </summary>
        private string exportdistribution()
        {
            string str_ouputxml = "<Distribution>";

            try
            {
                objecteventlist obj_distlist = new objecteventlist();
                obj_distlist.db = obj_db;
                obj_distlist.loggedinuser = obj_user;
                obj_distlist.sourceobjectid = this.id;
                // This "22" must match the module importdistribution loads, or a round trip would
                // not restore the distribution entries.
                obj_distlist.destmoduleid = "22";
                obj_distlist.getitems("");
                if (obj_distlist.Count > 0)
                {
                    //create event xml
                    foreach (objectevent obj_dist in obj_distlist)
                    {
                        string str_distxml = "";
                        obj_dist.exportobject(out str_distxml);
                        str_ouputxml = str_ouputxml + str_distxml;
                        obj_dist.Dispose();
                    }
                }
                obj_distlist.Dispose();
                obj_distlist = null;

                str_ouputxml = str_ouputxml + "</Distribution>";
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.contenttype.exportdistribution", "");
            }
            return str_ouputxml;
        }

        /// <summary>
        /// Emits one Event element per getprocess row, using the positions documented there:
        /// destobjectid from 0, sourceeventid from 1, userid from 5 (the raw addedby id), and
        /// callbackevent from 6. Because getprocess uses inner joins, links without a definition or
        /// creator row are not exported. If getprocess fails, an empty Process element is written.
        /// </summary>
        private string exportprocess()
        {
            DataSet obj_processds;

            string str_destobjectid = string.Empty;
            string str_addeduserid = string.Empty;
            string str_eventid = "";
            string str_callevent = "";
            string str_ouputxml = string.Empty;

            try
            {
                str_ouputxml = "<Process>";
                //creates association xml
                if (this.getprocess(out obj_processds) == (int)errorlist.success)
                {
                    if (obj_processds != null)
                    {
                        if (obj_processds.Tables[0].Rows.Count > 0)
                        {
                            for (int i = 0; i < obj_processds.Tables[0].Rows.Count; i++)
                            {
                                str_destobjectid = obj_processds.Tables[0].Rows[i][0].ToString();
                                str_eventid = obj_processds.Tables[0].Rows[i][1].ToString();
                                str_addeduserid = obj_processds.Tables[0].Rows[i][5].ToString();
                                str_callevent = obj_processds.Tables[0].Rows[i][6].ToString();

                                str_ouputxml = str_ouputxml + "<Event destobjectid=\"" + glbfunctions.encodexml(str_destobjectid) + "\" sourceeventid=\"" + glbfunctions.encodexml(str_eventid) + "\" callbackevent=\"" + glbfunctions.encodexml(str_callevent) + "\" userid=\"" + glbfunctions.encodexml(str_addeduserid) +
                                    "\" />";

                            }
                        }
                        obj_processds.Dispose();
                    }
                    obj_processds = null;
                }
                str_ouputxml = str_ouputxml + "</Process>";
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.contenttype.exportprocess", "");
            }
            return str_ouputxml;
        }

        /// <summary>
        /// Emits one Object element per getassociated row in order_id order. The type is fixed at
        /// "9", and orderid, addedby and createddate come from columns 5, 6 and 4.
        /// </summary>
        private string exportassociated()
        {
            DataSet obj_ds;
            string str_destobjectid = string.Empty;
            string str_destobjectype = string.Empty;
            string str_orderid = string.Empty;
            string str_addeduserid = string.Empty;
            string str_addeddate = string.Empty;
            string str_ouputxml = string.Empty;

            try
            {
                str_ouputxml = "<AssociatedProcess>";
                //creates association xml
                if (this.getassociated(out obj_ds) == (int)errorlist.success)
                {
                    if (obj_ds != null)
                    {
                        if (obj_ds.Tables[0].Rows.Count > 0)
                        {
                            //process
                            str_destobjectype = "9";
                            for (int i = 0; i < obj_ds.Tables[0].Rows.Count; i++)
                            {
                                str_destobjectid = obj_ds.Tables[0].Rows[i][0].ToString();
                                str_orderid = obj_ds.Tables[0].Rows[i][5].ToString();
                                str_addeduserid = obj_ds.Tables[0].Rows[i][6].ToString();
                                str_addeddate = obj_ds.Tables[0].Rows[i][4].ToString();

                                str_ouputxml = str_ouputxml + "<Object id=\"" + glbfunctions.encodexml(str_destobjectid) + "\" type=\"" + glbfunctions.encodexml(str_destobjectype) + "\" orderid=\"" + glbfunctions.encodexml(str_orderid) + "\" addedby=\"" + glbfunctions.encodexml(str_addeduserid) + "\" createddate=\"" + glbfunctions.encodexml(str_addeddate) + "\" />";
                            }
                        }
                        obj_ds.Dispose();
                    }
                    obj_ds = null;
                }
                str_ouputxml = str_ouputxml + "</AssociatedProcess>";
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.contenttype.exportassociated", "");
            }
            return str_ouputxml;
        }

        /// <summary>
        /// contenttypeends and objectends close the two elements opened by contenttypestarts and
        /// objectstarts, and export appends them last.
        /// </summary>
        private string contenttypeends()
        {
            return "</ContentTypes>";
        }

        private string objectends()
        {
            return "</Object>";
        }

        /// <summary>
        /// Maps an imported user id to the creator id through obj_user.getdefaultcreator, so
        /// obj_user must be set. If that call throws, the exception goes to errorlogger instead of
        /// obj_db and an empty string is returned.
        /// </summary>
        private string checkUserId(string str_userid)
        {
            string str_newuserid = "";
            try
            {
                str_newuserid = obj_user.getdefaultcreator(str_userid);
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
            }
            return str_newuserid;
        }

        /// <summary>
        /// Returns the form parameter id and filter parameter name pairs stored for the loaded
        /// record. addcontenttypeparameters adds one pair at a time and deletecontenttypeparameters
        /// clears them.
        /// </summary>
        public int getcontenttypeparameters(out DataSet obj_ds)
        {
            obj_ds = null;
            string str_SQL = string.Empty;
            int err_stat = -1;
            try
            {

                if (this.ifexists == false)
                    return (int)errorlist.contenttype_notexists;

                str_SQL = "select contenttype_id,form_parameterid,filter_parametername from " + obj_db.configdb + "kb_contenttype_parameter " + obj_db.nolock + " Where contenttype_id='" + this.id.Replace("'", "''") + "'";
                err_stat = obj_db.GetDataSet(str_SQL, out obj_ds);

            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.contenttype.getcontenttypeparameters", str_SQL);
            }

            return err_stat;
        }

        /// <summary>
        /// Adds one pair for the loaded record, storing the filter name as a Unicode N literal and
        /// the form parameter id as a plain string.
        /// </summary>
        public int addcontenttypeparameters(string str_formparameterid, string str_filterparametername)
        {
            string str_SQL = string.Empty;
            int err_stat = -1;
            try
            {

                if (this.ifexists == false)
                    return (int)errorlist.contenttype_notexists;

                str_SQL = "Insert into " + obj_db.configdb + "kb_contenttype_parameter " + obj_db.rowlock + " (contenttype_id,form_parameterid,filter_parametername) Values ('" + this.id.Replace("'", "''") + "','" + str_formparameterid.Replace("'", "''") + "',N'" + str_filterparametername.Replace("'", "''") + "')";

                err_stat = obj_db.Execute(str_SQL);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.contenttype.addcontenttypeparameters", str_SQL);
            }

            return err_stat;
        }

        /// <summary>
        /// Counts the record's parameter rows and issues the DELETE only when the count is above
        /// zero; with none, it returns the count query's status. There is no ifexists check, so an
        /// unloaded instance throws at this.id.Replace, and the catch logs it and returns -1.
        /// </summary>
        public int deletecontenttypeparameters()
        {
            string str_SQL = "";
            string str_result = "";
            int err_stat = -1;
            try
            {
               str_SQL = "Select Count(*) from " + obj_db.configdb + "kb_contenttype_parameter " + obj_db.nolock + " where contenttype_id='" + this.id.Replace("'", "''") + "'";
                err_stat = obj_db.GetSingleValue(str_SQL, 0, out str_result);

                if (Convert.ToInt32(str_result) > 0)
                {
                    str_SQL = "Delete from " + obj_db.configdb + "kb_contenttype_parameter " + obj_db.rowlock + " Where contenttype_id='" + this.id.Replace("'", "''") + "'";
                    err_stat = obj_db.Execute(str_SQL);
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.contenttype.deletecontenttypeparameters", str_SQL);
            }

            return err_stat;
        }

        /// <summary>
        /// Releases the loaded DataSet and clears db and user, then tells the garbage collector the
        /// finalizer need not run. Any later query method would find obj_db null.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Protected implementation of Dispose pattern.
        protected virtual void Dispose(bool disposedStatus)
        {
            // Only the disposing path does any work. When called from the finalizer with false,
            // nothing is released and IsDisposed stays false.
            if (!this.IsDisposed)
            {
                if (disposedStatus == true)
                {

                    obj_db = null;
                    obj_user = null;
                    if (obj_dataset != null)
                        obj_dataset.Dispose();
                    obj_dataset = null;
                    IsDisposed = true;
                }
            }
        }

        /// <summary>
        /// Runs only if Dispose was never called, and passes false, which releases nothing.
        /// </summary>
        ~contenttype()
        {
            Dispose(false);
        }


    }
}
