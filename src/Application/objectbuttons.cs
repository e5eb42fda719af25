/*
 * Reads and writes button rows in the portal_sys_object_links table, joined to portal_user on
 * created_by, and turns a button with its child buttons into an XML string and back. An
 * objectbutton holds one row in its own DataSet, filled by load or by datarow from an
 * objectbuttonlist query. Its typed accessors read that row by column position, so the order in
 * selectedcolumns decides what each accessor returns. Buttons form a tree through parent_id:
 * top-level rows have an empty parent_id, and adding or deleting a child also updates the parent's
 * haschildren flag and the child's stageid. The database methods return an Int32 status that
 * callers treat as success only when it is zero, and they pass caught exceptions to logerror on
 * the shared karomidb instead of throwing. Both classes need db and loggedinuser set before use,
 * and the list also needs objectid, objecttype and, for child queries, parentid.
 */
using System;

namespace Fendetec.Application
{

    /// <summary>
    /// One button row held in obj_dataset. After load, datarow or an addchildbutton call, the
    /// accessors reflect whichever row was stored last, because each of those calls replaces the
    /// dataset.
    /// </summary>
    public class objectbutton : IDisposable
    {
        #region Fields

        /// <summary>
        /// Every query goes through this helper: it supplies the configdb and sessiondb prefixes,
        /// the nolock and rowlock fragments spliced into the SQL, and logerror. Nothing here works
        /// until db is set.
        /// </summary>
        private Util.karomidb obj_db;
        /// <summary>
        /// The accessors read only Tables[0].Rows[0]. It is null until load or datarow runs, and
        /// null again after Dispose.
        /// </summary>
        private System.Data.DataSet obj_dataset;
        /// <summary>
        /// Its user_kid is written to created_by on insert and passed to getuniquenumber when a new
        /// link id is needed.
        /// </summary>
        private Security.user obj_user;
        /// <summary>
        /// Set only by Dispose(true), so a second Dispose call does nothing.
        /// </summary>
        private Boolean IsDisposed = false;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Leaves every field null: set db and loggedinuser, then call load or datarow before
        /// reading any value.
        /// </summary>
        public objectbutton()
        {
        }

        #endregion Constructors

        #region Properties
        public Util.karomidb db
        {
            get { return this.obj_db; }
            set { this.obj_db = value; }
        }

        public Security.user loggedinuser
        {
            get { return this.obj_user; }
            set { this.obj_user = value; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Sets the current row with the data from the DataRow.
        /// </summary>
        /// <param name="obj_parentdataset">The dataset.</param>
        /// <param name="obj_row">The DataRow holding the application data.</param>
        internal  void datarow(ref System.Data.DataSet obj_parentdataset, ref System.Data.DataRow obj_row)
        {
            // Clone copies only the schema, so the ImportRow that follows puts a copy of the row
            // into an otherwise empty first table. The instance then owns a one-row dataset that
            // stays valid after the caller disposes the shared one, which objectbuttonlist does
            // right after filling itself.
            this.obj_dataset = obj_parentdataset.Clone();
            this.obj_dataset.Tables[0].ImportRow(obj_row);
        }

        /// <summary>
        /// This column order is the contract for the accessors below, which read by index:
        /// object_id is 0, link_id 1, and so on up to object_type at 20. object_type is qualified
        /// with the table name, and user_lastname comes from the joined portal_user row. Inserting
        /// or moving a name shifts every later index, and objectbuttonlist reuses this string so
        /// its rows line up the same way.
        /// </summary>
        public string selectedcolumns
        {
            get
            {
                return "object_id,link_id,link_url,link_caption,link_confirm,isajaxcall,issplitpane,islangtag,func_name,order_id,url_istag,ignoreclick,stageid,haschildren,isactive,parent_id,iconlink,created_by,created_date,user_lastname,portal_sys_object_links.object_type";
            }
        }

        /// <summary>
        /// Replaces the held dataset with the rows whose link_id equals the argument. Because of
        /// the inner join, a link whose created_by has no portal_user row comes back empty, which
        /// leaves ifexists false even though the link exists. Returns the GetDataSet result, or -1
        /// when building or running the query throws.
        /// </summary>
        public int load(string str_linkid)
        {
            string str_sql = "";
            int int_return = -1;
            try
            {
                // Single quotes are doubled so the id stays inside its SQL string literal; an id
                // like ab'c is sent as ab''c.
                str_sql = "select " + selectedcolumns + " from " + this.obj_db.configdb + "portal_sys_object_links portal_sys_object_links " + this.obj_db.nolock + " inner join " + this.obj_db.sessiondb + "portal_user portal_user " + this.obj_db.nolock + " on portal_user.user_kid = portal_sys_object_links.created_by and portal_sys_object_links.link_id='" + str_linkid.Replace("'", "''") + "'";
                int_return = this.obj_db.GetDataSet(str_sql, out this.obj_dataset);
            }
            catch (Exception ex)
            {
                // The SQL text built so far is logged with the method name, and int_return stays
                // -1.
                this.obj_db.logerror(ex, "Fendetec.Application.objectbutton.load", str_sql);
            }
            return int_return;
        }

        /// <summary>
        /// True when a dataset is held and its first table has a row. The accessors check it first,
        /// and edit, delete and deletechild return an error code without touching the database when
        /// it is false.
        /// </summary>
        public Boolean ifexists
        {
            get
            {
                if ((this.obj_dataset != null && this.obj_dataset.Tables[0].Rows.Count > 0))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// String accessors return null when no row is held. A NULL column gives an empty string,
        /// because DBNull converts to empty text, so callers can tell the two cases apart.
        /// </summary>
        public string object_id
        {
            get
            {
                if ((this.ifexists))
                {
                    return this.obj_dataset.Tables[0].Rows[0][0].ToString();
                }
                return null;
            }
        }

        public string link_id
        {
            get
            {
                if ((this.ifexists))
                {
                    // link_id is the key that load, edit, delete, deletechild and
                    // updatehaschildren match on.
                    return this.obj_dataset.Tables[0].Rows[0][1].ToString();
                }
                return null;
            }
        }

        public string link_url
        {
            get
            {
                if ((this.ifexists))
                {
                    return this.obj_dataset.Tables[0].Rows[0][2].ToString();
                }
                return null;
            }
        }

        public string link_caption
        {
            get
            {
                if ((this.ifexists))
                {
                    return this.obj_dataset.Tables[0].Rows[0][3].ToString();
                }
                return null;
            }
        }

        public string link_confirm
        {
            get
            {
                if ((this.ifexists))
                {
                    return this.obj_dataset.Tables[0].Rows[0][4].ToString();
                }
                return null;
            }
        }

        /// <summary>
        /// Integer accessors parse the column text and fall back to 0: a stored 1 gives 1, while
        /// NULL (empty text) or a non-numeric value gives 0, the same result as having no row at
        /// all.
        /// </summary>
        public Int32 isajaxcall
        {
            get
            {
                if ((this.ifexists))
                {
                    Int32 int_val = 0;
                    Int32.TryParse(this.obj_dataset.Tables[0].Rows[0][5].ToString(), out int_val);
                    return int_val;
                }
                return 0;
            }
        }

        public Int32 issplitpane
        {
            get
            {
                if ((this.ifexists))
                {
                    Int32 int_val = 0;
                    Int32.TryParse(this.obj_dataset.Tables[0].Rows[0][6].ToString(), out int_val);
                    return int_val;
                }
                return 0;
            }
        }

        public Int32 islangtag
        {
            get
            {
                if ((this.ifexists))
                {
                    Int32 int_val = 0;
                    Int32.TryParse(this.obj_dataset.Tables[0].Rows[0][7].ToString(), out int_val);
                    return int_val;
                }
                return 0;
            }
        }

        public string func_name
        {
            get
            {
                if ((this.ifexists))
                {
                    return this.obj_dataset.Tables[0].Rows[0][8].ToString();
                }
                return null;
            }
        }

        public Int32 order_id
        {
            get
            {
                if ((this.ifexists))
                {
                    Int32 int_val = 0;
                    Int32.TryParse(this.obj_dataset.Tables[0].Rows[0][9].ToString(), out int_val);
                    return int_val;
                }
                return 0;
            }
        }

        public Int32 url_istag
        {
            get
            {
                if ((this.ifexists))
                {
                    Int32 int_val = 0;
                    Int32.TryParse(this.obj_dataset.Tables[0].Rows[0][10].ToString(), out int_val);
                    return int_val;
                }
                return 0;
            }
        }

        public Int32 ignoreclick
        {
            get
            {
                if ((this.ifexists))
                {
                    Int32 int_val = 0;
                    Int32.TryParse(this.obj_dataset.Tables[0].Rows[0][11].ToString(), out int_val);
                    return int_val;
                }
                return 0;
            }
        }

        /// <summary>
        /// Inserted as 1 and rewritten by updatehaschildren for child buttons; that method shows
        /// how the number is derived.
        /// </summary>
        public Int32 stageid
        {
            get
            {
                if ((this.ifexists))
                {
                    Int32 int_val = 0;
                    Int32.TryParse(this.obj_dataset.Tables[0].Rows[0][12].ToString(), out int_val);
                    return int_val;
                }
                return 0;
            }
        }

        /// <summary>
        /// Set to 1 by updatehaschildren and back to 0 by deletechild. export only looks for child
        /// buttons when this reads exactly 1.
        /// </summary>
        public Int32 haschildren
        {
            get
            {
                if ((this.ifexists))
                {
                    Int32 int_val = 0;
                    Int32.TryParse(this.obj_dataset.Tables[0].Rows[0][13].ToString(), out int_val);
                    return int_val;
                }
                return 0;
            }
        }

        public Int32 isactive
        {
            get
            {
                if ((this.ifexists))
                {
                    Int32 int_val = 0;
                    Int32.TryParse(this.obj_dataset.Tables[0].Rows[0][14].ToString(), out int_val);
                    return int_val;
                }
                return 0;
            }
        }

        /// <summary>
        /// Empty for top-level buttons, since getitems selects rows with parent_id=''. For a child
        /// it holds the parent's link_id, which deletechild reads after the child's own table row
        /// is gone.
        /// </summary>
        public string parent_id
        {
            get
            {
                if ((this.ifexists))
                {
                    return this.obj_dataset.Tables[0].Rows[0][15].ToString();
                }
                return null;
            }
        }

        public string iconlink
        {
            get
            {
                if ((this.ifexists))
                {
                    return this.obj_dataset.Tables[0].Rows[0][16].ToString();
                }
                return null;
            }
        }

        public string created_by
        {
            get
            {
                if ((this.ifexists))
                {
                    return this.obj_dataset.Tables[0].Rows[0][17].ToString();
                }
                return null;
            }
        }

        /// <summary>
        /// Returned as the ToString text of whatever the column holds, and export writes that same
        /// text into the XML.
        /// </summary>
        public string created_date
        {
            get
            {
                if ((this.ifexists))
                {
                    return this.obj_dataset.Tables[0].Rows[0][18].ToString();
                }
                return null;
            }
        }

        /// <summary>
        /// The user_lastname of the portal_user row matched on created_by. export and
        /// getchildbuttonxml leave it out of the XML.
        /// </summary>
        public string user_lastname
        {
            get
            {
                if ((this.ifexists))
                {
                    return this.obj_dataset.Tables[0].Rows[0][19].ToString();
                }
                return null;
            }
        }

        /// <summary>
        /// Read from index 20, the last entry in selectedcolumns, which is qualified with the table
        /// name there.
        /// </summary>
        public string object_type
        {
            get
            {
                if ((this.ifexists))
                {
                    return this.obj_dataset.Tables[0].Rows[0][20].ToString();
                }
                return null;
            }
        }

        /// <summary>
        /// Creates a top-level button. The new link id comes from getuniquenumber with the current
        /// user's key, and the insert overload is called with an empty parent id, which is what
        /// getitems selects. loggedinuser must be set first; if it is null, the exception is caught
        /// and logged and -1 is returned.
        /// </summary>
        public Int32 add(string str_objectid, string str_objecttype, string str_linkurl, string str_linkcaption, string str_linkconfirm, Int32 int_ajaxcall, string str_funcname, Int32 int_previewpanel, Int32 int_orderid, Int32 int_ignoreclick, string str_iconlink, out objectbutton obj_button)
        {
            obj_button = null;
            string str_buttonid = "";
            Int32 int_return = -1;
            try
            {
                str_buttonid = Util.glbfunctions.getuniquenumber(this.obj_user.user_kid);
                // Whatever the insert returns is passed straight back, so 0 means the row was
                // written.
                int_return = this.add(str_buttonid, str_objectid, str_objecttype, str_linkurl, str_linkcaption, str_linkconfirm, int_ajaxcall, str_funcname, int_previewpanel, int_orderid, int_ignoreclick, str_iconlink, "", out obj_button);
                return int_return;
            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Application.objectbutton.add(out str_buttonid)", "");
            }
            return int_return;
        }

        /// <summary>
        /// Inserts one row with the given link id. Besides the arguments, it sets islangtag and
        /// url_istag to 0, stageid to 1, haschildren to 0 and isactive to 1, and it stamps
        /// created_by with the current user's key and created_date with the database clock through
        /// getdate(). Nothing is read back, so this instance keeps whatever row it held before. A
        /// null string argument throws on Replace, which is caught and logged, and -1 is returned.
        /// </summary>
        public Int32 add(string str_buttonid, string str_objectid, string str_objecttype, string str_linkurl, string str_linkcaption, string str_linkconfirm, Int32 int_ajaxcall, string str_funcname, Int32 int_previewpanel, Int32 int_orderid, Int32 int_ignoreclick, string str_iconlink, string str_parentid, out objectbutton obj_button)
        {
            obj_button = null;
            string str_sql = "";
            Int32 int_return = -1;
            try
            {
                // int_previewpanel goes into issplitpane and int_ajaxcall into isajaxcall.
                // Integers are concatenated unquoted, while each string is quoted with its single
                // quotes doubled.
                str_sql = "insert into " + this.obj_db.configdb + "portal_sys_object_links " + this.obj_db.rowlock + "(object_id,object_type,link_id,link_url,link_caption,link_confirm,isajaxcall,issplitpane,islangtag,func_name,order_id,url_istag,ignoreclick,stageid,haschildren,isactive,parent_id,iconlink,created_by,created_date)values('" + str_objectid.Replace("'", "''") + "','" + str_objecttype.Replace("'", "''") + "','" + str_buttonid.Replace("'", "''") + "','" + str_linkurl.Replace("'", "''") + "','" + str_linkcaption.Replace("'", "''") + "','" + str_linkconfirm.Replace("'", "''") + "'," + int_ajaxcall + "," + int_previewpanel + ",0,'" + str_funcname.Replace("'", "''") + "'," + int_orderid + ",0," + int_ignoreclick + ",1,0,1,'" + str_parentid.Replace("'", "''") + "','" + str_iconlink.Replace("'", "''") + "','" + this.obj_user.user_kid + "',getdate())";
                int_return = this.obj_db.Execute(str_sql);
                if (int_return != 0)
                {
                    return int_return;
                }
                return int_return;
            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Application.objectbutton.add(out obj_button)", str_sql);
            }
            return int_return;
        }

        /// <summary>
        /// Adds a child under str_parentid with a newly generated link id, loads that new row into
        /// this instance, then sets its stage and flags the parent. load has to come before
        /// updatehaschildren, which takes the child's link id from the held row; as a result this
        /// instance ends up representing the new child. A non-zero result from any step ends the
        /// chain and is returned.
        /// </summary>
        public Int32 addchildbutton(string str_objectid, string str_objecttype, string str_linkurl, string str_linkcaption, string str_linkconfirm, Int32 int_ajaxcall, string str_funcname, Int32 int_previewpanel, Int32 int_orderid, Int32 int_ignoreclick, string str_iconlink, string str_parentid, out objectbutton obj_button)
        {
            obj_button = null;
            string str_buttonid = "";
            string str_sql = "";
            Int32 int_return = -1;
            try
            {
                str_buttonid = Util.glbfunctions.getuniquenumber(this.obj_user.user_kid);
                int_return = this.add(str_buttonid, str_objectid, str_objecttype, str_linkurl, str_linkcaption, str_linkconfirm, int_ajaxcall, str_funcname, int_previewpanel, int_orderid, int_ignoreclick, str_iconlink, str_parentid, out obj_button);
                if (int_return != 0)
                {
                    return int_return;
                }
                // Reads back the row just inserted, so that link_id in updatehaschildren refers to
                // it.
                int_return = this.load(str_buttonid);
                if (int_return != 0)
                {
                    return int_return;
                }
                int_return = this.updatehaschildren(str_parentid);
                return int_return;
            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Application.objectbutton.addchildbutton(out str_buttonid)", str_sql);
            }
            return int_return;
        }

        /// <summary>
        /// Sets stageid on the held row from the number of rows under the parent, then marks the
        /// parent as having children. The count runs after the insert, so it includes the new
        /// child: the first child counts 1 and gets stage 2, and a third child counts 3 and gets
        /// stage 4. A count of 0 also gives stage 2. This must follow a load of the child, because
        /// the update targets this.link_id.
        /// </summary>
        private Int32 updatehaschildren(string str_parentid)
        {
            string str_sql = "";
            string str_recordcount = "";
            Int32 int_recordcount = 0;
            Int32 int_return = -1;
            try
            {
                Int32 int_stage = 0;
                //Setting the stage
                str_sql = "select count(*) from " + this.obj_db.configdb + "portal_sys_object_links " + this.obj_db.nolock + " where parent_id='" + str_parentid.Replace("'", "''") + "'";
                // The count comes back as text in str_recordcount; a failed query returns its code
                // before any update runs.
                int_return = this.obj_db.GetSingleValue(str_sql, 0, out str_recordcount);
                if (int_return != 0)
                {
                    return int_return;
                }
                // An empty or non-numeric count parses to 0 and falls into the stage 2 branch.
                Int32.TryParse(str_recordcount, out int_recordcount);
                if (int_recordcount == 0)
                {
                    int_stage = 2;
                }
                else
                {
                    int_stage = int_recordcount + 1;
                }
                // This updates the held row, not a row looked up through the parent, so this
                // instance has to hold the new child at this point.
                str_sql = "update " + this.obj_db.configdb + "portal_sys_object_links " + this.obj_db.rowlock + " set stageid=" + int_stage + " where link_id='" + this.link_id.Replace("'", "''") + "'";
                int_return = this.obj_db.Execute(str_sql);
                if (int_return != 0)
                {
                    return int_return;
                }
                //Setting the parent
                str_sql = "update " + this.obj_db.configdb + "portal_sys_object_links " + this.obj_db.rowlock + " set haschildren=1 where link_id='" + str_parentid.Replace("'", "''") + "'";
                // haschildren=1 is written again for every child added, so it stays 1; deletechild
                // is the only place in this class that resets it.
                int_return = this.obj_db.Execute(str_sql);
            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Application.objectbutton.updatehaschildren()", str_sql);
            }
            return int_return;
        }

        /// <summary>
        /// Runs the same sequence as the overload above but keeps the caller's link id instead of
        /// generating one. importchildbutton uses it so imported children keep the ids from the
        /// XML.
        /// </summary>
        public Int32 addchildbutton(string str_buttonid, string str_objectid, string str_objecttype, string str_linkurl, string str_linkcaption, string str_linkconfirm, Int32 int_ajaxcall, string str_funcname, Int32 int_previewpanel, Int32 int_orderid, Int32 int_ignoreclick, string str_iconlink, string str_parentid, out objectbutton obj_button)
        {
            obj_button = null;
            string str_sql = "";
            Int32 int_return = -1;
            try
            {
                int_return = this.add(str_buttonid, str_objectid, str_objecttype, str_linkurl, str_linkcaption, str_linkconfirm, int_ajaxcall, str_funcname, int_previewpanel, int_orderid, int_ignoreclick, str_iconlink, str_parentid, out obj_button);
                if (int_return != 0)
                {
                    return int_return;
                }
                int_return = this.load(str_buttonid);
                if (int_return != 0)
                {
                    return int_return;
                }
                int_return = this.updatehaschildren(str_parentid);
                return int_return;
            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Application.objectbutton.addchildbutton()", str_sql);
            }
            return int_return;

        }

        /// <summary>
        /// Updates the held button's row in place, matched on its link_id, and returns 200100
        /// without a query when no row is held. object_type, parent_id, stageid, haschildren,
        /// isactive and the created fields are not part of the update. The held dataset is not
        /// refreshed, so the accessors keep showing the values from before the update until load
        /// runs again.
        /// </summary>
        public Int32 edit(string str_objectid, string str_objecttype, string str_linkurl, string str_linkcaption, string str_linkconfirm, Int32 int_ajaxcall, string str_funcname, Int32 int_previewpanel, Int32 int_orderid, Int32 int_ignoreclick, string str_iconlink)
        {
            Int32 int_return = -1;
            string str_sql = "";
            try
            {
                if (!(this.ifexists))
                {
                    return 200100;
                }
                // As in the insert, int_previewpanel is written to issplitpane; the argument order
                // differs from the column order in the SET list.
                str_sql = "update " + this.obj_db.configdb + "portal_sys_object_links" + this.obj_db.rowlock + " set link_confirm ='" + str_linkconfirm.Replace("'", "''") + "',object_id = '" + str_objectid.Replace("'", "''") + "',link_url = '" + str_linkurl.Replace("'", "''") + "',link_caption = '" + str_linkcaption.Replace("'", "''") + "',isajaxcall=" + int_ajaxcall + ",func_name='" + str_funcname.Replace("'", "''") + "',issplitpane=" + int_previewpanel + ",order_id=" + int_orderid + ",ignoreclick=" + int_ignoreclick + ",iconlink='" + str_iconlink.Replace("'", "''") + "' where link_id = '" + this.link_id.Replace("'", "''") + "'";
                int_return = this.obj_db.Execute(str_sql);
                if (int_return != 0)
                {
                    return int_return;
                }
            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Application.objectbutton.edit()", str_sql);
            }
            return int_return;
        }

        /// <summary>
        /// Delete this instance.
        /// </summary>
        public Int32 delete()
        {
            string str_sql = "";
            Int32 int_return = -1;
            try
            {
                // Returns 200345 without touching the database when no row is held.
                if (!(this.ifexists))
                {
                    return 200345;
                }


                //Deleting the buttons
                str_sql = "delete from " + this.obj_db.configdb + "portal_sys_object_links " + this.obj_db.rowlock + " where parent_id='" + this.link_id.Replace("'", "''") + "'";
                // Child rows are removed before the button itself; if that statement fails, the
                // method stops and the button row remains. Only rows whose parent_id equals this
                // link_id are matched.
                int_return = this.obj_db.Execute(str_sql);
                if (int_return != 0)
                {
                    return int_return;
                }

                str_sql = "delete from " + this.obj_db.configdb + "portal_sys_object_links  " + this.obj_db.rowlock + " where link_id ='" + this.link_id.Replace("'", "''") + "'";
                // After both deletes, the held dataset still contains the removed row, so ifexists
                // stays true and the accessors still return its values.
                int_return = this.obj_db.Execute(str_sql);
            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Application.objectbutton.delete()", str_sql);
            }
            return int_return;
        }

        /// <summary>
        /// Removes this child button and, when it was the last one under its parent, sets the
        /// parent's haschildren back to 0. The sibling count is taken after the delete, so it no
        /// longer includes this row: with two children, deleting one leaves a count of 1 and the
        /// flag stays; deleting the other leaves 0 and the flag is cleared. stageid on the
        /// remaining siblings is not recalculated.
        /// </summary>
        public Int32 deletechild()
        {
            string str_sql = "";
            string str_buttoncount = "";
            Int32 int_buttoncount = 0;
            Int32 int_return = -1;
            try
            {
                // Returns the same 200345 code as delete when nothing is held, before any SQL
                // runs.
                if (!(this.ifexists))
                {
                    return 200345;
                }

                //Deleting the buttons
                str_sql = "delete from " + this.obj_db.configdb + "portal_sys_object_links  " + this.obj_db.rowlock + " where link_id ='" + this.link_id.Replace("'", "''") + "'";
                int_return = this.obj_db.Execute(str_sql);
                if (int_return != 0)
                {
                    return int_return;
                }

                //Setting the parent as leaf
                str_sql = "select count(*) from " + this.obj_db.configdb + "portal_sys_object_links  " + this.obj_db.nolock + " where parent_id ='" + this.parent_id.Replace("'", "''") + "'";
                // parent_id is read from the held dataset, which still has it even though the
                // database row is already gone.
                int_return = this.obj_db.GetSingleValue(str_sql, 0, out str_buttoncount);
                if (int_return != 0)
                {
                    return int_return;
                }
                Int32.TryParse(str_buttoncount, out int_buttoncount);
                // When siblings remain, no update runs and the count query's status, 0 on success,
                // is what gets returned.
                if (int_buttoncount  == 0)
                {
                    str_sql = "update " + this.obj_db.configdb + "portal_sys_object_links set haschildren=0 where link_id ='" + this.parent_id.Replace("'", "''") + "'";
                    int_return = this.obj_db.Execute(str_sql);
                }
            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Application.objectbutton.deletechild()", str_sql);
            }
            return int_return;
        }

        /// <summary>
        /// Writes the held button as one ParentButton element whose attributes carry its columns,
        /// each passed through encodexml, with integer columns converted by ToString. haschildren
        /// and user_lastname are not written. When haschildren reads 1, the Childbuttons block from
        /// getchildbuttonxml is nested inside; its status code is not checked, and any non-empty
        /// string is appended as it is. Returns 0 once the closing tag is added, or -1 if anything
        /// threw.
        /// </summary>
        public Int32 export(out string str_xml)
        {
            str_xml = "";
            Int32 int_return = -1;
            string str_childbutton = "";
            try
            {
                // The element is left open with > so child buttons can be nested before the
                // closing tag at the end.
                str_xml = "<ParentButton object_id=\"" + Util.glbfunctions.encodexml(this.object_id) + "\" object_type=\"" + Util.glbfunctions.encodexml(this.object_type) + "\" link_id=\"" + Util.glbfunctions.encodexml(this.link_id) + "\" link_url=\"" + Util.glbfunctions.encodexml(this.link_url) + "\" link_caption=\"" + Util.glbfunctions.encodexml(this.link_caption) + "\" link_confirm=\"" + Util.glbfunctions.encodexml(this.link_confirm) + "\" isajaxcall=\"" + Util.glbfunctions.encodexml(this.isajaxcall.ToString()) + "\" issplitpane=\"" + Util.glbfunctions.encodexml(this.issplitpane.ToString()) + "\" islangtag=\"" + Util.glbfunctions.encodexml(this.islangtag.ToString()) + "\" func_name=\"" + Util.glbfunctions.encodexml(this.func_name) + "\" order_id=\"" + Util.glbfunctions.encodexml(this.order_id.ToString()) + "\" url_istag=\"" + Util.glbfunctions.encodexml(this.url_istag.ToString()) + "\" ignoreclick=\"" + Util.glbfunctions.encodexml(this.ignoreclick.ToString()) + "\" stageid=\"" + Util.glbfunctions.encodexml(this.stageid.ToString()) + "\" isactive=\"" + Util.glbfunctions.encodexml(this.isactive.ToString()) + "\" parent_id=\"" + Util.glbfunctions.encodexml(this.parent_id) + "\" iconlink=\"" + Util.glbfunctions.encodexml(this.iconlink) + "\" created_by=\"" + Util.glbfunctions.encodexml(this.created_by) + "\" created_date=\"" + Util.glbfunctions.encodexml(this.created_date) + "\" >";

                //Buttons
                if (this.haschildren == 1)
                {
                    this.getchildbuttonxml(out str_childbutton);
                    if (str_childbutton != "" && str_childbutton != null)
                    {
                        str_xml += str_childbutton;
                    }
                }

                str_xml += "</ParentButton>";
                int_return = 0;
            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Application.objectbutton.export", "");
            }
            return int_return;
        }

        /// <summary>
        /// Builds a Childbuttons element with one ChildButton per row whose parent_id is this
        /// button's link_id and whose object_id matches this one. The object type for the query is
        /// the fixed string 2101 rather than this row's object_type. The wrapper is written even
        /// when there are no children, which gives an empty Childbuttons element, and the method
        /// returns the status of getchildbuttonitems.
        /// </summary>
        public Int32 getchildbuttonxml(out string str_xml)
        {
            str_xml = "";
            Int32 int_return = -1;
            objectbuttonlist obj_buttons = null;
            try
            {
                str_xml = "<Childbuttons>";

                obj_buttons = new objectbuttonlist();
                obj_buttons.db = this.obj_db;
                obj_buttons.loggedinuser = this.obj_user;
                obj_buttons.objectid = this.object_id;
                obj_buttons.parentid = this.link_id;
                obj_buttons.objecttype = "2101";
                // An empty search string adds no caption filter, so every matching child is
                // returned, ordered by link_caption.
                int_return = obj_buttons.getchildbuttonitems("");
                if ((obj_buttons != null))
                {
                    if ((obj_buttons.items.Count > 0))
                    {
                        foreach (objectbutton item in obj_buttons)
                        {
                            // Children get the same attribute set as the parent element, but as
                            // self-contained elements with an explicit closing tag, since they
                            // hold nothing nested.
                            str_xml = str_xml + "<ChildButton object_id=\"" + Util.glbfunctions.encodexml(item.object_id) + "\" object_type=\"" + Util.glbfunctions.encodexml(item.object_type) + "\" link_id=\"" + Util.glbfunctions.encodexml(item.link_id) + "\" link_url=\"" + Util.glbfunctions.encodexml(item.link_url) + "\" link_caption=\"" + Util.glbfunctions.encodexml(item.link_caption) + "\" link_confirm=\"" + Util.glbfunctions.encodexml(item.link_confirm) + "\" isajaxcall=\"" + Util.glbfunctions.encodexml(item.isajaxcall.ToString()) + "\" issplitpane=\"" + Util.glbfunctions.encodexml(item.issplitpane.ToString()) + "\" islangtag=\"" + Util.glbfunctions.encodexml(item.islangtag.ToString()) + "\" func_name=\"" + Util.glbfunctions.encodexml(item.func_name) + "\" order_id=\"" + Util.glbfunctions.encodexml(item.order_id.ToString()) + "\" url_istag=\"" + Util.glbfunctions.encodexml(item.url_istag.ToString()) + "\" ignoreclick=\"" + Util.glbfunctions.encodexml(item.ignoreclick.ToString()) + "\" stageid=\"" + Util.glbfunctions.encodexml(item.stageid.ToString()) + "\" isactive=\"" + Util.glbfunctions.encodexml(item.isactive.ToString()) + "\" parent_id=\"" + Util.glbfunctions.encodexml(item.parent_id) + "\" iconlink=\"" + Util.glbfunctions.encodexml(item.iconlink) + "\" created_by=\"" + Util.glbfunctions.encodexml(item.created_by) + "\" created_date=\"" + Util.glbfunctions.encodexml(item.created_date) + "\" ></ChildButton>";
                        }
                    }
                    // Disposing the list empties it and drops its db and user references.
                    obj_buttons.Dispose();
                }
                obj_buttons = null;
                str_xml += "</Childbuttons>";
            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Application.objectbutton.getchildbuttonxml", "");
            }
            return int_return;

        }

        /// <summary>
        /// Recreates a button from XML written by export. It reads the ParentButton attributes,
        /// inserts the row with the link_id and parent_id found there, and, only if that insert
        /// returns 0, adds each ChildButton through importchildbutton. Attributes not read here,
        /// such as stageid, isactive and created_by, are replaced by the insert's fixed values and
        /// the current user. Each imported child is loaded into this instance, so after an import
        /// with children the held row is the last child added, not the parent.
        /// </summary>
        public Int32 import(string str_xml)
        {
            string str_linkid = "";
            string str_objectid = "";
            string str_objecttype = "";
            string str_linkurl = "";
            string str_linkcaption = "";
            string str_linkconfirm = "";
            string str_linkfuncname = "";
            string str_iconlink = "";
            string str_parentid = "";
            string str_isajaxcall = "";
            string str_issplitpane = "";
            string str_ignoreclick = "";
            string str_orderid = "";
            Int32 int_isajaxcall = 0;
            Int32 int_issplitpane = 0;
            Int32 int_orderid = 0;
            Int32 int_ignoreclick = 0;
            Int32 int_return = -1;
            objectbutton obj_button = null;
            try
            {
                System.Xml.XmlDocument obj_doc = new System.Xml.XmlDocument();
                obj_doc.LoadXml(str_xml);
                // Only the document's root ParentButton element is read here; the children are
                // found again from obj_doc in importchildbutton.
                System.Xml.XmlNode obj_node = obj_doc.SelectSingleNode("/ParentButton");
                Util.xmlutil.getattribute(null, obj_node, "object_id", out str_objectid);
                Util.xmlutil.getattribute(null, obj_node, "link_id", out str_linkid);
                Util.xmlutil.getattribute(null, obj_node, "object_type", out str_objecttype);
                Util.xmlutil.getattribute(null, obj_node, "link_url", out str_linkurl);
                Util.xmlutil.getattribute(null, obj_node, "link_caption", out str_linkcaption);
                Util.xmlutil.getattribute(null, obj_node, "link_confirm", out str_linkconfirm);
                Util.xmlutil.getattribute(null, obj_node, "func_name", out str_linkfuncname);
                Util.xmlutil.getattribute(null, obj_node, "iconlink", out str_iconlink);
                Util.xmlutil.getattribute(null, obj_node, "parent_id", out str_parentid);
                Util.xmlutil.getattribute(null, obj_node, "isajaxcall", out str_isajaxcall);
                Util.xmlutil.getattribute(null, obj_node, "issplitpane", out str_issplitpane);
                Util.xmlutil.getattribute(null, obj_node, "order_id", out str_orderid);
                Util.xmlutil.getattribute(null, obj_node, "ignoreclick", out str_ignoreclick);
                // TryParse already yields 0 on failure, so an attribute like isajaxcall="yes" ends
                // up as 0.
                if (!Int32.TryParse(str_isajaxcall, out int_isajaxcall))
                {
                    int_isajaxcall = 0;
                }
                if (!Int32.TryParse(str_issplitpane, out int_issplitpane))
                {
                    int_issplitpane = 0;
                }
                if (!Int32.TryParse(str_orderid, out int_orderid))
                {
                    int_orderid = 0;
                }
                if (!Int32.TryParse(str_ignoreclick, out int_ignoreclick))
                {
                    int_ignoreclick = 0;
                }


                // Passing str_linkid keeps the exported link id instead of generating a new one,
                // so the children's parent_id attributes still point at this row.
                int_return = this.add(str_linkid, str_objectid, str_objecttype, str_linkurl, str_linkcaption, str_linkconfirm, int_isajaxcall, str_linkfuncname, int_issplitpane, int_orderid, int_ignoreclick, str_iconlink, str_parentid, out obj_button);
                if (int_return == 0)
                {
                    int_return = this.importchildbutton(ref obj_doc);
                }

                if (obj_button != null)
                {
                    obj_button.Dispose();
                }
                obj_button = null;
                obj_doc = null;
                obj_node = null;

            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Application.objectbutton.import()", "");
            }
            return int_return;
        }

        /// <summary>
        /// Adds every ChildButton under /ParentButton/Childbuttons through addchildbutton, which
        /// loads each child into this instance, sets its stage and flags its parent. Stages come
        /// from the running count, so three children in document order get stages 2, 3 and 4,
        /// whatever stageid the XML carried. A failed child does not stop the loop, and int_return
        /// is overwritten each time, so only the last child's result is returned.
        /// </summary>
        private Int32 importchildbutton(ref System.Xml.XmlDocument obj_doc)
        {
            string str_linkid = "";
            string str_objectid = "";
            string str_objecttype = "";
            string str_linkurl = "";
            string str_linkcaption = "";
            string str_linkconfirm = "";
            string str_linkfuncname = "";
            string str_iconlink = "";
            string str_parentid = "";
            string str_isajaxcall = "";
            string str_issplitpane = "";
            string str_ignoreclick = "";
            string str_orderid = "";
            Int32 int_isajaxcall = 0;
            Int32 int_issplitpane = 0;
            Int32 int_orderid = 0;
            Int32 int_ignoreclick = 0;
            Int32 int_return = -1;
            objectbutton obj_button = null;
            try
            {
                System.Xml.XmlNodeList obj_nodes = obj_doc.SelectNodes("/ParentButton/Childbuttons/ChildButton");
                if ((obj_nodes != null))
                {
                    if ((obj_nodes.Count > 0))
                    {
                        foreach (System.Xml.XmlNode obj_node in obj_nodes)
                        {
                            Util.xmlutil.getattribute(null, obj_node, "object_id", out str_objectid);
                            Util.xmlutil.getattribute(null, obj_node, "link_id", out str_linkid);
                            Util.xmlutil.getattribute(null, obj_node, "object_type", out str_objecttype);
                            Util.xmlutil.getattribute(null, obj_node, "link_url", out str_linkurl);
                            Util.xmlutil.getattribute(null, obj_node, "link_caption", out str_linkcaption);
                            Util.xmlutil.getattribute(null, obj_node, "link_confirm", out str_linkconfirm);
                            Util.xmlutil.getattribute(null, obj_node, "func_name", out str_linkfuncname);
                            Util.xmlutil.getattribute(null, obj_node, "iconlink", out str_iconlink);
                            Util.xmlutil.getattribute(null, obj_node, "parent_id", out str_parentid);
                            Util.xmlutil.getattribute(null, obj_node, "isajaxcall", out str_isajaxcall);
                            Util.xmlutil.getattribute(null, obj_node, "issplitpane", out str_issplitpane);
                            Util.xmlutil.getattribute(null, obj_node, "order_id", out str_orderid);
                            Util.xmlutil.getattribute(null, obj_node, "ignoreclick", out str_ignoreclick);
                            if (!Int32.TryParse(str_isajaxcall, out int_isajaxcall))
                            {
                                int_isajaxcall = 0;
                            }
                            if (!Int32.TryParse(str_issplitpane, out int_issplitpane))
                            {
                                int_issplitpane = 0;
                            }
                            if (!Int32.TryParse(str_orderid, out int_orderid))
                            {
                                int_orderid = 0;
                            }
                            if (!Int32.TryParse(str_ignoreclick, out int_ignoreclick))
                            {
                                int_ignoreclick = 0;
                            }


                            // Each call also sets haschildren=1 on the parent named in the child's
                            // parent_id attribute.
                            int_return = this.addchildbutton(str_linkid, str_objectid, str_objecttype, str_linkurl, str_linkcaption, str_linkconfirm, int_isajaxcall, str_linkfuncname, int_issplitpane, int_orderid, int_ignoreclick, str_iconlink, str_parentid, out obj_button);

                            if (obj_button != null)
                            {
                                obj_button.Dispose();
                            }
                            obj_button = null;
                        }

                    }
                    else
                    {
                        // A Childbuttons block with no ChildButton elements counts as success, as
                        // does having no matching nodes at all.
                        int_return = 0;
                    }
                }
                else
                {
                    int_return = 0;
                }

                obj_nodes = null;

            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Application.objectbutton.importchildbutton()", "");
            }
            return int_return;
        }

        /// <summary>
        /// Releasing happens only on a call from Dispose(), and only once. The finalizer passes
        /// false and touches nothing, because the objects these fields refer to may already have
        /// been finalized by then. Afterwards db and the dataset are gone, so ifexists is false and
        /// the database methods have no db to use.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    this.obj_user = null;
                    this.obj_db = null;
                    if ((this.obj_dataset != null))
                    {
                        this.obj_dataset.Dispose();
                    }
                    this.obj_dataset = null;

                    IsDisposed = true;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // SuppressFinalize skips the finalizer, which would have nothing left to do.
            GC.SuppressFinalize(this);
        }

        ~objectbutton()
        {
            Dispose(false);
        }
        #endregion Methods
    }

    /// <summary>
    /// Typed collection of objectbutton built from query results. The filter values objectid,
    /// objecttype and parentid are write-only and must be set before querying; a null one throws on
    /// Replace inside the query method, where it is caught and logged and -1 is returned.
    /// </summary>
    public class objectbuttonlist : System.Collections.CollectionBase, System.IDisposable
    {

        #region Fields

        private Util.karomidb obj_db;
        private Security.user obj_user;
        /// <summary>
        /// These filter values are spliced into the queries: object_id and object_type into both,
        /// parent_id only into the child query.
        /// </summary>
        private string str_objecttype;
        private string str_objectid;
        private string str_parentid;
        private Boolean IsDisposed = false;

        #endregion Fields

        #region Constructors

        public objectbuttonlist()
        {
        }

        #endregion Constructors

        #region Properties
        public Util.karomidb db
        {
            get { return this.obj_db; }
            set { this.obj_db = value; }
        }

        public Security.user loggedinuser
        {
            get { return this.obj_user; }
            set { this.obj_user = value; }
        }

        public string objectid
        {
            set { this.str_objectid = value; }
        }


        public string objecttype
        {
            set { this.str_objecttype = value; }
        }

        public string parentid
        {
            set { this.str_parentid = value; }
        }

        public Int32 Add(objectbutton item)
        {
            return List.Add(item);
        }

        public void Remove(objectbutton item)
        {
            List.Remove(item);
        }

        public Boolean Contains(objectbutton item)
        {
            return List.Contains(item);
        }

        public int IndexOf(objectbutton item)
        {
            return List.IndexOf(item);
        }

        public void CopyTo(objectbutton[] array, Int32 index)
        {
            List.CopyTo(array, index);
        }

        public objectbutton this[int index]
        {
            get
            {
                return (objectbutton)List[index];
            }
            set
            {
                List[index] = value;
            }
        }


        /// <summary>
        /// Exposes the underlying IList as an ICollection so callers can read Count;
        /// getchildbuttonxml uses it that way before iterating the list itself.
        /// </summary>
        public System.Collections.ICollection items
        {
            get
            {
                return this.List;
            }
        }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Runs the top-level query and appends one objectbutton per row. Each item gets this
        /// list's db and user, plus its own copy of the row through datarow. The list is not
        /// cleared first, so calling twice adds the rows twice. The shared dataset is disposed at
        /// the end, and the items keep working because each holds a separate copy.
        /// </summary>
        public Int32 getitems(string str_search)
        {
            System.Data.DataSet obj_dataset = null;
            System.Data.DataRow obj_row;
            objectbutton obj_item;
            Int32 int_return = -1;
            try
            {
                int_return = this.getitems(str_search, out obj_dataset);
                if (int_return != 0)
                {
                    return int_return;
                }
                if ((obj_dataset.Tables[0].Rows.Count > 0))
                {
                    // Rows are added in query order, which is by link_caption.
                    for (Int32 I = 0; I <= obj_dataset.Tables[0].Rows.Count - 1; I++)
                    {
                        obj_row = obj_dataset.Tables[0].Rows[I];
                        obj_item = new objectbutton();
                        obj_item.db = this.obj_db;
                        obj_item.loggedinuser = this.obj_user;
                        obj_item.datarow(ref obj_dataset, ref obj_row);
                        this.Add(obj_item);
                        obj_item = null;
                        obj_row = null;
                    }
                }
                if ((obj_dataset != null))
                {
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Application.objectbuttonlist.getitems()", "");
            }
            return int_return;
        }

        /// <summary>
        /// Selects top-level buttons, whose parent_id is empty, for the object id and type that
        /// were set, ordered by link_caption. It uses the same column list as objectbutton so the
        /// positional accessors line up.
        /// </summary>
        public Int32 getitems(string str_search, out System.Data.DataSet obj_dataset)
        {
            Int32 int_return = -1;
            obj_dataset = null;
            string str_sql = "";
            string str_column = "";
            string str_where = "";
            try
            {
                if (str_search != "" && str_search != null)
                {
                    // The search text is wrapped in % on both sides and sent as a Unicode literal,
                    // so save matches a caption such as Autosave settings. This is the only where
                    // clause; the other conditions sit in the join's ON clause.
                    str_where = " where portal_sys_object_links.link_caption like N'%" + str_search.Replace("'", "''") + "%'";
                }
                // A temporary objectbutton supplies selectedcolumns, so the column order is
                // defined in one place.
                objectbutton obj_fields = new objectbutton();
                obj_fields.db = this.obj_db;
                str_column = obj_fields.selectedcolumns;
                obj_fields.Dispose();
                str_sql = str_sql = "select " + str_column + "  from " + this.obj_db.configdb + "portal_sys_object_links portal_sys_object_links " + this.obj_db.nolock + " inner join " + this.obj_db.sessiondb + "portal_user portal_user " + this.obj_db.nolock + " on portal_user.user_kid = portal_sys_object_links.created_by and object_id='" + str_objectid.Replace("'", "''") + "' and object_type='" + str_objecttype.Replace("'", "''") + "' and parent_id='' " + str_where + " order by link_caption";
                int_return = this.obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Application.objectbuttonlist.getitems", str_sql);
            }
            return int_return;
        }

        /// <summary>
        /// Same as getitems, but restricted to rows under the parentid that was set;
        /// getchildbuttonxml calls it with an empty search.
        /// </summary>
        public Int32 getchildbuttonitems(string str_search)
        {
            System.Data.DataSet obj_dataset = null;
            System.Data.DataRow obj_row;
            objectbutton obj_item;
            Int32 int_return = -1;
            try
            {
                int_return = this.getchildbuttonitems(str_search, out obj_dataset);
                if (int_return != 0)
                {
                    return int_return;
                }
                if ((obj_dataset.Tables[0].Rows.Count > 0))
                {
                    for (Int32 I = 0; I <= obj_dataset.Tables[0].Rows.Count - 1; I++)
                    {
                        obj_row = obj_dataset.Tables[0].Rows[I];
                        obj_item = new objectbutton();
                        obj_item.db = this.obj_db;
                        obj_item.loggedinuser = this.obj_user;
                        obj_item.datarow(ref obj_dataset, ref obj_row);
                        this.Add(obj_item);
                        obj_item = null;
                        obj_row = null;
                    }
                }
                if ((obj_dataset != null))
                {
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Application.objectbuttonlist.getchildbuttonitems()", "");
            }
            return int_return;
        }

        /// <summary>
        /// Differs from the top-level query only in matching parent_id against parentid instead of
        /// the empty string.
        /// </summary>
        public Int32 getchildbuttonitems(string str_search, out System.Data.DataSet obj_dataset)
        {
            Int32 int_return = -1;
            obj_dataset = null;
            string str_sql = "";
            string str_column = "";
            string str_where = "";
            try
            {
                if (str_search != "" && str_search != null)
                {
                    // The filter starts with a space, which separates it from the closing quote of
                    // the parent_id condition it follows.
                    str_where = " where portal_sys_object_links.link_caption like N'%" + str_search.Replace("'", "''") + "%'";
                }
                objectbutton obj_fields = new objectbutton();
                obj_fields.db = this.obj_db;
                str_column = obj_fields.selectedcolumns;
                obj_fields.Dispose();
                str_sql = str_sql = "select " + str_column + "  from " + this.obj_db.configdb + "portal_sys_object_links portal_sys_object_links " + this.obj_db.nolock + " inner join " + this.obj_db.sessiondb + "portal_user portal_user " + this.obj_db.nolock + " on portal_user.user_kid = portal_sys_object_links.created_by and object_id='" + str_objectid.Replace("'", "''") + "' and object_type='" + str_objecttype.Replace("'", "''") + "' and parent_id='" + str_parentid.Replace("'", "''") + "'" + str_where + " order by link_caption";
                int_return = this.obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Application.objectbuttonlist.getchildbuttonitems", str_sql);
            }
            return int_return;
        }

        /// <summary>
        /// Disposes all children.
        /// </summary>
        private void disposechilds()
        {
            // Removes every item, walking from the last index down so each removal leaves the
            // indices still to visit unchanged; with three items it removes index 2, then 1, then
            // 0. The items are only taken out of the list here.
            if ((List.Count > 0))
            {
                for (int cnt = List.Count - 1; cnt >= 0; cnt += -1)
                {
                    List.Remove(List[cnt]);
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as objectbutton: it releases only on a call from Dispose(), and
        /// only once. Afterwards the list is empty and has no db.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    this.disposechilds();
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

        ~objectbuttonlist()
        {
            Dispose(false);
        }
        #endregion Methods
    }
}
