/*
 * Holds one audit template row in a private DataSet and reads, inserts, updates and deletes rows
 * in the template table and its two parameter tables through the karomidb set in db. A caller sets
 * db and loggedinuser, then fills the row either with load, which queries by id joined to the
 * creator's user row, or with datarow, which copies one row from an existing result set. The
 * read-only accessors then read that row by column position, so their indexes must match the order
 * in selectedcolumns. Database methods return an int status where zero means success, and they log
 * caught exceptions instead of rethrowing them.
 */
using System;
using Fendetec.Security;
using Fendetec.Util;
using System.Data;

namespace Fendetec.Messaging
{
    public class audittemplate : IDisposable
    {
        /// <summary>
        /// Used for every query and for error logging; it must be set before any database method
        /// runs, because it is dereferenced directly.
        /// </summary>
        private karomidb obj_db;
        /// <summary>
        /// Supplies user_kid for new ids and the creator column in add, and is handed on to objects
        /// created by add and raisevent.
        /// </summary>
        private user obj_user;
        /// <summary>
        /// Holds at most the row this object represents; the accessors read only the first row of
        /// the first table. It is null until load or datarow fills it and is cleared by Dispose.
        /// </summary>
        private DataSet obj_dataset;

        public audittemplate()
	    {
	    }
        public karomidb db
        {
            set
            {
                this.obj_db = value;
            }
            get
            {
                return this.obj_db;
            }
        }
        public user loggedinuser
        {
            set
            {
                this.obj_user = value;
            }
            get
            {
                return this.obj_user;
            }
        }

        /// <summary>
        /// Clone copies the parent's schema without its rows, and ImportRow then adds a copy of the
        /// given row. The result is a one-row DataSet owned by this object, so the parent can be
        /// disposed afterwards without affecting it.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            this.obj_dataset = obj_parentdataset.Clone();
            this.obj_dataset.Tables[0].ImportRow(obj_row);
        }
        //properties

        public bool ifexists
        {
            get
            {
                // Every accessor checks this first, so an unloaded object, or a load that matched
                // nothing, yields null or 0 instead of throwing on Rows[0].
                if (this.obj_dataset != null && this.obj_dataset.Tables[0].Rows.Count > 0)
                    return true;
                else
                    return false;
            }
        }
        /// <summary>
        /// Index 0 is template_id in selectedcolumns; reordering that list shifts what every
        /// positional accessor below returns.
        /// </summary>
        public String id
        {
            get
            {
                if (this.ifexists)
                    return this.obj_dataset.Tables[0].Rows[0][0].ToString();
                else
                    return null;
            }
        }

        public String name
        {
            get
            {
                if (this.ifexists)
                    return this.obj_dataset.Tables[0].Rows[0][1].ToString();
                else
                    return null;
            }
        }

        /// <summary>
        /// Index 2 is template_creator, the creator's user key.
        /// </summary>
        public String createdbyid
        {
            get
            {
                if (this.ifexists)
                    return this.obj_dataset.Tables[0].Rows[0][2].ToString();
                else
                    return null;
            }
        }
        /// <summary>
        /// Index 3 is portal_user.user_lastname from the join, so this returns the creator's last
        /// name rather than the key held in createdbyid.
        /// </summary>
        public String createdby
        {
            get
            {
                if (this.ifexists)
                    return this.obj_dataset.Tables[0].Rows[0][3].ToString();
                else
                    return null;
            }
        }
        public String createddate
        {
            get
            {
                if (this.ifexists)
                    return this.obj_dataset.Tables[0].Rows[0][4].ToString();
                else
                    return null;
            }
        }

        public String messagebody
        {
            get
            {
                if (this.ifexists)
                    return this.obj_dataset.Tables[0].Rows[0][5].ToString();
                else
                    return null;
            }
        }
        public String objecttype
        {
            get
            {
                if (this.ifexists)
                    return this.obj_dataset.Tables[0].Rows[0][6].ToString();
                else
                    return null;
            }
        }

        public String moduleid
        {
            get
            {
                if (this.ifexists)
                    return this.obj_dataset.Tables[0].Rows[0][7].ToString();
                else
                    return null;
            }
        }

        /// <summary>
        /// Aliases template columns into a generic object shape for getallobjects. mode and
        /// module_linked are constant zeros, and objecttype and moduleid are the same literals that
        /// raisevent passes to addevent.
        /// </summary>
        public String allobjectscolumn
        {
            get
            {
                string str_columns = "portal_msg_audit_template.template_id \"primaryid\"";
                     str_columns += ",portal_msg_audit_template.template_id \"objectid\"";
                     str_columns += ",portal_msg_audit_template.template_name \"objectname\"";
                     str_columns += ",portal_msg_audit_template.template_name \"displayname\"";
                     str_columns += ",portal_msg_audit_template.template_creator \"createdby\"";
                     str_columns += ",portal_msg_audit_template.template_created_date \"createddate\"";
                     str_columns += ",0 \"mode\"";
                     str_columns += ",0 \"module_linked\"";
                     str_columns += ",cast('2202' as varchar(20)) \"objecttype\"";
                     str_columns += ",cast('22' as varchar(20)) \"moduleid\"";
                     return str_columns;
            }
        }

        /// <summary>
        /// Reads by column name rather than position. TryParse leaves 0 when the value is not an
        /// integer (a DBNull converts to an empty string), so 0 is returned both for an unloaded
        /// object and for an unparseable value.
        /// </summary>
        public int AccessType
        {
            get
            {
                if(this.ifexists)
                {
                    int intAccessType = 0;
                    int.TryParse(this.obj_dataset.Tables[0].Rows[0]["access_type"].ToString(), out intAccessType);
                    return intAccessType;
                }
                return 0;               
            }
        }
        
        /// <summary>
        /// The order fixes the positional indexes used by the accessors. tenant_id (8) and
        /// access_type (9) have no positional accessor, and audittemplatelist reuses this list so
        /// its rows fit the same accessors.
        /// </summary>
        public String selectedcolumns
        {
            get
            {
                string str_columns = "portal_msg_audit_template.template_id";
                str_columns += ",portal_msg_audit_template.template_name";
                str_columns += ",portal_msg_audit_template.template_creator";
                str_columns += ",portal_user.user_lastname";
                str_columns += ",portal_msg_audit_template.template_created_date";
                str_columns += ",portal_msg_audit_template.message_body";
                str_columns += ",portal_msg_audit_template.object_type";
                str_columns += ",portal_msg_audit_template.module_id";
                str_columns += ",portal_msg_audit_template.tenant_id";
                str_columns += ",portal_msg_audit_template.access_type";
                return str_columns;
            }
        }

        /// <summary>
        /// Builds a select by id with single quotes doubled, and GetDataSet writes straight into
        /// obj_dataset. Because of the inner join to portal_user, a template whose creator has no
        /// user row returns no rows, and ifexists stays false even when the status is 0. If
        /// GetDataSet throws, the status stays -1.
        /// </summary>
        public int load(String str_templateid)
        {
            int intreturn = -1;
            string strsql = String.Empty;
            try
            {
                strsql = "Select " + selectedcolumns + " ";
                strsql += "from ";
                strsql += obj_db.configdb + "portal_msg_audit_template portal_msg_audit_template " + obj_db.nolock + " ";
                strsql += "inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on portal_user.user_kid=portal_msg_audit_template.template_creator ";
                strsql += " where portal_msg_audit_template.template_id = '" + str_templateid.Replace("'","''") + "' ";
                intreturn = obj_db.GetDataSet(strsql, out this.obj_dataset);
                if (intreturn != 0)
                    return intreturn;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Messaging.audittemplate.load", strsql);
            }
            return intreturn;
        }
        /// <summary>
        /// Returns 1001 if any template already has this name; the count query has no tenant
        /// filter, so names are checked across all tenants. On success, obj_newaudit is a freshly
        /// loaded copy that the caller owns and should dispose.
        /// </summary>
        public int add(String str_templatename, String str_messagebody, string str_objecttype, string str_moduleid, int int_accesstype, out audittemplate obj_newaudit)
        {
            obj_newaudit = null;
            string strsql = "";
            string str_rows = "";
            String str_guid = "";
            int intreturn = -1;
            try
            {
                //look for duplicate records
                strsql = "Select Count(*) from " + obj_db.configdb + "portal_msg_audit_template " + obj_db.nolock + " Where template_name = N'" + str_templatename.Replace("'","''") + "'";
                intreturn = obj_db.GetSingleValue(strsql, 0, out str_rows);
                if (Convert.ToInt32(str_rows) > 0)
                    return 1001;

                // The new id comes from glbfunctions.getuniquenumber seeded with the user key, so
                // loggedinuser must be set. The date is taken from the server through getdate(),
                // and the tenant comes from obj_db.
                str_guid = Fendetec.Util.glbfunctions.getuniquenumber(obj_user.user_kid.ToString());
                strsql = "insert into " + obj_db.configdb + "portal_msg_audit_template " + obj_db.rowlock + "(template_id,template_name,template_creator,template_created_date,message_body,object_type,module_id,tenant_id,access_type) values ";
                strsql += "('"+str_guid+"',N'" + str_templatename.Replace("'", "''") + "','" + obj_user.user_kid + "',getdate(),'" + str_messagebody.Replace("'", "''") + "','" + str_objecttype.Replace("'", "''") + "','" + str_moduleid.Replace("'", "''") + "','" + obj_db.tenantid + "'," + int_accesstype + ")";
                intreturn = obj_db.Execute(strsql);
                // Reloading by the new id gives the caller the row as stored, including the joined
                // creator name and server date. If the insert fails, obj_newaudit stays null; if
                // only the reload fails, it is returned non-null together with that status.
                if (intreturn == 0)
                {
                    // reload and return
                    obj_newaudit = new audittemplate();
                    obj_newaudit.db = obj_db;
                    obj_newaudit.loggedinuser = obj_user;
                    intreturn = obj_newaudit.load(str_guid);
                    if (intreturn != 0)
                        return intreturn;
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Messaging.audittemplate.add", strsql);
            }
            return intreturn;
        }
        /// <summary>
        /// Returns 1003 when no row is loaded. The duplicate check excludes this template's own id:
        /// keeping the current name counts 0 and proceeds, while taking a name that another
        /// template already uses counts 1 and returns 1001.
        /// </summary>
        public int edit(String str_templatename, String str_messagebody, string str_objecttype, string str_moduleid, int int_accesstype)
        {
            string strsql = "";
            string str_rows = "";
            int intreturn = -1;
            try
            {
                if (!this.ifexists)
                    return 1003;

                //look for duplicate records
                strsql = "Select Count(*) from " + obj_db.configdb + "portal_msg_audit_template " + obj_db.nolock + " Where template_name = N'" + str_templatename.Replace("'", "''") + "' and template_id<>'" + id + "'";
                intreturn = obj_db.GetSingleValue(strsql, 0, out str_rows);
                if (Convert.ToInt32(str_rows) > 0)
                    return 1001;

                // A null message body becomes an empty string, and the update is limited to the
                // current tenant. obj_dataset is not refreshed, so the accessors keep the old
                // values until load is called again.
                strsql = "Update " + obj_db.configdb + "portal_msg_audit_template " + obj_db.rowlock + " set template_name=N'" + str_templatename.Replace("'", "''") + "',message_body='" + (str_messagebody ?? "").Replace("'", "''") + "',object_type='" + str_objecttype.Replace("'", "''") + "',module_id='" + str_moduleid.Replace("'", "''") + "',access_type="+int_accesstype+" where template_id='" + this.id.Replace("'", "''") + "' and tenant_id='" + obj_db.tenantid + "' ";
                intreturn = obj_db.Execute(strsql);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Messaging.audittemplate.edit", strsql);
            }
            return intreturn;
        }
        /// <summary>
        /// Deletes the parameter rows, then the search parameter rows, then the template, and stops
        /// at the first nonzero status, leaving later tables untouched. Returns 1003 when no row is
        /// loaded, and the cached row stays in obj_dataset after a delete.
        /// </summary>
        public int delete()
        {
            String str_mainsql = "";
            int int_returnvalue = -1;
            try
            {
                if (this.ifexists)
                {
                    // The children go first because tenanttemplatecondition finds them through the
                    // template row; deleting the template first would make that subquery match
                    // nothing and leave the parameter rows behind.
                    str_mainsql = "delete from " + obj_db.configdb + "portal_msg_audit_parameter " + obj_db.rowlock + " where " + tenanttemplatecondition();
                    int_returnvalue = obj_db.Execute(str_mainsql);
                    if (int_returnvalue != 0)
                        return int_returnvalue;

                    str_mainsql = "delete from " + obj_db.configdb + "portal_msg_audit_searchparameter " + obj_db.rowlock + " where " + tenanttemplatecondition();
                    int_returnvalue = obj_db.Execute(str_mainsql);
                    if (int_returnvalue != 0)
                        return int_returnvalue;

                    str_mainsql = "delete from " + obj_db.configdb + "portal_msg_audit_template " + obj_db.rowlock + " where template_id ='" + this.id.Replace("'", "''") + "' and tenant_id='" + obj_db.tenantid + "'";
                    int_returnvalue = obj_db.Execute(str_mainsql);
                    if (int_returnvalue != 0)
                        return int_returnvalue;
                    
                }
                else
                    return 1003;

            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Messaging.audittemplate.delete", str_mainsql);
            }
            return int_returnvalue;
        }
        /// <summary>
        /// Selects every template row in the config database with no tenant or other filter, shaped
        /// by allobjectscolumn; the caller owns the returned DataSet.
        /// </summary>
        public int getallobjects(out DataSet obj_auditds)
        {
            obj_auditds = null;
            String str_mainsql = "";
            int int_returnvalue = -1;
            try
            {

                str_mainsql = "select " + allobjectscolumn + " from " + this.obj_db.configdb + "portal_msg_audit_template portal_msg_audit_template " + this.obj_db.nolock + "";
                    
                int_returnvalue = this.obj_db.GetDataSet(str_mainsql, out obj_auditds);
                
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Messaging.audittemplate.getallobjects", "");
            }
            return int_returnvalue;
        }
        /// <summary>
        /// Reads from defaultdb rather than configdb. str_xml stays empty if the call throws.
        /// </summary>
        public int getobjectxml(String str_objecttype, out String str_xml)
        {
            str_xml = "";
            string strsql = "";
            int intreturn = -1;
            try
            {
                strsql = "select object_xml from " + obj_db.defaultdb + "portal_msg_objects portal_msg_objects " + obj_db.nolock + " where object_type='" + str_objecttype.Replace("'", "''") + "'";
                intreturn = obj_db.GetSingleValue(strsql, 0, out str_xml);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Messaging.audittemplate.getobjectxml", "");
            }
            return intreturn;
        }
        /// <summary>
        /// Removes every parameter row of this template within the current tenant and returns 1003
        /// when no row is loaded. addparameters only appends, so replacing the list means calling
        /// this first and then addparameters once per entry.
        /// </summary>
        public int truncateparameters()
        {
            string strsql = "";
            int intreturn = -1;
            try
            {
                if (this.ifexists)
                {
                    strsql = "delete from " + obj_db.configdb + "portal_msg_audit_parameter " + obj_db.rowlock + " where " + tenanttemplatecondition();
                    intreturn = obj_db.Execute(strsql);
                }
                else
                    return 1003;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Messaging.audittemplate.truncateparameters", strsql);
            }
            return intreturn;	
        }
        /// <summary>
        /// Uses INSERT ... SELECT from the template table filtered by id and tenant, so nothing is
        /// inserted when the template belongs to another tenant, yet Execute's status is still
        /// returned. With no row loaded, id is null, Replace throws, and the logged exception
        /// leaves -1.
        /// </summary>
        public int addparameters(String str_parameterid, int int_orderid)
        {
            string strsql = "";
            int intreturn = -1;
            try
            {
                strsql = "insert into " + obj_db.configdb + "portal_msg_audit_parameter " + obj_db.rowlock + "(template_id,parameter_id,orderid,isdefault) ";
                strsql += "select template_id,N'" + str_parameterid.Replace("'","''") + "'," + int_orderid + ",0 from " + obj_db.configdb + "portal_msg_audit_template portal_msg_audit_template " + obj_db.nolock + " where template_id='" + this.id.Replace("'", "''") + "' and tenant_id='" + obj_db.tenantid + "'";
                intreturn = obj_db.Execute(strsql);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Messaging.audittemplate.addparameters", strsql);
            }
            return intreturn;
        }
        /// <summary>
        /// Rows come back ordered by orderid and are filtered by template_id alone, not by tenant;
        /// the caller owns obj_ds.
        /// </summary>
        public int getparameters(out DataSet obj_ds)
        {
            obj_ds = null;
            string strsql = "";
            int intreturn = -1;
            try
            {
                strsql = "select template_id,parameter_id,orderid from " + obj_db.configdb + "portal_msg_audit_parameter portal_msg_audit_parameter " + obj_db.nolock + " where template_id='" + this.id + "' order by orderid";
                intreturn = obj_db.GetDataSet(strsql, out obj_ds);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Messaging.audittemplate.getparameters", "");
            }
            return intreturn;
        }

        //search parameters
        public int truncate_searchparameters()
        {
            string strsql = "";
            int intreturn = -1;
            try
            {
                if (this.ifexists)
                {
                    // Mirrors truncateparameters for the search parameter table, with the same
                    // 1003 return when no row is loaded.
                    strsql = "delete from " + obj_db.configdb + "portal_msg_audit_searchparameter " + obj_db.rowlock + " where " + tenanttemplatecondition();
                    intreturn = obj_db.Execute(strsql);
                }
                else
                    return 1003;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Messaging.audittemplate.truncate_searchparameters", strsql);
            }
            return intreturn;	
        }
        /// <summary>
        /// Follows the same INSERT ... SELECT pattern as addparameters, so rows are added only when
        /// the template belongs to the current tenant.
        /// </summary>
        public int addsearchparameters(String str_parameterid, int int_orderid)
        {
            string strsql = "";
            int intreturn = -1;
            try
            {
                strsql = "insert into " + obj_db.configdb + "portal_msg_audit_searchparameter " + obj_db.rowlock + "(template_id,parameter_id,orderid,isdefault) ";
                strsql += "select template_id,N'" + str_parameterid.Replace("'", "''") + "'," + int_orderid + ",0 from " + obj_db.configdb + "portal_msg_audit_template portal_msg_audit_template " + obj_db.nolock + " where template_id='" + this.id.Replace("'", "''") + "' and tenant_id='" + obj_db.tenantid + "'";
                intreturn = obj_db.Execute(strsql);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Messaging.audittemplate.addsearchparameters", strsql);
            }
            return intreturn;
        }
        /// <summary>
        /// Ordered by orderid, like getparameters.
        /// </summary>
        public int getsearchparameters(out DataSet obj_ds)
        {
            obj_ds = null;
            string strsql = "";
            int intreturn = -1;
            try
            {
                strsql = "select template_id,parameter_id,orderid from " + obj_db.configdb + "portal_msg_audit_searchparameter portal_msg_audit_searchparameter " + obj_db.nolock + " where template_id='" + this.id + "' order by orderid";
                intreturn = obj_db.GetDataSet(strsql, out obj_ds);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Messaging.audittemplate.getsearchparameters", "");
            }
            return intreturn;
        }
       
        /// <summary>
        /// Returns a WHERE fragment that matches this template's id only if its template row
        /// belongs to obj_db.tenantid. This scopes deletes by tenant through the template table,
        /// without relying on a tenant column in the parameter tables.
        /// </summary>
        private String tenanttemplatecondition()
        {
            return "template_id in (select template_id from " + obj_db.configdb + "portal_msg_audit_template portal_msg_audit_template " + obj_db.nolock + " where template_id='" + this.id.Replace("'", "''") + "' and tenant_id='" + obj_db.tenantid + "')";
        }

        /// <summary>
        /// Requires a loaded row: Rows[0] is read before the try-free event call, so an unloaded
        /// object throws out of this method. The event body wraps the id, the fixed object type,
        /// the action id and the row converted by xform.converttoxform.
        /// </summary>
        public int raisevent(string str_actionid)
        {
            int intreturn = -1;
            string str_xform = "";
            string str_postxml = "";
            bool blnpublish = false;
            Fendetec.Util.xform.converttoxform(obj_dataset.Tables[0].Rows[0], "audit_template", out str_xform);
            str_postxml += "<Event>";
            str_postxml += "<source><objectid>" + this.id + "</objectid><objecttype>2202</objecttype><actionid>" + str_actionid + "</actionid><model>" + str_xform + "</model></source>";
            str_postxml += "</Event>";
            //call events.raise
            eventms obj_events = null;
            eventms obj_event;
            obj_event = new eventms();
            obj_event.db = this.obj_db;
            obj_event.loggedinuser = this.obj_user;
            intreturn = obj_event.addevent("22", this.id, "2202", str_actionid, 3, "", str_postxml, out obj_events, out blnpublish);
            // Any nonzero status from addevent is replaced by 221071. On success the status is 0
            // and both event objects are disposed.
            if (intreturn != 0)
            {
                intreturn = 221071;// error on  adding event
                return intreturn;
            }
            if(obj_events !=null)
            {
                obj_events.Dispose();
            }
            obj_events = null;
            obj_event.Dispose();
            obj_event = null;
            return intreturn;
        }       

        //Dispose applied.
        #region Dispose
        private bool IsDisposed;
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // The bulk of the clean-up code is implemented in Dispose(bool)
        protected virtual void Dispose(bool disposedStatus)
        {
            // The finalizer path, with false, does nothing, because referenced managed objects may
            // already be finalized. IsDisposed is set only on the true path.
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    this.obj_user = null;
                    this.obj_db = null;
                    if (this.obj_dataset != null)
                    {
                        // Disposing the owned DataSet is valid because datarow and load give this
                        // object its own instance.
                        this.obj_dataset.Dispose();
                    }
                    this.obj_dataset = null;
                    this.IsDisposed = true;
                }
            }
        }
        /// <summary>
        /// Runs only when Dispose was never called, since Dispose suppresses finalization.
        /// </summary>
        ~audittemplate()
        {
            Dispose(false);
        }
        #endregion
    }
}
