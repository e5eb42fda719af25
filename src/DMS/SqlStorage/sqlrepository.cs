/*
 * Wraps a single repository record and runs the SQL work for that repository through the karomidb
 * object held in obj_db. load, loadbyname or datarow puts the record into obj_dataset as the first
 * row of its first table. The column properties read that row by position, so their indexes follow
 * the column order in selectedcolumns. Most other members build SQL by joining strings and return
 * an int status, where 0 means success; caught exceptions are logged through obj_db and usually
 * turned into -1. Child boxes, folders, files and lists are created here and given the same db,
 * user and dmsassociated. db and loggedinuser must be set before any load or query, and the
 * instance is released with close or Dispose.
 */
using System;

namespace Fendetec.DMS.SqlStorage
{
    /// <summary>
    /// "Represents the Repository Class".
    /// </summary>
    public class sqlrepository : IDisposable, Fendetec.Global.IFendetecObject
    {
        #region "Member Variables"

        /// <summary>
        /// The database object that every query in this class runs through. Every child object
        /// built here receives it too. Dispose sets it to null, and after that none of the query
        /// methods can run.
        /// </summary>
        Fendetec.Util.karomidb obj_db;
        /// <summary>
        /// The logged-in user. hasaccess compares its user_kid with the loaded owner, addbox
        /// records it as both creator and owner, and every child object built here receives it.
        /// </summary>
        Fendetec.Security.user obj_user;
        /// <summary>
        /// Holds the loaded repository record as Rows[0] of Tables[0]. ifexists tests it for a row,
        /// and every column property reads it by position. Each call to load, loadbyname or datarow
        /// replaces it.
        /// </summary>
        System.Data.DataSet obj_dataset;
        /// <summary>
        /// Holds the page config and event handler. Child objects share it. It is disposed here
        /// only when initialisation is true.
        /// </summary>
        dmsassociated obj_associated;
        /// <summary>
        /// Cache for getcontenttypes. The first call fills it, and after that it is returned
        /// unchanged until close clears it.
        /// </summary>
        System.Data.DataSet obj_contenttypeds;      
        /// <summary>
        /// Set once Dispose(true) has run, so that later calls to Dispose do nothing.
        /// </summary>
        private bool IsDisposed;
        /// <summary>
        /// Ownership flag for obj_associated. It is true only when loadassociated created the
        /// holder itself. close and Dispose dispose the holder only in that case, so a holder
        /// supplied through the dmsassociated setter is left to whoever supplied it.
        /// </summary>
        private bool initialisation;
        #endregion

        #region "Private Properties"

        private bool bool_locked;
        /// <summary>
        /// Stores and returns bool_locked unchanged; the getter and setter add no other logic.
        /// </summary>
        public bool locked
        {
            get
            {
                return bool_locked;
            }
            set
            {
                bool_locked = value;
            }
        }
        #endregion


        #region "Constructors"

        /// <summary>
        /// Default Constructor
        /// </summary>
        public sqlrepository()
        {

        }

        #endregion

        #region "Properties"

        /// <summary>
        /// Fendetec Database Object
        /// </summary>

        public Fendetec.Util.karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }

        /// <summary>
        /// The Logged in User
        /// </summary>
        public Fendetec.Security.user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }

        /// <summary>
        /// The Associated Page config.
        /// </summary>
        public Fendetec.Global.pageconfig pageconfig
        {
            get
            {
                // Reads through obj_associated. Until load, loadbyname or the dmsassociated setter
                // has supplied a holder, obj_associated is null and this getter throws
                // NullReferenceException.
                return obj_associated.pageconfig;
            }
        }

        /// <summary>
        /// The Associated External Event assembly
        /// </summary>
        public IDMSevents dmsevents
        {
            get
            {
                // Needs a holder in the same way as pageconfig. It can still be null after loading
                // when loadassembly produced no handler, and checkexternal calls through it
                // without checking.
                return obj_associated.dmsevents;
            }
        }

        /// <summary>
        /// The Associated DmsAssociates(events, configuration) assembly
        /// </summary>
        public dmsassociated dmsassociated
        {
            get
            {
                return obj_associated;
            }
            set
            {
                // Assigning a different instance clears the ownership flag, so close and Dispose
                // will not dispose a holder that came from outside. Assigning the same instance
                // again leaves the flag unchanged.
                if (obj_associated != value) initialisation = false;
                obj_associated = value;
            }
        }
        #endregion

        #region "Public Methods"

        /// <summary>
        /// To Get the Values from the dataset while fetching results
        /// </summary>
        /// <param name="obj_parentdataset">Parent dataset</param>
        /// <param name="obj_row">Row of the parent dataset</param>
        internal void datarow(ref System.Data.DataSet obj_parentdataset, ref System.Data.DataRow obj_row)
        {
            // Clone copies the parent's table structure without its rows, and ImportRow then adds
            // the given row. This object then holds exactly that one row, and the positional
            // properties work without a query. loadassociated is not called on this path.
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }

        /// <summary>
        /// To check if the record exists
        /// </summary>
        public bool ifexists
        {
            get
            {
                // True only when a dataset exists and its first table has at least one row. Every
                // column property checks this first and returns its default otherwise.
                if ((obj_dataset != null) && obj_dataset.Tables[0].Rows.Count > 0)
                {
                    return true;
                }

                return false;
            }
        }
        /// <summary>
        /// Get Repository Id
        /// </summary>
        public string id
        {
            get
            {
                if (ifexists)
                {
                    // Column 0 is repository_id. When nothing is loaded this returns "" rather
                    // than null, so the queries below that concatenate id get an empty id literal
                    // instead of throwing.
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                }
                return "";
            }
        }

        /// <summary>
        /// Get Repository Name
        /// </summary>
        public string name
        {
            get
            {
                if (ifexists)
                {
                    // Column 1 is repository_name. All the positional properties depend on the
                    // column order in selectedcolumns. Inserting or moving a column there shifts
                    // every index after it.
                    return obj_dataset.Tables[0].Rows[0][1].ToString();
                }
                return null;
            }
        }

        /// <summary>
        /// Get Repository Description
        /// </summary>
        public string description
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
        /// Adapterid
        /// </summary>
        public string adapterid
        {
            get
            {
                if (ifexists)
                {
                    // Column 3 is adapter_id.
                    return obj_dataset.Tables[0].Rows[0][3].ToString();
                }
                return null;

            }
        }

        /// <summary>
        /// Get Repository Added By
        /// </summary>
        public string addedby
        {
            get
            {
                if (ifexists)
                {
                    // Column 4 is kb_repository.addedby, selected under the alias creatorid.
                    return obj_dataset.Tables[0].Rows[0][4].ToString();
                }
                return null;
            }
        }

        /// <summary>
        /// Return Added User object
        /// </summary>
        public Fendetec.Security.user addedbyuser
        {
            get
            {
                if (ifexists)
                {
                    // Each read builds a new user object and loads it from the addedby id, so
                    // repeated reads repeat the lookup. The local variable hides the obj_user
                    // field, so the returned object is separate from loggedinuser.
                    Fendetec.Security.user obj_user = new Fendetec.Security.user();
                    obj_user.db = obj_db;
                    obj_user.loaduser(addedby);
                    return obj_user;
                }
                return null;
            }
        }

        /// <summary>
        /// Get Repository Last edited by
        /// </summary>
        public string lasteditedby
        {
            get
            {
                if (ifexists)
                {
                    // Column 5 is lasteditedby, selected under the alias lasteditedbyid.
                    return obj_dataset.Tables[0].Rows[0][5].ToString();

                }
                return null;
            }
        }

        /// <summary>
        /// Return "Last edited by" user object
        /// </summary>
        public Fendetec.Security.user lasteditedbyuser
        {
            get
            {
                if (ifexists)
                {
                    // Like addedbyuser, each read creates and loads a new user object, here for
                    // the lasteditedby id.
                    Fendetec.Security.user obj_user = new Fendetec.Security.user();
                    obj_user.db = obj_db;
                    obj_user.loaduser(lasteditedby);
                    return obj_user;

                }
                return null;
            }
        }

        /// <summary>
        /// Get Repository Last Edited Date
        /// </summary>
        public string lastediteddate
        {
            get
            {
                if (ifexists)
                {
                    // Column 6 is lastediteddate, returned as the cell's text rather than as a
                    // date value.
                    return obj_dataset.Tables[0].Rows[0][6].ToString();

                }
                return null;
            }
        }

        /// <summary>
        /// Get the icon path
        /// </summary>
        public string iconvpath
        {
            get
            {
                if (ifexists)
                {
                    // Column 7 is iconvpath.
                    return obj_dataset.Tables[0].Rows[0][7].ToString();
                }
                return null;
            }
        }

        /// <summary>
        /// Get Configuration Dynamic Search XML
        /// </summary>
        public string config
        {
            get
            {
                if (ifexists)
                {
                    // Column 8 is the config column.
                    return obj_dataset.Tables[0].Rows[0][8].ToString();
                }
                return null;
            }
            set
            {
                // The new value has its single quotes doubled and is written to the row with the
                // current id. value must not be null, because Replace is called on it. When
                // nothing is loaded, id is "" and the update targets that empty id.
                obj_db.Execute("update " + obj_db.configdb + "kb_repository " + obj_db.rowlock + " set config='" + value.Replace("'", "''") + "' where repository_id='" + id + "'");
                // Reloading afterwards refreshes obj_dataset so that the getter returns the stored
                // text. load also runs loadassociated again, which keeps any page config and
                // events already present.
                load(id);
            }
        }

        /// <summary>
        /// Get the Xml Data
        /// </summary>
        public string dataxml
        {
            get
            {
                if (ifexists)
                {
                    // Column 9 is dataxml.
                    return obj_dataset.Tables[0].Rows[0][9].ToString();
                }
                return null;
            }
        }

        /// <summary>
        /// Get created date
        /// </summary>
        public string createddate
        {
            get
            {
                if (ifexists)
                {
                    // Column 10 is created_date, selected under the alias addeddate.
                    return obj_dataset.Tables[0].Rows[0][10].ToString();
                }
                return null;
            }
        }

        /// <summary>
        /// The owner of the repository object
        /// </summary>
        public string ownerid
        {
            get
            {
                if (ifexists)
                {
                    // Column 11 is owner_id. hasaccess compares this value with the logged-in
                    // user's user_kid.
                    return obj_dataset.Tables[0].Rows[0][11].ToString();
                }
                return null;
            }
        }

        /// <summary>
        /// Return Added User object
        /// </summary>
        public Fendetec.Security.user owneridbyuser
        {
            get
            {
                if (ifexists)
                {
                    // Builds and loads a fresh user object for the owner id on each read, in the
                    // same way as addedbyuser.
                    Fendetec.Security.user obj_user = new Fendetec.Security.user();
                    obj_user.db = obj_db;
                    obj_user.loaduser(ownerid);
                    return obj_user;
                }
                return null;
            }
        }

        /// <summary>
        /// Get View Object ID
        /// </summary>
        public string viewobjectid
        {
            get
            {
                if (ifexists)
                {
                    // Columns 12 and 13 come from the left join to kb_display_config. They are
                    // empty text when the repository has no display config row.
                    return obj_dataset.Tables[0].Rows[0][12].ToString();
                }
                return null;
            }
        }

        /// <summary>
        /// Get View ObjectType
        /// </summary>
        public string viewobjecttype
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
        /// Get Repository Type
        /// </summary>
        public int repositorytype
        {
            get
            {

                if (ifexists)
                {
                    // Column 14 is rep_type, converted with Convert.ToInt32, which needs numeric
                    // cell text. hasassembly and the event flags below use TryParse instead and
                    // fall back to 0.
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][14].ToString());

                }
                return 0;
            }
        }

        /// <summary>
        /// Get Storage Type
        /// </summary>
        public int storagetype
        {
            get
            {
                if (ifexists)
                {
                    // Column 15 is kb_repository.storage_location. It is not a path, despite
                    // sitting beside storagepath.
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][15].ToString());

                }
                return 0;
            }
        }

        /// <summary>
        /// Get Storage Path
        /// </summary>
        public string storagepath
        {
            get
            {
                if (ifexists)
                {
                    // Column 16 is kb_box.storage_path from the default-box left join. It is empty
                    // when the current tenant has no default box for this repository.
                    return obj_dataset.Tables[0].Rows[0][16].ToString();
                }
                return null;
            }
        }

        /// <summary>
        /// Get Catalog Path
        /// </summary>
        public string catalogpath
        {
            get
            {
                if (ifexists)
                {
                    // Column 17 is the literal '' selected as catalog_path, so a loaded record
                    // always gives "" here.
                    return obj_dataset.Tables[0].Rows[0][17].ToString();
                }
                return null;
            }
        }

        /// <summary>
        /// To check if the Box has Associated Assembly.
        /// </summary>
        public int hasassembly
        {
            get
            {
                string str_hasassembly = "";
                int int_hasassemblyval = 0;
                if (ifexists)
                {
                    str_hasassembly = obj_dataset.Tables[0].Rows[0][18].ToString();
                }
                // With nothing loaded the text stays "" and TryParse leaves 0; non-numeric text
                // also gives 0. loadassociated passes this value to loadassembly, and
                // checkexternal requires it to be 1.
                int.TryParse(str_hasassembly, out int_hasassemblyval);
                return int_hasassemblyval;
            }
        }

        /// <summary>
        /// Get Assemblypath
        /// </summary>
        public string assemblypath
        {
            get
            {
                string str_assemblypath = "";
                if (ifexists)
                {
                    // Column 19 is assembly_path. Unlike the properties above, this and the ones
                    // below return "" rather than null when nothing is loaded.
                    str_assemblypath = obj_dataset.Tables[0].Rows[0][19].ToString();
                }
                return str_assemblypath;
            }

        }

        /// <summary>
        /// Get Type Name of the Box.
        /// </summary>
        public string typename
        {
            get
            {
                string str_typename = "";
                if (ifexists)
                {
                    // Column 20 is typename. invokeadapter and loadassembly use it to name the
                    // type to create.
                    str_typename = obj_dataset.Tables[0].Rows[0][20].ToString();
                }
                return str_typename;
            }

        }

        /// <summary>
        /// To check if the Box has Associated Repository events.
        /// </summary>
        public int repositoryevents
        {
            get
            {
                string str_haseventsflag = "";
                int int_haseventsvalflag = 0;
                if (ifexists)
                {
                    // Column 21 is the repositoryevents flag, parsed the same way as hasassembly.
                    // checkexternal reads it only after hasassembly is 1.
                    str_haseventsflag = obj_dataset.Tables[0].Rows[0][21].ToString();

                }
                int.TryParse(str_haseventsflag, out int_haseventsvalflag);
                return int_haseventsvalflag;

            }
        }

        /// <summary>
        /// To check if the Box has Associated folder events.
        /// </summary>
        public int fileevents
        {
            get
            {
                string str_haseventsflag = "";
                int int_haseventsvalflag = 0;
                if (ifexists)
                {
                    // Column 22 is the fileevents column, parsed to 0 when it is missing or
                    // non-numeric.
                    str_haseventsflag = obj_dataset.Tables[0].Rows[0][22].ToString();
                }
                int.TryParse(str_haseventsflag, out int_haseventsvalflag);
                return int_haseventsvalflag;
            }
        }

        /// <summary>
        /// To check if the Box has Associated Box events.
        /// </summary>
        public int folderevents
        {
            get
            {
                string str_haseventsflag = "";
                int int_haseventsvalflag = 0;
                if (ifexists)
                {
                    // Column 23 is the folderevents column, parsed the same way.
                    str_haseventsflag = obj_dataset.Tables[0].Rows[0][23].ToString();

                }
                int.TryParse(str_haseventsflag, out int_haseventsvalflag);
                return int_haseventsvalflag;
            }
        }
        /// <summary>
        /// Get the Default Box id
        /// </summary>
        public string defaultboxid
        {
            get
            {
                string str_boxid = "";
                if (ifexists)
                {
                    // Column 24 is box_id from the default-box join. It is "" when the current
                    // tenant has no default box, and defaultbox then loads a box with an empty id.
                    str_boxid = obj_dataset.Tables[0].Rows[0][24].ToString();
                }
                return str_boxid;
            }
        }

        /// <summary>
        /// Get the Tenant id
        /// </summary>
        public string tenantid
        {
            get
            {
                string str_tenantid = "";
                if (ifexists)
                {
                    // Column 25 is the repository row's own tenant_id, not the box's. hasaccess
                    // compares it with obj_db.tenantid.
                    str_tenantid = obj_dataset.Tables[0].Rows[0][25].ToString();
                }
                return str_tenantid;
            }
        }

        /// <summary>
        /// To check if the repository has Sink ContentTypes Properties.
        /// </summary>
        public int sinkcontenttypes
        {
            get
            {
                string str_haseventsflag = "";
                int int_haseventsvalflag = 0;
                if (ifexists)
                {
                    // Column 26 is sink_contenttypes, the last column in selectedcolumns.
                    str_haseventsflag = obj_dataset.Tables[0].Rows[0][26].ToString();

                }
                int.TryParse(str_haseventsflag, out int_haseventsvalflag);
                return int_haseventsvalflag;

            }
        }
        /// <summary>
        /// Get the menu xml associated
        /// </summary>
        public string menuxml
        {
            get
            {
                string str_xml = "";
                // Starts the menu element with empty id and type attributes. Without access
                // nothing more is added, and the result is <Object id="" type=""></Object>.
                str_xml = "<Object id=\"\" type=\"\">";
                if (hasaccess())
                {
                    str_xml = str_xml + "<Links>";
                    // With access, a single "new" link is added with text from pageconfig, which
                    // requires the holder to be present. The box entry is nested inside it.
                    str_xml = str_xml + "<Link img=\"\" cls=\"\" name=\"new\" FullText=\"" + pageconfig.gettext("DMS_NEW") + "\">";

                    // newboxmenu runs hasaccess again. Here it always passes, so the box link is
                    // always nested.
                    str_xml = str_xml + newboxmenu;

                    str_xml = str_xml + "</Link>";

                    str_xml = str_xml + "</Links>";

                }

                str_xml = str_xml + "</Object>";
                return str_xml;
            }
        }

        public string newboxmenu
        {
            get
            {
                // The property repeats the access check so that it also works when read on its
                // own. Without access it returns "".
                if (hasaccess())
                {
                    string str_child = "";
                    // The image path joins virtualfolderpath with the page-config image URL, and
                    // the target URL goes through createurl. The element is marked as a leaf with
                    // action createBox. str_child is appended after it and is empty here.
                    return "<Link img=\"" + obj_db.serverconfig.virtualfolderpath + pageconfig.geturl("DMS_ADD_FOLDERIMG") + "\"  action=\"createBox\" cls=\"\" name=\"newbox\" FullText=\"" + pageconfig.gettext("DMS_NEWBOX") + "\"  url=\"" + obj_db.serverconfig.createurl(pageconfig.geturl("DMS_NEWBOX")) + "\" serviceurl=\"\" leafnode=\"true\" TooltipText=\"" + pageconfig.gettext("DMS_NEWBOX") + "\" />" + str_child;
                }
                return "";
            }
        }

        /// <summary>
        /// raise repository events
        /// </summary>
        public int raisevent(string str_actionid)
        {
            // Starts at -1, so any exception caught below produces -1 after logging.
            int retval = -1;
            try
            {
                string str_model = "";
                bool bool_create = false;
                // Turns the loaded row into an xform model under the name dmsrepository. This
                // needs a loaded row; otherwise Rows[0] throws and the catch returns -1.
                Fendetec.Util.xform.converttoxform(obj_dataset.Tables[0].Rows[0], "dmsrepository", out str_model);
                // The event XML carries id, type code 2001, the action id, the name passed through
                // encodexml, and the model. The model text is inserted as converttoxform produced
                // it.
                string str_xml = "<Event><source><objectid>" + id + "</objectid>" + "<objecttype>2001</objecttype><actionid>" + str_actionid + "</actionid><name>" + Fendetec.Util.glbfunctions.encodexml(name) + "</name><model>" + str_model + "</model></source></Event>";
                Fendetec.Messaging.eventms obj_event = null;
                Fendetec.Messaging.eventms obj_processevent = new Fendetec.Messaging.eventms();
                obj_processevent.db = obj_db;
                obj_processevent.loggedinuser = obj_user;
                // The status from addevent becomes this method's result. The event object it hands
                // back is disposed straight away, because only the status is used here.
                retval = obj_processevent.addevent("2", id, "2001", str_actionid, 3, "", str_xml, out obj_event, out bool_create);
                if (obj_event != null)
                {
                    obj_event.Dispose();
                }
                obj_event = null;
                obj_processevent.Dispose();
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlrepository.raisevent", "");
                retval = -1;
            }
            return retval;
        }

        /// <summary>
        /// Get content types xml links for adding content
        /// </summary>
        /// <returns></returns>
        int getcontenttypesxml(out string str_contentxml)
        {
            // Builds one Link element per content type of this repository, with a URL for adding
            // content of that type.
            contenttypelist obj_contentlist = new contenttypelist();
            System.Data.DataSet obj_dset = null;
            str_contentxml = "";
            string str_path = "";
            int ret = -1;
            try
            {
                obj_contentlist.db = obj_db;
                obj_contentlist.loggedinuser = obj_user;
                // The items are requested for this id with type code 2001. A nonzero status is
                // returned as is, and the finally block still disposes the list and any dataset.
                ret = obj_contentlist.getrepositoryitems(id, "2001", out obj_dset);
                if (ret != 0)
                {
                    return ret;
                }
                if (ret == 0)
                {
                    if (obj_dset != null)
                    {
                        for (int i = 0; i < obj_dset.Tables[0].Rows.Count; i++)
                        {
                            // Each URL is the add-content page URL followed by &cid= and the value
                            // of column 0. Column 3 supplies both name and FullText. The URL goes
                            // through encodexml because a raw & is not allowed inside an XML
                            // attribute, so "&cid=17" becomes "&amp;cid=17".
                            str_path = obj_db.serverconfig.createurl(pageconfig.geturl("DMS_FILE_ADDCONTENT")) + "&cid=" + obj_dset.Tables[0].Rows[i][0].ToString();
                            str_contentxml = str_contentxml + "<Link img=\"" + obj_db.serverconfig.virtualfolderpath + pageconfig.geturl("DMS_CONTENTIMG") + "\" cls=\"\" name=\"" + obj_dset.Tables[0].Rows[i][3].ToString() + "\" FullText=\"" + obj_dset.Tables[0].Rows[i][3].ToString() + "\"  url=\"" + Util.glbfunctions.encodexml(str_path) + "\" serviceurl=\"\" leafnode=\"true\"/>";
                        }
                        // Disposing and nulling here on the normal path means the finally block's
                        // null checks skip these objects. The finally block only cleans up after
                        // an early return or an exception.
                        obj_dset.Dispose();
                    }
                    obj_dset = null;
                }
                obj_contentlist.Dispose();
                obj_contentlist = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlrepository.getcontenttypesxml", "");
                ret = -1;
            }
            finally
            {
                if (obj_dset != null)
                {
                    obj_dset.Dispose();
                }
                obj_dset = null;

                if (obj_contentlist != null)
                {
                    obj_contentlist.Dispose();
                }
                obj_contentlist = null;
            }
            return ret;

        }

        /// <summary>
        /// To check if the Form has access
        /// </summary>
        /// <returns></returns>
        public bool hasaccess()
        {
            bool bool_hasaccess = false;
            // Both conditions must hold: the loaded owner_id equals the user's user_kid, and the
            // repository's tenant equals the db tenant. With nothing loaded, ownerid is null, so
            // the check fails for any user with a non-null user_kid. obj_user must already be set.
            if (ownerid == obj_user.user_kid && tenantid == obj_db.tenantid)
            {
                bool_hasaccess = true;
            }
            return bool_hasaccess;

        }

        /// <summary>
        /// Get the default box 
        /// </summary>
        public sqlbox defaultbox
        {
            get
            {
                // Each read builds and loads a new sqlbox for defaultboxid. The caller must
                // dispose it.
                return getbox(defaultboxid);
            }
        }
        /// <summary>
        /// Get the selected columns
        /// </summary>
        public string selectedcolumns
        {
            get
            {
                // This string sets the positions read by every column property: 0 repository_id
                // through 26 sink_contenttypes. kb_box and dispconfig columns come from left joins
                // and can be empty, and catalog_path is a constant ''.
                return "kb_repository.repository_id,kb_repository.repository_name,kb_repository.description,kb_repository.adapter_id,kb_repository.addedby as creatorid," +
                              "kb_repository.lasteditedby as lasteditedbyid,kb_repository.lastediteddate,kb_repository.iconvpath,kb_repository.config,kb_repository.dataxml,kb_repository.created_date as addeddate," +
                              "kb_repository.owner_id,dispconfig.viewobject_id,dispconfig.viewobject_type,rep_type,kb_repository.storage_location,kb_box.storage_path,'' as 'catalog_path',kb_repository.hasassembly,assembly_path,typename," +
                              "repositoryevents,fileevents,folderevents,box_id,kb_repository.tenant_id,kb_repository.sink_contenttypes";
            }
        }
        /// <summary>
        /// Get Associated Content Types to the repository
        /// </summary>
        public System.Data.DataSet getcontenttypes()
        {
            // Only the first call queries. Later calls return the same dataset even after load
            // switches to another repository, until close clears the cache.
            if (obj_contenttypeds == null)
            {
                // Joins this repository's kb_rep_contenttype links to kb_contenttypes and returns
                // the content type id and name, ordered by name. The lock hints come from the db
                // object.
                string str_sql = "select kb_contenttypes.content_typeid,kb_contenttypes.type_name from " + obj_db.configdb + "kb_rep_contenttype " + obj_db.nolock + " inner join " + obj_db.configdb + "kb_contenttypes " + obj_db.nolock + " on  kb_rep_contenttype.object_id='" + id + "' and kb_rep_contenttype.content_typeid=kb_contenttypes.content_typeid order by kb_contenttypes.type_name";
                obj_db.GetDataSet(str_sql, out obj_contenttypeds);
            }
            return obj_contenttypeds;
        }
        /// <summary>
        /// Load Repository by Name
        /// </summary>
        public int loadbyname(string str_name)
        {
            string sql = "";
            int retval = 0;
            try
            {
                // The name is matched case-insensitively by lowering both sides, with quotes
                // doubled and an N prefix for Unicode. The inner join on portal_user means a
                // repository whose creator has no user row is not found. The kb_box join takes
                // only the default box of the current tenant.
                sql = "select " + selectedcolumns + " from " + obj_db.configdb + "kb_repository kb_repository" + obj_db.nolock + " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on lower(kb_repository.repository_name) = N'" + str_name.Replace("'", "''").ToLower() + "' and portal_user.user_kid=kb_repository.addedby  " +
                      " left outer join " + obj_db.datadb + "kb_box kb_box " + obj_db.nolock + " on kb_repository.repository_id=kb_box.repository_id and kb_box.isdefault=1 and kb_box.tenant_id='" + obj_db.tenantid + "' " +
                      " left outer join " + obj_db.datadb + "kb_display_config dispconfig " + obj_db.nolock + " on kb_repository.repository_id = dispconfig.object_id ";

                // obj_dataset is replaced first. A query failure returns before loadassociated
                // runs.
                retval = obj_db.GetDataSet(sql, out obj_dataset);
                if (retval != 0)
                {
                    return retval;
                }
                // When nothing matches, this returns 0 with ifexists false, so callers must check
                // ifexists. loadassociated runs only when a row was found.
                if (ifexists)
                {
                    retval = loadassociated();
                    if (retval != 0)
                    {
                        return retval;
                    }
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlrepository.loadbyname", sql);
                retval = -1;
            }

            return retval;
        }

        /// <summary>
        /// Get the number of folders in the repository
        /// </summary>
        /// <param name="str_foldercount">out, folder count</param>
        /// <returns>returns 0 if success, else -1</returns>
        public int getnooffolders(out string str_foldercount)
        {
            int int_retval = -1;
            str_foldercount = string.Empty;
            string str_sql = string.Empty;
            try
            {
                // Counts only folders with binflag = 0 that belong to this id. The count arrives
                // as text through the out parameter.
                str_sql = "Select Count(*) from " + obj_db.datadb + "kb_folder " + obj_db.nolock + " where repository_id = '" + id + "' and binflag = 0";
                int_retval = obj_db.GetSingleValue(str_sql, 0, out str_foldercount);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlrepository.getnooffolders", str_sql);
                int_retval = -1;
            }
            return int_retval;
        }

        /// <summary>
        /// Get the number of files in the repository
        /// </summary>
        /// <param name="str_filecount">out, file count</param>
        /// <returns>returns 0 if success, else -1</returns>
        public int getnooffiles(out string str_filecount)
        {
            int int_retval = -1;
            string str_sql = string.Empty;
            str_filecount = string.Empty;
            try
            {
                // Because of the GROUP BY on the repository name, a repository with no matching
                // files returns no row at all rather than a count of 0. Column 0 is the count.
                str_sql = "select count(*),rep.repository_name from " + obj_db.configdb + "kb_repository rep " + obj_db.nolock + "inner join  " + obj_db.datadb + "kb_folder foldr " + obj_db.nolock + " on foldr.repository_id = rep.repository_id inner join  " + obj_db.datadb + "kb_file fil " + obj_db.nolock + " on fil.folderid = foldr.folderid where foldr.repository_id= '" + id + "' and fil.binflag = 0 group by rep.repository_name";
                int_retval = obj_db.GetSingleValue(str_sql, 0, out str_filecount);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlrepository.getnooffiles", str_sql);
                int_retval = -1;
            }
            return int_retval;
        }

        /// <summary>
        /// Get the number of files of a content type in the repository
        /// </summary>
        /// <param name="str_contenttypeid">Content Type Id</param>
        /// <param name="str_filecount">out, file count</param>
        /// <returns>returns 0 if success, else -1</returns>
        public int getnooffiles(string str_contenttypeid, out string str_filecount)
        {
            int int_retval = -1;
            string str_sql = string.Empty;
            str_filecount = string.Empty;
            try
            {
                // This query has no GROUP BY, so it always returns one row, with a count of 0 when
                // nothing matches. The content type id has its quotes doubled.
                str_sql = "select count(*) from " + obj_db.configdb + "kb_repository rep " + obj_db.nolock + "inner join  " + obj_db.datadb + "kb_folder foldr " + obj_db.nolock + " on rep.repository_id= '" + id + "' and foldr.repository_id = rep.repository_id inner join  " + obj_db.datadb + "kb_file fil " + obj_db.nolock + " on fil.folderid = foldr.folderid and fil.content_typeid='" + str_contenttypeid.Replace("'", "''") + "'  and fil.binflag = 0";
                int_retval = obj_db.GetSingleValue(str_sql, 0, out str_filecount);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlrepository.getnooffiles", str_sql);
                int_retval = -1;
            }
            return int_retval;
        }

        /// <summary>
        /// Get the virtual paths of the first 100 files of a content type in the repository
        /// </summary>
        /// <param name="str_contenttypeid">Content Type Id</param>
        /// <param name="obj_ds">out, dataset of file virtual paths</param>
        /// <returns>returns 0 if success, else -1</returns>
        public int getfiles(string str_contenttypeid, out System.Data.DataSet obj_ds)
        {
            int int_retval = -1;
            string str_sql = string.Empty;
            obj_ds = null;
            try
            {
                // Returns at most 100 vpath values, in ascending order, for files of the given
                // content type in folders of this repository, skipping files with binflag set.
                str_sql = "select top 100 fil.vpath from " + obj_db.configdb + "kb_repository rep " + obj_db.nolock + "inner join  " + obj_db.datadb + "kb_folder foldr " + obj_db.nolock + " on rep.repository_id= '" + id + "' and foldr.repository_id = rep.repository_id inner join  " + obj_db.datadb + "kb_file fil " + obj_db.nolock + " on fil.folderid = foldr.folderid and fil.content_typeid='" + str_contenttypeid.Replace("'", "''") + "'  and fil.binflag = 0 order by fil.vpath asc";
                int_retval = obj_db.GetDataSet(str_sql, out obj_ds);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlrepository.getfiles", str_sql);
                int_retval = -1;
            }
            return int_retval;
        }

        /// <summary>
        /// To Update the owner of the repository
        /// </summary>
        /// <param name="str_userkid">The new owner</param>
        /// <returns>returns 0 if success, else error code</returns>
        public int updateowner(string str_userkid)
        {
            int int_retval = -1;
            string str_sql = string.Empty;
            // The checks run in a fixed order. 201004 means nothing is loaded. 208012 comes either
            // from failing hasaccess or from the id failing ValidateParameter, so a caller cannot
            // tell those two cases apart.
            if (!ifexists)
            {
                return 201004;
            }
            if (!hasaccess())
            {
                return 208012;
            }
            if (!Fendetec.Util.glbfunctions.ValidateParameter(str_userkid, true, true, true, 20))
            {
                return 208012;
            }
            try
            {
                // Only the database row changes. obj_dataset is not reloaded, so ownerid and
                // hasaccess keep seeing the old owner until load runs again.
                str_sql = "Update " + obj_db.configdb + "kb_repository " + obj_db.rowlock + " set owner_id = '" + escapesql(str_userkid) + "' where repository_id = '" + id + "'";
                int_retval = obj_db.Execute(str_sql);
                if (int_retval != 0)
                {
                    return int_retval;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlrepository.updateowner", str_sql);
                int_retval = -1;
            }
            return int_retval;
        }

        /// <summary>
        /// To pass the owner down to the root folder of the default box
        /// </summary>
        /// <param name="str_userkid">The new owner</param>
        /// <returns>returns 0 if success, else error code</returns>
        public int sinkowner(string str_userkid)
        {
            int int_retval = -1;
            string str_sql = string.Empty;
            sqlfolder obj_folder = null;
            if (!ifexists)
            {
                return 201004;
            }
            if (!hasaccess())
            {
                return 208012;
            }
            try
            {
                // defaultbox creates a new box for the default box id, and rootfolder is taken
                // from it. Both checks at the top must pass first.
                obj_folder = defaultbox.rootfolder;
                // When the root folder does not exist, nothing is passed down and int_retval stays
                // -1, so the method returns -1.
                if (obj_folder.ifexists)
                {
                    int_retval = obj_folder.sinkowner(str_userkid);
                    if (int_retval != 0)
                    {
                        return int_retval;
                    }
                }
                obj_folder.Dispose();
                obj_folder = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlrepository.sinkowner", str_sql);
                int_retval = -1;
            }
            return int_retval;
        }

        /// <summary>
        /// To Load the associated page config and event assembly
        /// </summary>
        /// <returns>returns 0 if success, else error code</returns>
        public int loadassociated()
        {
            int retval = 0;
            try
            {
                // Creates a holder only when none has been assigned. It gets this db and user and
                // is marked as owned, so close and Dispose will release it.
                if (obj_associated == null)
                {
                    obj_associated = new dmsassociated();
                    obj_associated.db = obj_db;
                    obj_associated.loggedinuser = obj_user;
                    initialisation = true;
                }
                // Page config for this id and type code 2001 is loaded only when missing. A holder
                // shared with other objects therefore keeps what it already has.
                if (obj_associated.pageconfig == null)
                {
                    obj_associated.loadassociated(id, "2001");
                }
                if (obj_associated.dmsevents == null)
                {
                    // The event assembly is loaded from hasassembly, assemblypath and typename
                    // only when no handler exists yet. Its status is what this method returns.
                    retval = obj_associated.loadassembly(hasassembly, assemblypath, typename);
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlrepository.loadsecurity", "");
                retval = -1;
            }
            return retval;
        }

        /// <summary>
        /// To create the event handler from the associated assembly
        /// </summary>
        /// <returns>The event handler</returns>
        IDMSevents invokeadapter()
        {
            string str_path = "";
            // The placeholder object turns assemblypath into a usable file path in str_path and is
            // disposed before the assembly is loaded.
            Fendetec.Application.placeholder obj_placeholder = new Fendetec.Application.placeholder();
            obj_placeholder.loggedinuser = obj_user;
            obj_placeholder.db = obj_db;
            obj_placeholder.formatassemblypath(assemblypath, out str_path);
            obj_placeholder.Dispose();
            // LoadFrom loads the assembly file, and CreateInstance returns null when typename is
            // not found in it. The as cast also gives null for a type that does not implement
            // IDMSevents, so callers may receive null.
            return System.Reflection.Assembly.LoadFrom(str_path).CreateInstance(typename) as IDMSevents;
        }

        /// <summary>
        /// Load Repository
        /// </summary>
        public int load(string str_repositoryid)
        {
            string sql = "";
            int retval = -1;
            try
            {
                sql = "select " + selectedcolumns + " from " + obj_db.configdb + "kb_repository kb_repository" + obj_db.nolock + " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on kb_repository.repository_id = '" + escapesql(str_repositoryid) + "' and portal_user.user_kid=kb_repository.addedby  " +
                       " left outer join " + obj_db.datadb + "kb_box kb_box " + obj_db.nolock + " on kb_repository.repository_id=kb_box.repository_id and kb_box.isdefault=1 and kb_box.tenant_id='" + obj_db.tenantid + "' " +
                       " left outer join " + obj_db.datadb + "kb_display_config dispconfig " + obj_db.nolock + " on kb_repository.repository_id = dispconfig.object_id ";

                retval = obj_db.GetDataSet(sql, out obj_dataset);
                if (retval != 0)
                {
                    return retval;
                }
                if (ifexists)
                {
                    retval = loadassociated();
                    if (retval != 0)
                    {
                        return retval;
                    }
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlrepository.load", sql);
                retval = -1;
            }

            return retval;

        }

        /// <summary>
        /// Get Repositories based on search
        /// </summary>
        /// <param name="str_search">Search String</param>
        /// <param name="obj_replist">Repository list</param>
        /// <returns></returns>
        public int getrepositories(string str_search, out sqlrepositorylist obj_replist)
        {
            // The out list is created before any check, so callers always get a non-null list,
            // even on failure.
            obj_replist = new sqlrepositorylist();
            int int_retval = -1;
            try
            {
                // The access check comes first and returns 208003. Because hasaccess needs a
                // loaded owner, an unloaded repository normally stops here.
                if (!hasaccess())
                {
                    return 208003;
                }
                // If access passes but no record is loaded, int_retval keeps its starting value of
                // -1.
                if (ifexists)
                {
                    obj_replist.db = obj_db;
                    obj_replist.loggedinuser = obj_user;
                    // The list receives this repository's holder. The search string goes to
                    // getitems unchanged.
                    obj_replist.dmsassociated = obj_associated;
                    int_retval = obj_replist.getitems(str_search);
                    if (int_retval != 0)
                    {
                        return int_retval;
                    }
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlrepository.getrepositories", "");
                int_retval = -1;
            }
            return int_retval;
        }

        /// <summary>
        /// Returns the sqlrecycled folder object
        /// <param name="str_folderid">The Folder Id.</param>
        /// </summary>
        public recyclefolder getrecyclefolder(string str_folderid)
        {
            // This and the getters below follow one pattern. Build the child, give it this db,
            // user and holder, load it by the key, and return it whatever the load result. Callers
            // check ifexists and dispose the child, and should not use it after this object has
            // disposed a holder it owns.
            recyclefolder obj_folder = new recyclefolder();
            obj_folder.db = obj_db;
            obj_folder.loggedinuser = obj_user;
            obj_folder.dmsassociated = obj_associated;
            obj_folder.load(str_folderid);
            return obj_folder;
        }

        /// <summary>
        /// Returns the sqlrecycled file object.
        /// <param name="str_fileid">The File Id.</param>
        /// </summary>
        public recyclefile getrecyclefile(string str_fileid)
        {
            recyclefile obj_file = new recyclefile();
            obj_file.db = obj_db;
            obj_file.loggedinuser = obj_user;
            obj_file.dmsassociated = obj_associated;
            obj_file.load(str_fileid);
            return obj_file;
        }



        /// <summary>
        /// Returns the sqlfolder object.
        /// <param name="str_folderid">The Folder Id.</param>
        /// </summary>
        public sqlfolder getfolder(string str_folderid)
        {
            sqlfolder obj_folder = new sqlfolder();
            obj_folder.db = obj_db;
            obj_folder.loggedinuser = obj_user;
            obj_folder.dmsassociated = obj_associated;
            obj_folder.loadfolder(str_folderid);
            return obj_folder;
        }

        /// <summary>
        /// Returns the sqlfolder object by vpath
        /// <param name="str_vpath">The vpath.</param>
        /// </summary>
        public sqlfolder getfolderbyvpath(string str_boxid, string str_vpath)
        {
            sqlfolder obj_folder = new sqlfolder();
            obj_folder.db = obj_db;
            obj_folder.loggedinuser = obj_user;
            obj_folder.dmsassociated = obj_associated;
            // The folder is looked up by box id and virtual path together, not by folder id.
            obj_folder.loadfolderbyvpath(str_boxid, str_vpath);
            return obj_folder;
        }

        /// <summary>
        /// Returns the sqlbox object.
        /// <param name="str_boxid">The box Id.</param>
        /// </summary>
        public sqlbox getbox(string str_boxid)
        {
            sqlbox obj_box = new sqlbox();
            obj_box.db = obj_db;
            obj_box.loggedinuser = obj_user;
            obj_box.dmsassociated = obj_associated;
            // The load status is discarded here. A box that was not found still comes back as an
            // object.
            obj_box.load(str_boxid);
            return obj_box;
        }
        /// <summary>
        /// Returns the box id of the repository in a tenant.
        /// <param name="str_tenantid">The tenant Id.</param>
        /// <param name="str_boxid">out, the box Id.</param>
        /// </summary>
        public int getboxidintenant(string str_tenantid, out string str_boxid)
        {
            str_boxid = "";
            int int_retval = 0;
            if (ifexists)
            {
                // Looks up this repository's box in the given tenant, with the tenant id
                // quote-doubled. With no record loaded, the method returns 0 and leaves str_boxid
                // as "".
                string sql = "select box_id from " + obj_db.datadb + "kb_box kb_box " + obj_db.nolock + " where repository_id='" + id + "' and tenant_id=N'" + str_tenantid.Replace("'", "''") + "'";
                int_retval = obj_db.GetSingleValue(sql, 0, out str_boxid);
            }
            return int_retval;
        }


        /// <summary>
        /// Returns the sqlbox object by box name
        /// <param name="str_boxid">The box name.</param>
        /// </summary>
        public sqlbox getboxbyname(string str_boxname)
        {
            sqlbox obj_box = new sqlbox();
            obj_box.db = obj_db;
            obj_box.loggedinuser = obj_user;
            obj_box.dmsassociated = obj_associated;
            // Names are looked up within this repository's id, so the same box name in another
            // repository does not match.
            obj_box.loadbyname(id, str_boxname);
            return obj_box;
        }
        /// <summary>
        /// Returns the sqlfile object.
        /// <param name="str_fileid">The File Id.</param>
        /// </summary>
        public sqlfile getfile(string str_fileid)
        {
            sqlfile obj_file = new sqlfile();
            obj_file.db = obj_db;
            obj_file.loggedinuser = obj_user;
            obj_file.dmsassociated = obj_associated;
            // Returns a new file object loaded by file id; the caller checks whether it exists and
            // disposes it.
            obj_file.load(str_fileid);
            return obj_file;
        }

        /// <summary>
        /// Returns the sqlfileversion object.
        /// <param name="str_fileid">The File Id.</param>
        /// <param name="int_versionno">The version no.</param>
        /// </summary>
        public sqlfileversion getfileversion(string str_fileid, int int_versionno)
        {
            sqlfileversion obj_file = new sqlfileversion();
            obj_file.db = obj_db;
            obj_file.loggedinuser = obj_user;
            obj_file.dmsassociated = obj_associated;
            // Loads the version by the file id and version number rather than by version id.
            obj_file.loadbyno(str_fileid, int_versionno);
            return obj_file;
        }

        /// <summary>
        /// Returns the sqlfileversion object.
        /// <param name="str_fileid">The Version Id.</param>
        /// </summary>
        public sqlfileversion getfileversion(string str_versionid)
        {
            sqlfileversion obj_file = new sqlfileversion();
            obj_file.db = obj_db;
            obj_file.loggedinuser = obj_user;
            obj_file.dmsassociated = obj_associated;
            // Loads the version directly by its own version id.
            obj_file.load(str_versionid);
            return obj_file;
        }

        /// <summary>
        /// Get Seamless Content
        /// </summary>
        /// <param name="str_objectid">Folder Id/File Id</param>
        /// <param name="str_objecttype">Folder/File</param>
        /// <param name="obj_content">out, Content containig binary data</param>
        /// <param name="long_contentlength">out, content length</param>
        /// <param name="str_contenttype">out, file object type</param>
        /// <param name="str_name">out, String file name</param>
        /// <returns>returns 0 if success, else -1</returns>
        public int getcontent(string str_objectid, string str_objecttype, out byte[] obj_content, out long long_contentlength, out string str_contenttype, out string str_name)
        {
            obj_content = null;
            long_contentlength = 0;
            str_contenttype = "";
            str_name = "";
            IFileContent obj_fileContent;
            int int_retval = -1;

            // Only type 2002 (file) and 2010 (version) are handled. Any other type leaves every
            // output empty and returns -1.
            if (str_objecttype == "2002")//File
            {
                sqlfile obj_file = new sqlfile();
                obj_file.db = obj_db;
                obj_file.loggedinuser = obj_user;
                obj_file.dmsassociated = obj_associated;
                int_retval = obj_file.load(str_objectid);
                if (int_retval == 0)
                {
                    // Bytes, length and content type are copied from the content object before it
                    // is disposed. When getfilecontent gives null, the outputs stay empty but the
                    // status is still 0.
                    obj_fileContent = obj_file.getfilecontent;
                    if (obj_fileContent != null)
                    {
                        obj_content = obj_fileContent.content;
                        long_contentlength = obj_fileContent.contentlength;
                        str_contenttype = obj_fileContent.contenttype;
                        obj_fileContent.Dispose();
                    }
                    obj_fileContent = null;
                    // The name is the file's title and is set even when no content was returned.
                    str_name = obj_file.title;
                }
                obj_file.Dispose();
                obj_file = null;
            }
            else if (str_objecttype == "2010")//File Version
            {
                sqlfileversion obj_ver = new sqlfileversion();
                obj_ver.db = obj_db;
                obj_ver.loggedinuser = obj_user;
                obj_ver.dmsassociated = obj_associated;
                int_retval = obj_ver.load(str_objectid);
                if (int_retval == 0)
                {
                    // A version takes its name from its parent file's title.
                    str_name = obj_ver.file.title;
                    obj_fileContent = obj_ver.content;
                    if (obj_fileContent != null)
                    {
                        obj_content = obj_fileContent.content;
                        long_contentlength = obj_fileContent.contentlength;
                        str_contenttype = obj_fileContent.contenttype;
                        obj_fileContent.Dispose();
                    }
                    obj_fileContent = null;
                }
                // The version object is disposed whether or not the load succeeded.
                obj_ver.Dispose();
                obj_ver = null;
            }
            return int_retval;
        }

        /// <summary>
        /// Returns the sqlboxlist object.
        /// </summary>
        /// <param name="obj_boxlist">out,list of box objects.</param>
        /// <returns></returns>
        public int getallboxes(out sqlboxlist obj_boxlist)
        {
            obj_boxlist = null;
            int retval = 0;
            try
            {
                // Unlike getboxes, repositoryid is not set here before getallitems runs. The
                // returned list belongs to the caller.
                obj_boxlist = new sqlboxlist();
                obj_boxlist.db = obj_db;
                obj_boxlist.loggedinuser = obj_user;
                obj_boxlist.dmsassociated = obj_associated;
                retval = obj_boxlist.getallitems();
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.sqlfolder.getallboxes(out sqlboxlist)", "");
                retval = -1;
            }
            return retval;
        }

        /// <summary>
        /// Returns the table of all box objects.
        /// </summary>
        /// <param name="obj_dataset">out,the dataset of all boxes.</param>
        /// <returns></returns>
        public int getallboxes(out System.Data.DataSet obj_dataset)
        {
            obj_dataset = null;
            sqlboxlist obj_boxlist = null;
            int ret = 0;
            try
            {
                obj_boxlist = new sqlboxlist();
                obj_boxlist.db = obj_db;
                obj_boxlist.loggedinuser = obj_user;
                obj_boxlist.dmsassociated = obj_associated;
                // The dataset goes to the caller. The list is disposed here on success, or in the
                // finally block after an early return or exception.
                ret = obj_boxlist.getallitems(out obj_dataset);
                if (ret != 0)
                {
                    return ret;
                }
                obj_boxlist.Dispose();
                obj_boxlist = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.sqlfolder.getallboxes(out dataset)", "");
                ret = -1;
            }
            finally
            {
                if (obj_boxlist != null)
                {
                    obj_boxlist.Dispose();
                }
                obj_boxlist = null;
            }
            return ret;
        }

        /// <summary>
        /// Returns the table of box objects for a repository
        /// </summary>
        /// <param name="obj_dataset">out,the dataset of all boxes of a repository.</param>
        /// <returns></returns>
        public int getboxes(out System.Data.DataSet obj_dataset)
        {
            obj_dataset = null;
            sqlboxlist obj_boxlist = null;
            int ret = -1;
            try
            {
                // Returns 201004 when no record is loaded. The finally block handles disposal on
                // every exit.
                if (!ifexists)
                {
                    return 201004;
                }
                obj_boxlist = new sqlboxlist();
                obj_boxlist.db = obj_db;
                obj_boxlist.loggedinuser = obj_user;
                obj_boxlist.dmsassociated = obj_associated;
                // Limits the list to boxes whose repository is this id.
                obj_boxlist.repositoryid = id;
                ret = obj_boxlist.getitems(out obj_dataset);
                if (ret != 0)
                {
                    return ret;
                }
                obj_boxlist.Dispose();
                obj_boxlist = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.sqlfolder.getboxes(out dataset)", "");
                ret = -1;
            }
            finally
            {
                if (obj_boxlist != null)
                {
                    obj_boxlist.Dispose();
                }
                obj_boxlist = null;
            }
            return ret;
        }

        /// <summary>
        /// Returns the list of box objects for a repository
        /// </summary>
        /// <param name="obj_list">out,the list of boxes of a repository.</param>
        /// <returns></returns>
        public int getboxes(out sqlboxlist obj_list)
        {
            // The list is created first, so the out parameter is non-null even when 201004 is
            // returned. The caller disposes it.
            obj_list = new sqlboxlist();
            int ret = -1;
            try
            {
                if (!ifexists)
                {
                    return 201004;
                }
                obj_list.db = obj_db;
                obj_list.loggedinuser = obj_user;
                obj_list.dmsassociated = obj_associated;
                obj_list.repositoryid = id;
                ret = obj_list.getitems();
                if (ret != 0)
                {
                    return ret;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.sqlfolder.getboxes()", "");
                ret = -1;
            }
            return ret;
        }

        /// <summary>
        /// Returns the internal content of either file type or version type.(versionxsl for emails too.)
        /// Get Seamless Content with emailformat
        /// </summary>
        /// <param name="str_objectid">Folder Id/File Id</param>
        /// <param name="str_objecttype">Folder/File</param>
        /// <param name="str_contentextension">String</param>
        /// <param name="obj_content">out, Content containig binary data</param>
        /// <param name="long_contentlength">out, content length</param>
        /// <param name="str_contenttype">out, file object type</param>
        /// <param name="str_name">out, String file name</param>
        /// <returns>returns 0 if success, else -1</returns>
        public int getemailcontent(string str_objectid, string str_objecttype, string str_contentextension, out byte[] obj_content, out long long_contentlength, out string str_contenttype, out string str_name)
        {
            // Starts from the requested format. When it is empty, the format mapped for the file's
            // extension is used.
            string str_externalformat = str_contentextension;
            obj_content = null;
            long_contentlength = 0;
            str_contenttype = "";
            str_name = "";
            IFileContent obj_fileContent;
            int int_retval = -1;

            if (str_objecttype == "2002")//File
            {
                sqlfile obj_file = new sqlfile();
                obj_file.db = obj_db;
                obj_file.loggedinuser = obj_user;
                obj_file.dmsassociated = obj_associated;
                int_retval = obj_file.load(str_objectid);
                if (int_retval == 0)
                {
                    if (str_externalformat == "" || str_externalformat == null)
                    {
                        // Looks up email_format in kb_contentmap for the file's extension. If no
                        // mapping exists, str_externalformat stays empty and native content is
                        // used.
                        obj_db.GetSingleValue("select email_format from " + obj_db.defaultdb + "kb_contentmap kb_contentmap " + obj_db.nolock + " where extension='" + escapesql(obj_file.extension) + "'", 0, out str_externalformat);
                    }
                    str_name = obj_file.title;
                    // Native content is chosen when the format is "native", equals the file's own
                    // extension, or is empty or null. For example, a docx file with format docx
                    // gets its stored bytes, while format pdf takes the hidden-content branch.
                    if (str_externalformat == "native" || str_externalformat == obj_file.extension || str_externalformat == "" || str_externalformat == null)
                    {
                        obj_fileContent = obj_file.getfilecontent;
                        if (obj_fileContent != null)
                        {
                            obj_content = obj_fileContent.content;
                            long_contentlength = obj_fileContent.contentlength;
                            str_contenttype = obj_fileContent.contenttype;
                            obj_fileContent.Dispose();
                        }
                        obj_fileContent = null;
                    }
                    else
                    {
                        // Otherwise the hidden content matching the format is used, and the name
                        // becomes that hidden file's name. When no hidden file exists, the outputs
                        // stay empty and the status is still 0.
                        sysfile obj_theFile = obj_file.gethiddencontentbyextension(str_externalformat);
                        if (obj_theFile != null)
                        {
                            obj_content = obj_theFile.content;
                            long_contentlength = obj_theFile.contentlength;
                            str_contenttype = obj_theFile.contenttype;
                            str_name = obj_theFile.filename;
                            obj_theFile.Dispose();
                        }
                        obj_theFile = null;
                    }

                }
                obj_file.Dispose();
                obj_file = null;
            }
            else if (str_objecttype == "2010")//File Version
            {
                // For versions the format is ignored and the stored version content is always
                // returned.
                sqlfileversion obj_ver = new sqlfileversion();
                obj_ver.db = obj_db;
                obj_ver.loggedinuser = obj_user;
                obj_ver.dmsassociated = obj_associated;
                int_retval = obj_ver.load(str_objectid);
                if (int_retval == 0)
                {
                    str_name = obj_ver.file.title;
                    obj_fileContent = obj_ver.content;
                    if (obj_fileContent != null)
                    {
                        obj_content = obj_fileContent.content;
                        long_contentlength = obj_fileContent.contentlength;
                        str_contenttype = obj_fileContent.contenttype;
                        obj_fileContent.Dispose();
                    }
                    obj_fileContent = null;
                }
                obj_ver.Dispose();
                obj_ver = null;
            }
            return int_retval;
        }

        /// <summary>
        /// Returns the sqlfile object with Virtual path.
        /// <param name="str_vpath">The File Virtual path.</param>
        /// </summary>
        public sqlfile getfilebyvpath(string str_vpath)
        {
            sqlfile obj_file = new sqlfile();
            obj_file.db = obj_db;
            obj_file.loggedinuser = obj_user;
            obj_file.dmsassociated = obj_associated;
            // The virtual path is resolved within this repository's id.
            obj_file.loadfilebyvpath(id, str_vpath);
            return obj_file;
        }

        /// <summary>
        /// To Create the Folder
        /// </summary>
        /// <param name="str_parentfolder">Parent folder id</param>
        /// <param name="str_foldername">The name of the folder being created</param>
        /// <param name="str_desc">Description</param>
        /// <param name="obj_Ifp">out,new folder object</param>
        /// <returns></returns>
        public int addfolder(string str_parentfolder, string str_foldername, string str_desc, out sqlfolder obj_Ifp)
        {
            int int_retval = -1;
            obj_Ifp = null;
            sqlfolder obj_folder = null;
            try
            {
                obj_folder = new sqlfolder();
                obj_folder.db = obj_db;
                obj_folder.loggedinuser = obj_user;
                obj_folder.dmsassociated = obj_associated;

                // The parent folder must load. Otherwise its status is returned and no child is
                // created.
                int_retval = obj_folder.loadfolder(str_parentfolder);
                if (int_retval != 0)
                {
                    return int_retval;
                }
                // addchildfolder creates the new folder and hands it out through obj_Ifp. Its
                // status becomes this method's result.
                int_retval = obj_folder.addchildfolder(str_foldername, str_desc, out obj_Ifp);
                obj_folder.Dispose();
                obj_folder = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlrepository.addfolder", "");
                int_retval = -1;
            }
            return int_retval;
        }

        /// <summary>
        /// To add a box
        /// </summary>
        /// <param name="str_boxname">Box Name</param>
        /// <param name="str_storagepath">Custom storage location</param>
        /// <param name="obj_newbox">out,new box object</param>
        /// <returns></returns>
        int addbox(string str_boxname, string str_storagepath, int int_isdefault, int int_storagetype, out sqlbox obj_newbox)
        {
            obj_newbox = null;
            string str_id = "";
            bool ifexist;
            int retval = -1;
            try
            {
                // Two name checks run, ValidateParameter with limit 100 and isinvalidfoldername.
                // Either failure is logged and returns 209035.
                if (!Fendetec.Util.glbfunctions.ValidateParameter(str_boxname, true, true, false, 100))
                {
                    obj_db.logerror(((int)209035).ToString(), "BoxName invalid", "Box Name :" + str_boxname + " ", "");
                    return 209035;
                }

                if (Fendetec.Util.glbfunctions.isinvalidfoldername(str_boxname))
                {
                    obj_db.logerror(((int)209035).ToString(), "BoxName invalid", "Box Name :" + str_boxname + " ", "");
                    return 209035;
                }

                // Looks the name up in this repository and current tenant. On a failed lookup the
                // status is returned before any insert.
                retval = checkboxnameexist(str_boxname, out ifexist, out str_id);

                if (retval != 0)
                {
                    return retval;
                }

                if (!ifexist)
                {
                    // A new id comes from getuniquenumber, seeded with the user's user_kid, only
                    // when the name is free. When the name exists, the found id is kept.
                    str_id = Fendetec.Util.glbfunctions.getuniquenumber(obj_user.user_kid);
                }

                // Default rights are always requested on this path. If "Reports" already exists,
                // the overload logs BoxNameExist and returns 209034, so no second row is written
                // for an existing name.
                retval = addbox(true, ifexist, str_id, str_boxname, str_storagepath, int_isdefault, int_storagetype, out obj_newbox);
            }
            catch (Exception ex)
            {
                // A nonzero status from an earlier step is kept. Only a 0 is turned into -1, so an
                // exception after a successful step is not reported as success.
                if (retval == 0)
                {
                    retval = -1;
                }
                obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlrepository.addbox", "");
            }
            return retval;

        }

        /// <summary>
        /// To add a new box given parameters indicating whether ifexists or defaultrights needs to be added.
        /// </summary>
        /// <param name="bool_defaultrights">whether default rights need to be added while creating the box.</param>
        /// <param name="bool_ifexist">whether the folder exists or is to be created.</param>
        /// <param name="str_boxid">Id of an existing or to be created box.</param>
        /// <param name="str_boxname">Name of the box.</param>
        /// <param name="str_storagepath">The server physical storage path.</param>
        /// <param name="obj_newbox">out,the new box.</param>
        public int addbox(bool bool_defaultrights, bool bool_ifexist, string str_boxid, string str_boxname, string str_storagepath, int int_isdefault, int int_storagetype, out sqlbox obj_newbox)
        {
            obj_newbox = null;
            string str_sql = "";
            string str_addedby = "";
            string str_ownerid = "";
            string str_obj_id = "";
            int retval = -1;

            try
            {
                // The current user is recorded as both creator and owner of the new box.
                str_addedby = obj_user.user_kid;
                str_ownerid = obj_user.user_kid;

                // The insert happens only when the box does not exist. Otherwise the name is
                // logged and 209034 returned before anything is written.
                if (!bool_ifexist)
                {
                    // Writes the repository id, box id, Unicode name, user twice, getdate(),
                    // storage path, storage type and isdefault as numbers, box_fullname and the
                    // tenant. For example, repository "Legal" plus box "Contracts" gives
                    // box_fullname "Legal/Contracts". A record must be loaded, because Replace is
                    // called on name.
                    str_sql = "Insert into " + obj_db.datadb + "kb_box" + obj_db.rowlock + "(repository_id,box_id,box_name,addedby,ownerid,created_date,storage_path,storage_location,isdefault,box_fullname,tenant_id) values ('" + id.Replace("'", "''") + "','" + str_boxid.Replace("'", "''") + "',N'" + str_boxname.Replace("'", "''") + "','" + str_addedby.Replace("'", "''") + "','" + str_ownerid.Replace("'", "''") + "',getdate(),N'" + str_storagepath.Replace("'", "''") + "'," + int_storagetype + "," + int_isdefault + ",N'" + name.Replace("'", "''") + "/" + str_boxname.Replace("'", "''") + "','" + obj_db.tenantid + "')";
                    retval = obj_db.Execute(str_sql);
                    if (retval != 0)
                    {
                        return retval;
                    }
                }
                else
                {
                    obj_db.logerror(((int)209034).ToString(), "BoxNameExist", "Box Name :" + str_boxname + " ", "");
                    return 209034;
                }

                // The new box is built here without a holder and loaded by the id that was just
                // inserted.
                obj_newbox = new sqlbox();
                obj_newbox.db = obj_db;
                obj_newbox.loggedinuser = obj_user;
                retval = obj_newbox.load(str_boxid);

                if (retval != 0)
                {
                    return retval;
                }

                // Adds the box's root folder with an empty first argument. The new folder id comes
                // back in str_obj_id.
                retval = obj_newbox.addrootfolder("", out str_obj_id);

                if (retval != 0)
                {
                    return retval;
                }

                // Default rights are added only when the caller asks for them.
                if (bool_defaultrights)
                {
                    retval = obj_newbox.adddefaultrights();

                    if (retval != 0)
                    {
                        return retval;
                    }
                }

                // With storage type 2, physical root and bin folders are created under the storage
                // path. Each step returns its own code on failure, without removing the rows
                // already written.
                if (int_storagetype == 2)
                {
                    retval = adddeffolderfilesystem(str_storagepath);

                    if (retval != 0)
                    {
                        return retval;
                    }
                }

            }
            catch (Exception aex)
            {
                if (retval == 0)
                {
                    retval = -1;
                }
                obj_db.logerror(aex, "Fendetec.DMS.SqlStorage.sqlrepository.addbox", str_sql);
            }
            return retval;
        }

        /// <summary>
        /// To Add a Default root folder and a recycle bin
        /// </summary>
        /// <param name="str_path">Storage Path</param>
        /// <returns>returns 0 if success, else -1</returns>
        int adddeffolderfilesystem(string str_path)
        {
            int retval = -1;
            try
            {
                //Add Root 
                retval = addfolderfilesystem(str_path, "root");
                if (retval != 0)
                {
                    return retval;
                }

                //Add bin
                retval = addfolderfilesystem(str_path, "bin");
                if (retval != 0)
                {
                    return retval;
                }

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlrepository.addfolderfilesystem", "");
                retval = -1;
            }
            return retval;
        }

        /// <summary>
        /// To Add a folder in the File System
        /// </summary>
        /// <param name="str_path">Storage Path</param>
        /// <param name="str_foldername">File System Folder Name</param>
        /// <returns>returns 0 if success, else -1</returns>
        int addfolderfilesystem(string str_path, string str_foldername)
        {
            int retval = -1;
            try
            {
                fileoperation obj_file = new fileoperation();
                obj_file.db = obj_db;
                obj_file.loggedinuser = obj_user;
                // Status comes from fileoperation.createfolder for the given path and folder name.
                retval = obj_file.createfolder(str_path, str_foldername);
                obj_file.Dispose();
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlrepository.addfolderfilesystem", "");
                retval = -1;
            }
            return retval;
        }

        /// <summary>
        /// To Add a box
        /// </summary>
        /// <param name="str_boxname">Box Name</param>
        /// <param name="str_storagepath">Custom storage location</param>
        /// <param name="obj_newbox">out,new box object</param>
        public int addbox(string str_boxname, string str_storagepath, int int_storagetype, out sqlbox obj_newbox)
        {
            obj_newbox = null;
            int retval = -1;

            try
            {
                // Both inputs are trimmed, so leading or trailing spaces never reach the name
                // checks. Null input throws in Trim and is logged as -1. isdefault is 0.
                retval = addbox(str_boxname.Trim(), str_storagepath.Trim(), 0, int_storagetype, out obj_newbox);
            }
            catch (Exception ex)
            {
                if (retval == 0)
                {
                    retval = -1;
                }
                obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlrepository.addbox", "");
            }
            return retval;

        }

        /// <summary>
        /// Add Default Box
        /// <param name="str_boxname">Box name to create</param>
        /// <param name="str_storagepath">Storage path</param>
        /// <param name="int_storagetype">Storage type</param>
        /// <param name="obj_newbox">out, new box object</param>
        /// <returns>returns 0 if success else -1</returns>
        /// </summary>
        internal int adddefaultbox(string str_boxname, string str_storagepath, int int_storagetype, out sqlbox obj_newbox)
        {
            obj_newbox = null;
            int retval = -1;

            try
            {
                // isdefault is 1. load and loadbyname find the default box through isdefault=1 and
                // the tenant, so this box supplies defaultboxid and storagepath.
                retval = addbox(str_boxname.Trim(), str_storagepath.Trim(), 1, int_storagetype, out obj_newbox);
            }
            catch (Exception ex)
            {
                if (retval == 0)
                {
                    retval = -1;
                }
                obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlrepository.addbox", "");
            }
            return retval;

        }


        /// <summary>
        /// To check if the box name exists in the repository
        /// </summary>
        /// <param name="str_boxname">Box Name</param>
        /// <param name="bool_ifexist">bool indicating wether the box exists.</param>
        /// <param name="str_boxid">box id</param>
        /// <returns></returns>
        int checkboxnameexist(string str_boxname, out bool bool_ifexist, out string str_boxid)
        {
            // Starts as true, so every path that fails before the count is parsed reports the name
            // as taken.
            bool_ifexist = true;
            str_boxid = "";
            string str_count = "";
            int int_count;
            int retval = -1;
            string sql = "";

            try
            {
                // Counts boxes with this name in this repository and the current tenant, so the
                // same name in another tenant does not clash.
                sql = "select count(*) from " + obj_db.datadb + "kb_box" + obj_db.nolock + "where box_name = N'" + str_boxname.Replace("'", "''") + "' and repository_id='" + id + "' and tenant_id='" + obj_db.tenantid + "' ";

                retval = obj_db.GetSingleValue(sql, 0, out str_count);

                if (retval != 0)
                {
                    return retval;
                }

                // A count that is not numeric makes the method return -1.
                if (int.TryParse(str_count, out int_count))
                {
                    if (int_count > 0)
                    {
                        bool_ifexist = true;
                        // The id is fetched only when the count is above 0. With several boxes of
                        // the same name the query has no ORDER BY, so which id comes back is not
                        // fixed.
                        sql = "select box_id from " + obj_db.datadb + "kb_box" + obj_db.nolock + "where box_name = N'" + str_boxname.Replace("'", "''") + "' and repository_id='" + id + "' and tenant_id='" + obj_db.tenantid + "'";
                        retval = obj_db.GetSingleValue(sql, 0, out str_boxid);
                        if (retval != 0)
                        {
                            return retval;
                        }
                    }
                    else
                    {
                        bool_ifexist = false;
                    }
                }
                else
                {
                    retval = -1;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlrepository.checkboxnameexist", sql);
            }
            return retval;
        }

        /// <summary>
        /// To create a new File
        /// </summary>
        /// <param name="str_folderid">ParentFolder Id</param>
        /// <param name="str_title">Title</param>
        /// <param name="str_description">Description</param>
        /// <param name="str_contenttypeid">Content Type Id</param>
        /// <param name="str_metadata">Metadata XML</param>
        /// <param name="int_hasdoc">0 if it does not have a document to upload at creation, 1 if it has one to upload.</param>
        /// <param name="obj_Ifip">out,object of the created file object with repository associated</param>
        /// <returns></returns>
        public int addfile(string str_folderid, string str_title, string str_description, string str_contenttypeid, string str_metadata, int int_hasdoc, out sqlfile obj_Ifip)
        {
            int int_retval = -1;
            obj_Ifip = null;
            // Created before the try so that the finally block can dispose it on any exit.
            sqlfolder obj_folder = new sqlfolder();
            obj_Ifip = new sqlfile();
            try
            {
                obj_folder.db = obj_db;
                obj_folder.loggedinuser = obj_user;
                obj_folder.dmsassociated = obj_associated;
                // The target folder must load. Otherwise its status is returned and the finally
                // block disposes it.
                int_retval = obj_folder.loadfolder(str_folderid);
                if (int_retval != 0)
                {
                    return int_retval;
                }

                obj_Ifip.db = obj_db;
                obj_Ifip.loggedinuser = obj_user;
                obj_Ifip.dmsassociated = obj_associated;

                // The folder creates the file and assigns obj_Ifp through its own out parameter,
                // replacing the object set up above.
                int_retval = obj_folder.addfile(str_title, str_description, str_contenttypeid, str_metadata, int_hasdoc, out obj_Ifip);
                obj_folder.Dispose();
                obj_folder = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlrepository.addfile", "");
                int_retval = -1;
            }
            finally
            {
                if (obj_folder != null)
                {
                    obj_folder.Dispose();
                }
                obj_folder = null;
            }
            return int_retval;
        }

        /// <summary>
        /// To Delete the Folder
        /// </summary>
        /// <param name="str_folderid">folder id</param>        
        /// <returns></returns>
        public int deletefolder(string str_folderid)
        {
            int int_retval = -1;

            sqlfolder obj_folder = new sqlfolder();
            try
            {
                obj_folder.db = obj_db;
                obj_folder.loggedinuser = obj_user;
                obj_folder.dmsassociated = obj_associated;

                // The folder must load before it can be deleted. The folder object is disposed
                // before the delete status is checked.
                int_retval = obj_folder.loadfolder(str_folderid);
                if (int_retval != 0)
                {
                    return int_retval;
                }

                int_retval = obj_folder.delete();
                obj_folder.Dispose();
                obj_folder = null;

                if (int_retval != 0)
                {
                    return int_retval;
                }

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlrepository.deletefolder", "");
                int_retval = -1;
            }

            return int_retval;
        }

        /// <summary>
        /// To Delete the File
        /// </summary>
        /// <param name="str_fileid">file id</param>        
        /// <returns></returns>
        public int deletefile(string str_fileid)
        {
            int int_retval = -1;

            sqlfile obj_file = new sqlfile();
            try
            {
                obj_file.db = obj_db;
                obj_file.loggedinuser = obj_user;
                obj_file.dmsassociated = obj_associated;

                // Same sequence as deletefolder: load the file, delete it, dispose it, then return
                // the delete status.
                int_retval = obj_file.load(str_fileid);
                if (int_retval != 0)
                {
                    return int_retval;
                }

                int_retval = obj_file.delete();
                obj_file.Dispose();
                obj_file = null;

                if (int_retval != 0)
                {
                    return int_retval;
                }

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlrepository.deletefile", "");
                int_retval = -1;
            }

            return int_retval;
        }


        /// <summary>
        /// To Get the New Content Templates
        /// </summary>
        /// <param name="str_contentid">The Content id</param>        
        /// <param name="obj_ds">The Template id</param>        
        /// <returns></returns>
        public int gettemplatefolders(string str_contentid, out System.Data.DataSet obj_ds)
        {
            obj_ds = null;
            string str_sql = "";
            int retval = -1;
            try
            {
                // Lists the templates of the given content type with the creator's last name. The
                // inner join drops templates whose creator has no portal_user row. object_type is
                // selected twice, the second time as display_name.
                str_sql = "select " +
                    "kb_contenttype_template.contenttype_id,object_id,object_type,object_type as display_name,portal_user.user_lastname," +
                    "kb_contenttype_template.created_date,is_editable,is_default,created_by " +
                    "from " + obj_db.configdb + "kb_contenttype_template kb_contenttype_template" + obj_db.nolock +
                    "inner join " + obj_db.sessiondb + "portal_user portal_user" + obj_db.nolock + "on portal_user.user_kid = kb_contenttype_template.created_by " +
                    " where contenttype_id ='" + escapesql(str_contentid) + "'";

                retval = obj_db.GetDataSet(str_sql, out obj_ds);

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlrepository.gettemplatefolders", str_sql);
                retval = -1;
            }
            return retval;
        }
        /// <summary>
        /// To Add the config id for a repository
        /// </summary>
        /// <param name="str_configid">The Configuration id</param>  
        /// <param name="int_inherit">wether inherit enabled</param>
        /// <returns></returns>
        public int addrefconfig(string str_configid, int int_inherit)
        {
            int int_retval = -1;
            string str_sql = string.Empty;
            string str_id = string.Empty;

            try
            {
                // The lookup matches on configid alone, not on this repository's id.
                str_sql = "Select configid From " + obj_db.datadb + "kb_ref_config " + obj_db.nolock + " where configid = '" + escapesql(str_configid) + "'";
                int_retval = obj_db.GetSingleValue(str_sql, 0, out str_id);
                if (int_retval != 0)
                {
                    return int_retval;
                }
                // An empty result selects the insert. An existing row is updated in place, with
                // configid set to the same value and a new inherit flag, whatever object it
                // belongs to.
                if (str_id != "")
                {
                    str_sql = "Update " + obj_db.datadb + "kb_ref_config " + obj_db.rowlock + " set configid = '" + escapesql(str_configid) + "',inherit = " + int_inherit + " where configid = '" + escapesql(str_id) + "'";
                    int_retval = obj_db.Execute(str_sql);
                    if (int_retval != 0)
                    {
                        return int_retval;
                    }
                }
                else
                {
                    // The new row ties the config to this id with type code 2001 and the given
                    // inherit flag.
                    str_sql = "Insert into " + obj_db.datadb + "kb_ref_config " + obj_db.rowlock + " (configid,objectid,objecttype,inherit) Values ('" + escapesql(str_configid) + "','" + id + "','2001'," + int_inherit + ")";
                    int_retval = obj_db.Execute(str_sql);
                    if (int_retval != 0)
                    {
                        return int_retval;
                    }
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.sqlrepository.addrefconfig", str_sql);
                int_retval = -1;
            }
            return int_retval;
        }

        /// <summary>
        /// Raising Repository Events
        /// </summary>
        /// <param name="str_eventid">Event Id</param>
        /// <returns>returns 0 if successful else error code.</returns>
        int checkexternal(string str_eventid)
        {
            int retval = 0;
            string str_msg = "";
            bool bool_validevent = false;
            // Acts only when both hasassembly and repositoryevents are 1. Otherwise it returns 0
            // without calling anything.
            if (hasassembly == 1)
            {
                if ((repositoryevents == 1))
                {
                    // The event must be registered for this repository. A failed lookup returns
                    // its status.
                    retval = checkrepositoryevent(str_eventid, out bool_validevent);
                    if (retval != 0)
                    {
                        return retval;
                    }
                    // The handler is called only for a registered event and needs a non-null
                    // obj_associated.dmsevents. A false result is logged with code 905001 and
                    // returns -1.
                    if (bool_validevent && obj_associated.dmsevents.processrepositoryevent(str_eventid, this, out str_msg) == false)
                    {
                        if (str_msg != "" || str_msg != null)
                        {
                            obj_db.logerror(((int)905001).ToString(), "Fendetec.DMS.SqlStorage.sqlrepository.checkexternal", str_msg, "");
                            retval = -1;
                        }
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// To Check if the Repository Event is valid
        /// </summary>
        /// <param name="str_eventid">The Event Id</param>        
        /// <returns></returns>
        int checkrepositoryevent(string str_eventid, out bool bool_validevent)
        {
            bool_validevent = false;
            int int_retval = 0;
            string str_sql = "";
            string str_count = "";

            try
            {
                // Counts registrations of this event id, quote-doubled, for this repository's id.
                str_sql = "select count(*) from " + obj_db.configdb + "kb_external_events " + obj_db.nolock + " where internal_id='" + str_eventid.Replace("'", "''") + "' and repository_id='" + id + "'";

                int_retval = obj_db.GetSingleValue(str_sql, 0, out str_count);
                int int_count;
                int.TryParse(str_count, out int_count);
                // Only a count of exactly 1 makes the event valid, so 0 or 2 both leave it
                // invalid. Text that fails to parse gives 0.
                if (int_count == 1)
                {
                    bool_validevent = true;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.sqlrepository.checkrepositoryevent", str_sql);
                int_retval = -1;
            }

            return int_retval;
        }
        /// <summary>
        /// Get the content type object
        /// </summary>
        /// <param name="str_id">The Content Type Id</param>
        /// <param name="obj_contenttype">Out. The Content Type Object</param>
        /// <returns>Returns 0 on success else error code</returns>
        int getcontentype(string str_id, out contenttype obj_contenttype)
        {
            int retval = -1;
            obj_contenttype = null;
            try
            {
                // The object is created before loading, so the out parameter is non-null even when
                // load fails.
                obj_contenttype = new contenttype();
                obj_contenttype.db = obj_db;
                obj_contenttype.loggedinuser = obj_user;
                retval = obj_contenttype.load(str_id);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlrepository.getcontentype", "");
                retval = -1;
            }
            return retval;

        }

        /// <summary>
        /// Reconstruct Path of Entire Repository
        /// </summary>
        /// <param name="str_boxid">Box Id</param>
        /// <param name="str_vpath">Virtual Path of the box to start with. This will be used to calculate the storagepath</param>
        /// <returns>Returns 0 on success else error code</returns>
        public int reconstructpath(string str_boxid, string str_vpath)
        {
            int retval = 0;
            sqlbox obj_box = null;
            // getbox always returns an object loaded with the given id. The box rebuilds paths
            // from str_vpath, its status is returned, and it is then disposed.
            obj_box = getbox(str_boxid);
            if (obj_box != null)
            {
                retval = obj_box.reconstructpath(str_vpath);
                obj_box.Dispose();
            }
            obj_box = null;
            return retval;
        }

        /// <summary>
        /// Get repositoryid and boxid from objectid and object type
        /// </summary>
        /// <param name="str_objectid">The objectid</param>
        /// <param name="str_objecttype">The object type</param>
        /// <param name="str_repositoryid"></param>
        /// <param name="str_boxid"></param>
        /// <returns></returns>
        public int getrepositorydetailsbytype(string str_objectid, string str_objecttype, out string str_repositoryid, out string str_boxid)
        {
            int retval = -1;
            str_repositoryid = "";
            str_boxid = "";
            string str_sql = "";

            // File ids are joined from kb_file to kb_folder. Folder ids, type 2003, are read
            // straight from kb_folder.
            if (str_objecttype == "2002")//File
            {
                str_sql = "select kb_folder.repository_id,kb_folder.box_id from " + obj_db.datadb + "kb_file kb_file " + obj_db.nolock + " inner join " + obj_db.datadb + "kb_folder kb_folder " + obj_db.nolock + " on  kb_file.fileid='" + str_objectid.Replace("'", "''") + "' and   kb_file.folderid=kb_folder.folderid ";
            }
            else if (str_objecttype == "2003")//Folder
            {
                str_sql = "select kb_folder.repository_id,kb_folder.box_id from " + obj_db.datadb + "kb_folder kb_folder " + obj_db.nolock + " where  kb_folder.folderid='" + str_objectid.Replace("'", "''") + "'";
            }

            // For any other type no query runs, the outputs stay empty and -1 is returned.
            if (str_sql != "")
            {
                System.Data.DataSet obj_dset = null;
                retval = obj_db.GetDataSet(str_sql, out obj_dset);

                // When no row matches, the outputs stay empty while the status from GetDataSet is
                // returned, so 0 can come back with empty ids.
                if (obj_dset != null)
                {
                    if (obj_dset.Tables[0].Rows.Count > 0)
                    {
                        str_repositoryid = obj_dset.Tables[0].Rows[0][0].ToString();
                        str_boxid = obj_dset.Tables[0].Rows[0][1].ToString();
                    }

                    obj_dset.Dispose();
                }
                obj_dset = null;

            }
            return retval;
        }

        /// <summary>
        /// Get id,objecttype of repository/box/folder/file from vpath
        /// </summary>
        /// <param name="str_vpathpassed"></param>
        /// <param name="str_repositoryid"></param>
        /// <param name="str_objectid"></param>
        /// <param name="str_objecttype"></param>
        /// <returns></returns>
        public int getdmsobjects(string str_vpathpassed, out string str_repositoryname, out string str_repositoryid, out string str_boxid, out string str_objectid, out string str_objecttype)
        {
            int int_retval = -1;
            string str_vpath = "";
            str_repositoryname = "";
            str_repositoryid = "";
            string str_boxname = "";
            str_boxid = "";
            str_objectid = "";
            str_objecttype = "";
            str_vpath = str_vpathpassed;
            // A path containing a slash is split into repository, box and folders. A path without
            // one is taken as a repository name alone.
            if (str_vpath.ToString().IndexOf("/") != -1)
            {
                // Removes one leading and one trailing slash, so "/Legal/Contracts/Reports/Q1/"
                // becomes "Legal/Contracts/Reports/Q1".
                if (str_vpath.Substring(0, 1) == "/")
                {
                    str_vpath = str_vpath.Substring(1, str_vpath.Length - 1);
                }
                if (str_vpath.Substring(str_vpath.Length - 1, 1) == "/")
                {
                    str_vpath = str_vpath.Substring(0, str_vpath.Length - 1);
                }
                // Splitting that example gives Legal, Contracts, Reports and Q1. Segment 0 is the
                // repository, segment 1 the box, and the rest are folders.
                string[] arr_respository = str_vpath.ToString().Split('/');
                str_repositoryname = arr_respository[0];
                // This reloads the current object by name, so after the call this instance
                // represents the repository that was found.
                int_retval = loadbyname(str_repositoryname);
                if (int_retval != 0)
                {
                    return int_retval;
                }
                // When the repository is not found, 0 is returned with every output still empty.
                if (ifexists)
                {
                    str_repositoryid = id;
                    str_objectid = id;
                    str_objecttype = "2001";
                    if (arr_respository.Length > 1)
                    {
                        str_boxname = arr_respository[1];
                        str_vpath = str_vpath.Replace(str_repositoryname, "");
                        // getboxbyname always returns an object. The box id is read from it even
                        // when no box had that name.
                        sqlbox obj_sqlbox = getboxbyname(str_boxname);
                        if (obj_sqlbox != null)
                        {
                            str_boxid = obj_sqlbox.id;
                            if (arr_respository.Length > 2)
                            {
                                string str_tempvpath = "";
                                // With the example path, getfoldervpath gives "/root/Reports/Q1",
                                // and the box resolves the object id and type from that.
                                str_tempvpath = getfoldervpath(arr_respository);
                                obj_sqlbox.getobjectype(str_tempvpath, out str_objectid, out str_objecttype);
                            }
                            else
                            {
                                // With exactly two segments the target is the box itself, reported
                                // with its id and type code 2024.
                                str_objectid = str_boxid;
                                str_objecttype = "2024";
                            }
                            obj_sqlbox.Dispose();
                        }
                        obj_sqlbox = null;
                    }
                }
            }
            else
            {
                // The whole string is the name. The outputs are filled from id even when no match
                // was found, giving "" ids with type 2001.
                str_repositoryname = str_vpath.ToString();
                int_retval = loadbyname(str_vpath.ToString());
                str_repositoryid = id;
                str_objectid = str_repositoryid;
                str_objecttype = "2001";
            }
            return int_retval;

        }

        /// <summary>
        /// Create VPath for box
        /// </summary>
        /// <param name="arr_respository"></param>
        /// <param name="str_boxname"></param>
        /// <returns></returns>
        string getfoldervpath(string[] arr_respository)
        {
            string str_vpath = "";
            string str_validpath = "";
            // Starts at /root and appends each segment from index 2 on, skipping empty ones. So
            // Legal, Contracts, A, "", B gives "/root/A/B".
            str_vpath = ("/root");
            if (arr_respository.Length > 2)
            {
                for (int i = 2; i < arr_respository.Length; i++)
                {
                    str_validpath = arr_respository[i];
                    if (str_validpath != "" && str_validpath != null)
                    {
                        str_vpath = str_vpath + "/" + str_validpath;
                    }
                }
            }
            return str_vpath;

        }


        /// <summary>
        /// To Sink Content Types to Repository
        /// </summary>
        /// <returns></returns>
        public int sinkcontenttypetobox()
        {
            int retval = 0;
            string str_sql = "";
            try
            {
                // Without access, nothing is inserted and 0 is returned.
                if (hasaccess())
                {
                    // Inserts one row for each pair of a box of this repository in the current
                    // tenant and a content type linked to the repository with type 2001. The row
                    // holds the content type, box id, 2024, user, getdate() and tenant. The NOT IN
                    // clause skips pairs already present, so repeated runs add only missing ones.
                    str_sql = "insert into " + obj_db.datadb + "kb_ref_contenttype " + obj_db.rowlock + " select content_typeid,box_id as object_id,'2024' as 'object_type','" + obj_user.user_kid + "',getdate(),'" + obj_db.tenantid + "'" +
                            " from " + obj_db.datadb + "kb_box kb_box " + obj_db.nolock +
                            "  inner join " + obj_db.configdb + "kb_rep_contenttype kb_rep_contenttype " + obj_db.nolock +
                            " on kb_box.repository_id='" + id + "' and kb_box.tenant_id='" + obj_db.tenantid + "' and kb_rep_contenttype.object_id='" + id + "'  and object_typeid='2001' and content_typeid not in (select content_typeid from " + obj_db.datadb + "kb_ref_contenttype kb_ref_contenttype " + obj_db.nolock + " where object_id=kb_box.box_id and object_typeid='2024')";
                    retval = obj_db.Execute(str_sql);
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.sqlrepository.inherit_contenttypes", "");
                retval = -1;
            }
            return retval;
        }

        /// <summary>
        /// To Sink Content Types to Repository Boxes
        /// </summary>
        /// <returns></returns>
        public int sinkcontenttype()
        {
            int retval = 0;
            sqlboxlist obj_boxList = null;
            try
            {
                if (hasaccess())
                {
                    // The repository-to-box step runs first. A failure there stops the method
                    // before any box is visited.
                    retval = sinkcontenttypetobox();
                    if (retval != 0)
                    {
                        return retval;
                    }
                    // The status from getboxes is not checked before looping. Each box then pushes
                    // its content types down, and retval ends up holding only the last box's
                    // result.
                    getboxes(out obj_boxList);
                    foreach (sqlbox obj_box in obj_boxList)
                    {
                        retval = obj_box.sinkcontenttype();

                    }
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.sqlrepository.sinkcontenttype", "");
                retval = -1;
            }
            return retval;
        }

        /// <summary>
        /// To Get the resulting xml dataset for a passed query
        /// </summary>
        /// <param name="str_repositoryid">The Repository id for which all the Folders are to be obtained</param>
        /// <returns>returns 0 if success, else greater than 0</returns>
        public int GetFoldersDataSet(string str_repositoryid, out System.Data.DataSet obj_dataset)
        {
            int int_retval = -1;
            obj_dataset = null;
            string str_sql = "";
            try
            {
                // Uses the str_repositoryid parameter, not this object's id. binflag<>1 keeps any
                // value other than 1, whereas getnooffolders counts only binflag = 0.
                str_sql = "select folderid from " + obj_db.datadb + "kb_folder " + obj_db.nolock + " where repository_id='" + escapesql(str_repositoryid) + "' and binflag<>1";

                int_retval = obj_db.GetDataSet(str_sql, out obj_dataset);

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.sqlrepository.GetFoldersDataSet", str_sql);
                int_retval = -1;
            }
            return int_retval;
        }

        /// <summary>
        /// To Get the resulting xml dataset for a passed query
        /// </summary>
        /// <param name="str_folderid">The Folder id for which all the File need to be obtained</param>
        /// <returns>returns 0 if success, else greater than 0</returns>
        public int GetFilesDataSet(string str_folderid, out System.Data.DataSet obj_dataset)
        {
            int int_retval = -1;
            obj_dataset = null;
            string str_sql = "";
            try
            {
                // Returns the ids of files in the given folder, leaving out files with binflag 1.
                str_sql = "select fileid from " + obj_db.datadb + "kb_file " + obj_db.nolock + " where folderid='" + escapesql(str_folderid) + "' and binflag<>1";

                int_retval = obj_db.GetDataSet(str_sql, out obj_dataset);

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.sqlrepository.GetFilesDataSet", str_sql);
                int_retval = -1;
            }
            return int_retval;
        }

        /// <summary>
        /// To Get the resulting xml dataset for a passed query
        /// </summary>
        /// <param name="str_fileid">The File id for which all the FileVersion need to be obtained</param>
        /// <returns>returns 0 if success, else greater than 0</returns>
        public int GetFileVersionsDataSet(string str_fileid, out System.Data.DataSet obj_dataset)
        {
            int int_retval = -1;
            obj_dataset = null;
            string str_sql = "";
            try
            {
                // Returns every version id of the file. No bin filter is applied.
                str_sql = "select versionid from " + obj_db.datadb + "kb_version " + obj_db.nolock + " where fileid='" + escapesql(str_fileid) + "'";
                int_retval = obj_db.GetDataSet(str_sql, out obj_dataset);

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.sqlrepository.GetFileVersionsDataSet", str_sql);
                int_retval = -1;
            }
            return int_retval;
        }

        /// <summary>
        /// To Get the resulting xml dataset of distribution list(including all events of all objects in repository)
        /// </summary>
        /// <param name="obj_ds">Dataset of DistributionList</param>
        /// <returns>returns 0 if success, else greater than 0</returns>
        public int getdistributionlist(out System.Data.DataSet obj_ds)
        {
            obj_ds = null;
            int ret = -1;
            string str_sql = "";
            try
            {
                // Returns template names whose recipients include the distribution-list group and
                // whose event config source is this id or '0' with object type 2001. There is no
                // DISTINCT, so a template that matches several ways appears more than once.
                str_sql = "select portal_msg_email_template.template_name from " + obj_db.configdb + "portal_msg_email_template_to portal_msg_email_template_to " + obj_db.nolock +
                " inner join " + obj_db.configdb + "portal_msg_email_template portal_msg_email_template " + obj_db.nolock + " on portal_msg_email_template_to.template_id=portal_msg_email_template.template_id " +
                " inner join " + obj_db.configdb + "portal_msg_event_config portal_msg_event_config " + obj_db.nolock + " on portal_msg_email_template.template_id=portal_msg_event_config.dest_objectid " +
                " and portal_msg_event_config.source_objectid in ('" + id + "','0') and object_type='2001' " +
                " where user_group_id='dmsfolder.distributionlist'";

                ret = obj_db.GetDataSet(str_sql, out obj_ds);

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.sqlfolder.getdistributionlist", "");
                ret = -1;
            }
            return ret;
        }

        /// <summary>
        /// To Get the resulting xml dataset of subscription list(including all events of all objects in repository)
        /// </summary>
        /// <param name="obj_ds">Dataset of SubscriptionList</param>
        /// <returns>returns 0 if success, else greater than 0</returns>
        public int getsubscriptionlist(out System.Data.DataSet obj_ds)
        {
            obj_ds = null;
            int ret = -1;
            string str_sql = "";
            try
            {
                // Uses the same joins and source filter as getdistributionlist, but returns
                // source_eventid for the subscription-list group instead of template names.
                str_sql = "select portal_msg_event_config.source_eventid from " + obj_db.configdb + "portal_msg_email_template_to portal_msg_email_template_to " + obj_db.nolock +
                " inner join " + obj_db.configdb + "portal_msg_email_template portal_msg_email_template " + obj_db.nolock + " on portal_msg_email_template_to.template_id=portal_msg_email_template.template_id " +
                " inner join " + obj_db.configdb + "portal_msg_event_config portal_msg_event_config " + obj_db.nolock + " on portal_msg_email_template.template_id=portal_msg_event_config.dest_objectid " +
                " and portal_msg_event_config.source_objectid in ('" + id + "','0') and object_type='2001' " +
                " where user_group_id='fendetec.subscriptionlist'";

                ret = obj_db.GetDataSet(str_sql, out obj_ds);

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.sqlfolder.getdistributionlist", "");
                ret = -1;
            }
            return ret;
        }

        /// <summary>
        /// To escape a value placed inside a quoted sql literal
        /// </summary>
        static string escapesql(string str_value)
        {
            // Null becomes "", and each single quote is doubled, so "it's" becomes "it''s". The
            // surrounding quotes are added by the callers' SQL text.
            return (str_value ?? "").Replace("'", "''");
        }


        #endregion

        #region "Dispose"

        /// <summary>
        /// To Dispose the Object Implementing IDisposable
        /// </summary>
        public void Dispose()
        {
            // Runs the managed cleanup, then stops the finalizer from running later.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        public void close()
        {
            // Releases an owned holder, the content type cache and the record, but keeps db and
            // user and leaves IsDisposed false, so load can be called again afterwards.
            if ((initialisation) && (obj_associated != null))
            {
                obj_associated.Dispose();
            }
            obj_associated = null;
            if (obj_contenttypeds != null)
            {
                obj_contenttypeds.Dispose();
            }
            obj_contenttypeds = null;
            if (obj_dataset != null)
            {
                obj_dataset.Dispose();
            }
            obj_dataset = null;

        }
        /// <summary>
        /// To dispose the object of type Repository
        /// </summary>
        /// <param name="disposedStatus">bool</param>
        protected virtual void Dispose(bool disposedStatus)
        {
            // IsDisposed makes repeated calls harmless once managed cleanup has run.
            if (!this.IsDisposed)
            {
                // Managed members are touched only on an explicit Dispose. The finalizer path does
                // nothing, because the objects they refer to may already have been finalized.
                if (disposedStatus)
                {
                    // The holder is disposed only when loadassociated created it. A holder
                    // supplied from outside is just dropped.
                    if ((initialisation) && (obj_associated != null))
                    {
                        obj_associated.Dispose();
                    }
                    obj_associated = null;
                    // After this, db and user are null, so any later call that builds or runs a
                    // query fails.
                    obj_db = null;
                    obj_user = null;
                    if (obj_dataset != null)
                    {
                        obj_dataset.Dispose();
                    }
                    obj_dataset = null;
                    // Set only in this branch, so a finalizer call never marks the object as
                    // disposed.
                    this.IsDisposed = true;
                }
            }
        }

        /// <summary>
        /// Default Destructor
        /// </summary>
        ~sqlrepository()
        {
            // The finalizer passes false, which only reaches the IsDisposed guard. Dispose()
            // suppresses this call when it has already run.
            Dispose(false);
        }

        #endregion
    }
}
