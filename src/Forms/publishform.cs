/*
 * Manages one dynamic form record: it loads the form's master row, current version and revision
 * into a private DataSet, then reads fixed column positions of that single row through its
 * properties. Editing methods write the working copy (xml, model, script) in form_master.
 * Publishing copies that working copy into a form_version row and builds data tables in a separate
 * data database by walking the model's items. Export and import turn the form, its securities,
 * views, revisions and language tags into one XML document and back. Set db and loggedinuser
 * first, and load a row with a loadby method or datarow before calling anything that reads
 * ifexists or formid. Calls return integer codes, 0 meaning success; caught exceptions are logged
 * and usually turned into -1.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Forms
{
    /// <summary>
    /// Most members depend on the shared obj_dataset row: formid, versionid and the other
    /// properties read it, and publish and import reload it midway so that later steps see the
    /// freshly written version. The class does not open or close the main connection; it only uses
    /// the karomidb it is given, and it opens its own second karomidb for data-table work in delete
    /// and publish.
    /// </summary>
    public class publishform : IDisposable
    {

        #region Variables Declaration

        /// <summary>
        /// Every query in the class runs through this object, so it must be assigned via db before
        /// any method or database-backed property is used; Dispose only clears the reference and
        /// does not dispose the object.
        /// </summary>
        private karomidb obj_db;
        /// <summary>
        /// Filled by loadby_form, loadby_name, loadby_version, loadby_modulelink or datarow, and
        /// only Tables[0].Rows[0] is ever read. The property getters depend on the column order of
        /// the loadby select lists: 0 form_name, 1 form_id, 2 form_createdate, 3 form_mode, 4
        /// form_version, 5 form_type, 6 display_name, 7 version_id, 8 version_no, 9 version
        /// table_name, 10 frm_creator, 11 revision_no, 12 connection_id, 13 master table_name, 14
        /// form_localeid.
        /// </summary>
        private DataSet obj_dataset;
        /// <summary>
        /// Supplies isadmin for get_formlist and user_kid for every unique id generated while
        /// publishing, so a null user makes those paths throw; the exceptions are caught and
        /// logged.
        /// </summary>
        private user obj_logginuser;
        /// <summary>
        /// Set only inside Dispose(true), so a second Dispose call finds it true and does nothing.
        /// </summary>
        private bool IsDisposed = false;
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Leaves every field null; the caller assigns db and loggedinuser and then loads a form
        /// before using the instance.
        /// </summary>
        public publishform()
        {

        }
        #endregion

        #region Properties

        // Property to get or set the database
        public karomidb db
        {
            get
            {
                return obj_db;
            }
            set
            {
                // The value is stored with no check, and later calls use whatever connection was
                // assigned last.
                obj_db = value;
            }
        }

        //property to get or set loggedinuser
        public user loggedinuser
        {
            get
            {
                return obj_logginuser;
            }
            set
            {
                // Stored with no check; it must be set before get_formlist, publishing or any
                // other method that reads isadmin or user_kid.
                obj_logginuser = value;
            }
        }


        #endregion

        #region For internal use only

        // function to get the data row and create the lead details
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            // Clone copies only the parent's schema, so the new DataSet starts empty, and
            // ImportRow then adds a copy of the given row to its first table. Afterwards
            // obj_dataset holds exactly that one row, and ifexists, formid and the rest read it,
            // provided the parent's first table has the same column order as the loadby queries.
            // Neither ref argument is reassigned.
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }

        #endregion

        #region Event Related functions

        /// <summary>
        /// Builds an event envelope around the current row and the working model and posts it
        /// through eventms.addevent. It has no try block, so an exception here (for example, no row
        /// loaded, which makes Rows[0] throw) reaches the calling method's catch.
        /// </summary>
        public int raisevent(string str_actionid)
        {
            int errorcode = -1;
            string str_xml = "";
            string str_content = "";
            bool bool_visiblebydefault = false;

            // xform.converttoxform turns the first row of obj_dataset into XML under a formdata
            // element; if no row is loaded, this index throws and nothing is posted.
            xform.converttoxform(this.obj_dataset.Tables[0].Rows[0], "formdata", out str_xml);
            // The working model is read from form_master by a separate query each time formmodel
            // is accessed, and is appended after the row XML inside the model element.
            str_xml += this.formmodel;

            // The form id and the action id are inserted as they are, and the combined
            // row-plus-model XML goes inside the model element, so str_xml must already be
            // well-formed for the envelope to parse.
            str_content = "<Event><source><objectid>" + this.formid + "</objectid><objecttype>1701</objecttype><actionid>" + str_actionid + "</actionid><model>" + str_xml + "</model></source></Event>";
            Fendetec.Messaging.eventms obj_eventms = null;
            Fendetec.Messaging.eventms obj_event = new Fendetec.Messaging.eventms();

            obj_event.db = this.obj_db;
            obj_event.loggedinuser = this.obj_logginuser;

            // The fixed codes and the priority value 3 are passed unchanged on every call; the
            // sending object receives the created event object through obj_eventms.
            errorcode = obj_event.addevent("17", this.formid, "1703", str_actionid, 3, "", str_content, out obj_eventms, out bool_visiblebydefault);

            // A nonzero result from addevent is reported to the caller as the CannotDeleteForm
            // code, whichever operation (delete, cancel, publish, export, import) raised the
            // event. The value that addevent returned is not kept.
            if (errorcode != 0)
            {
                errorcode = (int)glbfunctions.errorcodes.CannotDeleteForm;

                return errorcode;
            }

            // The event object returned by addevent is disposed before the sender is disposed; on
            // this path errorcode still holds the 0 returned by addevent.
            if (obj_eventms != null)
                obj_eventms.Dispose();

            obj_eventms = null;
            obj_event.Dispose();
            obj_event = null;

            return errorcode;
        }

        #endregion
        #region Functions

        // function to get form details based on version id
        public int getformdetails(string str_formversionid, out DataSet obj_formds)
        {
            // Returns the version number, the form name and the version's model for one version
            // id, with obj_formds left null whenever the query is not run or fails.
            int errorcode = -1;
            obj_formds = null;

            // The id is checked against the objectid size limit before any SQL is built; on
            // failure the method returns InvalidParameter and the database is not touched.
            if (!(glbfunctions.ValidateParameter(str_formversionid, true, true, true, (int)glbfunctions.maxparametersize.objectid)))
            {
                return (int)glbfunctions.errorcodes.InvalidParameter;
            }

            string str_sql = "";
            try
            {
                // configdb prefixes each table and readcommit is appended after each table
                // reference as a table hint; the version id filter sits in the join's on clause,
                // which for an inner join yields the same rows as a where clause.
                str_sql = " select form_version.version_no, form_master.form_name, form_version.form_model "
                + " from " + this.obj_db.configdb + "form_version form_version " + this.obj_db.readcommit 
                + " inner join " + this.obj_db.configdb + "form_master  form_master " + this.obj_db.readcommit
                + " on form_version.form_id = form_master.form_id and version_id = '" + str_formversionid + "'";
                errorcode = this.obj_db.GetDataSet(str_sql, out obj_formds);

            }
            catch (Exception e)
            {
                // The failing SQL text is logged with the exception and -1 is returned; obj_formds
                // may still hold whatever GetDataSet assigned before the failure.
                obj_db.logerror(e, "Fendetec.Forms.publishform.getformdetails", str_sql);
                errorcode = -1;
            }
            return errorcode;
        }

        // function to get the forms
        public int get_forms(bool bool_formcompleted, string str_orderby, string str_sortorder, out DataSet obj_formds)
        {
            // Lists each form version as a version id plus a display label, with caller-chosen
            // ordering; both ordering inputs are checked before any SQL is built.
            int errorcode = -1;
            obj_formds = null;


            string str_sql = "";
            string str_where = "";
            // The sort order text is appended to the SQL unquoted, so it must pass the
            // relativesortorder size check; otherwise InvalidSortOrder is returned and obj_formds
            // stays null.
            if (!(glbfunctions.ValidateParameter(str_sortorder, true, true, true, (int)glbfunctions.maxparametersize.relativesortorder)))
            {
                return (int)glbfunctions.errorcodes.InvalidSortOrder;
            }
            // An order-by value is optional, but when given it may contain only letters, digits,
            // underscores, dots and commas. For example "form_name,version_no" passes, while
            // "form_name desc" fails because of the space.
            if (!string.IsNullOrEmpty(str_orderby) && !isorderbycolumn(str_orderby))
            {
                return (int)glbfunctions.errorcodes.InvalidSortOrder;
            }
            try
            {
                // Both branches limit rows to the New and PublishedNotChanged modes: true adds a
                // where clause, and false appends the same test to the join's on clause with
                // "and". For this inner join both forms select the same rows.
                if (bool_formcompleted == true)
                    str_where = " where form_master.form_mode in (" + (int)glbfunctions.formmodes.New + "," + (int)glbfunctions.formmodes.PublishedNotChanged + ") ";
                else
                    str_where = " and form_master.form_mode in (" + (int)glbfunctions.formmodes.New + "," + (int)glbfunctions.formmodes.PublishedNotChanged + ") ";
                // disp_name joins the form name with the version number cast to varchar(5). For
                // example, form "leave" at version 3 gives "leave(3 version)".
                str_sql = "select form_version.version_id,  form_master.form_name + '(' + CAST(form_version.version_no as varchar(5)) + ' version)'  as disp_name from "
                + this.obj_db.configdb + "form_master form_master " + this.obj_db.readcommit + "  inner join "
                + this.obj_db.configdb + "form_version form_version " + this.obj_db.readcommit + " on  form_version.form_id = form_master.form_id "
                + str_where;
                // The sort order follows the whole column list, so with "form_name,version_no" and
                // "desc" SQL applies desc only to version_no; without an order-by value the list
                // is sorted by form_name.
                if (str_orderby != "" && str_orderby != null)
                {
                    str_sql += " order by " + str_orderby + " " + str_sortorder;
                }
                else
                {
                    str_sql += " order by form_name " + str_sortorder;
                }
                errorcode = this.obj_db.GetDataSet(str_sql, out obj_formds);

            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Forms.publishform.get_forms", str_sql);
                errorcode = -1;
            }
            return errorcode;
        }

        
        /// <summary>
        /// Returns the form list with creator and last-editor names and the id of the current
        /// version. Administrators see every form; other users see forms they created or hold
        /// rights on. Filters for editable modes and for a search term are optional and combined
        /// with "and".
        /// </summary>
        public int get_formlist(bool bool_formcompleted, string str_userid, string str_searchvalue, out DataSet obj_frmlistds)
        {
            int errorcode = -1;
            obj_frmlistds = null;

            string str_sql = "";
            string str_where = "";

            try
            {
                // A where clause is built only when at least one filter applies; with neither,
                // str_where stays empty and every form visible to the user is returned.
                if (bool_formcompleted == true || (str_searchvalue != "" && str_searchvalue != null))
                {
                    string str_condoperator = "";
                    // str_condoperator becomes " and " only when the mode filter was added, so a
                    // search on its own starts the clause directly after "where".
                    if (bool_formcompleted == true)
                    {
                        str_condoperator = " and ";
                        str_where = " form_master.form_mode in (" + (int)glbfunctions.formmodes.New + "," + (int)glbfunctions.formmodes.PublishedNotChanged + ") ";
                    }
                    if (str_searchvalue != "" && str_searchvalue != null)
                    {
                        // Single quotes in the search text are doubled and the term is matched as
                        // a substring of either display_name or form_name. Because it is placed
                        // inside LIKE, % and _ in the text act as wildcards. For example, true
                        // plus "abc" gives the mode filter, then " and ", then the two LIKE tests.
                        str_where = str_where + str_condoperator + " (form_master.display_name like N'%" + str_searchvalue.Replace("'", "''") + "%' or form_master.form_name like N'%" + str_searchvalue.Replace("'", "''") + "%') ";

                    }
                    // The prefix is added last so that both filter fragments can be joined without
                    // knowing which one came first.
                    str_where = " where " + str_where;
                }



                // A null loggedinuser makes this line throw; the exception is logged and -1 is
                // returned.
                if (this.obj_logginuser.isadmin == true)
                {
                    // The inner join on portal_user means forms whose creator has no portal_user
                    // row are left out. The editor and current-version joins are outer joins, so
                    // version_id is null for a form that has never been published
                    // (form_master.form_version 0 matches no version row).
                    str_sql = "select form_master.form_name,form_master.form_id,form_master.form_createdate,form_master.form_mode,form_master.frm_creator,form_master.edit_userid,form_master.form_version,form_master.display_name,portal_user.user_firstname,portal_user.user_lastname,edituser.user_firstname,edituser.user_lastname,form_version.version_id"
                    + " from " + this.obj_db.configdb + "form_master  form_master " + this.obj_db.dblock + " inner join " + this.obj_db.sessiondb + "portal_user  portal_user " +this.obj_db.readcommit
                    + " on form_master.frm_creator=portal_user.user_kid left outer join " + this.obj_db.sessiondb + "portal_user " +  this.obj_db.dbalias + " edituser " + this.obj_db.readcommit
                    + " on edituser.user_kid=form_master.edit_userid  left outer join " + this.obj_db.configdb + "form_version  form_version "
                    + this.obj_db.readcommit + " on form_master.form_id=form_version.form_id and form_master.form_version=form_version.version_no  " + str_where;

                }
                else
                {
                    // The non-admin query keeps the same column list but adds a condition to the
                    // creator join: the form's creator is the user, or the form id appears in the
                    // union of rights rows granted to the user directly (user_type 'u') and rights
                    // rows of type 'g' joined to groups, both with user_security_type 1. The user
                    // id is quote-escaped everywhere it appears.
                    str_sql = "select form_master.form_name,form_master.form_id,form_master.form_createdate,form_master.form_mode,form_master.frm_creator,form_master.edit_userid,form_master.form_version,form_master.display_name, portal_user.user_firstname,portal_user.user_lastname,edituser.user_firstname,edituser.user_lastname,form_version.version_id" +
                            " from " + this.obj_db.configdb + "form_master  form_master " + this.obj_db.readcommit + " inner join " + this.obj_db.sessiondb + "portal_user  portal_user " + this.obj_db.readcommit +
                            " on form_master.frm_creator=portal_user.user_kid  and ( form_master.frm_creator='" + escapesql(str_userid) + "' or form_master.form_id in (" +
                            " select form_id from " + this.obj_db.datadb + "form_rights form_rights " + this.obj_db.readcommit + " where form_rights.user_type='u'" +
                            " and form_rights.user_group_id='" + escapesql(str_userid) + "' and form_rights.user_security_type=1" +
                            " union all select form_id from " + this.obj_db.datadb + "form_rights  form_rights " + this.obj_db.readcommit +
                            " inner join " + this.obj_db.datadb + "portal_admin_ab_group  portal_admin_ab_group " + this.obj_db.readcommit +
                            " on form_rights.user_type='g' " +
                            " and form_rights.user_security_type=1 and" +
                            " form_rights.user_group_id=portal_admin_ab_group.group_id  left join " + this.obj_db.datadb + "portal_admin_ab_user  portal_admin_ab_user " + this.obj_db.readcommit +
                            " on (portal_admin_ab_group.group_global=1 or (portal_admin_ab_group.group_id=portal_admin_ab_user.group_id and portal_admin_ab_user.user_kid='" + escapesql(str_userid) + "')) ) " +
                            ") left outer join " + this.obj_db.sessiondb + "portal_user " + this.obj_db.dbalias + " edituser " + this.obj_db.readcommit +
                            " on edituser.user_kid=form_master.edit_userid  left outer join " + this.obj_db.configdb + "form_version  form_version " +
                            this.obj_db.readcommit + " on form_master.form_id=form_version.form_id and form_master.form_version=form_version.version_no  " + str_where;
                }
                // The result order is fixed to ascending form name for both the admin and the
                // non-admin query.
                str_sql += " order by form_master.form_name asc";
                errorcode = this.obj_db.GetDataSet(str_sql, out obj_frmlistds);

            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Forms.publishform.get_formlist", str_sql);
                errorcode = -1;
            }
            return errorcode;
        }

        // function to get the forms View list
        public int get_viewformlist(bool bool_formcompleted, string str_orderby, string str_sortorder, string str_userid, out DataSet obj_formlistds)
        {
            // Lists forms (not versions) with creator and editor names. distinct plus the absence
            // of a form_version join gives one row per form. The same ordering checks as in
            // get_forms apply before any SQL is built.
            int errorcode = -1;
            obj_formlistds = null;
            if (!(glbfunctions.ValidateParameter(str_sortorder, true, true, true, (int)glbfunctions.maxparametersize.relativesortorder)))
            {
                return (int)glbfunctions.errorcodes.InvalidSortOrder;
            }
            if (!string.IsNullOrEmpty(str_orderby) && !isorderbycolumn(str_orderby))
            {
                return (int)glbfunctions.errorcodes.InvalidSortOrder;
            }
            string str_sql = "";
            string str_where = "";
            try
            {
                // Without the completed flag, no mode filter is applied and forms in every mode
                // are listed.
                if (bool_formcompleted == true)
                {
                    str_where = " where form_master.form_mode in (" + (int)glbfunctions.formmodes.New + "," + (int)glbfunctions.formmodes.PublishedNotChanged + ") ";
                }

                str_sql = "select distinct form_master.form_name,form_master.form_id,form_master.form_createdate,form_master.form_mode,form_master.frm_creator,form_master.edit_userid,form_master.form_version,form_master.display_name, portal_user.user_firstname,portal_user.user_lastname,edituser.user_firstname,edituser.user_lastname" +
                           " from " + this.obj_db.configdb + "form_master  " + this.obj_db.dbalias + " form_master  "
                          + this.obj_db.readcommit + " inner join " + this.obj_db.sessiondb + "portal_user " + this.obj_db.dbalias + " portal_user " + this.obj_db.readcommit
                          + " on form_master.frm_creator=portal_user.user_kid left outer join " + this.obj_db.sessiondb + "portal_user" + this.obj_db.dbalias + "edituser "
                          + this.obj_db.readcommit + " on edituser.user_kid=form_master.edit_userid " + str_where;

                // A validated column list is used as given; otherwise the rows are sorted by
                // form_name in the requested direction.
                if (str_orderby != "" && str_orderby != null)
                {
                    str_sql += " order by " + str_orderby + " " + str_sortorder;
                }
                else
                {
                    str_sql += " order by form_name " + str_sortorder;
                }

                errorcode = this.obj_db.GetDataSet(str_sql, out obj_formlistds);

            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Forms.publishform.get_viewformlist", str_sql);
                errorcode = -1;
            }
            return errorcode;
        }

        // function to add forms
        public int addform(string str_formname, string str_formdisplayname, string str_formid, string str_formcreator, string str_formtype, string str_connectionname, string str_tablename, string str_formlocaleid)
        {
            // Creates a blank form_master row after checking the names and making sure no form
            // with the same name exists. It returns FormAlreadyExists for a duplicate name and the
            // database error code if the count or the insert fails.
            int errorcode = -1;

            // The first two checks use the configured display-name and form-name limits; the later
            // checks inside the try add the alphanumeric rule and a fixed limit of 60, so the
            // stricter of each pair applies.
            if (!(glbfunctions.ValidateParameter(str_formdisplayname, true, true, true, (int)glbfunctions.maxparametersize.displayname)))
            {
                return (int)glbfunctions.errorcodes.InvalidFormDisplayName;
            }
            if (!(glbfunctions.ValidateParameter(str_formname, true, true, true, (int)glbfunctions.maxparametersize.formname)))
            {
                return (int)glbfunctions.errorcodes.InvalidFormName;
            }

            string str_sql = "";
            string str_count = "";
            try
            {
                // IsAlphaNumeric must accept the name as well, so a name with spaces or
                // punctuation is rejected here with InvalidFormName even after passing the length
                // check.
                if (glbfunctions.IsAlphaNumeric(str_formname) == false || glbfunctions.ValidateParameter(str_formname, true, true, true, 60) == false)
                {
                    return (int)glbfunctions.errorcodes.InvalidFormName;
                }
                if (glbfunctions.ValidateParameter(str_formdisplayname, true, true, true, 60) == false)
                {
                    return (int)glbfunctions.errorcodes.InvalidFormDisplayName;
                }

                // The count uses the exact name with quotes doubled, and the nolock hint lets it
                // read without waiting on locks held by other writers.
                str_sql = "select count(form_id) from " + this.obj_db.configdb + "form_master "+this.obj_db.nolock+" where  form_name=N'" + str_formname.Replace("'", "''") + "'";

                // GetSingleValue returns column 0 of the first row as a string, which is parsed
                // below; a nonzero code is returned before any insert.
                errorcode = this.obj_db.GetSingleValue(str_sql, 0, out str_count);
                if (errorcode != 0)
                {
                    return errorcode;
                }
                // Zero matching names leads to the insert; one or more leads to FormAlreadyExists
                // with nothing written.
                if (Convert.ToInt32(Convert.ToInt32(str_count)) == 0)
                {
                    // The new row starts in Blank mode with form_version 0 and empty xml, model
                    // and script, and edit_userid equal to the creator, which form_editmode later
                    // relies on. str_formtype is placed unquoted, so it must be numeric text. The
                    // tenant comes from the db object and getdate() sets the creation date.
                    str_sql = "insert into " + this.obj_db.configdb + "form_master " + this.obj_db.rowlock + " (form_name,form_id,frm_creator,form_createdate,form_mode,form_version,form_type,edit_userid,form_xml,form_model,form_script,display_name,connection_id,table_name,tenant_id,form_localeid) values (N'" + str_formname.Replace("'", "''") + "','" + escapesql(str_formid) + "','" + escapesql(str_formcreator) + "',getdate()," + (int)glbfunctions.formmodes.Blank + ",0," + str_formtype + ",'" + escapesql(str_formcreator) + "','','','',N'" + str_formdisplayname.Replace("'", "''") + "',N'" + escapesql(str_connectionname) + "',N'" + escapesql(str_tablename) + "','" + this.obj_db.tenantid + "','" + escapesql(str_formlocaleid) + "')";
                    errorcode = this.obj_db.Execute(str_sql);
                    if (errorcode != 0)
                    {
                        return errorcode;
                    }
                }
                else
                {
                    return (int)glbfunctions.errorcodes.FormAlreadyExists;
                }
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Forms.publishform.addform", str_sql);
                errorcode = -1;
            }
            return errorcode;
        }

        //Function to copy form from one form to another form
        public int copyform(string str_oldformid, string str_newformid, string str_newformname)
        {
            // Copies the working xml, model and script of one form onto another, existing form,
            // replacing references to the old form name with the new one. It then copies the old
            // form's view links to the new form. Only an update is run for form_master, so the
            // target form row must already exist.
            int errorcode = -1;
            DataSet ds_formdetails = null;
            string str_sql = "";
            string str_oldformname = "";
            string str_formxml = "";
            string str_formmodel = "";
            string str_formscript = "";
            try
            {
                // One row is expected for the old id; the foreach below would keep the values of
                // the last row if more came back.
                str_sql = "select form_name,display_name,form_model,form_xml,form_script from " + this.obj_db.configdb + "form_master form_master where form_id='" + escapesql(str_oldformid) + "'";

                errorcode = this.obj_db.GetDataSet(str_sql, out ds_formdetails);

                if (ds_formdetails != null)
                {
                    if (ds_formdetails.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow drow in ds_formdetails.Tables[0].Rows)
                        {
                            str_oldformname = drow["form_name"].ToString();
                            str_formxml = drow["form_xml"].ToString();
                            str_formmodel = drow["form_model"].ToString();
                            str_formscript = drow["form_script"].ToString();
                            // The model must be well-formed XML. An empty or invalid model makes
                            // LoadXml throw, which the catch logs and returns as -1 before
                            // anything is written.
                            XmlDocument xml_doc = new XmlDocument();
                            xml_doc.LoadXml(str_formmodel);
                            if (xml_doc.HasChildNodes)
                            {
                                // Only the first instance element anywhere in the model gets its
                                // id attribute set to the new name, and the model text is taken
                                // from the document again after the change.
                                xmlutil.setattribute(null, xml_doc.SelectNodes("//instance")[0], "id", str_newformname);
                                str_formmodel = xml_doc.OuterXml;
                            }
                            xml_doc = null;
                            // Only quoted occurrences of the old name change. With old "leave" and
                            // new "leave2", "\"leave\"" and "'leave'" become "\"leave2\"" and
                            // "'leave2'", while an unquoted leave inside other text stays as it
                            // is.
                            str_formxml = str_formxml.Replace("\"" + str_oldformname + "\"", "\"" + str_newformname + "\"");
                            str_formxml = str_formxml.Replace("'" + str_oldformname + "'", "'" + str_newformname + "'");
                            // A script replacement is a plain prefix match: with old "leave" and
                            // new "leave2", "document.leave" becomes "document.leave2", and
                            // "document.leaveType" also becomes "document.leave2Type".
                            str_formscript = str_formscript.Replace("document." + str_oldformname, "document." + str_newformname);

                        }
                        ds_formdetails.Dispose();
                    }
                }
                ds_formdetails = null;

                // All three values have their quotes doubled and are written as N'' literals to
                // the row of the new form id.
                str_sql = "Update " + this.obj_db.configdb + "form_master " + this.obj_db.rowlock + " set form_model = N'" + str_formmodel.Replace("'", "''") + "' , form_xml = N'" + str_formxml.Replace("'", "''") + "' ,form_script = N'" + str_formscript.Replace("'", "''") + "' where form_id = '" + escapesql(str_newformid) + "'";
                errorcode = this.obj_db.Execute(str_sql);

                if (errorcode != 0)
                {
                    return errorcode;
                }

                // The view rows of the old form are copied under the new form id, keeping
                // version_id, view_id and load_status. Views that the new form already has are
                // skipped, so running the copy again does not duplicate them.
                str_sql = "insert into " + this.obj_db.configdb + "form_view " + this.obj_db.rowlock + " select '" + escapesql(str_newformid) + "',version_id,view_id,load_status  from " + this.obj_db.configdb + "form_view " + this.obj_db.nolock + " where form_id='" + escapesql(str_oldformid) + "' and view_id not in (select view_id from " + this.obj_db.configdb + "form_view " + this.obj_db.nolock + " where form_id='" + escapesql(str_newformid) + "')";

                errorcode = this.obj_db.Execute(str_sql);
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Forms.publishform.copyform", str_sql);
                errorcode = -1;
            }
            return errorcode;
        }

        // function to check the form edit mode
        public bool form_editmode(string str_userid)
        {
            // Tries to take the edit lock of the loaded form for a user and returns true when the
            // lock was granted. It reads the form row fresh by formid, so a form that is not
            // loaded (formid null) matches no row and gives false.
            DataSet ds_frm = null;
            string str_edituid = "";
            string str_sql = "";
            bool bool_status = false;
            int int_formmode = 0;
            string str_update = null;

            try
            {
                str_sql = " select form_master.form_mode,form_master.edit_userid from " + this.obj_db.configdb
                + "form_master form_master "+this.obj_db.nolock+" where form_master.form_id='" + this.formid + "'";

                this.obj_db.GetDataSet(str_sql, out ds_frm);
                if (ds_frm != null)
                {
                    if (ds_frm.Tables[0].Rows.Count > 0)
                    {
                        // Column 0 is form_mode and column 1 is edit_userid, in the order of the
                        // select list above.
                        int_formmode = Convert.ToInt32(ds_frm.Tables[0].Rows[0][0].ToString());
                        str_edituid = ds_frm.Tables[0].Rows[0][1].ToString();
                        // The lock is granted when the form is New or Blank and already held by
                        // this same user, or when it is published with no pending changes. For
                        // example, mode New with edit_userid "u1" and caller "u2" gives false and
                        // nothing is written.
                        if (((int_formmode == (int)glbfunctions.formmodes.New || int_formmode == (int)glbfunctions.formmodes.Blank) && str_edituid == str_userid) || int_formmode == (int)glbfunctions.formmodes.PublishedNotChanged)
                        {
                            // The form moves to New mode and the caller becomes its editor;
                            // cancelform and publishing set the mode back and clear edit_userid.
                            str_update = "update " + this.obj_db.configdb + "form_master set form_mode=" + (int)glbfunctions.formmodes.New + ",edit_userid='" + escapesql(str_userid) + "' where form_id='" + this.formid + "'";
                            this.obj_db.Execute(str_update);
                            bool_status = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Forms.publishform.form_editmode", str_sql);
            }
            return bool_status;
        }
        public int loadby_modulelink(string str_moduleid)
        {
            // Loads the form linked to a module into obj_dataset. The module id is bound as a
            // parameter to the ? placeholder by dbparameters.getdataset instead of being
            // concatenated. An empty or null id returns -1 with no query and leaves the previous
            // row in place.
            int errorcode = -1;

            string str_sql = "";
            try
            {
                if (str_moduleid != "" && str_moduleid != null)
                {
                    // The select list matches loadby_form column for column, so every property
                    // getter works on the loaded row. The inner join on portal_user also requires
                    // the creator to exist, and only rows of the db's tenant are returned.
                    str_sql = "select form_master.form_name,form_master.form_id,form_master.form_createdate,form_master.form_mode,form_master.form_version,form_master.form_type,form_master.display_name,form_version.version_id,form_version.version_no,form_version.table_name,form_master.frm_creator,form_revision.revision_no,form_master.connection_id,form_master.table_name,form_master.form_localeid from "
                        + this.obj_db.configdb + "form_master " + this.obj_db.dbalias + " form_master " + this.obj_db.readcommit + " inner join " + this.obj_db.sessiondb
                        + "portal_user " + this.obj_db.dbalias + " portal_user " + this.obj_db.readcommit
                        + " on form_master.module_linked=? and form_master.frm_creator=portal_user.user_kid and form_master.tenant_id='" + this.obj_db.tenantid + "' left outer join " + this.obj_db.configdb + "form_version  " + this.obj_db.readcommit
                        + " on form_master.form_id=form_version.form_id and form_master.form_version=form_version.version_no";
                    // The revision join picks the revision whose number the current version row
                    // records, so revision_no is null when the form has no version or no revision.
                    str_sql += " left outer join " + this.obj_db.configdb + "form_revision  " + this.obj_db.dbalias + " form_revision " + this.obj_db.readcommit
                        + " on form_revision.form_version_id=form_version.version_id and form_version.revision_no=form_revision.revision_no";
                    errorcode = dbparameters.getdataset(this.obj_db, str_sql, out this.obj_dataset, str_moduleid);
                    if (errorcode != 0)
                    {
                        return errorcode;
                    }
                }
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Forms.publishform.loadby_modulelink", str_sql);
                errorcode = -1;
            }
            return errorcode;
        }

        // function to get the alias name
        public string getaliasname()
        {
            // Returns the alias stored for the root node of the current version's table hierarchy,
            // which publish_version writes as "fmaster_" plus the form name. It returns an empty
            // string when no such row exists or the query fails.
            string str_sql = "";
            string str_aliasname = "";

            try
            {
                // node_parentid '0' selects the root, because form_hierrachy stores every root
                // node with parent '0'.
                this.obj_db.GetSingleValue("select alias_name from " + this.obj_db.configdb + "form_tables  "+this.obj_db.nolock+" where form_version_id='" + this.versionid + "' and node_parentid='0'", 0, out str_aliasname);
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Forms.publishform.getaliasname", str_sql);
            }
            return str_aliasname;
        }

        // function to load the object by form id
        public int loadby_form(string str_formid)
        {
            // Loads one form by id into obj_dataset, replacing the earlier content; success with
            // no matching row leaves ifexists false rather than giving an error.
            int errorcode = -1;

            string str_sql = "";
            try
            {
                // The inner join on portal_user means a form whose creator has no portal_user row
                // is not found, and the tenant filter limits rows to the db's tenant. The outer
                // joins attach the version numbered form_master.form_version and that version's
                // current revision.
                str_sql = " select form_master.form_name,form_master.form_id,form_master.form_createdate,form_master.form_mode,form_master.form_version,form_master.form_type,form_master.display_name,form_version.version_id,form_version.version_no,form_version.table_name,form_master.frm_creator,form_revision.revision_no,form_master.connection_id,form_master.table_name,form_master.form_localeid "
                + " from " + this.obj_db.configdb + "form_master " + this.obj_db.dbalias + " form_master " + this.obj_db.readcommit + " inner join " + this.obj_db.sessiondb
                + "portal_user " + this.obj_db.dbalias + " portal_user " + this.obj_db.readcommit
                + " on form_master.form_id='" + escapesql(str_formid) + "' and form_master.tenant_id='" + this.obj_db.tenantid + "' and form_master.frm_creator=portal_user.user_kid  left outer join " + this.obj_db.configdb + "form_version  "
                + this.obj_db.dbalias + " form_version " + this.obj_db.readcommit + " on form_master.form_id=form_version.form_id and form_master.form_version=form_version.version_no left outer join " + this.obj_db.configdb + "form_revision  "
                + this.obj_db.dbalias + " form_revision " + this.obj_db.readcommit + " on form_revision.form_version_id=form_version.version_id and form_version.revision_no=form_revision.revision_no";
                errorcode = this.obj_db.GetDataSet(str_sql, out this.obj_dataset);
                if (errorcode != 0)
                {
                    return errorcode;
                }
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Forms.publishform.loadby_form", str_sql);
                errorcode = -1;
            }
            return errorcode;
        }

        // function to get the form details based on form name
        public int loadby_name(string str_name)
        {
            // Loads a form by its exact form_name into obj_dataset; the name is checked against
            // the display-name size limit before the query is built.
            if (!(glbfunctions.ValidateParameter(str_name, true, true, true, (int)glbfunctions.maxparametersize.displayname)))
            {
                return (int)glbfunctions.errorcodes.InvalidFormName;
            }
            int errorcode = -1;

            string str_sql = "";
            try
            {
                if (str_name != "" && str_name != null)
                {
                    // Same select list, joins and tenant filter as loadby_form, with the form
                    // matched by name (quotes doubled) instead of id.
                    str_sql = "select form_master.form_name,form_master.form_id,form_master.form_createdate,form_master.form_mode,form_master.form_version,form_master.form_type,form_master.display_name,form_version.version_id,form_version.version_no,form_version.table_name,form_master.frm_creator,form_revision.revision_no,form_master.connection_id,form_master.table_name,form_master.form_localeid" +
                                " from " + this.obj_db.configdb + "form_master "+this.obj_db.dbalias+" form_master "+this.obj_db.readcommit+" inner join " + this.obj_db.sessiondb
                                + "portal_user " + this.obj_db.dbalias + " portal_user " + this.obj_db.readcommit
                                + " on form_master.form_name='" + escapesql(str_name) + "' and form_master.tenant_id='" + this.obj_db.tenantid + "' and form_master.frm_creator=portal_user.user_kid left outer join " + this.obj_db.configdb + "form_version  "
                                + this.obj_db.dbalias + " form_version " + this.obj_db.readcommit + " on form_master.form_id=form_version.form_id and form_master.form_version=form_version.version_no";
                    str_sql += " left outer join " + this.obj_db.configdb + "form_revision  " + this.obj_db.dbalias + " form_revision " + this.obj_db.readcommit
                        + " on form_revision.form_version_id=form_version.version_id and form_version.revision_no=form_revision.revision_no";
                    errorcode = this.obj_db.GetDataSet(str_sql, out this.obj_dataset);
                    if (errorcode != 0)
                    {
                        return errorcode;
                    }
                }
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Forms.publishform.loadby_name", str_sql);
                errorcode = -1;
            }
            return errorcode;
        }

        // function to load the form details by form version
        public int loadby_version(string str_versionid)
        {
            // Loads a form through one of its versions. Unlike loadby_form, the row describes the
            // requested version, and there is no join to portal_user.
            int errorcode = -1;

            if (!(glbfunctions.ValidateParameter(str_versionid, true, true, true, (int)glbfunctions.maxparametersize.objectid)))
            {
                return (int)glbfunctions.errorcodes.InvalidParameter;
            }
            string str_sql = "";
            try
            {
                if (str_versionid != "" && str_versionid != null)
                {
                    // The query starts from form_version, so column 7 (versionid) and column 8
                    // (versionno) belong to the requested version. Column 4 (latestversionno) is
                    // still form_master.form_version, the form's current published number, and
                    // these can differ for an older version.
                    str_sql = "select form_master.form_name,form_master.form_id,form_master.form_createdate,form_master.form_mode,form_master.form_version,form_master.form_type,form_master.display_name,form_version.version_id,form_version.version_no,form_version.table_name,form_master.frm_creator,form_revision.revision_no,form_master.connection_id,form_master.table_name,form_master.form_localeid from "
                        + this.obj_db.configdb + "form_version " + this.obj_db.dbalias + " form_version " + this.obj_db.readcommit + " inner join " + this.obj_db.configdb + "form_master "
                        + this.obj_db.dbalias + " form_master " + this.obj_db.readcommit
                        + " on form_version.version_id='" + str_versionid + "' and form_master.tenant_id='" + this.obj_db.tenantid + "' and form_version.form_id=form_master.form_id";
                    str_sql += " left outer join " + this.obj_db.configdb + "form_revision  " + this.obj_db.dbalias + " form_revision " + this.obj_db.readcommit
                        + " on form_revision.form_version_id=form_version.version_id and form_version.revision_no=form_revision.revision_no";
                    errorcode = this.obj_db.GetDataSet(str_sql, out this.obj_dataset);
                }
                // Because the check sits outside the inner if, an empty id that passed validation
                // still returns the initial -1.
                if (errorcode != 0)
                {
                    return errorcode;
                }
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Forms.publishform.loadby_version", str_sql);
                errorcode = -1;
            }
            return errorcode;
        }

        // to check the form details are fetched or not
        public bool ifexists
        {
            // True only when a load produced at least one row. It assumes the DataSet has a first
            // table, which holds for every load path in this class.
            get
            {
                if (this.obj_dataset != null && this.obj_dataset.Tables[0].Rows.Count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        //to get the form name
        public string formname
        {
            // Column 0 of the loaded row is form_name; every getter below returns null, or 0 for
            // the numeric ones, when nothing is loaded.
            get
            {
                if (this.ifexists == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][0].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        // to get the form id
        public string formid
        {
            // Column 1 is form_id. Many queries in this class place this value unquoted-escaped
            // into SQL and all of them rely on it, so a form must be loaded first.
            get
            {
                if (this.ifexists == true)
                {
                    this.obj_dataset.Tables[0].Rows[0][1].ToString();
                    return this.obj_dataset.Tables[0].Rows[0][1].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        // to get the form created date
        public string formcreateddate
        {
            // Column 2, the creation date, is returned as the DataRow string rendering of that
            // value.
            get
            {
                if (this.ifexists == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][2].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        //to get the form mode
        public int formmode
        {
            // Column 3 is form_mode as stored in form_master, compared elsewhere with the
            // glbfunctions.formmodes values.
            get
            {
                if (this.ifexists == true)
                {
                    return Convert.ToInt32(this.obj_dataset.Tables[0].Rows[0][3].ToString());
                }
                else
                {
                    return 0;
                }
            }
        }

        // to get the form type
        public string formtype
        {
            // Column 5 is form_type, written by addform from its str_formtype argument.
            get
            {
                if (this.ifexists == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][5].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        // to get the latest version
        public int latestversionno
        {
            // Column 4 is form_master.form_version, the number of the latest published version. It
            // is 0 for a form that was never published, which makes publish_version create a new
            // version and cancelform do nothing.
            get
            {
                if (this.ifexists == true)
                {
                    return Convert.ToInt32(this.obj_dataset.Tables[0].Rows[0][4].ToString());
                }
                else
                {
                    return 0;
                }
            }
        }

        // to get the display name of the form
        public string displayname
        {
            // Column 6 is display_name, which editdisplayname changes.
            get
            {
                if (this.ifexists == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][6].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        // to get the form version id
        public string versionid
        {
            // Column 7 comes from an outer join, so for a form without versions DBNull turns into
            // an empty string, not null. publish_version checks for that empty string.
            get
            {
                if (this.ifexists == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][7].ToString();
                }
                else
                {
                    return null;
                }
            }
        }
        // to get the form version number
        public int versionno
        {
            // Column 8 comes from an outer join, so an empty value is turned into 0 here instead
            // of being passed to Convert.ToInt32.
            get
            {
                if (this.ifexists == true)
                {
                    if (this.obj_dataset.Tables[0].Rows[0][8] != null && this.obj_dataset.Tables[0].Rows[0][8].ToString() != "")
                    {
                        return Convert.ToInt32(this.obj_dataset.Tables[0].Rows[0][8].ToString());
                    }
                    else
                        return 0;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Column 9 is the data table name recorded on the version row, such as f_leave_v2. It is
        /// empty for an unpublished form and is different from formtablename.
        /// </summary>
        public string tablename
        {
            get
            {
                if (this.ifexists == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][9].ToString();
                }
                else
                {
                    return null;
                }
            }
        }
        // to get the form creator
        public string formcreator
        {
            // Column 10 is frm_creator, the user id stored when the form was added.
            get
            {
                if (this.ifexists == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][10].ToString();
                }
                else
                {
                    return null;
                }
            }
        }
        // to get the form  revisionno
        public int formrevisionno
        {
            // Column 11 comes from the outer revision join; when there is no revision the empty
            // string makes Convert.ToInt32 throw a FormatException.
            get
            {
                if (this.ifexists == true)
                {
                    return Convert.ToInt32(this.obj_dataset.Tables[0].Rows[0][11].ToString());
                }
                else
                {
                    return 0;
                }
            }
        }

        // to get connection name
        public string connectionname
        {
            // Column 12 is connection_id from form_master, the value addform and editdisplayname
            // store from their connection arguments.
            get
            {
                if (this.ifexists == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][12].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        // to get the form table name
        public string formtablename
        {
            // Column 13 is form_master.table_name, the table value given in addform or
            // editdisplayname, not the generated data table in column 9.
            get
            {
                if (this.ifexists == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][13].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        // to get the form locale id
        public string formlocaleid
        {
            // Column 14 is form_localeid, as given to addform.
            get
            {
                if (this.ifexists == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][14].ToString();
                }
                else
                {
                    return null;
                }
            }
        }


        // to get the form working data
        public string formdata
        {
            get
            {
                string str_data = "";
                // Each access runs a new query for the working xml in form_master, so it returns
                // the latest saved value even after save_formhtml, and returns an empty string
                // when nothing matches.
                string str_sql = "select form_xml from " + this.obj_db.configdb + "form_master " + this.obj_db.nolock + " where form_id='" + this.formid + "'";
                this.obj_db.GetSingleValue(str_sql, 0, out str_data);
                return str_data;
            }
        }

        // to get the form working model
        public string formmodel
        {
            get
            {
                string str_model = "";
                // Each access reads the working model from form_master again; raisevent,
                // publish_version and updatelink all call this, each time with its own query.
                string str_sql = "select form_model from " + this.obj_db.configdb + "form_master " + this.obj_db.nolock + " where form_id='" + this.formid + "'";
                this.obj_db.GetSingleValue(str_sql, 0, out str_model);
                return str_model;
            }
        }

        // to get the form working script
        public string formscript
        {
            get
            {
                string str_script = "";
                // Each access reads the working script from form_master; publish_version copies it
                // into the version row on a republish.
                string str_sql = "select form_script from " + this.obj_db.configdb + "form_master " + this.obj_db.nolock + " where form_id='" + this.formid + "'";
                this.obj_db.GetSingleValue(str_sql, 0, out str_script);
                return str_script;
            }
        }

        /// <summary>
        /// Returns the version model with the data of each bound view appended. Every bind with a
        /// non-empty dataset attribute causes that view to be loaded and exported, and the exported
        /// &lt;xml&gt; root is appended as a new last child of &lt;model&gt;. An empty model is
        /// returned unchanged.
        /// </summary>
        public string modelxmldata()
        {
            string str_xmldata = "";
            string str_sxml = "";
            string xmlfilter = "";

            XmlDocument xdoc_model = new XmlDocument();
            XmlDocument xdoc_temp = new XmlDocument();
            XmlNode xnode_bind;
            XmlNode xnode_model;
            XmlNode xnode_root;
            XmlNode xnode_bindroot;

            XmlNodeList xnodelist_bind;
            string str_dataset = "";
            string str_nodeset = "";

            // versionmodel runs a query each time it is read, so the model is fetched once here
            // and reused.
            xmlfilter = this.versionmodel;
            if (xmlfilter != null && xmlfilter != "")
            {
                xdoc_model.LoadXml(xmlfilter);
                // In XPath, @dataset!='' is false when the attribute is absent, so only binds that
                // are direct children of the root model and carry a non-empty dataset are
                // selected.
                xnodelist_bind = xdoc_model.SelectNodes("/model/bind[@dataset!='']");
                if (xnodelist_bind.Count > 0)
                {
                    for (int i = 0; i < xnodelist_bind.Count; i++)
                    {
                        xnode_bind = xnodelist_bind[i];
                        xmlutil.getattribute(null, xnode_bind, "dataset", out str_dataset);
                        xmlutil.getattribute(null, xnode_bind, "nodeset", out str_nodeset);
                        Fendetec.Application.clientview obj_view = new Application.clientview();
                        obj_view.loggedinuser = this.obj_logginuser;
                        obj_view.db = this.obj_db;
                        // A new clientview is created, loaded by the dataset id and disposed for
                        // every bind, so two binds with the same dataset are exported twice.
                        obj_view.load(str_dataset);
                        obj_view.exportdata(true, (int)glbfunctions.modeltype.SeparateModel, (int)glbfunctions.outputtype.RawFormat, (int)glbfunctions.xmlbase.DatabaseBased, out str_xmldata, out str_sxml);
                        obj_view.Dispose();
                        // The exported data must be well-formed XML with a root element named xml;
                        // otherwise the indexer returns null and the import below throws, and
                        // nothing catches it inside this method.
                        xdoc_temp.LoadXml(str_xmldata);
                        xnode_model = xdoc_model["model"];
                        xnode_root = xdoc_temp["xml"];
                        // ImportNode with deep true copies the whole exported tree into the model
                        // document, which is required before it can be appended there. With two
                        // binds, two <xml> children end up at the end of <model> in bind order.
                        xnode_bindroot = xdoc_model.ImportNode(xnode_root, true);
                        xnode_model.AppendChild(xnode_bindroot);
                    }
                }
                xmlfilter = xdoc_model.OuterXml;
                xnodelist_bind = null;
            }

            return xmlfilter;
        }

        // to get the form version data
        public string versiondata
        {
            get
            {
                string str_data = "";
                // Reads the published xml of the loaded version from form_version; with no version
                // loaded, versionid is empty and the query matches no row.
                string str_sql = "select form_xml from " + this.obj_db.configdb + "form_version " + this.obj_db.nolock + " where version_id='" + this.versionid + "'";
                this.obj_db.GetSingleValue(str_sql, 0, out str_data);
                return str_data;
            }
        }

        //to get the form version model
        public string versionmodel
        {
            get
            {
                string str_model = "";
                // Reads the model stored on the loaded version; export and modelxmldata use this
                // published copy, not the working model in form_master.
                string str_sql = "select form_model from " + this.obj_db.configdb + "form_version " + this.obj_db.nolock + " where version_id='" + this.versionid + "'";
                this.obj_db.GetSingleValue(str_sql, 0, out str_model);
                return str_model;
            }
        }

        //to get the form version script
        public string versionscript
        {
            get
            {
                string str_script = "";
                // Reads the script stored on the loaded version row.
                string str_sql = "select form_script from " + this.obj_db.configdb + "form_version " + this.obj_db.nolock + "  where version_id='" + this.versionid + "'";
                this.obj_db.GetSingleValue(str_sql, 0, out str_script);
                return str_script;
            }
        }
        #endregion

        #region Edit Functions

        // function to edit the display name of the form
        public int editdisplayname(string str_displayname, string str_connectionid, string str_systable)
        {
            // Changes display name, connection id and table name of the loaded form in one update.
            // With no form loaded, -1 is returned and no SQL runs.
            int errorcode = -1;
            string str_sql = "";
            try
            {
                if (this.ifexists == true)
                {
                    // All three values have their quotes doubled; a null argument makes Replace
                    // throw, which the catch logs and returns as -1.
                    str_sql = "update " + this.obj_db.configdb + "form_master " + this.obj_db.rowlock + " set display_name=N'" + str_displayname.Replace("'", "''") + "',connection_id=N'" + str_connectionid.Replace("'", "''") + "',table_name=N'" + str_systable.Replace("'", "''") + "' where form_id='" + this.formid + "'";
                    errorcode = this.obj_db.Execute(str_sql);
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Forms.publishform.editdisplayname", str_sql);
                errorcode = -1;
            }
            return errorcode;
        }

        // function to update the form work data
        public int save_formhtml(string str_formhtml)
        {
            int errorcode = -1;
            // The html must pass the formdatasize limit; otherwise InvalidFormXml is returned
            // before any SQL is built.
            if (!(glbfunctions.ValidateParameter(str_formhtml, true, true, false, (int)glbfunctions.maxparametersize.formdatasize)))
            {
                return (int)glbfunctions.errorcodes.InvalidFormXml;
            }
            string str_sql = "";
            try
            {
                if (this.ifexists == true)
                {
                    // The working html of the loaded form is replaced as a whole; with no form
                    // loaded, the initial -1 is returned.
                    str_sql = "update " + this.obj_db.configdb + " form_master " + this.obj_db.rowlock + " set form_xml = N'" + str_formhtml.Replace("'", "''") + "' where form_id='" + this.formid + "'";
                    errorcode = this.obj_db.Execute(str_sql);
                }
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Forms.publishform.save_formhtml", str_sql);
                errorcode = -1;
            }
            return errorcode;
        }

        // function to update the form work model
        public int save_formmodel(string str_formmodel)
        {
            // Replaces the working model of the loaded form; unlike the html and script, the model
            // gets no size check before the update.
            int errorcode = -1;

            string str_sql = "";
            try
            {
                if (this.ifexists == true)
                {
                    // Both the model and the form id have their quotes doubled before being placed
                    // in the update.
                    str_sql = "update " + this.obj_db.configdb + " form_master " + this.obj_db.rowlock + " set form_model = N'" + str_formmodel.Replace("'", "''") + "' where form_id='" + this.formid.Replace("'", "''") + "'";
                    errorcode = this.obj_db.Execute(str_sql);
                }
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Forms.publishform.save_formmodel", str_sql);
                errorcode = -1;
            }
            return errorcode;
        }

        // function to update the form work script
        public int save_formscript(string str_formscript)
        {
            int errorcode = -1;
            // The script is checked against the formscriptsize limit with the validator's first
            // three flags false, unlike the html check.
            if (!glbfunctions.ValidateParameter(str_formscript, false, false, false, (int)glbfunctions.maxparametersize.formscriptsize))
            {
                return (int)glbfunctions.errorcodes.InvalidFormScript;
            }
            string str_sql = "";
            try
            {
                if (this.ifexists == true)
                {
                    // The working script is replaced as a whole; with no form loaded, the initial
                    // -1 is returned.
                    str_sql = "update " + this.obj_db.configdb + " form_master "+this.obj_db.rowlock+" set form_script = N'" + str_formscript.Replace("'", "''") + "' where form_id='" + this.formid.Replace("'", "''") + "'";
                    errorcode = this.obj_db.Execute(str_sql);
                }
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Forms.publishform.save_formscript", str_sql);
                errorcode = -1;
            }
            return errorcode;
        }

        #endregion

        #region Delete Functions

        // function to delete the form
        public int delete()
        {
            // Deletes the loaded form only when nothing refers to it: workflow definitions,
            // content library items and submitted data all block the deletion. It then drops the
            // data tables, removes data-security rows, runs the two delete procedures and raises
            // an event. Each step returns at its first nonzero code, so a failure part way leaves
            // the earlier steps done.
            int errorcode = -1;
            string str_sql = "";
            string str_count = "";
            string str_tablecount = "";
            System.Data.DataSet ds_result = null;
            try
            {
                if (this.ifexists == true)
                {
                    // Any version of this form used by a workflow definition blocks deletion with
                    // FormAlreadyInUse.
                    str_sql = "select count(*) from " + this.obj_db.configdb + "wf_definition_form " + this.obj_db.nolock + " where form_version_id in (select version_id from " + this.obj_db.configdb + "form_version " + this.obj_db.dbalias + " form_version " + this.obj_db.nolock + " where form_id='" + this.formid + "')";
                    errorcode = this.obj_db.GetSingleValue(str_sql, 0, out str_count);
                    if (errorcode != 0)
                    {
                        return errorcode;
                    }
                    if (Convert.ToInt32(str_count) > 0)
                    {

                        return (int)glbfunctions.errorcodes.FormAlreadyInUse;
                    }
                    // A version id listed as a content library item blocks deletion with
                    // FormUsedInContentLibrary.
                    str_sql = "select count(*) from " + this.obj_db.configdb + "kb_contenttype_items " + this.obj_db.nolock + " where item_id in (select version_id from " + this.obj_db.configdb + "form_version " + this.obj_db.nolock + " where form_id = '" + this.formid.Replace("'", "''") + "')";

                    errorcode = this.obj_db.GetSingleValue(str_sql, 0, out str_count);
                    if (errorcode != 0)
                    {
                        return errorcode;
                    }
                    if (Convert.ToInt32(str_count) > 0)
                    {
                        return (int)glbfunctions.errorcodes.FormUsedInContentLibrary;
                    }

                    // Any stored submission for any version, counted in the data database, blocks
                    // deletion with FormDataExists.
                    str_sql = "select count(*) from " + this.obj_db.datadb + "form_data_master " + this.obj_db.nolock + " where form_version_id in(select version_id from " + this.obj_db.configdb + "form_version " + this.obj_db.nolock + " where form_id = '" + this.formid.Replace("'", "''") + "')";
                    errorcode = this.obj_db.GetSingleValue(str_sql, 0, out str_count);
                    if (errorcode != 0)
                    {
                        return errorcode;
                    }
                    if (Convert.ToInt32(str_count) > 0)
                    {
                        return (int)glbfunctions.errorcodes.FormDataExists;
                    }

                    // The union lists the main data table of every version and the repeat table of
                    // every repeat link of every version, each under the alias tablename, so the
                    // drop loop below covers both kinds.
                    str_sql = "select table_name" + this.obj_db.dbalias + "tablename from " + this.obj_db.configdb + "form_version " + this.obj_db.nolock + " where form_id='" + this.formid + "' union all select repeat_tablename" + this.obj_db.dbalias + "tablename from " + this.obj_db.configdb + "form_version " + this.obj_db.dbalias + " form_version " + this.obj_db.nolock + ", " + this.obj_db.configdb + "form_repeatlink " + this.obj_db.dbalias + " form_repeatlink " + this.obj_db.nolock + " where form_version.form_id='" + this.formid + "' and form_version.version_id=form_repeatlink.form_version_id";
                    errorcode = this.obj_db.GetDataSet(str_sql, out ds_result);
                    if (errorcode != 0)
                    {
                        return errorcode;
                    }
                    if (ds_result != null)
                    {
                        // A second karomidb is opened on the data connection for DDL, with the
                        // company id from the main db and the installed directory from
                        // configuration.
                        karomidb obj_externaldb = new karomidb(this.obj_db.companyid, this.getinstalleddir());
                        obj_externaldb.open(obj_externaldb.dataconn, obj_externaldb.dbtype);
                        if (ds_result.Tables[0].Rows.Count > 0)
                        {
                            for (int i = 0; i < ds_result.Tables[0].Rows.Count; i++)
                            {
                                // The table name is looked up in sysobjects as a user table before
                                // dropping, so names whose tables were already removed are
                                // skipped.
                                str_tablecount = "select count(name) from sysobjects where name='" + ds_result.Tables[0].Rows[i][0].ToString() + "' and type='u'";
                                errorcode = obj_externaldb.GetSingleValue(str_tablecount, 0, out str_count);
                                if (errorcode != 0)
                                {
                                    return errorcode;
                                }
                                if (Convert.ToInt32(str_count) > 0)
                                {
                                    // The drop uses the datadb prefix with the table name taken as
                                    // stored on the version or repeat link.
                                    str_sql = "drop table " + this.obj_db.datadb + ds_result.Tables[0].Rows[i][0].ToString() + "";

                                    errorcode = obj_externaldb.Execute(str_sql);
                                    if (errorcode != 0)
                                    {
                                        return errorcode;
                                    }
                                }
                            }

                        }
                        ds_result.Dispose();
                        obj_externaldb.Dispose();
                        obj_externaldb = null;
                    }
                    ds_result = null;

                    //Code to Delete the Security Data					
                    str_sql = "delete from " + this.obj_db.datadb + "form_data_secparam " + this.obj_db.rowlock + " where security_id in (select security_id from " + this.obj_db.datadb + "form_data_secmaster " + this.obj_db.nolock + " where form_version_id in (select version_id from " + this.obj_db.configdb + "form_version " + this.obj_db.nolock + " where form_id='" + this.formid + "'))";
                    // Parameter and user rows are deleted before the master rows because both
                    // subqueries find their security ids through form_data_secmaster; removing the
                    // master rows first would leave these rows with no way to find them.
                    errorcode = this.obj_db.Execute(str_sql);
                    if (errorcode != 0)
                    {
                        return errorcode;
                    }
                    str_sql = "delete from " + this.obj_db.datadb + "form_data_secuser "+this.obj_db.rowlock+" where security_id in (select security_id from " + this.obj_db.datadb + "form_data_secmaster " + this.obj_db.nolock + " where form_version_id in (select version_id from " + this.obj_db.configdb + "form_version " + this.obj_db.nolock + " where form_id='" + this.formid + "'))";
                    errorcode = this.obj_db.Execute(str_sql);
                    if (errorcode != 0)
                    {
                        return errorcode;
                    }
                    // The master rows go last, selected through the same version subquery that the
                    // two child deletions used.
                    str_sql = "delete from " + this.obj_db.datadb + "form_data_secmaster " + this.obj_db.rowlock + " where security_id in (select security_id from " + this.obj_db.datadb + "form_data_secmaster " + this.obj_db.nolock + " where form_version_id in (select version_id from " + this.obj_db.configdb + "form_version " + this.obj_db.nolock + " where form_id='" + this.formid + "'))";
                    errorcode = this.obj_db.Execute(str_sql);
                    if (errorcode != 0)
                    {
                        return errorcode;
                    }

                    // Submitted form data is removed through a procedure in the data database, and
                    // only after that the form definition through a procedure in the config
                    // database; each receives the quoted form id.
                    errorcode = this.obj_db.ExecuteProcedure(obj_db.datadb + "form_deleteformdata ", "'" + this.formid + "'");
                    if (errorcode != 0)
                    {
                        return errorcode;
                    }

                    errorcode = this.obj_db.ExecuteProcedure(obj_db.configdb + "form_deleteform ", "'" + this.formid + "'");
                    if (errorcode != 0)
                    {
                        return errorcode;
                    }

                    // The event is raised last, so errorcode reports its result; for a form that
                    // is not loaded the method returns the initial -1 without doing anything.
                    errorcode = this.raisevent("17E0015");
                }
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Forms.publishform.delete", str_tablecount);
                errorcode = -1;
            }
            return errorcode;
        }

        // function to reset the form to latest version
        public int cancelform()
        {
            // Throws away working changes by copying the latest published version back into
            // form_master. errorcode starts at 0, so a form that is not loaded or never published
            // returns success without any change.
            int errorcode = 0;
            string str_sql = "";
            try
            {
                if (this.ifexists == true && Convert.ToInt32(this.latestversionno) > 0)
                {
                    // The update joins form_master to the form_version row whose number equals
                    // form_master.form_version and copies its xml, model and script. It also sets
                    // mode PublishedNotChanged and clears edit_userid, which releases the lock
                    // form_editmode took.
                    str_sql = "update " + this.obj_db.configdb 
                        + "form_master " + this.obj_db.rowlock + " set " + this.obj_db.configdb + "form_master.form_xml=form_version.form_xml," 
                        + this.obj_db.configdb + "form_master.form_model=form_version.form_model," 
                        + this.obj_db.configdb + "form_master.form_script=form_version.form_script,form_mode=" + (int)glbfunctions.formmodes.PublishedNotChanged + ",edit_userid='' from " 
                        + this.obj_db.configdb + "form_master form_master," + this.obj_db.configdb + "form_version form_version where form_master.form_id='" 
                        + this.formid + "' and form_master.form_id=form_version.form_id and form_master.form_version=form_version.version_no";
                    errorcode = this.obj_db.Execute(str_sql);
                    if (errorcode != 0)
                    {
                        return errorcode;
                    }
                    // The event is raised only after the update succeeded, and its code becomes
                    // the return value.
                    errorcode = this.raisevent("17E0016");
                }
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Forms.publishform.cancelform", str_sql);
                errorcode = -1;
            }
            return errorcode;
        }

        #endregion

        #region Get functions

        // function to get the forms parameters
        public int getparameters(out DataSet obj_dataset)
        {
            // The out parameter has the same name as the field, so inside this method obj_dataset
            // refers to the parameter and the loaded form row is not replaced.
            string str_sql = "";
            int errorcode = -1;
            obj_dataset = null;
            try
            {
                // With no form loaded, -1 is returned and the out DataSet stays null.
                if (this.ifexists == false)
                {
                    return errorcode;
                }
                // Lists the parameters recorded for the loaded version: id, display name, element
                // id and data type.
                str_sql = "select parameter_id,display_name,element_id,parameter_datatype from " + this.obj_db.configdb + "form_parameter "+this.obj_db.nolock+" where form_version_id='" + this.versionid + "'";
                errorcode = this.obj_db.GetDataSet(str_sql, out obj_dataset);
                if (errorcode != 0)
                {
                    return errorcode;
                }
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Forms.publishform.getparameters", str_sql);
                errorcode = -1;
            }
            return errorcode;
        }

        //to get the form working data
        public int form_latestversion(out string str_formhtml, out string str_formmodel, out string str_formscript)
        {
            // Returns the xml, model and script of the latest published version of the loaded
            // form, with all three left empty when the form is not loaded or that version row is
            // missing.
            int errorcode = -1;
            string str_sql = "";
            DataSet ds_form = null;
            str_formhtml = "";
            str_formmodel = "";
            str_formscript = "";
            try
            {
                if (this.ifexists == true)
                {
                    // The version is found by form id and latestversionno, that is,
                    // form_master.form_version, not by the loaded versionid, so after
                    // loadby_version on an older version this still reads the newest one.
                    str_sql = "select form_version.form_xml,form_version.form_model,form_version.form_script from " + this.obj_db.configdb + "form_version form_version " + this.obj_db.readcommit + " where form_version.form_id='" + this.formid + "' and  form_version.version_no=" + this.latestversionno + "";
                    errorcode = this.obj_db.GetDataSet(str_sql, out ds_form);
                    if (errorcode != 0)
                    {
                        return errorcode;
                    }
                    if (ds_form != null)
                    {
                        if (ds_form.Tables[0].Rows.Count > 0)
                        {
                            str_formhtml = ds_form.Tables[0].Rows[0][0].ToString();
                            str_formmodel = ds_form.Tables[0].Rows[0][1].ToString();
                            str_formscript = ds_form.Tables[0].Rows[0][2].ToString();
                        }
                        ds_form.Dispose();
                    }
                    ds_form = null;
                }
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Forms.publishform.form_latestversion", str_sql);
                errorcode = -1;
            }
            return errorcode;
        }

        // function to get the forms and versions
        public int getforms_versions(out DataSet obj_dataset)
        {
            // As in getparameters, the out parameter hides the field, so the loaded row is not
            // touched.
            int errorcode = -1;
            string str_sql = "";
            obj_dataset = null;
            try
            {
                // Lists one row per enabled version of every form that is not hidden and whose
                // mode is not 0, sorted by display name.
                str_sql = "select form_master.display_name,form_master.form_id,form_master.form_type,form_version.version_no,form_version.version_id from " + this.obj_db.configdb + "form_master " + this.obj_db.dbalias + " form_master " + this.obj_db.readcommit + " inner join " + this.obj_db.configdb + "form_version " + this.obj_db.dbalias + " form_version " + this.obj_db.readcommit + " on form_master.ishidden=0 and form_master.form_mode <>0 and form_master.form_id=form_version.form_id and form_version.enabled=1 order by display_name";
                errorcode = this.obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Forms.publishform.getforms_versions", str_sql);
                errorcode = -1;
            }
            return errorcode;
        }

        #endregion

        // private functions to create the form tables

        #region Private functions for creating form tables

        private int form_hierrachy(string node_id, string parent_nodeid, string form_versionid, string primary_col, string table_name, string alias_name, string join_syntax, string condition_syntax, bool bool_ifroot, string str_joincondition)
        {
            // Records one node of a version's table hierarchy through form_table_insert_hier and
            // then replaces the join-condition row stored for the parent and node pair.
            // form_createtable and publish_version call it for the root master table, each main
            // data table and each repeat table.
            int errorcode = -1;
            // The ids and names are checked first because, except for the two syntax strings, they
            // are inserted into the procedure argument list without quote doubling.
            if (!(glbfunctions.ValidateParameter(node_id, true, true, true, (int)glbfunctions.maxparametersize.objectid)))
            {
                return (int)glbfunctions.errorcodes.InvalidNodeId;
            }
            if (!(glbfunctions.ValidateParameter(parent_nodeid, true, true, true, (int)glbfunctions.maxparametersize.objectid)))
            {
                return (int)glbfunctions.errorcodes.InvalidNodeParentId;
            }
            if (!(glbfunctions.ValidateParameter(form_versionid, true, true, true, (int)glbfunctions.maxparametersize.objectid)))
            {
                return (int)glbfunctions.errorcodes.InvalidParameter;
            }
            if (!(glbfunctions.ValidateParameter(table_name, true, true, true, (int)glbfunctions.maxparametersize.parameterdatasize)))
            {
                return (int)glbfunctions.errorcodes.InvalidTableName;
            }
            if (!(glbfunctions.ValidateParameter(alias_name, false, false, true, (int)glbfunctions.maxparametersize.parameterdatasize)))
            {
                return (int)glbfunctions.errorcodes.InvalidAliasName;
            }
            if (!(glbfunctions.ValidateParameter(join_syntax, false, false, false, (int)glbfunctions.maxparametersize.joinsyntax)))
            {
                return (int)glbfunctions.errorcodes.InvalidJoinSyntax;
            }
            if (!(glbfunctions.ValidateParameter(str_joincondition, false, false, false, (int)glbfunctions.maxparametersize.join_condition_size)))
            {
                return (int)glbfunctions.errorcodes.InvalidJoinConditionSyntax;
            }
            string str_sql = "";
            try
            {
                // A root node is always stored with parent '0', whatever parent_nodeid holds;
                // getaliasname looks for that '0'.
                if (bool_ifroot == true)
                {
                    // The argument list is one string of quoted values; join and condition syntax
                    // get their quotes doubled because they carry SQL fragments that contain
                    // quotes, such as the '{tenantid}' text.
                    errorcode = this.obj_db.ExecuteProcedure(this.obj_db.configdb + " form_table_insert_hier", "'" + node_id + "','0','" + form_versionid + "','" + primary_col + "','" + table_name + "','" + alias_name + "','" + join_syntax.Replace("'", "''") + "','" + condition_syntax.Replace("'", "''") + "','0'");
                }
                else
                {
                    errorcode = this.obj_db.ExecuteProcedure(this.obj_db.configdb + " form_table_insert_hier", "'" + node_id + "','" + parent_nodeid + "','" + form_versionid + "','" + primary_col + "','" + table_name + "','" + alias_name + "','" + join_syntax.Replace("'", "''") + "','" + condition_syntax.Replace("'", "''") + "','0'");
                }
                if (errorcode != 0)
                {
                    return errorcode;
                }

                // The old condition row for this parent and node is removed first, so calling this
                // again for the same pair does not leave two rows.
                str_sql = "delete from " + this.obj_db.configdb + "form_tables_condition " + this.obj_db.rowlock + " where parent_node_id='" + parent_nodeid + "' and node_id='" + node_id + "'";
                errorcode = this.obj_db.Execute(str_sql);
                if (errorcode != 0)
                {
                    return errorcode;
                }


                // An empty join condition stores no row; root nodes are always passed "" here.
                if (str_joincondition != "")
                {
                    str_sql = "insert into " + this.obj_db.configdb + "form_tables_condition " + this.obj_db.rowlock + " (parent_node_id,node_id,condition_syntax) values ('" + parent_nodeid + "','" + node_id + "','" + str_joincondition.Replace("'", "''") + "')";
                    errorcode = this.obj_db.Execute(str_sql);
                }


            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Forms.publishform.form_hierrachy", str_sql);
                errorcode = -1;
            }
            return errorcode;
        }

        /// <summary>
        /// Creates a main or repeat data table when it does not exist yet and, for repeat tables,
        /// replaces the form_repeatlink row that ties the table to its repeat node. A table that
        /// already exists is left as it is; table_addcolumn adjusts its columns later.
        /// </summary>
        private int createtable(string table_name, bool bool_isrepeat, string str_repeatnode, string form_versionid, bool bool_newversion, karomidb obj_externaldb)
        {
            int errorcode = -1;

            if (!(glbfunctions.ValidateParameter(table_name, true, true, true, (int)glbfunctions.maxparametersize.parameterdatasize)))
            {
                return (int)glbfunctions.errorcodes.InvalidTableName;
            }
            if (!(glbfunctions.ValidateParameter(str_repeatnode, false, false, true, (int)glbfunctions.maxparametersize.repeatnodesize)))
            {
                return (int)glbfunctions.errorcodes.InvalidRepeatNode;
            }
            if (!(glbfunctions.ValidateParameter(form_versionid, true, true, true, (int)glbfunctions.maxparametersize.objectid)))
            {
                return (int)glbfunctions.errorcodes.InvalidParameter;
            }

            string str_sql = "";
            string str_count = "";
            try
            {
                // A main table is keyed by form_data_id alone; a repeat table holds several rows
                // per submission keyed by form_data_id plus row_id.
                if (bool_isrepeat == false)
                {
                    str_sql = "create table " + this.obj_db.datadb + table_name + "(form_data_id varchar(30) primary key,tenant_id varchar(30) not null)";
                }
                else if (bool_isrepeat == true)
                {
                    str_sql = "create table " + this.obj_db.datadb + table_name + "(form_data_id varchar(30),row_id numeric(5,0) not null,tenant_id varchar(30) not null,PRIMARY KEY(form_data_id,row_id))";
                }
                // Databases other than Oracle are checked through sysobjects for a user table of
                // that name, and the table is created only when the count is 0.
                if (this.obj_db.dbtype != "oracle")
                {
                    errorcode = obj_externaldb.GetSingleValue("select count(name) from sysobjects where name='" + table_name + "' and type='u'", 0, out str_count);
                    if (errorcode != 0)
                    {
                        return errorcode;
                    }
                    if (Convert.ToInt32(str_count) == 0)
                    {
                        errorcode = obj_externaldb.Execute_BlockWarning(str_sql);
                        if (errorcode != 0)
                        {
                            return errorcode;
                        }
                    }
                }
                // The repeat-link row is deleted by table name and inserted again with the version
                // id and the repeat node, so a republish replaces the link instead of adding a
                // second one; this block runs for every database type.
                if (bool_isrepeat == true)

                {
                    errorcode = this.obj_db.Execute("delete from " + this.obj_db.configdb + "form_repeatlink " + this.obj_db.rowlock + " where repeat_tablename='" + table_name + "'");
                    if (errorcode != 0)
                    {
                        return errorcode;
                    }
                    errorcode = this.obj_db.Execute("insert into " + this.obj_db.configdb + "form_repeatlink " + this.obj_db.rowlock + " (form_version_id,repeat_id,repeat_tablename) values ('" + form_versionid + "',N'" + str_repeatnode + "',N'" + table_name + "')");
                    if (errorcode != 0)
                    {
                        return errorcode;
                    }
                }
                // The Oracle DDL is rebuilt here; it differs from the text above only in leaving
                // row_id without the not null clause.
                if (this.obj_db.dbtype == "oracle")
                {
                    if (bool_isrepeat == false)
                    {
                        str_sql = "create table " + this.obj_db.datadb + table_name + "(form_data_id varchar(30) primary key,tenant_id varchar(30) not null)";
                    }
                    else if (bool_isrepeat == true)
                    {
                        str_sql = "create table " + this.obj_db.datadb + table_name + "(form_data_id varchar(30),row_id numeric(5,0),tenant_id varchar(30) not null,PRIMARY KEY(form_data_id,row_id))";
                    }
                }

                if (this.obj_db.dbtype == "oracle")
                {
                    // Oracle table names are compared in lower case against user_tables, so the
                    // check does not depend on how the name was cased.
                    errorcode = obj_externaldb.GetSingleValue("select count(table_name) from user_tables where lower(table_name)='" + table_name.ToLower() + "'", 0, out str_count);
                    if (errorcode != 0)
                    {
                        return errorcode;
                    }
                    if (Convert.ToInt32(str_count) == 0)
                    {
                        errorcode = obj_externaldb.Execute_BlockWarning(str_sql);
                        if (errorcode != 0)
                        {
                            return errorcode;
                        }
                    }

                    if (bool_isrepeat == true)

                    {
                        errorcode = this.obj_db.Execute("delete from " + this.obj_db.configdb + "form_repeatlink " + this.obj_db.rowlock + " where repeat_tablename='" + table_name + "'");
                        if (errorcode != 0)
                        {
                            return errorcode;
                        }
                        errorcode = this.obj_db.Execute("insert into " + this.obj_db.configdb + "form_repeatlink " + this.obj_db.rowlock + " (form_version_id,repeat_id,repeat_tablename) values ('" + form_versionid + "',N'" + str_repeatnode + "',N'" + table_name + "')");
                        if (errorcode != 0)
                        {
                            return errorcode;
                        }
                    }
                }

            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Forms.publishform.createtable", str_sql);
                errorcode = -1;
            }
            return errorcode;

        }

        /// <summary>
        /// Maps a display-type name, in any case, to its glbfunctions.displaytype value. For
        /// example "UserName" becomes "username" and gives the UserName value. "general", unknown
        /// names, empty and null give 0, and table_addcolumn then uses the column type instead.
        /// </summary>
        private int getdisplaytype(string str_value)
        {
            int int_type = 0;
            if (str_value != "" && str_value != null)
            {
                str_value = str_value.ToLower();
                if (str_value == "general")
                {
                    int_type = 0;
                }
                else if (str_value == "username")
                {
                    int_type = (int)(glbfunctions.displaytype.UserName);
                }
                else if (str_value == "userid")
                {
                    int_type = (int)(glbfunctions.displaytype.UserId);
                }
                else if (str_value == "docid")
                {
                    int_type = (int)(glbfunctions.displaytype.DocId);
                }
                else if (str_value == "docname")
                {
                    int_type = (int)(glbfunctions.displaytype.DocName);
                }
                else if (str_value == "doclink")
                {
                    int_type = (int)(glbfunctions.displaytype.DocLink);
                }
                else if (str_value == "externallink")
                {
                    int_type = (int)(glbfunctions.displaytype.ExternalLink);
                }
                else if (str_value == "externalimagelink")
                {
                    int_type = (int)(glbfunctions.displaytype.ExternalImageLink);
                }
                else if (str_value == "internalimagelink")
                {
                    int_type = (int)(glbfunctions.displaytype.InternalImageLink);
                }
                else if (str_value == "comment")
                {
                    int_type = (int)(glbfunctions.displaytype.Comment);
                }
            }
            return int_type;
        }



        /// <summary>
        /// Adds or changes one data-table column for a model element and records it as a form
        /// parameter through form_addparameter. It maps the element's type code and maximum length
        /// to a column type, separately for Oracle and for other databases, and chooses between add
        /// and alter depending on whether the column already exists.
        /// </summary>
        private int table_addcolumn(string form_versionid, string table_name, string column_name, int column_type, string maxlength, bool bool_isrequired, bool bool_isrepeat, string str_parentnode, string str_displayname, string str_formname, string str_dataset_id, string str_dataset_value, string str_dataset_text, string str_element_type, karomidb obj_externaldb, int int_scale, string str_displaytype, bool bool_uniquefield, string str_dataformat, string str_localvalues, string str_remotedataurl, string str_mask, bool bool_indexed, string str_classification, bool bool_isidfield)
        {
            int errorcode = -1;
            int int_length;
            int int_maxlength = 0;
            int int_required = 0;
            int int_authendic = 0;
            int int_authenticationtext = 0;
            int int_needsindexing = 0;

            // The parameter is marked for indexing when the element is flagged indexed or carries
            // any classification text.
            if (bool_indexed == true || (str_classification != "" && str_classification != null))
            {
                int_needsindexing = 1;
            }

            if (!(glbfunctions.ValidateParameter(form_versionid, true, true, true, (int)glbfunctions.maxparametersize.objectid)))
            {
                return (int)glbfunctions.errorcodes.InvalidParameter;
            }
            if (!(glbfunctions.ValidateParameter(table_name, true, true, true, (int)glbfunctions.maxparametersize.parameterdatasize)))
            {
                return (int)glbfunctions.errorcodes.InvalidTableName;
            }
            // The parent node name has a fixed size limit of 480 here, not a named limit.
            if (!(glbfunctions.ValidateParameter(str_parentnode, false, false, false, 480)))
            {
                return (int)glbfunctions.errorcodes.InvalidParentNodeName;
            }
            if (!(glbfunctions.ValidateParameter(str_formname, true, false, true, (int)glbfunctions.maxparametersize.formname)))
            {
                return (int)glbfunctions.errorcodes.InvalidFormName;
            }
            // A missing display name is replaced by the column name before it is validated, so the
            // display-name check always has a value.
            if (str_displayname == "" || str_displayname == null)
            {
                str_displayname = column_name;
            }
            if (!(glbfunctions.ValidateParameter(str_displayname, true, false, false, (int)glbfunctions.maxparametersize.displayname)))
            {
                return (int)glbfunctions.errorcodes.InvalidFormDisplayName;
            }
            bool bool_length;
            string str_columntype = "";

            string str_sql = "";
            string str_count = "";
            int int_widthpixels = 0;
            int int_displaytype = 0;
            try
            {
                // maxlength must not be null, since ToString is called on it; callers pass "" for
                // a missing length. "" or non-numeric text fails to parse and counts as length 0.
                bool_length = int.TryParse(maxlength.ToString(), out int_length);
                if (bool_length == true)
                {
                    // A length that parses but is 0 or negative, such as "0" or "-5", is logged
                    // with the InvalidMaxLength code and the element name, and the method returns
                    // -1 without changing the table.
                    if (int_length <= 0)
                    {
                        this.obj_db.logerror(Convert.ToString((int)glbfunctions.errorcodes.InvalidMaxLength), "Fendetec.Forms.publishform.table_addcolumn", "The max length for element " + column_name + " must be a positive number", "");
                        errorcode = -1;
                        return errorcode;
                    }
                }
                else
                {
                    int_length = 0;
                }

                int_maxlength = int_length;

                if (str_displayname == "" || str_displayname == null)
                {
                    str_displayname = column_name;
                }


                // The four flags become 0/1 integers in the procedure arguments: isrequired goes
                // to int_required, isrepeat to int_authendic, uniquefield to
                // int_authenticationtext and isidfield to int_widthpixels, each placed at that
                // variable's position.
                if (bool_isrequired == true)
                {
                    int_required = 1;
                }

                if (bool_isrepeat == true)
                {
                    int_authendic = 1;
                }

                if (bool_uniquefield == true)
                {
                    int_authenticationtext = 1;
                }

                if (bool_isidfield == true)
                {
                    int_widthpixels = 1;
                }
                // When the display type maps to 0, the column type code is stored as the display
                // type instead.
                int_displaytype = this.getdisplaytype(str_displaytype);
                if (int_displaytype == 0)
                {
                    int_displaytype = column_type;
                }

                // Oracle types: code 3 gives number(1,0), code 4 datetime, code 1
                // numeric(length,scale) when a parsed length is at most 15 and number(9)
                // otherwise, code 30 smallmoney for lengths up to 5 and money above, and code 2
                // nvarchar2 of twice the length or nvarchar2(2000) without one. For example, code
                // 2 with maxlength "50" gives nvarchar2(100).
                if (this.obj_db.dbtype == "oracle")
                {
                    str_columntype = "";
                    if (column_type == 3)
                    {
                        str_columntype = "number(1,0)";
                    }
                    else if (column_type == 4)
                    {
                        str_columntype = "datetime";
                    }
                    else if (column_type == 1)
                    {
                        if (bool_length == true && int_length <= 15)
                        {
                            str_columntype = "numeric(" + int_length + "," + int_scale + ")";
                        }

                        if (str_columntype == "")
                        {
                            str_columntype = "number(9)";
                        }
                    }
                    else if (column_type == 30)
                    {
                        if (int_length <= 5)
                        {
                            str_columntype = "smallmoney";
                        }
                        if (str_columntype == "")
                        {
                            str_columntype = "money";
                        }

                    }
                    else if (column_type == 2)
                    {
                        if (int_length > 0)
                        {
                            str_columntype = "nvarchar2(" + (Convert.ToInt32(int_length) * 2) + ")";
                        }
                        else
                        {
                            str_columntype = "nvarchar2(2000)";
                        }

                    }

                    // Oracle column existence is checked in user_tab_columns with table and column
                    // names lowercased; a missing column is added and an existing one changed with
                    // modify.
                    errorcode = obj_externaldb.GetSingleValue("SELECT count(column_name) FROM user_tab_columns WHERE lower(TABLE_NAME) = '" + table_name.ToLower() + "' and lower(column_name)='" + column_name.ToLower() + "'", 0, out str_count);
                    if (errorcode != 0)
                    {
                        return errorcode;
                    }
                    if (Convert.ToInt32(str_count) == 0)
                    {
                        str_sql = "alter table " + this.obj_db.datadb + table_name + " add " + column_name + " " + str_columntype + "";

                        errorcode = obj_externaldb.Execute_BlockWarning(str_sql);
                        if (errorcode != 0)
                        {
                            return errorcode;
                        }

                        // form_addparameter gets the parameter id as form name dot column (for
                        // example leave.startdate), the element id as the column name, and table
                        // dot column as the storage reference, followed by the type, flags,
                        // display data, scale, formatting text, the computed maximum length, mask,
                        // indexing flag, classification and id-field flag in fixed order.
                        errorcode = this.obj_db.ExecuteProcedure(this.obj_db.configdb + "form_addparameter", "'" + form_versionid + "','" + str_formname + "." + column_name + "',N'" + column_name + "'," + column_type + "," + int_required + "," + int_authendic + ",N'" + str_columntype + "',N'" + str_parentnode + "',N'" + str_displayname.Replace("'", "''") + "',N'" + table_name + "." + column_name + "','" + str_dataset_id + "',N'" + str_dataset_value + "',N'" + str_dataset_text + "',N'" + str_element_type + "','',"
                                                     + int_scale + "," + int_displaytype + "," + int_authenticationtext + ",'','','" + str_dataformat.Replace("'", "''") + "','" + str_localvalues.Replace("'", "''") + "','" + str_remotedataurl.Replace("'", "''") + "'," + int_maxlength + ",N'" + str_mask.Replace("'", "''") + "'," + int_needsindexing + ",N'" + str_classification.Replace("'", "''") + "'," + int_widthpixels + "");
                        if (errorcode != 0)
                        {
                            return errorcode;
                        }
                    }
                    else
                    {
                        // An existing Oracle column is changed in place to the computed type and
                        // its parameter row is written again through the same procedure.
                        str_sql = "alter table " + this.obj_db.datadb + table_name + " modify(" + column_name + " " + str_columntype + ")";
                        errorcode = obj_externaldb.Execute_BlockWarning(str_sql);
                        if (errorcode != 0)
                        {
                            return errorcode;
                        }

                        errorcode = this.obj_db.ExecuteProcedure(this.obj_db.configdb + "form_addparameter", "'" + form_versionid + "','" + str_formname + "." + column_name + "',N'" + column_name + "'," + column_type + "," + int_required + "," + int_authendic + ",N'" + str_columntype + "',N'" + str_parentnode + "',N'" + str_displayname.Replace("'", "''") + "','" + table_name + "." + column_name + "','" + str_dataset_id + "',N'" + str_dataset_value + "',N'" + str_dataset_text + "',N'" + str_element_type + "','',"
                                                    + int_scale + "," + int_displaytype + "," + int_authenticationtext + ",'','','" + str_dataformat.Replace("'", "''") + "','" + str_localvalues.Replace("'", "''") + "','" + str_remotedataurl.Replace("'", "''") + "'," + int_maxlength + ",N'" + str_mask.Replace("'", "''") + "'," + int_needsindexing + ",N'" + str_classification.Replace("'", "''") + "'," + int_widthpixels + "");
                        if (errorcode != 0)
                        {
                            return errorcode;
                        }
                    }
                }
                else
                {
                    // str_dbcoltype holds the type name that INFORMATION_SCHEMA would report for
                    // the new column; it is compared with the existing column's type further down.
                    string str_dbcoltype = "";
                    // Code 3 becomes numeric(1,0) with a stored maximum length of 5.
                    if (column_type == 3)
                    {
                        str_columntype = "numeric(1,0)";
                        str_dbcoltype = "numeric";
                        int_maxlength = 5;
                    }
                    else if (column_type == 4)
                    {
                        str_columntype = "datetime";
                        str_dbcoltype = "datetime";
                    }
                    else if (column_type == 1)
                    {
                        // Code 1 stores length plus scale as the maximum length. For example,
                        // length 8 and scale 2 give numeric(8,2) with maximum 10. Lengths above
                        // 15, or no parsed length, fall back to numeric(10,0) with maximum 10.
                        str_dbcoltype = "numeric";
                        if (bool_length == true)
                        {
                            int_maxlength = int_length + int_scale;
                            if (int_length <= 15)
                            {
                                str_columntype = "numeric(" + int_length + "," + int_scale + ")";
                            }
                        }

                        if (str_columntype == "")
                        {
                            str_columntype = "numeric(10,0)";
                            int_maxlength = 10;
                        }
                    }
                    else if (column_type == 30)
                    {
                        // Code 30 picks smallmoney for lengths up to 5 (including an unparsed 0)
                        // and money otherwise; str_dbcoltype stays empty for it.
                        if (int_length <= 5)
                        {
                            str_columntype = "smallmoney";
                        }
                        if (str_columntype == "")
                        {
                            str_columntype = "money";
                        }

                    }
                    else if (column_type == 2)
                    {
                        // Code 2 doubles the length in the column size: 100 gives nvarchar(200)
                        // with maximum 100. Above 4000 it becomes nvarchar(max) with maximum
                        // 99999, and without a length nvarchar(4000) with maximum 4000.
                        if (bool_length == true)
                        {
                            if (Convert.ToInt32(int_length) > 4000)
                            {
                                int_maxlength = 99999;
                                str_columntype = "nvarchar(max)";
                                str_dbcoltype = "ntext";
                            }
                            else
                            {
                                int_maxlength = int_length;
                                str_columntype = "nvarchar(" + Convert.ToInt32((int_length * 2)) + ")";
                                str_dbcoltype = "nvarchar";
                            }

                        }
                        else
                        {
                            int_maxlength = 4000;
                            str_columntype = "nvarchar(4000)";
                            str_dbcoltype = "nvarchar";
                        }
                    }
                    // INFORMATION_SCHEMA.COLUMNS decides between adding the column and altering
                    // the existing one.
                    str_sql = "SELECT count(COLUMN_NAME) FROM INFORMATION_SCHEMA.COLUMNS "+this.obj_db.nolock+" WHERE TABLE_NAME = '" + table_name + "' and COLUMN_NAME='" + column_name + "'";
                    errorcode = obj_externaldb.GetSingleValue(str_sql, 0, out str_count);
                    if (errorcode != 0)
                    {
                        return errorcode;
                    }
                    if (Convert.ToInt32(str_count) == 0)
                    {
                        // Table and column names are wrapped in brackets, so names that clash with
                        // keywords still work in the DDL.
                        str_sql = "alter table " + this.obj_db.datadb + "[" + table_name + "] add [" + column_name + "] " + str_columntype + "";
                        errorcode = obj_externaldb.Execute_BlockWarning(str_sql);
                        if (errorcode != 0)
                        {
                            return errorcode;
                        }

                        errorcode = this.obj_db.ExecuteProcedure(this.obj_db.configdb + "form_addparameter", "'" + form_versionid + "','" + str_formname + "." + column_name + "',N'" + column_name + "' ," + column_type + "," + int_required + "," + int_authendic + ",N'" + str_columntype + "',N'" + str_parentnode + "',N'" + str_displayname.Replace("'", "''") + "',N'" + table_name + "." + column_name + "','" + str_dataset_id + "',N'" + str_dataset_value + "',N'" + str_dataset_text + "',N'" + str_element_type + "','',"
                                                     + int_scale + "," + int_displaytype + "," + int_authenticationtext + ",'','','" + str_dataformat.Replace("'", "''") + "','" + str_localvalues.Replace("'", "''") + "','" + str_remotedataurl.Replace("'", "''") + "'," + int_maxlength + ",N'" + str_mask.Replace("'", "''") + "'," + int_needsindexing + ",N'" + str_classification.Replace("'", "''") + "'," + int_widthpixels + "");
                        if (errorcode != 0)
                        {
                            return errorcode;
                        }
                    }
                    else
                    {
                        // Before an existing column changes type, its current data type is read so
                        // that conversions from a different, non-numeric type can be prepared.
                        string str_existingdatatype = "";
                        string str_typesql = "select data_type from INFORMATION_SCHEMA.COLUMNS where TABLE_NAME = '" + table_name + "' and COLUMN_NAME='" + column_name + "'";
                        errorcode = obj_externaldb.GetSingleValue(str_typesql, 0, out str_existingdatatype);

                        // When the stored type differs and is not numeric, empty strings are set
                        // to null first, so converting for example an nvarchar column to datetime
                        // does not fail on '' values.
                        if (str_existingdatatype.ToLower() != str_dbcoltype && str_existingdatatype != "numeric")
                        {
                            str_sql = "update " + this.obj_db.datadb + "[" + table_name + "] "+this.obj_db.rowlock+" set [" + column_name + "]=null where [" + column_name + "]=''";
                            errorcode = obj_externaldb.Execute_BlockWarning(str_sql);
                        }

                        // The column is then altered to the computed type, and its parameter row
                        // is written again through form_addparameter.
                        str_sql = "alter table " + this.obj_db.datadb + "[" + table_name + "] alter column [" + column_name + "] " + str_columntype + "";
                        errorcode = obj_externaldb.Execute_BlockWarning(str_sql);
                        if (errorcode != 0)
                        {
                            return errorcode;
                        }

                        errorcode = this.obj_db.ExecuteProcedure(this.obj_db.configdb + "form_addparameter", "'" + form_versionid + "','" + str_formname + "." + column_name + "',N'" + column_name + "'," + column_type + "," + int_required + "," + int_authendic + ",N'" + str_columntype + "',N'" + str_parentnode + "',N'" + str_displayname.Replace("'", "''") + "',N'" + table_name + "." + column_name + "','" + str_dataset_id + "',N'" + str_dataset_value + "',N'" + str_dataset_text + "',N'" + str_element_type + "','',"
                                                     + int_scale + "," + int_displaytype + "," + int_authenticationtext + ",'','','" + str_dataformat.Replace("'", "''") + "','" + str_localvalues.Replace("'", "''") + "','" + str_remotedataurl.Replace("'", "''") + "'," + int_maxlength + ",N'" + str_mask.Replace("'", "''") + "'," + int_needsindexing + ",N'" + str_classification.Replace("'", "''") + "'," + int_widthpixels + "");
                        if (errorcode != 0)
                        {
                            return errorcode;
                        }
                    }

                }
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Forms.publishform.table_addcolumn", str_sql);
                errorcode = -1;
            }
            return errorcode;
        }

        /// <summary>
        /// Sets autoincrement=1 on one parameter of a version when the flag is true and does
        /// nothing for false. Clearing depends on form_createtable resetting every parameter of the
        /// version to 0 before calling this for each element.
        /// </summary>
        private int form_setautoincrement(string str_paremeter_id, string form_versionid, bool bool_autoincrement)
        {
            int errorcode = -1;
            if (!(glbfunctions.ValidateParameter(str_paremeter_id, true, true, true, (int)glbfunctions.maxparametersize.columnnamesize)))
            {
                return (int)glbfunctions.errorcodes.InvalidElementId;
            }
            if (!(glbfunctions.ValidateParameter(form_versionid, true, true, true, (int)glbfunctions.maxparametersize.objectid)))
            {
                return (int)glbfunctions.errorcodes.InvalidParameter;
            }
            string str_sql = "";
            try
            {
                str_sql = "update " + this.obj_db.configdb + "form_parameter " + this.obj_db.rowlock + "set autoincrement=1 where form_version_id='" + form_versionid + "' and parameter_id='" + str_paremeter_id + "'";
                if (bool_autoincrement == true)
                {
                    errorcode = this.obj_db.Execute(str_sql);
                }
                else
                {
                    errorcode = 0;
                }

            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Forms.publishform.form_setautoincrement", str_sql);
                errorcode = -1;
            }
            return errorcode;
        }

        /// <summary>
        /// Removes data columns and parameter rows that no longer appear in the model. str_columns
        /// is the comma-separated, quoted list of parameter ids still present, for example
        /// "'leave.a','leave.b'", placed inside not in (...). An empty list selects every matching
        /// parameter.
        /// </summary>
        private int form_checkelements(string form_versionid, string str_tablename, string str_columns, int int_isrepeat, string str_parent, karomidb obj_externaldb)
        {
            int errorcode = -1;
            if (!(glbfunctions.ValidateParameter(form_versionid, true, true, true, (int)glbfunctions.maxparametersize.objectid)))
            {
                return (int)glbfunctions.errorcodes.InvalidParameter;
            }
            if (!(glbfunctions.ValidateParameter(str_tablename, true, true, true, (int)glbfunctions.maxparametersize.parameterdatasize)))
            {
                return (int)glbfunctions.errorcodes.InvalidTableName;
            }
            string str_sql = "";
            string str_count = "";
            DataSet ds_param = null;
            try
            {
                // int_isrepeat 0 selects top-level, non-computed parameters (no parent, isrepeat
                // 0). Any other value selects the non-computed children of str_parent, compared in
                // lower case.
                if (int_isrepeat == 0)
                {
                    if (str_columns == "")
                    {
                        str_sql = "select parameter_id,element_id from " + this.obj_db.configdb + "form_parameter " + this.obj_db.nolock + " where form_version_id='" + form_versionid + "' and isrepeat=0 and (parent='' or parent is null) and iscomputed=0";
                    }
                    else
                    {
                        str_sql = "select parameter_id,element_id from " + this.obj_db.configdb + "form_parameter " + this.obj_db.nolock + " where form_version_id='" + form_versionid + "' and parameter_id not in (" + str_columns + ") and isrepeat=0 and (parent='' or parent is null)  and iscomputed=0";
                    }
                }
                else
                {
                    if (str_columns == "")
                    {
                        str_sql = "select parameter_id,element_id from " + this.obj_db.configdb + "form_parameter " + this.obj_db.nolock + " where form_version_id='" + form_versionid + "' and lower(parent)=N'" + str_parent.ToLower() + "'  and iscomputed=0";
                    }
                    else
                    {
                        str_sql = "select parameter_id,element_id from " + this.obj_db.configdb + "form_parameter " + this.obj_db.nolock + " where form_version_id='" + form_versionid + "' and lower(parameter_id) not in (" + str_columns.ToLower() + ") and lower(parent)=N'" + str_parent.ToLower() + "'  and iscomputed=0";
                    }
                }
                errorcode = this.obj_db.GetDataSet(str_sql, out ds_param);
                if (errorcode != 0)
                {
                    return errorcode;
                }
                if (ds_param != null)
                {
                    int count = ds_param.Tables[0].Rows.Count;
                    if (count > 0)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            // The column to drop is named by element_id (column 1) and is dropped
                            // only when it exists. Only mssql and oracle are handled; for other
                            // database types the column stays but the parameter row is still
                            // deleted.
                            if (this.obj_db.dbtype == "mssql")
                            {
                                string str_colsql = "SELECT count(COLUMN_NAME) FROM INFORMATION_SCHEMA.COLUMNS "+this.obj_db.nolock+" WHERE TABLE_NAME = '" + str_tablename + "' and COLUMN_NAME='" + ds_param.Tables[0].Rows[i][1].ToString() + "'";
                                errorcode = obj_externaldb.GetSingleValue(str_colsql, 0, out str_count);
                                if (errorcode != 0)
                                {
                                    return errorcode;
                                }

                                if (Convert.ToInt32(str_count) > 0)
                                {
                                    errorcode = obj_externaldb.Execute("alter table [" + str_tablename + "] drop column [" + ds_param.Tables[0].Rows[i][1].ToString() + "]");
                                    if (errorcode != 0)
                                    {
                                        return errorcode;
                                    }
                                }
                            }
                            else if (this.obj_db.dbtype == "oracle")
                            {
                                errorcode = obj_externaldb.GetSingleValue("SELECT count(column_name) FROM user_tab_columns WHERE lower(TABLE_NAME) = '" + str_tablename.ToLower() + "' and lower(column_name)='" + ds_param.Tables[0].Rows[i][1].ToString() + "'", 0, out str_count);
                                if (errorcode != 0)
                                {
                                    return errorcode;
                                }
                                if (Convert.ToInt32(str_count) > 0)
                                {
                                    errorcode = obj_externaldb.Execute("alter table " + str_tablename + " drop column " + ds_param.Tables[0].Rows[i][1].ToString() + "");
                                    if (errorcode != 0)
                                    {
                                        return errorcode;
                                    }
                                }
                            }

                            // The parameter row is identified by parameter_id (column 0) and
                            // limited to isrepeat=0.
                            errorcode = this.obj_db.Execute("delete from " + this.obj_db.configdb + "form_parameter where form_version_id='" + form_versionid + "' and parameter_id='" + ds_param.Tables[0].Rows[i][0].ToString() + "' and isrepeat=0");
                        }
                    }
                    ds_param.Dispose();
                }
                ds_param = null;
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Forms.publishform.form_checkelements", str_sql);
                errorcode = -1;
            }
            return errorcode;
        }

        /// <summary>
        /// Creates or reuses one repeat table, adds a column for each child element, and, on a
        /// republish, removes child parameters that disappeared. Each child item is disposed right
        /// after its column is added.
        /// </summary>
        private int repeat_createtable(string form_versionid, string str_tablename, ref modelitems obj_items, bool bool_newversion, string str_parentelement, karomidb obj_externaldb)
        {
            int errorcode = -1;

            if (!(glbfunctions.ValidateParameter(form_versionid, true, true, true, (int)glbfunctions.maxparametersize.objectid)))
            {
                return (int)glbfunctions.errorcodes.InvalidParameter;
            }
            if (!(glbfunctions.ValidateParameter(str_tablename, true, true, true, (int)glbfunctions.maxparametersize.parameterdatasize)))
            {
                return (int)glbfunctions.errorcodes.InvalidTableName;
            }
            if (!(glbfunctions.ValidateParameter(str_parentelement, true, true, true, (int)glbfunctions.maxparametersize.repeatnodesize)))
            {
                return (int)glbfunctions.errorcodes.InvalidRepeatNode;
            }

            string str_displayname = "";
            string str_parent = "";
            string str_maxlength = "";
            try
            {
                // The repeat node name is passed so that createtable can record the repeat link
                // for this table and version.
                errorcode = this.createtable(str_tablename, true, str_parentelement, form_versionid, bool_newversion, obj_externaldb);
                if (errorcode != 0)
                {
                    return errorcode;
                }
                if (obj_items != null)
                {
                    foreach (modelitem obj_modelitem in obj_items)
                    {
                        str_displayname = obj_modelitem.display_name.ToString();
                        if (obj_modelitem.maxlength == null)
                        {
                            str_maxlength = "";
                        }
                        else
                        {
                            str_maxlength = obj_modelitem.maxlength.ToString();
                        }

                        // For repeat children the node name becomes the column name, and
                        // str_parentelement is passed both as the parent node and as the form-name
                        // argument, so the stored parameter id is parent dot node, such as
                        // leave.items.qty.
                        errorcode = this.table_addcolumn(form_versionid, str_tablename, (obj_modelitem.nodename), obj_modelitem.item_type, str_maxlength, obj_modelitem.isrequired, false, str_parentelement, str_displayname, str_parentelement, obj_modelitem.dataset_id, obj_modelitem.dataset_value, obj_modelitem.dataset_text, obj_modelitem.element_type, obj_externaldb, obj_modelitem.number_scale, obj_modelitem.displaytype, obj_modelitem.uniquefield, obj_modelitem.dataformat, obj_modelitem.localvalues, obj_modelitem.remotedataurl, obj_modelitem.mask, obj_modelitem.indexed, obj_modelitem.classification, obj_modelitem.isidfield);
                        if (errorcode != 0)
                        {
                            return errorcode;
                        }
                        // Builds the list of kept parameter ids in the same parent dot node form
                        // that form_addparameter received, for example
                        // "'leave.items.qty','leave.items.price'".
                        if (str_parent == "")
                        {
                            str_parent = "'" + str_parentelement + "." + obj_modelitem.nodename + "'";
                        }
                        else
                        {
                            str_parent += ",'" + str_parentelement + "." + obj_modelitem.nodename + "'";

                        }
                        obj_modelitem.Dispose();
                    }
                }
                // Pruning only runs on a republish of the same version; a new version id has no
                // older parameter rows to remove.
                if (bool_newversion == false)
                {
                    errorcode = this.form_checkelements(form_versionid, str_tablename, str_parent, 1, str_parentelement, obj_externaldb);
                    if (errorcode != 0)
                    {
                        return errorcode;
                    }
                }
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Forms.publishform.repeat_createtable", "");
                errorcode = -1;
            }
            return errorcode;
        }

        /// <summary>
        /// Drops repeat tables, repeat links and repeat parameters (with their children) for repeat
        /// nodes that are no longer in the model. str_repeats is the quoted id list of the repeats
        /// that remain; an empty list removes every repeat table of the version.
        /// </summary>
        private int form_checkrepeattable(string form_versionid, string str_repeats)
        {
            int errorcode = -1;
            if (!(glbfunctions.ValidateParameter(form_versionid, true, true, true, (int)glbfunctions.maxparametersize.objectid)))
            {
                return (int)glbfunctions.errorcodes.InvalidParameter;
            }
            int flag = 0;
            string str_sql = "";
            string str_count = "";
            DataSet ds_param = null;
            try
            {
                if (str_repeats == "")
                {
                    // Repeat parameters are joined to form_repeatlink on version and repeat id,
                    // giving the table name in column 0 and the repeat parameter id in column 1.
                    str_sql = "select form_repeatlink.repeat_tablename,form_parameter.parameter_id from " + this.obj_db.configdb + "form_parameter form_parameter" + this.obj_db.nolock + "," + this.obj_db.configdb + "form_repeatlink form_repeatlink " + this.obj_db.nolock + " where form_parameter.form_version_id='" + form_versionid + "' and form_parameter.isrepeat=1 and form_parameter.form_version_id=form_repeatlink.form_version_id and form_parameter.parameter_id=form_repeatlink.repeat_id";
                }
                else
                {
                    str_sql = "select form_repeatlink.repeat_tablename,form_parameter.parameter_id from " + this.obj_db.configdb + "form_parameter form_parameter," + this.obj_db.configdb + "form_repeatlink form_repeatlink where form_parameter.form_version_id='" + form_versionid + "' and form_parameter.parameter_id not in (" + str_repeats + ") and form_parameter.isrepeat=1 and form_parameter.form_version_id=form_repeatlink.form_version_id and form_parameter.parameter_id=form_repeatlink.repeat_id";
                }
                errorcode = this.obj_db.GetDataSet(str_sql, out ds_param);
                if (errorcode != 0)
                {
                    return errorcode;
                }
                if (ds_param != null)
                {
                    int count = ds_param.Tables[0].Rows.Count;
                    if (count > 0)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            // The sysobjects count is taken first; on Oracle it is replaced by the
                            // user_tables count below before it is used.
                            errorcode = this.obj_db.GetSingleValue("select count(name) from sysobjects where lower(name)='" + ds_param.Tables[0].Rows[i][0].ToString().ToLower() + "' and type='u'", 0, out str_count);
                            if (errorcode != 0)
                            {
                                return errorcode;
                            }
                            flag = Convert.ToInt32(str_count);
                            if (this.obj_db.dbtype == "oracle")
                            {
                                errorcode = this.obj_db.GetSingleValue("select count(table_name) from user_tables where lower(table_name)='" + ds_param.Tables[0].Rows[i][0].ToString().ToLower() + "'", 0, out str_count);
                                if (errorcode != 0)
                                {
                                    return errorcode;
                                }
                                flag = Convert.ToInt32(str_count);
                            }
                            if (flag > 0)
                            {
                                // The repeat table is dropped only when one of the counts found
                                // it.
                                errorcode = this.obj_db.Execute("drop table " + this.obj_db.datadb + ds_param.Tables[0].Rows[i][0].ToString() + "");
                                if (errorcode != 0)
                                {
                                    return errorcode;
                                }
                            }
                            // The link row goes next, followed by the repeat parameter itself and
                            // every non-repeat parameter whose parent is that repeat id, both
                            // matched in lower case.
                            errorcode = this.obj_db.Execute("delete from " + this.obj_db.configdb + "form_repeatlink " + this.obj_db.rowlock + " where form_version_id='" + form_versionid + "' and repeat_id='" + ds_param.Tables[0].Rows[i][1].ToString() + "'");
                            if (errorcode != 0)
                            {
                                return errorcode;
                            }
                            errorcode = this.obj_db.Execute("delete from " + this.obj_db.configdb + "form_parameter " + this.obj_db.rowlock + " where form_version_id='" + form_versionid + "' and ((lower(parameter_id)='" + ds_param.Tables[0].Rows[i][1].ToString().ToLower() + "' and isrepeat=1) or (lower(parent)='" + ds_param.Tables[0].Rows[i][1].ToString().ToLower() + "' and isrepeat=0))");
                        }
                    }
                    ds_param.Dispose();
                }
                ds_param = null;
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Forms.publishform.form_checkrepeattable", str_sql);
                errorcode = -1;
            }
            return errorcode;
        }
        #endregion

        // functions to create the form

        #region Public functions to create the form

        public int form_createtable(string form_versionid, string str_tablename, string str_modelxml, bool bool_newversion, string str_formname, karomidb obj_externaldb, string str_parentnodeid, string str_aliasname)
        {
            // Builds the data structure of one version from a model: the main table, one column
            // and parameter per plain element, and a repeat table with its own hierarchy node per
            // repeat element. It then prunes what is no longer in the model. All five ids and
            // names are checked before any work starts.
            int errorcode = -1;
            if (!(glbfunctions.ValidateParameter(form_versionid, true, true, true, (int)glbfunctions.maxparametersize.objectid)))
            {
                return (int)glbfunctions.errorcodes.InvalidParameter;
            }
            if (!(glbfunctions.ValidateParameter(str_tablename, true, true, true, (int)glbfunctions.maxparametersize.parameterdatasize)))
            {
                return (int)glbfunctions.errorcodes.InvalidTableName;
            }
            if (!(glbfunctions.ValidateParameter(str_formname, true, false, true, (int)glbfunctions.maxparametersize.formname)))
            {
                return (int)glbfunctions.errorcodes.InvalidFormName;
            }
            if (!(glbfunctions.ValidateParameter(str_parentnodeid, true, true, true, (int)glbfunctions.maxparametersize.objectid)))
            {
                return (int)glbfunctions.errorcodes.InvalidNodeParentId;
            }
            if (!(glbfunctions.ValidateParameter(str_aliasname, true, true, true, (int)glbfunctions.maxparametersize.parameterdatasize)))
            {
                return (int)glbfunctions.errorcodes.InvalidAliasName;
            }
            string str_tablename_repeat = "";
            string str_columns = "";
            string str_displayname = "";
            string str_repeats = "";
            string str_node_id = "";
            string str_maxlength = "";
            string str_join_condition = "";
            try
            {
                // A fresh node id is made from the user's id; loggedinuser must be set, or this
                // throws and the catch returns -1.
                str_node_id = glbfunctions.getuniquenumber(this.obj_logginuser.user_kid);

                // The main table is created first, with no repeat node, so that the columns added
                // in the loop have a table to go to.
                errorcode = this.createtable(str_tablename, false, "", form_versionid, bool_newversion, obj_externaldb);
                if (errorcode != 0)
                {
                    return errorcode;
                }
                // The model XML is loaded and its elements collected into the modelitems
                // collection that the loop below enumerates.
                modelitems obj_elements = new modelitems();
                obj_elements.db = this.obj_db;
                obj_elements.loggedinuser = this.obj_logginuser;
                obj_elements.loadxml(str_modelxml);

                obj_elements.getelements();

                // The main table is recorded as a child of the given parent node. The join syntax
                // keeps the {datadb} placeholder, and the condition links to the parent alias. For
                // example, alias fmaster_leave and table f_leave_v3 give
                // "fmaster_leave.form_data_id=f_leave_v3.form_data_id and
                // f_leave_v3.tenant_id='{tenantid}' ".
                errorcode = this.form_hierrachy(str_node_id, str_parentnodeid, form_versionid, "form_data_id", str_tablename, str_tablename, "{datadb}" + str_tablename + " " + str_tablename + "", str_join_condition, false, str_aliasname + ".form_data_id=" + str_tablename + ".form_data_id and " + str_tablename + ".tenant_id='{tenantid}' ");
                if (errorcode != 0)
                {
                    return errorcode;
                }

                // Every parameter of the version has its autoincrement flag cleared before the
                // loop, because form_setautoincrement only ever sets it to 1.
                errorcode = this.obj_db.Execute("update " + this.obj_db.configdb + "form_parameter " + this.obj_db.rowlock + " set autoincrement=0 where form_version_id='" + form_versionid + "'");
                if (errorcode != 0)
                {
                    return errorcode;
                }


                if (obj_elements != null)
                {
                    foreach (modelitem obj_modelitem in obj_elements)
                    {
                        str_displayname = obj_modelitem.display_name.ToString();
                        if (obj_modelitem.maxlength == null)
                        {
                            str_maxlength = "";
                        }
                        else
                        {
                            str_maxlength = obj_modelitem.maxlength.ToString();
                        }

                        if (obj_modelitem.isrepeat == false)
                        {
                            // For top-level elements the nodeset value is the column name and the
                            // form name forms the parameter id prefix.
                            errorcode = this.table_addcolumn(form_versionid, str_tablename, (obj_modelitem.nodeset), obj_modelitem.item_type, str_maxlength.ToString(), obj_modelitem.isrequired, false, "", str_displayname, str_formname, obj_modelitem.dataset_id, obj_modelitem.dataset_value, obj_modelitem.dataset_text, obj_modelitem.element_type, obj_externaldb, obj_modelitem.number_scale, obj_modelitem.displaytype, obj_modelitem.uniquefield, obj_modelitem.dataformat, obj_modelitem.localvalues, obj_modelitem.remotedataurl, obj_modelitem.mask, obj_modelitem.indexed, obj_modelitem.classification, obj_modelitem.isidfield);
                            if (errorcode != 0)
                            {
                                return errorcode;
                            }
                            // Collects the kept top-level parameter ids in the same quoted
                            // form-dot-node form, used by form_checkelements on a republish.
                            if (str_columns == "")
                            {
                                str_columns = "'" + str_formname + "." + obj_modelitem.nodeset + "'";
                            }
                            else
                            {
                                str_columns += ",'" + str_formname + "." + obj_modelitem.nodeset + "'";
                            }

                            errorcode = this.form_setautoincrement(str_formname + "." + obj_modelitem.nodeset, form_versionid, obj_modelitem.autoincrement);
                            if (errorcode != 0)
                            {
                                return errorcode;
                            }
                        }
                        else
                        {
                            string str_importtemplateid = obj_modelitem.importtemplateid;
                            // A repeat element is registered through form_addrepeat with its
                            // parameter id, node name, element type, locked flag (unquoted, so
                            // numeric) and import template id.
                            errorcode = this.obj_db.ExecuteProcedure(this.obj_db.configdb + "form_addrepeat", "'" + form_versionid + "','" + str_formname + "." + obj_modelitem.nodeset + "','" + obj_modelitem.nodeset + "',N'',N'" + obj_modelitem.element_type + "'," + obj_modelitem.isdoclocked + ",'" + str_importtemplateid + "'");

                            if (errorcode != 0)
                            {
                                return errorcode;
                            }
                            // The repeat table name is the main table name plus an underscore and
                            // the node name, for example f_leave_v3_items.
                            str_tablename_repeat = str_tablename + "_" + obj_modelitem.nodeset;
                            modelitems obj_repeatchildelements = obj_modelitem.childelements;
                            errorcode = this.repeat_createtable(form_versionid, str_tablename_repeat, ref obj_repeatchildelements, bool_newversion, str_formname + "." + obj_modelitem.nodeset.ToString(), obj_externaldb);
                            obj_repeatchildelements.Dispose();
                            obj_repeatchildelements = null;
                            if (errorcode != 0)
                            {
                                return errorcode;
                            }
                            str_join_condition = "";
                            // Each repeat table gets its own new node id, with the main table's
                            // node as parent, and a condition joining it to the main table on
                            // form_data_id and tenant.
                            errorcode = this.form_hierrachy(glbfunctions.getuniquenumber(this.obj_logginuser.user_kid), str_node_id, form_versionid, "form_data_id", str_tablename_repeat, str_tablename_repeat, "{datadb}" + str_tablename_repeat + " " + str_tablename_repeat + "", str_join_condition, false, str_tablename + ".form_data_id=" + str_tablename_repeat + ".form_data_id and " + str_tablename_repeat + ".tenant_id='{tenantid}' ");
                            if (errorcode != 0)
                            {
                                return errorcode;
                            }
                            if (str_repeats == "")
                            {
                                str_repeats = "'" + str_formname + "." + obj_modelitem.nodeset + "'";
                            }
                            else
                            {
                                str_repeats += ",'" + str_formname + "." + obj_modelitem.nodeset + "'";

                            }
                        }
                        obj_modelitem.Dispose();
                    }
                }
                obj_elements.Dispose();
                obj_elements = null;

                // Top-level pruning runs only on a republish, but repeat pruning below runs in
                // both cases, keeping only the repeats listed in str_repeats.
                if (bool_newversion == false)
                {
                    errorcode = this.form_checkelements(form_versionid, str_tablename, str_columns, 0, "", obj_externaldb);
                    if (errorcode != 0)
                    {
                        return errorcode;
                    }
                }
                errorcode = this.form_checkrepeattable(form_versionid, str_repeats);
                if (errorcode != 0)
                {
                    return errorcode;
                }
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Forms.publishform.form_createtable", "");
                errorcode = -1;
            }
            return errorcode;
        }
        #endregion

        #region Private functions to publish the form

        // function to publish the form
        private int publish_version(bool bool_newversion, string str_versionid)
        {
            // Publishes the loaded form under str_versionid: with bool_newversion a new version
            // row, table and hierarchy are created, otherwise the existing version's hierarchy and
            // tables are rebuilt and its stored xml, model and script overwritten. Either way the
            // form ends in PublishedNotChanged mode with no editor.
            int errorcode = -1;
            string str_tablename = "";
            string str_formdata = "";
            string str_formmodel = "";
            string str_formscript = "";
            string str_parentnode = "";
            string str_aliasname = "";
            string str_joincondition = "";
            string str_sql = "";
            try
            {
                if (this.ifexists == true)
                {

                    // The root hierarchy node gets a new unique id on every publish.
                    str_parentnode = glbfunctions.getuniquenumber(this.obj_logginuser.user_kid);

                    // A separate karomidb is opened on the main db's data connection and data
                    // database for the DDL that form_createtable issues.
                    karomidb obj_externdb = new karomidb(this.obj_db.companyid, this.getinstalleddir());
                    obj_externdb.open(this.obj_db.dataconn, this.obj_db.datadb);

                    // The root alias is "fmaster_" plus the form name, for example fmaster_leave;
                    // getaliasname later reads it back.
                    str_aliasname = "fmaster_" + formname;
                    if (bool_newversion == true)
                    {
                        // The root join condition limits form_data_master to this version, rows
                        // with deleteflag 0, and the {tenantid} placeholder.
                        str_joincondition = str_aliasname + ".form_version_id='" + str_versionid + "' and " + str_aliasname + ".deleteflag=0 and " + str_aliasname + ".tenant_id='{tenantid}'";

                        // The new data table is named after the form and the next version number,
                        // for example form leave at version 2 gives f_leave_v3.
                        str_tablename = "f_" + formname + "_v" + (this.latestversionno + 1);
                        errorcode = this.form_hierrachy(str_parentnode, "0", str_versionid, "form_data_id", "form_data_master", str_aliasname, "{datadb}" + "form_data_master " + str_aliasname + "", str_joincondition, true, "");
                        if (errorcode != 0)
                        {
                            return errorcode;
                        }

                        // Tables are built from the working model in form_master, because the
                        // version row does not exist yet.
                        errorcode = this.form_createtable(str_versionid, str_tablename, this.formmodel, bool_newversion, this.formname, obj_externdb, str_parentnode, str_aliasname);
                        if (errorcode != 0)
                        {
                            return errorcode;
                        }

                        // The version row copies the working xml, model and script, and its number
                        // form_version+1 is computed in SQL. It is inserted before form_master is
                        // incremented, so both statements use the same number.
                        str_sql = "insert into " + this.obj_db.configdb + "form_version " + this.obj_db.rowlock + " (form_id,version_no,version_id,form_xml,form_model,form_script,table_name,tenant_id) select '" + this.formid + "',form_version+1,'" + str_versionid + "',form_xml,form_model,form_script,N'" + str_tablename + "','" + this.obj_db.tenantid + "' from " + this.obj_db.configdb + "form_master " + this.obj_db.dbalias + " form_master where form_id='" + this.formid + "'";
                        errorcode = this.obj_db.Execute(str_sql);
                        if (errorcode != 0)
                        {
                            return errorcode;
                        }

                        // The master version number is raised to match the new row and the edit
                        // lock is released.
                        str_sql = "update " + this.obj_db.configdb + "form_master " + this.obj_db.rowlock + " set form_version=form_version+1,form_mode=" + (int)glbfunctions.formmodes.PublishedNotChanged + ",edit_userid=''  where form_id='" + this.formid + "'";
                        errorcode = this.obj_db.Execute(str_sql);
                        if (errorcode != 0)
                        {
                            return errorcode;
                        }
                        // The instance is reloaded through the new version, so versionid,
                        // tablename and the other properties now describe it.
                        errorcode = this.loadby_version(str_versionid);
                        if (errorcode != 0)
                        {
                            return errorcode;
                        }
                    }

                    else
                    {
                        str_joincondition = str_aliasname + ".form_version_id='" + str_versionid + "' and " + str_aliasname + ".deleteflag=0 and " + str_aliasname + ".tenant_id='{tenantid}'";

                        //delete  all the entries in form_tables if it is a republish

                        str_sql = "delete from " + this.obj_db.configdb + "form_tables " + this.obj_db.rowlock + " where form_version_id='" + str_versionid + "'";
                        errorcode = this.obj_db.Execute(str_sql);

                        if (errorcode != 0)
                        {
                            return errorcode;
                        }

                        // The root node is recorded again under the same version id after the
                        // earlier delete.
                        errorcode = this.form_hierrachy(str_parentnode, "0", str_versionid, "form_data_id", "form_data_master", str_aliasname, "{datadb}" + "form_data_master " + str_aliasname + "", str_joincondition, true, "");
                        if (errorcode != 0)
                        {
                            return errorcode;
                        }
                        // Reloading by version makes tablename return this version's own table,
                        // which is rebuilt from the current working model.
                        errorcode = this.loadby_version(str_versionid);
                        if (errorcode != 0)
                        {
                            return errorcode;
                        }
                        str_tablename = this.tablename;
                        if (str_tablename != null)
                        {
                            errorcode = this.form_createtable(str_versionid, str_tablename, this.formmodel, bool_newversion, this.formname, obj_externdb, str_parentnode, str_aliasname);
                            if (errorcode != 0)
                            {
                                return errorcode;
                            }
                        }

                        // On a republish the working copy replaces the stored xml, model and
                        // script of the existing version row.
                        str_formdata = this.formdata;
                        str_formmodel = this.formmodel;
                        str_formscript = this.formscript;

                        str_sql = "update " + this.obj_db.configdb + "form_version " + this.obj_db.rowlock + " set form_xml=N'" + str_formdata.Replace("'", "''") + "',form_model=N'" + str_formmodel.Replace("'", "''") + "',form_script=N'" + str_formscript.Replace("'", "''") + "'  where form_id='" + this.formid + "' and version_id='" + str_versionid + "'";
                        errorcode = this.obj_db.Execute(str_sql);
                        if (errorcode != 0)
                        {
                            return errorcode;
                        }

                        // The form number stays the same on a republish; only the mode and the
                        // edit lock are reset.
                        str_sql = "update " + this.obj_db.configdb + "form_master " + this.obj_db.rowlock + " set form_mode=" + (int)glbfunctions.formmodes.PublishedNotChanged + ",edit_userid=''  where form_id='" + this.formid + "'";
                        errorcode = this.obj_db.Execute(str_sql);
                        if (errorcode != 0)
                        {
                            return errorcode;
                        }
                    }
                    obj_externdb.close();
                    obj_externdb.Dispose();
                    obj_externdb = null;
                }

                // The key field is updated even when no form is loaded; any failure inside
                // updatelink is logged there and does not change errorcode.
                this.updatelink(this.formname, this.formmodel);

            }

            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Forms.publishform.publish_version", str_sql);
                errorcode = -1;
            }
            return errorcode;
        }

        /// <summary>
        /// Stores the form's key field from the model: the first bind whose linkfield attribute is
        /// the literal text true() gives its nodeset, and key_field becomes form name dot nodeset,
        /// for example leave.empid. Errors, such as an empty model that LoadXml rejects, are only
        /// logged.
        /// </summary>
        private void updatelink(string str_formname, string str_modelxml)
        {
            try
            {
                XmlDocument xdoc_model = new XmlDocument();
                xdoc_model.LoadXml(str_modelxml);
                if (xdoc_model.HasChildNodes == true)
                {
                    XmlNodeList xnodelist_model = xdoc_model.SelectNodes("/model/bind[@linkfield='true()']");
                    if (xnodelist_model.Count > 0)
                    {
                        string str_keyfield = "";
                        Fendetec.Util.xmlutil.getattribute(null, xnodelist_model[0], "nodeset", out str_keyfield);
                        if (str_keyfield != "")
                        {
                            string str_sql = "update " + this.obj_db.configdb + "form_master " + this.obj_db.rowlock + " set key_field='" + str_formname + "." + str_keyfield + "' where form_id='" + this.formid + "'";
                            this.obj_db.Execute(str_sql);
                        }

                    }
                    xnodelist_model = null;
                }
                xdoc_model = null;
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Forms.publishform.updatelink", "");
            }
        }


        // function to publish the form
        public int publish_version(bool bool_createversion)
        {
            // Public entry point for publishing. It decides between a new version and a republish,
            // publishes, adds form security for the version through formversion and raises the
            // publish event. A form that is not loaded returns -1.
            int errorcode = -1;
            string str_versionid = "";
            bool bool_flag = false;

            try
            {

                if (this.ifexists == true)
                {
                    // The caller's choice is kept, except that a form never published
                    // (latestversionno 0) always gets a new version.
                    bool_flag = bool_createversion;

                    //If form is new i.e. blank or new then create a new version

                    if (this.latestversionno == 0)
                    {
                        bool_flag = true;
                    }
                    if (bool_flag == true)
                    {
                        str_versionid = glbfunctions.getuniquenumber(this.obj_logginuser.user_kid);
                    }
                    else
                    {
                        // A republish reuses the loaded version id; if that is empty, because no
                        // version row joined, a new id is generated below.
                        str_versionid = this.versionid;
                    }
                    if (str_versionid == "")
                    {
                        str_versionid = glbfunctions.getuniquenumber(this.obj_logginuser.user_kid);
                    }

                    errorcode = this.publish_version(bool_flag, str_versionid);
                    if (errorcode != 0)
                    {
                        return errorcode;
                    }

                    // Security is set up only after a successful publish, for the version that was
                    // just written.
                    formversion obj_formversion = new formversion();
                    obj_formversion.loggedinuser = this.obj_logginuser;
                    obj_formversion.db = this.obj_db;
                    obj_formversion.load(str_versionid);
                    errorcode = obj_formversion.addformsecurity(str_versionid);
                    obj_formversion.Dispose();

                    errorcode = this.raisevent("17E0020");
                }


            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Forms.publishform.publish_version", "");
                errorcode = -1;
            }
            return errorcode;


        }

        #endregion

        // functions to export

        // function to export the whole form
        public int export(out string str_xml)
        {
            // Serialises the loaded form into one XML string. The Object element carries id and
            // version, the Form element carries the master attributes, and below it come the
            // published html, model and script as encoded text, then the security, view, revision
            // and tag fragments. The return value is the event result; an exception leaves -1 and
            // a partly built string.
            int errorcode = -1;
            str_xml = "";
            string str_frmSecxml="";
            string str_datasetxml = "";
            string str_revisionxml = "";
            string str_tagsxml = "";
            try
            {
                // Attribute values are passed through glbfunctions.encodexml so that quotes and
                // markup in them do not break the document.
                str_xml = "<Object id=\"" + glbfunctions.encodexml(this.formid) + "\" type=\"1702\" versionid=\"" + glbfunctions.encodexml(this.versionid) + "\">";
                str_xml += "<Form name=\"" + glbfunctions.encodexml(this.formname) + "\"  createdby=\"" + glbfunctions.encodexml(this.formcreator) + "\" displayname=\"" + glbfunctions.encodexml(this.displayname) + "\" connectionid=\"" + glbfunctions.encodexml(this.connectionname) + "\" tablename=\"" + glbfunctions.encodexml(this.formtablename) + "\" formlocaleid=\"" + this.formlocaleid + "\" >";
                // Html, model and script come from the version row, not the working copy, so
                // unpublished edits are not exported.
                str_xml += "<Html>" + glbfunctions.encodexml(this.versiondata) + "</Html>";
                str_xml += "<Model>" + glbfunctions.encodexml(this.versionmodel) + "</Model>";
                str_xml += "<Script>" + glbfunctions.encodexml(this.versionscript) + "</Script>";
                // Each helper writes a ready-made XML fragment that is inserted as it is.
                this.getsecurityxml(out str_frmSecxml);
                str_xml += "<Securities>" + str_frmSecxml + "</Securities>";
                this.getdatasetxml(out str_datasetxml);
                str_xml += "<Dataset>" + str_datasetxml + "</Dataset>";
                this.getrevisionxml(out str_revisionxml);
                str_xml += "<Revision>" + str_revisionxml + "</Revision>";
                this.getglobltag(out str_tagsxml);
                str_xml += str_tagsxml;
                str_xml += "</Form>";
                str_xml += "</Object>";

                errorcode = this.raisevent("17E0021");

            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Forms.publishform.export(out xml)", "");
            }
            return errorcode;
        }

        // function to get the global tags for a form
        public int getglobltag(out string str_tagsxml)
        {
            // Wraps the language tags of the form, its parameters and its actions in one tags
            // element. An empty <tags></tags> is still produced when none exist, because a null
            // fragment adds nothing to a C# string concatenation.
            str_tagsxml = "";
            string strLangTags = "";
            DataSet objds = null;
            int errorcode = 0;
            str_tagsxml = "<tags>";

            // Each object type is queried with the form id and then turned into tag elements
            // before the next query replaces objds.
            this.getobjecttags(this.formid, "" + (int)Fendetec.Util.glbfunctions.objecttypes.Form + "", out objds);
            this.gettagtext(ref objds, "" + (int)Fendetec.Util.glbfunctions.objecttypes.Form + "", out strLangTags);
            str_tagsxml += strLangTags;

            this.getobjecttags(this.formid, "" + (int)Fendetec.Util.glbfunctions.objecttypes.FormParameter + "", out objds);
            this.gettagtext(ref objds,  "" + (int)Fendetec.Util.glbfunctions.objecttypes.FormParameter + "", out strLangTags);
            str_tagsxml += strLangTags;

            this.getobjecttags(this.formid, "" + (int)Fendetec.Util.glbfunctions.objecttypes.FormAction + "", out objds);
            this.gettagtext(ref objds, "" + (int)Fendetec.Util.glbfunctions.objecttypes.FormAction + "", out strLangTags);
            str_tagsxml += strLangTags;

            str_tagsxml += "</tags>";

            if (objds != null)
            {
                objds.Clear();
                objds.Dispose();
            }
            objds = null;
            return errorcode;
        }

        // function to get the tag text
        private void gettagtext(ref DataSet obj_ds,string str_objecttype, out string str_tagsxml)
        {
            // Produces one tag element per row with the object type, the tag name from column 0
            // and one lang_ attribute per portal language. It returns null when there are no rows.
            str_tagsxml = null;

            if (obj_ds != null && obj_ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < obj_ds.Tables[0].Rows.Count; i++)
                {
                    DataRow row = obj_ds.Tables[0].Rows[i];
                    str_tagsxml += "<tag objecttype=\"" + str_objecttype + "\" tagname=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[i][0].ToString()) + "\" " + this.getlangtags(ref row,i) + " ></tag>";
                    row = null;
                }
            }
        }

        // function to get the langauage tags
        private string getlangtags(ref DataRow obj_row, int int_index)
        {
            // Builds attributes such as lang_xx="value" for the row, one per portal language code
            // in column 0. The languages are loaded again on every call, and a row missing a lang_
            // column for some language makes the indexer throw.
            string str_retval = "";
            string str_val = "";
            DataSet ds_lang = null;
            this.getportallanguages(out ds_lang);

            if (ds_lang != null)
            {
                if (ds_lang.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < ds_lang.Tables[0].Rows.Count; i++)
                    {
                        str_val = obj_row["lang_" + ds_lang.Tables[0].Rows[i][0].ToString()].ToString();
                        str_retval += "lang_" + ds_lang.Tables[0].Rows[i][0].ToString() + "=\"" + glbfunctions.encodexml(str_val) + "\" ";

                    }
                }
                ds_lang.Clear();
                ds_lang.Dispose();
            }
            ds_lang = null;
            return str_retval;
        }

        // function to get all the portal languages
        private void getportallanguages(out DataSet obj_ds)
        {
            // The language list comes from Portal.portallanguage using the same db; the helper
            // object is disposed right after the call.
            obj_ds = null;
            Portal.portallanguage obj_lang = new Portal.portallanguage();
            obj_lang.db = this.obj_db;
            obj_lang.getportallanguages(out obj_ds);
            obj_lang.Dispose();
        }

        // function to get the dataset
        private int getdatasetxml(out string str_datasetxml)
        {
            // Emits one row element per view link of the form, taking form id, version id, view id
            // and load status from columns 0 to 3 of formview.getviewsbyformid.
            str_datasetxml = "";

            DataSet ds_dataset = null;
            int errorcode = -1;
            try
            {
                formview objformview = new formview();
                objformview.db = this.obj_db;
                objformview.loggedinuser = this.obj_logginuser;

                objformview.id = this.formid;
                objformview.getviewsbyformid(out ds_dataset);

                if (ds_dataset != null)
                {
                    if (ds_dataset.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < ds_dataset.Tables[0].Rows.Count; i++)
                        {
                            str_datasetxml += "<row formid=\"" + glbfunctions.encodexml(ds_dataset.Tables[0].Rows[i][0].ToString()) + "\" versionid=\"" + glbfunctions.encodexml(ds_dataset.Tables[0].Rows[i][1].ToString()) + "\" viewid=\"" + glbfunctions.encodexml(ds_dataset.Tables[0].Rows[i][2].ToString()) + "\" loadstatus=\"" + glbfunctions.encodexml(ds_dataset.Tables[0].Rows[i][3].ToString()) + "\"></row>";
                        }
                    }
                    ds_dataset.Dispose();
                }
                ds_dataset = null;
                objformview.Dispose();
                objformview = null;
            }

            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
            }
            finally
            {
                if (ds_dataset != null)
                {
                    ds_dataset.Dispose();
                }
                ds_dataset = null;

            }
            return errorcode;
        }

        //to get revision list
        public int getrevisionist(out revisionlist obj_list)
        {
            // Creates and fills a revision list for the loaded version; the caller owns the
            // returned list and must dispose it, including when the fetch failed.
            obj_list = null;
            int errorcode = -1;
            try
            {
                obj_list = new revisionlist();
                obj_list.db = this.obj_db;
                obj_list.loggedinuser = this.obj_logginuser;
                obj_list.formversionid = this.versionid;
                errorcode = obj_list.getallrevisions();
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Forms.publishform.getrevisionist", "");
            }
            return errorcode;
        }


        // to get the revision xml
        private int getrevisionxml(out string str_revisionxml)
        {
            // Emits one row element per revision with its version id, number, comment and user id,
            // disposing each revision and then the list.
            str_revisionxml = "";
            int errorcode = -1;
            revisionlist obj_list = null;
            try
            {
                errorcode = this.getrevisionist(out obj_list);
                if (errorcode == 0 && obj_list != null)
                {
                    if (obj_list.items.Count > 0)
                    {
                        foreach (revision obj_revision in obj_list)
                        {
                            str_revisionxml += "<row formversionid=\"" + glbfunctions.encodexml(obj_revision.formversionid) + "\" revisionno=\"" + glbfunctions.encodexml(obj_revision.revisionno.ToString()) + "\" comment=\"" + glbfunctions.encodexml(obj_revision.comment) + "\" userid=\"" + glbfunctions.encodexml(obj_revision.userid) + "\"></row>";
                            obj_revision.Dispose();
                        }
                    }
                    obj_list.Dispose();
                }
                obj_list = null;
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
            }
            return errorcode;
        }


        // function to export the form
        public int export(string str_path)
        {
            // Writes the exported XML to a file named after the version id in the given folder:
            // path C:\exp and version 123 give C:\exp\123.xml. A failed write turns the result
            // into -1; otherwise the export result is kept.
            int errorcode = -1;
            string str_xml = "";
            string str_filename = "";
            try
            {
                errorcode = this.export(out str_xml);
                str_filename = str_path + "\\" + this.versionid + ".xml";
                if (this.addfile(str_filename, str_xml) != 0)
                {
                    errorcode = -1;
                }
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Forms.publishform.export(path)", "");
            }
            return errorcode;
        }

        private int addfile(string str_filename, string str_xml)
        {
            // An empty or null string writes no file and still returns 0. Otherwise an existing
            // file is deleted and a new one created with CreateNew, so the file holds only this
            // content.
            int errorcode = 0;
            System.IO.FileStream obj_fs = null;
            System.IO.StreamWriter obj_sw = null;
            try
            {
                if (str_xml != null && str_xml != "")
                {
                    if (System.IO.File.Exists(str_filename) == true)
                    {
                        System.IO.File.Delete(str_filename);
                    }

                    obj_fs = new System.IO.FileStream(str_filename, System.IO.FileMode.CreateNew, System.IO.FileAccess.Write);
                    // StreamWriter on a stream writes UTF-8 without a byte-order mark; the seek to
                    // the end of a newly created file stays at position 0.
                    obj_sw = new System.IO.StreamWriter(obj_fs);
                    obj_sw.BaseStream.Seek(0, System.IO.SeekOrigin.End);
                    obj_sw.Write(str_xml);
                    obj_sw.Flush();
                    obj_sw.Close();
                    obj_sw.Dispose();
                    obj_fs.Close();
                    obj_fs.Dispose();
                }
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Forms.publishform.addfile", "");
                errorcode = -1;
            }
            return errorcode;
        }

        // function to get the security xml of the form version
        private int getsecurityxml(out string str_formsecxml)
        {
            // Collects the export fragment of every data-security item of the loaded version,
            // using each item's allow and deny access lists.
            str_formsecxml = "";
            string str_retvalsecurity = "";
            string str_access = "";
            string str_denyaccess = "";
            int int_errorcode = -1;
            try
            {
                datasecuritylist obj_datasecuritylist = new datasecuritylist();
                obj_datasecuritylist.db = this.obj_db;
                obj_datasecuritylist.loggedinuser = this.obj_logginuser;

                obj_datasecuritylist.formversionid = this.versionid;
                obj_datasecuritylist.getitemsbyitemid("");
                foreach (datasecurity obj_datasecurity in obj_datasecuritylist.items)
                {

                    obj_datasecurity.getaccessxml(out str_access, out str_denyaccess);
                    obj_datasecurity.export(str_access, str_denyaccess, out str_retvalsecurity);

                    str_formsecxml += str_retvalsecurity;
                    obj_datasecurity.Dispose();
                }
                obj_datasecuritylist.Dispose();

                obj_datasecuritylist = null;


            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
            }
            return int_errorcode;

        }


        // function to check for the user id else changes its default  creator id
        private string checkUserId(string str_userid)
        {
            // Maps a user id from imported XML to the user getdefaultcreator returns for it; on an
            // exception it is logged and an empty string returned.
            string str_retid = "";
            try
            {
                str_retid = this.obj_logginuser.getdefaultcreator(str_userid);
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
            }
            return str_retid;
        }


        // function to import the whole form
        public int import(string str_xml)
        {
            // Imports a form from XML made by export. It creates the form when its id does not
            // exist, loads tags, saves the working html, model and script, and publishes (a new
            // version when never published, otherwise a republish). It then restores securities,
            // views and revisions and raises an event, each step running only while errorcode is
            // 0.
            int errorcode = 0;
            string str_formid = "";
            string str_versionid = "";
            try
            {
                string str_formhtml = "";
                string str_formmodel = "";
                string str_formscript = "";

                XmlDocument objXmlDoc = new XmlDocument();
                // With XmlResolver null, external DTDs and entities referenced by the document are
                // not fetched while it loads.
                objXmlDoc.XmlResolver = null;

                objXmlDoc.LoadXml(str_xml);
                XmlNode objNode = objXmlDoc.SelectSingleNode("//Object");
                Fendetec.Util.xmlutil.getattribute(null, objNode, "id", out str_formid);
                Fendetec.Util.xmlutil.getattribute(null, objNode, "versionid", out str_versionid);

                objNode = null;

                // The form is looked up by the id in the XML. If it is not there, createform adds
                // it with that same id, so the imported form keeps its id.
                errorcode = this.loadby_form(str_formid);

                if (this.ifexists == false)
                {
                    errorcode = this.createform(objXmlDoc, str_formid);
                    if (errorcode != 0)
                    {
                        return errorcode;
                    }
                }
                // Reloading is needed after a create so that formid and the save methods see the
                // new row.
                errorcode = this.loadby_form(str_formid);
                if (errorcode == 0)
                {
                    errorcode = this.addlangtags(objXmlDoc);
                }

                XmlNode objFormNode = objXmlDoc.SelectSingleNode("//Object/Form");
                Fendetec.Util.xmlutil.getvalue(null, objFormNode, "Html", out str_formhtml);
                Fendetec.Util.xmlutil.getvalue(null, objFormNode, "Model", out str_formmodel);
                Fendetec.Util.xmlutil.getvalue(null, objFormNode, "Script", out str_formscript);


                if (errorcode == 0)
                {
                    errorcode = this.save_formmodel(str_formmodel);
                }
                if (errorcode == 0)
                {
                    errorcode = this.save_formhtml(str_formhtml);
                }

                if (errorcode == 0)
                {
                    errorcode = this.save_formscript(str_formscript);
                }

                // A form never published gets a new version under the exported version id when one
                // was given, otherwise under a new id; an existing form republishes its current
                // version.
                if (errorcode == 0)
                {
                    if (this.latestversionno == 0)
                    {
                        if (str_versionid == "")
                        {
                            str_versionid = glbfunctions.getuniquenumber(this.obj_logginuser.user_kid);
                        }
                        errorcode = this.publish_version(true, str_versionid);

                    }
                    else
                    {
                        errorcode = this.publish_version(false, this.versionid);
                    }
                }

                // Reloaded by form id so versionid now points at the version that publishing
                // wrote, which the restore steps below use.
                this.loadby_form(str_formid);

                if (errorcode == 0)
                {
                    errorcode = this.addsecurity(this.formid,this.versionid, ref objXmlDoc);
                }

                if (errorcode == 0)
                {
                    errorcode = this.adddataset(this.formid, this.versionid, ref objXmlDoc);
                }

                if (errorcode == 0)
                {
                    errorcode = this.addformrevision(this.formid, this.versionid, ref objXmlDoc);
                }
                objXmlDoc = null;
                objNode = null;

                if (errorcode == 0)
                {
                    errorcode = this.raisevent("17E0022");
                }
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Forms.publishform.import", "");
                errorcode = -1;
            }
            return errorcode;
        }

        private int addlangtags(XmlDocument obj_xmldoc)
        {
            int errorcode = 0;
            try
            {
                // Tags are imported only when the document has an Object/Form/tags element;
                // globaltagbytag imports them under the loaded form id.
                XmlNode xnode_main = obj_xmldoc.SelectSingleNode("//Object/Form/tags");
                if (xnode_main != null)
                {
                    Fendetec.Global.globaltagbytag obj_tag = new Fendetec.Global.globaltagbytag();
                    obj_tag.db = this.obj_db;
                    obj_tag.loggedinuser = this.obj_logginuser;
                    obj_tag.objectid = this.formid;
                    obj_tag.importtag(ref xnode_main);
                    obj_tag.Dispose();
                }
                xnode_main = null;
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Forms.publishform.addlangtags", "");
                errorcode = -1;
            }
            return errorcode;
        }

        /// <summary>
        /// Replaces the form's view links with those in the XML: every existing link is truncated
        /// first, then one link is added per Dataset row. A row without a numeric loadstatus makes
        /// Convert.ToInt32 throw, and the catch returns -1.
        /// </summary>
        private int adddataset(string str_formid, string str_formversionid, ref XmlDocument obj_xmldoc)
        {
            int errorcode = 0;
            try
            {
                formview objview = new formview();
                objview.db = this.obj_db;
                objview.loggedinuser = this.obj_logginuser;
                XmlNodeList objNodes = obj_xmldoc.SelectNodes("//Object/Form/Dataset/row");
                string str_viewid = "";
                string str_loadstatus = "";

                objview.id = str_formid;
                objview.truncate();

                if (objNodes.Count > 0)
                {
                    foreach (XmlNode xnode_child in objNodes)
                    {
                        // Each row's attributes replace the parameters, so the form and version
                        // ids come from the XML row, not from the caller.
                        Fendetec.Util.xmlutil.getattribute(null, xnode_child, "formid", out str_formid);
                        Fendetec.Util.xmlutil.getattribute(null, xnode_child, "versionid", out str_formversionid);
                        Fendetec.Util.xmlutil.getattribute(null, xnode_child, "viewid", out str_viewid);
                        Fendetec.Util.xmlutil.getattribute(null, xnode_child, "loadstatus", out str_loadstatus);
                        objview.id = str_formid;
                        errorcode = objview.add(str_formversionid, str_viewid, Convert.ToInt32(str_loadstatus));
                        if (errorcode != 0)
                        {
                            return errorcode;
                        }
                    }
                }
                objNodes = null;
                objview.Dispose();
                objview = null;
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                errorcode = -1;
            }

            return errorcode;
        }

        /// <summary>
        /// Recreates revisions from the Revision rows. Existing revisions of the version are
        /// deleted once, before the first row, because errorcode serves as a row counter that is 0
        /// only then. The return value is the result of the last add, or 0 when there are no rows.
        /// </summary>
        private int addformrevision(string str_formid, string str_formversionid, ref XmlDocument obj_xmldoc)
        {
            int errorcode = 0;
            string str_revisionno = "";
            string str_comment = "";
            string str_userid = "";
            string str_defaultuserid = "";
            int cnt = 0;

            try
            {
                revision objrevision = new revision();
                objrevision.db = this.obj_db;
                objrevision.loggedinuser = this.obj_logginuser;

                XmlNodeList objNodes = obj_xmldoc.SelectNodes("//Object/Form/Revision/row");
                if (objNodes.Count > 0)
                {
                    foreach (XmlNode obj_node in objNodes)
                    {
                        Fendetec.Util.xmlutil.getattribute(null, obj_node, "revisionno", out str_revisionno);
                        Fendetec.Util.xmlutil.getattribute(null, obj_node, "comment", out str_comment);
                        Fendetec.Util.xmlutil.getattribute(null, obj_node, "userid", out str_userid);
                        // Each revision is added under the mapped user from checkUserId; the
                        // exported revision number is read but not passed to add.
                        str_defaultuserid = this.checkUserId(str_userid);
                        if (errorcode == 0 && this.ifexists == true)
                        {
                            objrevision.delete(str_formversionid);

                        }
                        // The first nonzero add result is returned at once, leaving the revisions
                        // added so far in place.
                        cnt = objrevision.add(str_formversionid, str_defaultuserid, str_comment);
                        if (cnt != 0)
                        {
                            return cnt;
                        }
                        errorcode++;
                    }
                }
                objNodes = null;
                objrevision.Dispose();
                objrevision = null;
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                cnt = -1;
            }

            return cnt;
        }

        private int addsecurity(string str_versionid, string str_formid, ref XmlDocument obj_xmldoc)
        {
            int errorcode = -1;
            try
            {
                string str_xml = "";
                // A document without a Securities element throws here; the catch logs it and -1 is
                // returned.
                str_xml = obj_xmldoc.SelectSingleNode("//Object/Form/Securities").OuterXml.ToString();
                errorcode = this.addrights(str_xml, str_versionid, str_formid);
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
            }
            return errorcode;
        }

        /// <summary>
        /// Recreates each Security element: an existing security with the same id is deleted and
        /// added again with that id, the allow and deny user lists are saved, and Update-type
        /// securities also get their update lists and parameter conditions. int_retval starts as
        /// InvalidSecurity and becomes 0 once the loop finishes.
        /// </summary>
        private int addrights(string str_xml, string str_formversionid, string str_formid)
        {
            int int_retval = (int)Fendetec.Util.glbfunctions.errorcodes.InvalidSecurity;
            XmlDocument objXmlDoc = new XmlDataDocument();
            XmlNode objNode;
            XmlNodeList objNodes;
            string str_defaultuserid = "";
            try
            {
                objXmlDoc.XmlResolver = null;
                objXmlDoc.LoadXml(str_xml);
                objNodes = objXmlDoc.SelectNodes("//Security");

                datasecurity obj_security = new datasecurity();
                obj_security.db = this.obj_db;
                obj_security.loggedinuser = this.obj_logginuser;
                if (objNodes.Count > 0)
                {
                    for (int i = 0; i < objNodes.Count; i++)
                    {
                        string str_id = string.Empty;
                        string str_name = string.Empty;
                        string str_type = string.Empty;
                        string str_creator = string.Empty;
                        string str_updateuserids = "";
                        string str_updatedenyuserids = "";
                        string str_allowusers = "";
                        string str_denyusers = "";
                        string str_action = "";
                        int int_action=0;
                        objNode = objNodes.Item(i);
                        Fendetec.Util.xmlutil.getattribute(null, objNode, "id", out str_id);
                        Fendetec.Util.xmlutil.getattribute(null, objNode, "name", out str_name);
                        Fendetec.Util.xmlutil.getattribute(null, objNode, "type", out str_type);
                        Fendetec.Util.xmlutil.getattribute(null, objNode, "creator", out str_creator);
                        Fendetec.Util.xmlutil.getattribute(null, objNode, "action", out str_action);

                        str_defaultuserid = this.checkUserId(str_creator);
                        // A missing or non-numeric action attribute leaves int_action at 0.
                        int.TryParse(str_action, out int_action);

                        // Only the first Create/Allow, Create/Deny, Update/Allow and Update/Deny
                        // element of each Security is used, and its inner XML is passed as it is.
                        System.Xml.XmlNodeList objNodes1 = objNode.SelectNodes("Create/Allow");
                        if (objNodes1.Count > 0)
                        {
                            str_allowusers = objNodes1.Item(0).InnerXml;
                        }
                        objNodes1=null;


                        System.Xml.XmlNodeList objNodes2 = objNode.SelectNodes("Create/Deny");
                        if (objNodes2.Count > 0)
                        {
                            str_denyusers = objNodes2.Item(0).InnerXml;
                        }
                        objNodes2 = null;

                        System.Xml.XmlNodeList objNodes3 = objNode.SelectNodes("Update/Allow");
                        if (objNodes3.Count > 0)
                        {
                            str_updateuserids = objNodes3.Item(0).InnerXml;
                        }
                        objNodes3 = null;

                        System.Xml.XmlNodeList objNodes4 = objNode.SelectNodes("Update/Deny");
                        if (objNodes4.Count > 0)
                        {
                            str_updatedenyuserids = objNodes4.Item(0).InnerXml;
                        }
                        objNodes4 = null;


                        datasecurity obj_datasecurity = null;
                        // Deleting before adding lets the security be recreated under the exported
                        // id instead of creating a second one.
                        obj_security.load(str_id);
                        if (obj_security.ifexists == true)
                        {
                            obj_security.delete();
                        }
                        obj_security.Close();
                        int_retval = obj_security.add(str_name, versionid, str_defaultuserid, Convert.ToInt32(str_type), str_id, int_action, out obj_datasecurity);
                        // saveusers receives 0 for an allow list and 1 for a deny list.
                        obj_datasecurity.saveusers(str_allowusers,0);
                        obj_datasecurity.saveusers(str_denyusers, 1);
                        
                        // The type attribute must be numeric, or Convert.ToInt32 throws; only the
                        // Update type stores update users and parameters.
                        if (Convert.ToInt32(str_type) == (int)Fendetec.Util.glbfunctions.formdatasecuritytype.Update)
                        {
                            obj_datasecurity.saveusers(str_updateuserids, 0);
                            obj_datasecurity.saveusers(str_updatedenyuserids, 1);
                            this.save_parameter(str_id, objXmlDoc, obj_datasecurity);
                        }
                        obj_datasecurity.Dispose();
                        obj_datasecurity = null;
                    }
                }
                int_retval = 0;

                obj_security.Dispose();
                obj_security = null;

                objNode = null;
                objNodes = null;
                objXmlDoc = null;
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
            }
            finally
            {
                objNodes = null;
                objXmlDoc = null;
            }

            return int_retval;
        }

        private void save_parameter(string str_securityid, XmlDocument obj_docXML, datasecurity obj_datasecurity)
        {
            // The security id is placed inside the XPath predicate, so it selects the Parameter
            // elements of that one Security.
            XmlNodeList objNodes = obj_docXML.SelectNodes("//Securities/Security[@id='" + str_securityid + "']/Update/Parameters/Parameter");
            if (objNodes.Count > 0)
            {
                XmlNode objNode;
                for (int i = 0; i < objNodes.Count; i++)
                {
                    objNode = objNodes.Item(i);
                    string str_paramname = string.Empty;
                    string str_condtype = string.Empty;
                    string str_conditiontext = string.Empty;
                    string str_conditionextend = string.Empty;
                    string str_conditionexttype = string.Empty;
                    Fendetec.Util.xmlutil.getattribute(null, objNode, "id", out str_paramname);
                    Fendetec.Util.xmlutil.getattribute(null, objNode, "condtype", out str_condtype);
                    Fendetec.Util.xmlutil.getattribute(null, objNode, "conditiontext", out str_conditiontext);
                    Fendetec.Util.xmlutil.getattribute(null, objNode, "conditionextend", out str_conditionextend);
                    Fendetec.Util.xmlutil.getattribute(null, objNode, "conditionexttype", out str_conditionexttype);

                    // Each parameter gets its position in the list as its order and a new unique
                    // id from the user's id; the other arguments are fixed values.
                    obj_datasecurity.adddataparameter(str_paramname, str_condtype, str_conditiontext, str_conditionextend, i, str_conditionexttype, 0, "", 1, Fendetec.Util.glbfunctions.getuniquenumber(this.obj_logginuser.user_kid));

                }
            }
            objNodes = null;
        }

        private void getnodevalue(XmlDocument obj_xmldoc, string str_selnode, out string str_value)
        {
            // Returns the inner text of the first node the XPath selects, or an empty string when
            // none matches.
            string str_retval = string.Empty;
            XmlNodeList objXmlNodelist = obj_xmldoc.SelectNodes(str_selnode);
            if (objXmlNodelist.Count > 0)
            {
                str_retval = objXmlNodelist.Item(0).InnerText;
            }
            objXmlNodelist = null;
            str_value = str_retval;
        }

        private int createform(XmlDocument obj_xmldoc, string str_formid)
        {
            int errorcode = -1;
            try
            {
                // Creating a form means reading the XML's form data with the Add action, which
                // calls addform with the given id.
                errorcode = this.getformdata(obj_xmldoc, "Add", str_formid);
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Forms.publishform.import", "");
            }
            return errorcode;
        }

        private int editform(XmlDocument obj_xmldoc)
        {
            int errorcode = -1;
            try
            {
                // Editing reads the same data with the Edit action, which only reloads the loaded
                // form by its id.
                errorcode = this.getformdata(obj_xmldoc, "Edit", this.formid);
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
            }
            return errorcode;
        }

        private int getformdata(XmlDocument obj_xmldoc, string str_action, string str_formid)
        {
            int errorcode = -1;
            string str_formname = "";
            string str_createdby = "";
            // The value named as a mode is the Dynamic form type, which addform stores as
            // form_type.
            string str_formmode = "" + (int)Fendetec.Util.glbfunctions.formtypes.Dynamic + "";
            string str_formhtml = "";
            string str_formmodel = "";
            string str_formscript = "";
            string str_defaultcreator = "";
            string str_connectionname = "";
            string str_dataset = "";
            string str_displayname = "";
            string str_formlocaleid = "";
            try
            {

                XmlNode objXmlNode = obj_xmldoc.SelectSingleNode("//Object");

                XmlNode objFormNode = obj_xmldoc.SelectSingleNode("//Object/Form");
                Fendetec.Util.xmlutil.getattribute(null, objFormNode, "createdby", out str_createdby);
                Fendetec.Util.xmlutil.getattribute(null, objFormNode, "name", out str_formname);
                Fendetec.Util.xmlutil.getattribute(null, objFormNode, "displayname", out str_displayname);
                Fendetec.Util.xmlutil.getattribute(null, objFormNode, "formlocaleid", out str_formlocaleid);
                Fendetec.Util.xmlutil.getattribute(null, objFormNode, "connectionid", out str_connectionname);
                Fendetec.Util.xmlutil.getattribute(null, objFormNode, "tablename", out str_dataset);
                Fendetec.Util.xmlutil.getvalue(null, objFormNode, "Html", out str_formhtml);
                Fendetec.Util.xmlutil.getvalue(null, objFormNode, "Model", out str_formmodel);
                Fendetec.Util.xmlutil.getvalue(null, objFormNode, "Script", out str_formscript);

                objFormNode = null;
                // The exported creator is mapped to a local user before it is passed to addform.
                str_defaultcreator = this.checkUserId(str_createdby);
                if (str_action == "Edit")
                {
                    errorcode = this.loadby_form(str_formid);
                }
                else
                {
                    errorcode = this.addform(str_formname, str_displayname, str_formid, str_defaultcreator, str_formmode, str_connectionname, str_dataset, str_formlocaleid);
                    // A result of 1 from addform is treated as success; the form is then loaded by
                    // id whatever the result.
                    if (errorcode == 1)
                    {
                        errorcode = 0;
                    }
                    this.loadby_form(str_formid);
                }
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
            }
            return errorcode;
        }


        // function to get the installed directory
        private string getinstalleddir()
        {
            // Reads installeddirectory from the installedgroup/installedsection configuration
            // section; a missing section makes this throw.
            return ((System.Collections.Specialized.NameValueCollection)System.Configuration.ConfigurationSettings.GetConfig("installedgroup/" + "installedsection"))["installeddirectory"].ToString();
        }

        // function to escape a value for a sql string literal
        private static string escapesql(string str_value)
        {
            // Doubles single quotes for use inside a SQL string literal; null stays null, which
            // string concatenation then treats as empty.
            if (str_value == null)
            {
                return null;
            }
            return str_value.Replace("'", "''");
        }

        // function to check that an order by value consists of column names only
        private static bool isorderbycolumn(string str_value)
        {
            // Only letters, digits, underscore, dot and comma are accepted, so spaces and keywords
            // like desc are rejected; an empty string returns true because the loop never runs.
            foreach (char c in str_value)
            {
                if (!char.IsLetterOrDigit(c) && c != '_' && c != '.' && c != ',')
                {
                    return false;
                }
            }
            return true;
        }

        public int getallparameter(string str_element, out DataSet obj_dataset)
        {
            int errorcode = -1;
            obj_dataset = null;
            string str_sql = "";
            try
            {
                // Returns up to 10 distinct element ids that start with the given text, from every
                // form and version, in ascending order; % and _ in the text act as LIKE wildcards,
                // and a null value throws and gives -1.
                str_sql = "select distinct top 10 form_parameter.element_id from " + this.obj_db.configdb + "form_parameter form_parameter "+this.obj_db.nolock+" where form_parameter.element_id like '" + str_element.Replace("'", "''") + "%' order by form_parameter.element_id asc";
                errorcode = this.obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Forms.publishform.getallparameter", str_sql);
                errorcode = -1;
            }
            return errorcode;
        }

        // For Language tags

        public int exporttags(out string str_text)
        {
            // Builds CSV text for translating tags: a header of five fixed columns followed by the
            // portal language names, then one line per tag of the form's parameters and of its
            // actions.
            str_text = "";
            int errorcode = -1;
            string str_langs = "";
            System.Text.StringBuilder obj_sb = new System.Text.StringBuilder();
            try
            {
                obj_sb.Append("Objectid,Objecttype,Objectname,Displayname,Tagname");
                str_langs = this.getlanguagenames();
                // The blank line after the header is written only when languages exist; without
                // them the first data line follows the header directly.
                if (str_langs != "")
                {
                    obj_sb.Append(",");
                    obj_sb.Append(str_langs);
                    obj_sb.Append("\n\n");
                }

                // Action tags are added only when the parameter tags succeeded, and errorcode
                // reports the last step that ran.
                errorcode = this.getparameterstags(ref obj_sb, this.formid, "" + (int)Fendetec.Util.glbfunctions.objecttypes.FormParameter + "", "form", this.displayname);
                if (errorcode == 0)
                {
                    errorcode = this.getparameterstags(ref obj_sb, this.formid, "" + (int)Fendetec.Util.glbfunctions.objecttypes.FormAction + "", "form", this.displayname);

                }
                str_text = obj_sb.ToString();
                obj_sb.Remove(0, obj_sb.Length);
                obj_sb = null;
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Forms.publishform.exporttags", "");
                errorcode = -1;
            }
            return errorcode;
        }


        /// <summary>
        /// Appends one CSV line per tag row: object id, type, name, display name and the row's
        /// values. When no tags exist, a single line without tag values is written, so each object
        /// appears at least once.
        /// </summary>
        private int getparameterstags(ref System.Text.StringBuilder obj_sb, string str_objectid, string str_objecttype, string str_object, string str_displayname)
        {
            int errorcode = -1;
            DataSet ds_tags = null;
            bool bool_found = false;
            string str_tags = "";
            try
            {
                errorcode = this.getobjecttags(str_objectid, str_objecttype, out ds_tags);
                if (ds_tags != null)
                {
                    if (ds_tags.Tables[0].Rows.Count > 0)
                    {
                        for (int j = 0; j < ds_tags.Tables[0].Rows.Count; j++)
                        {
                            str_tags = this.getlangtagvalue(ref ds_tags, j);
                            obj_sb.Append(str_objectid + "," + str_objecttype + "," + str_object + "," + str_displayname + "," + str_tags + "\n");
                        }
                    }
                    else
                    {
                        bool_found = true;
                    }
                }
                else
                {
                    bool_found = true;
                }
                if (bool_found == true)
                {
                    obj_sb.Append(str_objectid + "," + str_objecttype + "," + str_object + "," + str_displayname + "\n");
                }
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Forms.publishform.getparameterstags", "");
                errorcode = -1;
            }
            return errorcode;
        }

        /// <summary>
        /// Joins every column of one row with commas and writes empty values as a single space, so
        /// the column count stays visible. For example, a row ("t1", "", "x") gives "t1, ,x".
        /// </summary>
        private string getlangtagvalue(ref System.Data.DataSet obj_ds, int int_rowindex)
        {
            string str_retval = "";
            string str_value = "" ;

            if (obj_ds != null && obj_ds.Tables[0].Columns.Count > 0)
            {
                for (int i = 0; i < obj_ds.Tables[0].Columns.Count; i++)
                {
                    if (str_value != "")
                    {
                        str_value += ",";
                    }
                    str_retval = obj_ds.Tables[0].Rows[int_rowindex][i].ToString();
                    if (str_retval == "" || str_retval == null)
                    {
                        str_value += " ";
                    }
                    else
                    {
                        str_value += obj_ds.Tables[0].Rows[int_rowindex][i].ToString();
                    }
                }
            }
            return str_value;
        }

        private string getlanguagenames()
        {
            // Returns the language names from column 1 of the portal language list, joined by
            // commas, or an empty string when there are none.
            string str_retval = "";
            DataSet ds_lang = null;
            Fendetec.Portal.portallanguage obj_lang = new Portal.portallanguage();
            obj_lang.db = this.obj_db;
            obj_lang.getportallanguages(out ds_lang);
            obj_lang.Dispose();

            if (ds_lang != null)
            {
                if (ds_lang.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < ds_lang.Tables[0].Rows.Count; i++)
                    {
                        if (str_retval != "")
                        {
                            str_retval += ",";
                        }
                        str_retval += ds_lang.Tables[0].Rows[i][1].ToString();
                    }
                }
                ds_lang.Clear();
                ds_lang.Dispose();
            }
            ds_lang = null;
            return str_retval;
        }

        /// <summary>
        /// Fetches the language tags of one object id and type through globaltagbytag; the caller
        /// owns the returned DataSet.
        /// </summary>
        private int getobjecttags(string str_objectid, string str_objecttype, out DataSet obj_ds)
        {
            obj_ds = null;
            int errorcode = -1;
            try
            {

                Fendetec.Global.globaltagbytag obj_tag = new Global.globaltagbytag();
                obj_tag.db = this.obj_db;
                obj_tag.loggedinuser = this.obj_logginuser;
                obj_tag.objectid = str_objectid;
                obj_tag.objecttype = str_objecttype;
                errorcode = obj_tag.getlangtag(out obj_ds);
                obj_tag.Dispose();
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Forms.publishform.getobjecttags", "");
                errorcode = -1;
            }
            return errorcode;
        }


        /// <summary>
        /// On the first call with true, the loaded DataSet is disposed and all references cleared;
        /// the db and user objects are only set to null, not disposed.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {

            if (!IsDisposed)
            {
                if (disposedStatus)
                {

                    obj_logginuser = null;
                    obj_db = null;

                    if (obj_dataset != null) obj_dataset.Dispose();
                    obj_dataset = null;

                    IsDisposed = true;



                }
            }

        }

        public void Dispose()
        {

            // Runs the managed cleanup and tells the garbage collector that no finalization is
            // needed for this instance.
            Dispose(true);
            GC.SuppressFinalize(this);

        }

    }
}
