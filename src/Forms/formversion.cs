/*
 * Loads one form version row, joined with its form master and a localized display name, into a
 * DataSet and exposes its columns as properties. It then uses that loaded version to create, edit
 * and import form data records. A load method or datarow must run first, because id, formname and
 * the ifexists guard all read row 0 of the held DataSet. Record creation runs through the long add
 * overload, which the short add, addoredit and importdata all reach, and which drives a formdata
 * object through version creation, data update and optional check-in. Most methods return 0 on
 * success and pass other codes back; some log and rethrow exceptions, others log them and return
 * -1.
 */
using System;
using System.Data;
using System.Xml;

using Fendetec.Util;
using Fendetec.Forms;
using Fendetec.Security;
using System.Web;

namespace Fendetec.Forms
{
	/// <summary>
	/// Holds numeric codes as public constants. The same values repeat across groups: for example,
	/// 1 is new data, read access, add action, submit button and add operation, so the group has to
	/// be known from context. It implements IDisposable but owns nothing to release.
	/// </summary>
	public class formconstants:IDisposable
	{
        private bool IsDisposed = false;
        public const int FORM_DATA_NEW = 1;
        public const int FORM_DATA_CHECKOUT = 2;
        public const int FORM_DATA_CHECKIN = 3;
        public const int FORM_DATA_PUBLISH = 4;
        public const int FORM_DATA_UNDOCHECKOUT = 5;

        public const int FORM_STATE_NEWFORM = 0;
        public const int FORM_STATE_EDITED = 1;
        public const int FORM_STATE_PUBLISHED = 2;

        public const int FORM_DATA_CHECKOUTOUTBYANOTHERUSER = 5;
        public const int APPL_FRM_INVALIDOPERATION = 6;
               
        public const int FORM_ACCESS_READ = 1;
        public const int FORM_ACCESS_WRITE = 2;
        public const int FORM_ACCESS_MODIFY = 3;
        public const int FORM_ACCESS_FULLCONTROL = 4;
        
        public const int FORM_ACTIONS_ADDDATA = 1;
        public const int FORM_ACTIONS_VIEWDATA = 2;
        public const int FORM_ACTIONS_EDITDATA = 3;
        public const int FORM_ACTIONS_MODIFYDATA = 4;
        public const int FORM_ACTIONS_DELDATA = 5;
        
        public const int FORMS_BUTTON_SUBMIT = 1 ;
        public const int FORMS_BUTTON_CANCEL = 2;
        public const int FORMS_BUTTON_EDIT = 3;
        public const int FORMS_BUTTON_DELETE = 4;
        public const int FORMS_BUTTON_HOLD = 5;
        public const int FORMS_BUTTON_CUSTOM = 6;

        public const int FORM_XMLNODENOTEXIST = 101;

        public const int FORM_OPERATION_ADD = 1;
        public const int FORM_OPERATION_EDIT = 2;
        public const int FORM_OPERATION_DELETE = 3;
        //********** Dispose *************************

        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus == true)
                {
                    IsDisposed = true;
                }
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~formconstants() { Dispose(false); }
	}

	/// <summary>
	/// Wraps at most one loaded form version at a time. db and loggedinuser must be set before any
	/// query: SQL text is built from obj_db's database prefixes, lock hints and tenant id, and from
	/// obj_user's localeid and user_kid.
	/// </summary>
	public class formversion : IDisposable , Global.IFendetecObject
	{
        /// <summary>
        /// Supplies the database prefixes (configdb, datadb), lock hints, tenant id, date formats
        /// and the execute, query and logging calls used throughout.
        /// </summary>
        private Util.karomidb obj_db;
        /// <summary>
        /// Holds the single-row result of load, loadbyname, loadbyno or datarow. Every column
        /// property reads row 0 of its first table by ordinal.
        /// </summary>
        private DataSet obj_dataset;
        /// <summary>
        /// Current user; localeid picks the translated display-name column and user_kid feeds id
        /// generation and ownership fields.
        /// </summary>
        private Security.user obj_user;

        #region Public Methods and Properties

		public formversion()
		{
		}

        public Util.karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }
        public Security.user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }
        /// <summary>
        /// Fills the object from a row already fetched elsewhere instead of querying. It clones the
        /// parent's schema with no rows and imports obj_row, so the properties only read the right
        /// values if the parent's columns follow the same order as the load queries' select list.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }

        /// <summary>
        /// Makes a value fit inside a single-quoted SQL literal by doubling each quote, e.g. it's
        /// becomes it''s. A null passes through unchanged, and concatenating it yields an empty
        /// literal.
        /// </summary>
        private static string sqltext(string str_value)
        {
            if (str_value == null)
            {
                return str_value;
            }
            return str_value.Replace("'", "''");
        }
        
        /// <summary>
        /// Loads by version id. The select list order fixes the ordinals read by the properties
        /// below (0 form_name through 14 form_master.table_name). A nonzero GetDataSet code is
        /// returned as is; exceptions are logged with the SQL and rethrown.
        /// </summary>
        public int load(string str_id)
        {
            string str_sql = "";
            int int_retval = -1;
            try
            {
                // The display name is taken from the portal_tags column lang_ plus the user's
                // localeid (a localeid of en reads lang_en). coalesce falls back to
                // form_master.display_name when there is no FORM_NAME tag row or that column is
                // null, thanks to the left outer join.
                str_sql = " select form_master.form_name,form_master.form_id,form_master.form_mode,form_master.form_version,coalesce(portal_tags.lang_" +obj_user.localeid+ ",form_master.display_name) as 'display_name',"+
					"form_version.version_no,form_version.version_id,form_version.form_xml,form_master.form_model,form_version.form_script,form_master.key_field,"+
					"form_version.table_name,form_master.connection_id,form_version.external_xml,form_master.table_name from  " +
                obj_db.configdb + "form_version form_version " + obj_db.nolock + "  inner join " + obj_db.configdb + "form_master form_master " + obj_db.nolock + " on form_version.version_id= '" + sqltext(str_id) + "'  and form_version.form_id=form_master.form_id "+
				" left outer join "+obj_db.configdb + "portal_tags " + obj_db.dbalias + " portal_tags " + obj_db.nolock+" on portal_tags.object_id=form_master.form_id and portal_tags.tag_name='FORM_NAME'";

                int_retval = obj_db.GetDataSet(str_sql, out obj_dataset);
                if (int_retval != 0)
                {
                    return int_retval;
                }
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.Forms.formversion.load", str_sql);
                int_retval = -1;
                throw;
            }
            return int_retval;
        }

        /// <summary>
        /// Loads by form name rather than version id, and only the version whose version_no equals
        /// form_master.form_version. A null name throws at Replace, which is logged and rethrown.
        /// </summary>
        public int loadbyname(string str_name)
        {
            string str_sql = "";
            int int_retval = -1;
            try
            {
                str_sql = " select form_master.form_name,form_master.form_id,form_master.form_mode,form_master.form_version,coalesce(portal_tags.lang_" + obj_user.localeid + ",form_master.display_name) as 'display_name'," +
					"form_version.version_no,form_version.version_id,form_version.form_xml,form_master.form_model,form_version.form_script,form_master.key_field,"+
					"form_version.table_name,form_master.connection_id,form_version.external_xml,form_master.table_name from  " +obj_db.configdb + "form_version form_version " + obj_db.nolock + "  inner join " + obj_db.configdb + "form_master form_master " + obj_db.nolock + " on form_master.form_name= '" + str_name.Replace("'", "''") + "' and form_version.form_id=form_master.form_id and form_version.version_no=form_master.form_version "+
					" left outer join "+ obj_db.configdb + "portal_tags " + obj_db.dbalias + " portal_tags " + obj_db.nolock + " on portal_tags.object_id=form_master.form_id and portal_tags.tag_name='FORM_NAME'";

                int_retval = obj_db.GetDataSet(str_sql, out obj_dataset);
                if (int_retval != 0)
                {
                    return int_retval;
                }
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.Forms.formversion.loadbyname", str_sql);
                int_retval = -1;
                throw;
            }
            return int_retval;
        }

        /// <summary>
        /// Loads a specific numbered version of a form id. Unlike load and loadbyname, ordinal 8
        /// here comes from form_version.form_model instead of form_master.form_model.
        /// </summary>
        public int loadbyno(string str_id,int int_versionno)
        {
            string str_sql = "";
            int int_retval = -1;
            try
            {
				str_sql=" select form_master.form_name,form_master.form_id,form_master.form_mode,form_master.form_version,coalesce(portal_tags.lang_" + obj_user.localeid + ",form_master.display_name) as 'display_name'," +
					"form_version.version_no,form_version.version_id,form_version.form_xml,form_version.form_model,form_version.form_script,form_master.key_field,"+
					"form_version.table_name,form_master.connection_id,form_version.external_xml,form_master.table_name  from  " + obj_db.configdb + "form_version form_version " + obj_db.nolock + "  inner join " + obj_db.configdb + "form_master form_master " + obj_db.nolock + " on form_version.form_id='" + sqltext(str_id) + "' and form_version.version_no="+int_versionno+"  and form_master.form_id = form_version.form_id "+
					" left outer join "+ obj_db.configdb + "portal_tags " + obj_db.dbalias + " portal_tags " + obj_db.nolock + " on portal_tags.object_id=form_master.form_id and portal_tags.tag_name='FORM_NAME'";

                int_retval = obj_db.GetDataSet(str_sql, out obj_dataset);
                if (int_retval != 0)
                {
                    return int_retval;
                }
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.Forms.formversion.loadbyno", str_sql);
                int_retval = -1;
                throw;
            }
            return int_retval;
        }

        /// <summary>
        /// Creates a data record with a freshly generated master id. The empty date strings make
        /// the created date getdate() and the check-in date SQL null, and the current user is
        /// recorded as both creator and last checker-out.
        /// </summary>
        public int add(string str_modelxml, string str_instanceno, bool bool_proceedcheckin, out formdata obj_formdata)
        {
            int int_retval = -1;
            string str_id = "";
            obj_formdata = null;
            try
            {
                str_id = Util.glbfunctions.getuniquenumber(obj_user.user_kid);
                int_retval = add(str_id, "", "", str_modelxml, str_instanceno, obj_user.user_kid, obj_user.user_kid, bool_proceedcheckin, out obj_formdata);
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.Forms.formversion.add", "");
                int_retval = -1;
                throw;
            }
            return int_retval;
        }

		/// <summary>
		/// Turns user input into a SQL date expression: a quoted literal when date.inputtodb yields
		/// a non-empty value, otherwise the server-side getdate(). Any exception from the
		/// conversion also yields getdate(), so a bad date never stops the insert.
		/// </summary>
		private string checkdate(string str_inputdate)
		{
			string str_retval="getdate()";
			string str_dateval="";

			try
			{
				date.inputtodb(str_inputdate,obj_db.exportformat,obj_db.SysDateFormat,obj_db.DbDateFormat,obj_db.locale,out str_dateval);
				if(str_dateval!="" && str_dateval!=null)
                    str_retval="'"+sqltext(str_dateval)+"'";
				else
					str_retval="getdate()";
			}
			catch(Exception)
			{
				str_retval="getdate()";
			}
			return str_retval;
		}
        /// <summary>
        /// Inserts a form_data_master row for the loaded version, then builds its first data
        /// version through a formdata object. Each step stops at the first nonzero code, so on
        /// failure obj_formdata may already be set but only partly built. Exceptions are logged
        /// with the insert SQL and rethrown.
        /// </summary>
        public int add(string str_masterid,string str_addeddate,string str_checkindate,string str_modelxml,string str_instanceno, string str_createdby,string str_lastcheckedoutby, bool bool_proceedcheckin,out formdata obj_formdata)
        {
            obj_formdata=null;
			int int_retval = -1;
			string str_sqlinsert = "";
			string str_addeddateval="";
			string str_checkindateval="";

            try
            {
				// Only an exact empty string means now. A null date goes to checkdate, where a
				// failed conversion also ends as getdate().
				if(str_addeddate=="")
					str_addeddateval="getdate()";
				else
					str_addeddateval=checkdate(str_addeddate);

				// An empty check-in date is stored as SQL null, unlike the created date, which
				// defaults to now.
				if(str_checkindate=="")
					str_checkindateval="null";
				else
					str_checkindateval=checkdate(str_checkindate);
				
                // form_version_id comes from the id property, so a load method must have run
                // first. Fixed values are an empty form_data_id, item_type 1, deleteflag 0,
                // data_status 1 and current_versionno 1. A null str_modelxml throws at Replace.
                str_sqlinsert = "insert into " + obj_db.datadb + "form_data_master " + obj_db.rowlock + " (master_id,form_data_id,created_by,created_date,model_xml,form_version_id,instance_no,item_type,deleteflag,data_status,current_versionno,lastcheckedoutby,lastcheckedindate,tenant_id) values(" + "'" + sqltext(str_masterid) + "'," + "'" + "'" + "," + "'" + sqltext(str_createdby) + "'" + "," + str_addeddateval + "," + "N'" + str_modelxml.Replace("'", "''") + "'" + "," + "'" + sqltext(id) + "'" + "," + "'" + sqltext(str_instanceno) + "'" + "," + "1" + "," + "0" + "," + "1" + "," + "1" + "," +"'"+ sqltext(str_lastcheckedoutby) +"'" + ","+str_checkindateval+",'"+obj_db.tenantid+"'" + ")";
                int_retval = obj_db.Execute(str_sqlinsert);

                if (int_retval != 0)
                {
                    return int_retval;
                }

                // The new formdata shares this object's db and user, so disposing this formversion
                // does not dispose them.
                obj_formdata = new formdata();
                obj_formdata.db = obj_db;
                obj_formdata.loggedinuser = obj_user;
                int_retval = obj_formdata.load(str_masterid);

                if (int_retval != 0)
                {
                    return int_retval;
                }

				// Raises the event with this fixed code after the master row exists and before the
				// first version is added.
				obj_formdata.raisevent("17E0030"); 

                // Reloads follow each structural change, so the formdata handed back is always the
                // one from the last load call.
                int_retval = obj_formdata.addversion(1, 1);

                if (int_retval != 0)
                {
                    return int_retval;
                }

                int_retval = obj_formdata.load(str_masterid);


                if (int_retval != 0)
                {
                    return int_retval;
                }

                // Writes the model XML into the new version; the inserted master row already holds
                // the same XML in model_xml.
                int_retval = obj_formdata.updatedata(str_modelxml);

                if (int_retval != 0)
                {
                    return int_retval;
                }

				// When false, the record is left without a check-in call and its check-in date
				// stays as inserted.
				if(bool_proceedcheckin==true)
				{
					int_retval = obj_formdata.checkin();

					if (int_retval != 0)
					{
						return int_retval;
					}
				}

                int_retval = obj_formdata.load(str_masterid);
    
                if (int_retval!=0)
                {
                    return int_retval;
                }

            }
            catch (Exception err)
            {
				obj_db.logerror(err, "Fendetec.Forms.formversion.adddata", str_sqlinsert);
                int_retval = -1;
                throw;
            }

            return int_retval;
        }

		/// <summary>
		/// Reports whether a data record matching the model XML already exists for the version, and
		/// if so returns the model XML of its last checked-in version. Exceptions are logged and
		/// not rethrown; the return value is whatever int_retval last held.
		/// </summary>
		public int checkexist(string str_formversionid,string str_modelxml,string str_instanceno,out bool bool_exist ,out string str_forminstancexml)
		{
            updateform obj_form = null;
            string str_mastersql = "";
            string str_datamasterid = "";
            bool_exist = false;
            int int_masterrows = 0;
            str_forminstancexml = "";
            
            int int_retval = -1;

            try
            {
                obj_form = new updateform();
                obj_form.db = obj_db;
                obj_form.loggedinuser = obj_user;
                int_retval=obj_form.checkexist(str_modelxml, str_formversionid, "", out str_mastersql, out str_datamasterid, out int_masterrows);

				// Code 172507 from updateform.checkexist is handled the same as 0 here.
				if (int_retval == 0 || int_retval==172507)
				{
                    if (int_masterrows > 0)
                    {
                        bool_exist = true;
                        
                        // Disposed and nulled early so the finally block does not dispose it a
                        // second time.
                        obj_form.Dispose();
                        obj_form = null;

                        formdata obj_forminstance = null;
                        obj_forminstance = new formdata();
                        obj_forminstance.db = obj_db;
                        obj_forminstance.loggedinuser = obj_user;
                        obj_forminstance.load(str_datamasterid);

                        // If the master id no longer loads, bool_exist stays true but
                        // str_forminstancexml stays empty.
                        if (obj_forminstance.ifexists)
                        {
                            str_forminstancexml = obj_forminstance.lastcheckedinversion.modelxml;
                        }

                        obj_forminstance.Dispose();
                        obj_forminstance = null;
                    }

				}
			}
			catch (Exception err)
			{
				obj_db.logerror(err, "Fendetec.Forms.formversion.addoredit", "");
			}
			finally
			{
                if (obj_form != null)
                {
                    obj_form.Dispose();
                }
                obj_form = null;
			}

            return int_retval;
        }
        /// <summary>
        /// Adds or edits a record depending on int_requestedaction and on how many existing rows
        /// match: 1 allows add only, 2 allows add or edit, 3 allows edit only. int_actionperformed
        /// reports 1 for added, 2 for edited and 0 when nothing ran. Exceptions, including those
        /// rethrown by add, are logged and turned into -1.
        /// </summary>
        public int addoredit(string str_formversionid, string str_modelxml, string str_instanceno,int int_requestedaction,out int int_actionperformed, out formdata obj_formdata)
        {
            obj_formdata = null;
            updateform obj_form = null;
            string str_mastersql = "";
            string str_datamasterid = "";
            int int_masterrows = 0;
            int_actionperformed = 0;
            int int_retval = -1;

            try
            {
                obj_form = new updateform();
                obj_form.db = obj_db;
                obj_form.loggedinuser = obj_user;
                int_retval = obj_form.checkexist(str_modelxml, str_formversionid, "", out str_mastersql, out str_datamasterid, out int_masterrows);
                
                if (int_retval == 0 || int_retval == 172507)
                {
                    // More than one match does nothing and returns checkexist's code with
                    // int_actionperformed 0.
                    if (int_masterrows <= 1)
                    {
                        if (int_masterrows == 0)
                        {
                            // For example, with action 2 and no match, add runs with check-in and
                            // int_actionperformed becomes 1.
                            if (int_requestedaction == 1 || int_requestedaction == 2)
                            {
                                //Does not exist but should add
                                int_retval = add(str_modelxml, str_instanceno, true, out  obj_formdata);
                                int_actionperformed = 1;
                            }
                            else
                            {
                                // An edit-only request (3) with no match, or any other action
                                // value, returns this code.
                                int_retval = 172508;
                            }
                        }
                        else if (str_datamasterid != "" && str_datamasterid != null)
                        {
                            // With one match and action 1, nothing is done and checkexist's code
                            // is returned.
                            if (int_requestedaction == 2 || int_requestedaction == 3)
                            {
                                //Exist
                                obj_formdata = new formdata();
                                obj_formdata.db = obj_db;
                                obj_formdata.loggedinuser = obj_user;
                                obj_formdata.load(str_datamasterid);
                                
                                if(obj_formdata.ifexists)
                                {
                                    // Set before checkout, so a failing checkout, update or
                                    // checkin still reports 2 alongside its nonzero code.
                                    int_actionperformed = 2;
                                    int_retval = obj_formdata.checkout();

                                    if (int_retval != 0)
                                    {
                                        return int_retval;
                                    }

                                    int_retval = obj_formdata.updatedata(str_modelxml);

                                    if (int_retval != 0)
                                    {
                                        return int_retval;
                                    }

                                    int_retval =obj_formdata.checkin();

                                    if (int_retval != 0)
                                    {
                                        return int_retval;
                                    }

                                }
                            }
                            
                        }

                    }

                }
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.Forms.formversion.addoredit", "");
                int_retval = -1;
            }
            finally
            {
                if (obj_form != null)
                {
                    obj_form.Dispose();
                }
                obj_form = null;
             }

            return int_retval;
        }

        /// <summary>
        /// Imports a data record from XML. The master id from the first Formdata under Object is
        /// reused when unused for this tenant; when it is taken, a new id is generated only if
        /// bool_newreference is true, otherwise the result is -1. Parse and other errors are logged
        /// and return -1.
        /// </summary>
        public int importdata(string str_xml, bool bool_newreference)
        {
            int int_retval = -1;
            string str_masterid = "";
            string str_id = "";
			XmlNode obj_xmlnode=null;

            try
			{
                XmlDocument obj_xml = new XmlDocument();
                obj_xml.LoadXml(str_xml);
                obj_xmlnode = obj_xml.SelectSingleNode("//Object//Formdata");

				xmlutil.getattribute(null,obj_xmlnode,"masterid",out str_masterid);

                if (checkmasteridexist(str_masterid) == false)
                {
                    str_id = str_masterid;
                }
                else if (bool_newreference == true)
                {
					// Lets a duplicate import proceed under a new master id instead of failing.
					str_id=glbfunctions.getuniquenumber(obj_user.user_kid);
                }
                else
                {
                    return -1;
                }

				int_retval=importdetails(obj_xmlnode,str_id);
				obj_xmlnode=null;
            }
            catch (Exception err)
            {
				obj_db.logerror(err, "Fendetec.Forms.formversion.importdata", "");
                int_retval = -1;
            }

            return int_retval;
        }

        /// <summary>
        /// Counts form_data_master rows with this master id in the current tenant. If the returned
        /// value does not parse as an int, the count stays 0 and the id is treated as free.
        /// </summary>
        private bool checkmasteridexist(string str_masterid)
        {
            string str_retval = "";
            int int_count = 0;

            string str_sql="select count(*) from "+obj_db.datadb+"form_data_master form_data_master "+obj_db.nolock+" where master_id='" + str_masterid.Replace("'","''") + "' and tenant_id='"+obj_db.tenantid+"'";

            obj_db.GetSingleValue(str_sql, 0, out str_retval);

            int.TryParse(str_retval, out int_count);

            if (int_count == 0)
                return false;
            
            return true;
        }

		/// <summary>
		/// Recreates the master record from Formdata attributes, checks it in, then imports its
		/// stored versions through formdata.importdata. Errors are logged and return -1.
		/// </summary>
		private int importdetails(XmlNode obj_formdatanode,string str_masterid)
		{
			int int_retval=0;
			string str_formdataid="";
			string str_createdby="";
			string str_createddate="";
			string str_modelxml="";
			string str_formversionid="";
			string str_instanceno="";
            string str_lastcheckedoutby = "";
            string str_lastcheckedindate="";

			formdata obj_form=null;

			try
			{
				xmlutil.getattribute(null,obj_formdatanode,"formdataid",out str_formdataid);
				xmlutil.getattribute(null,obj_formdatanode,"createdby",out str_createdby);
				xmlutil.getattribute(null,obj_formdatanode,"createddate",out str_createddate);
				xmlutil.getattribute(null,obj_formdatanode,"modelxml",out str_modelxml);
				xmlutil.getattribute(null,obj_formdatanode,"formversionid",out str_formversionid);
                // Imported records always get instance number 0, whatever the source holds.
                str_instanceno = "0";

                xmlutil.getattribute(null, obj_formdatanode, "lastcheckedoutby", out str_lastcheckedoutby);
                xmlutil.getattribute(null, obj_formdatanode, "lastcheckedindate", out str_lastcheckedindate);

                // The imported created and last check-in dates pass through checkdate inside add,
                // so an unreadable date becomes getdate().
                int_retval = add(str_masterid, str_createddate, str_lastcheckedindate, str_modelxml, str_instanceno, str_createdby, str_lastcheckedoutby, true, out obj_form);
				
				if (int_retval!=0)
				{
					return int_retval;
				}

				if (obj_form!=null)
				{
					// A path starting with // is evaluated from the document root, so this finds
					// the first Formdataversions anywhere in the document, not only under this
					// Formdata node.
					XmlNode obj_versionsnode=obj_formdatanode.SelectSingleNode("//Formdataversions");
					
					int_retval=obj_form.importdata(obj_versionsnode,true);
					obj_versionsnode=null;
					
					obj_form.Dispose();

					if (int_retval!=0)
					{
						return int_retval;
					}
				}
				obj_form=null;

			}
			catch(Exception err)
			{
				obj_db.logerror(err,"Fendetec.Forms.formversion.importdetails","");
				int_retval=-1;
			}
			finally
			{
				if (obj_form != null)
				{
					obj_form.Dispose();
				}
				obj_form = null;
			}

			return int_retval;
		}

        /// <summary>
        /// True only when a load has filled the held DataSet with at least one row. Every property
        /// below returns null or 0 when it is false, and the query methods return -1.
        /// </summary>
        public bool ifexists
        {
            get
            {
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                { 
                    return true; 
                }
                return false; 
            }
        }
        /// <summary>
        /// Ordinal 0 of the load select list; the property ordinals follow that list, so reordering
        /// the select breaks every property.
        /// </summary>
        public string formname
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][0].ToString(); 
                }
                return null; 
            }
        }

        public string formid
        {
            get
            {
                if (ifexists == true)
                { return obj_dataset.Tables[0].Rows[0][1].ToString(); }
                return null;
            }
        }

		/// <summary>
		/// Ordinal 2; Convert.ToInt32 on the text throws if the column is null or not numeric.
		/// </summary>
		public int formmode
		{
			get
			{
				if(ifexists==true)
				{return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][2].ToString());}
				return 0;
			}
		}
		
		/// <summary>
		/// Ordinal 3, form_master.form_version: the form's current version number, as opposed to
		/// versionno, which is the loaded version's own number.
		/// </summary>
		public int latestversionno
		{
			get
			{
				if(ifexists==true)
				{return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][3].ToString());}
				return 0;
			}
		}
        public string displayname
        {
            get
            {
                if (ifexists == true)
                { return obj_dataset.Tables[0].Rows[0][4].ToString(); }
                return null;
            }
        }		
        /// <summary>
        /// Reads ordinal 4 like displayname, so it returns the localized display name, not
        /// form_name.
        /// </summary>
        public string name
        {
            get
            { if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][4].ToString(); 
                }
                return null; 
            }
        }
		
		public int versionno
		{
			get
			{
				if(ifexists==true)
				{return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][5].ToString());}
				return 0;
			}
		}
		
		/// <summary>
		/// Ordinal 6, form_version.version_id; add, getparameters and the other query methods key
		/// on it.
		/// </summary>
		public string id
		{
			get
			{
				if(ifexists==true)
				{ return obj_dataset.Tables[0].Rows[0][6].ToString();}
				return null;
			}
		}
		
		public string formxml
		{
			get
			{
				if(ifexists==true){ return obj_dataset.Tables[0].Rows[0][7].ToString();}
				return null;
			}
		}
		
		public string formmodel
		{
			get
			{
				if(ifexists==true)
				{return obj_dataset.Tables[0].Rows[0][8].ToString();}
				return null;
			}
		}
		
		public string formscript
		{
			get
			{
				if(ifexists==true)
				{return obj_dataset.Tables[0].Rows[0][9].ToString();}
				return null;
			}
		}
		
		public string keyfield
		{
			get
			{
				if(ifexists==true)
				{
					return obj_dataset.Tables[0].Rows[0][10].ToString();
				}
				return null;
			}
		}
		
		/// <summary>
		/// Ordinal 11, the version's table_name; formtablename reads the master's table_name at
		/// ordinal 14.
		/// </summary>
		public string tablename
		{
			get
			{
				if(ifexists==true)
				{
					return obj_dataset.Tables[0].Rows[0][11].ToString();
				}
				return null;
			}
		}			
		
		
		
		
		public string connectionid
		{
			get
			{
				if(ifexists==true)
				{
					return obj_dataset.Tables[0].Rows[0][12].ToString();
				}
				return null;
			}
		}
		
		public string externalxml
		{
			get
			{
				if(ifexists==true)
				{
					return obj_dataset.Tables[0].Rows[0][13].ToString();
				}
				return null;
			}
		}	
			
		public string formtablename
		{
			get
			{
				if(ifexists==true)
				{
					return obj_dataset.Tables[0].Rows[0][14].ToString();
				}
				return null;
			}
		}						    
		#endregion Public Methods and Properties

		#region Dispose

		/// <summary>
		/// Releases only the loaded row; db and user stay set, so the object can be loaded again.
		/// </summary>
		public void Close()
		{
			if(obj_dataset!=null)
			{
				obj_dataset.Dispose();
			}
			obj_dataset=null;
		}
        private bool IsDisposed = false;
        /// <summary>
        /// The explicit path drops the db and user references and disposes the DataSet; later calls
        /// that touch obj_db then throw NullReferenceException. The finalizer path does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus == true)
                {
                    obj_user = null;
                    obj_db = null;
                    if (obj_dataset != null)
                    {
                        obj_dataset.Dispose();
                    }
                    obj_dataset = null;

                    IsDisposed = true;
                }
            }
        }

		#endregion Dispose

        /// <summary>
        /// Lists the loaded version's parameters sorted by display name.
        /// </summary>
        public int getparameters(out DataSet obj_dataset)
        {
            string str_sql = "";
            // The out parameter shadows the field of the same name, so this method never replaces
            // the loaded row that ifexists and id read.
            obj_dataset = null;
            int int_retval = -1;

            try
            {
                if (ifexists == false)
                {
                    return int_retval;
                }

                str_sql = "select parameter_id,display_name,element_id,parameter_datatype from " + obj_db.configdb + "form_parameter " + obj_db.nolock + " where form_version_id='"+sqltext(id)+"' order by display_name";
                
                int_retval = obj_db.GetDataSet(str_sql, out obj_dataset);

                if (int_retval != 0)
                {
                    return int_retval;
                }
            }
            catch (Exception err)
            {
				obj_db.logerror(err, "Fendetec.Forms.formversion.getparameters", str_sql);
				int_retval = -1;
                throw;
            }

            return int_retval;
        }

        /// <summary>
        /// Returns only parameters flagged unique_field=1, with their column names and data
        /// formats; the out parameter also shadows the field here.
        /// </summary>
        public int getuniquefield(out DataSet obj_dataset)
        {
            string str_sql = "";
            obj_dataset = null;
            int int_retval = -1;

            try
            {
                if (ifexists == false)
                {
                    return int_retval;
                }

                str_sql = "select parameter_id,display_name,column_name,element_id,parameter_datatype,dataformat from " + obj_db.configdb + "form_parameter " + obj_db.nolock + " where form_version_id='" + sqltext(id) + "' and unique_field=1";

                int_retval = obj_db.GetDataSet(str_sql, out obj_dataset);

                if (int_retval != 0)
                {
                    return int_retval;
                }
            }
            catch (Exception err)
            {
				obj_db.logerror(err, "Fendetec.Forms.formversion.getuniquefield", str_sql);
				int_retval = -1;
                throw;
            }

            return int_retval;
        }
        /// <summary>
        /// Returns only non-repeating parameters (isrepeat=0), joined through form_version and
        /// form_master to add form_name, ordered by column_name descending.
        /// </summary>
        public int getparametersnorepeat(out DataSet obj_dataset)
        {
            string str_sql = "";
            obj_dataset = null;
            int int_retval = -1;

            try
            {
                if (ifexists == false)
                {
                    return int_retval;
                }

				str_sql="select element_id,isrepeat,parent,parameter_id,parameter_datatype,form_name,precison from " + obj_db.configdb + "form_parameter form_parameter "+obj_db.nolock+" inner join "+obj_db.configdb+"form_version form_version "+obj_db.nolock+" on form_version.version_id='"+sqltext(id.ToString())+"' and form_version.version_id=form_parameter.form_version_id and form_parameter.isrepeat=0 inner join "+obj_db.configdb+"form_master form_master "+obj_db.nolock+" on form_version.form_id=form_master.form_id  order by column_name desc";
                
                int_retval = obj_db.GetDataSet(str_sql, out obj_dataset);

                if (int_retval != 0)
                {
                    return int_retval;
                }
            }
            catch (Exception err)
            {
				obj_db.logerror(err, "Fendetec.Forms.formversion.getparametersnorepeat", str_sql);
				int_retval = -1;
                throw;
            }

            return int_retval;
        }
        /// <summary>
        /// Returns one row describing the form for display, with constant placeholders: instance_no
        /// '0' and empty master_id, model_xml and dataversion_id.
        /// </summary>
        public int displayform(out DataSet obj_dataset)
        {
            int int_retval = -1;
            string str_sql = "";
            obj_dataset = null;

            try
            {
                if (ifexists == false)
                {
                    return int_retval;
                }

                str_sql="select form_version.version_id,form_master.form_name,form_master.display_name,'0' instance_no,'' as 'master_id','' as model_xml,'' as 'dataversion_id'  from "+obj_db.configdb+"form_version "+obj_db.dbalias+" form_version " + obj_db.nolock + " inner join "+obj_db.configdb+"form_master "+obj_db.dbalias+" form_master "+obj_db.nolock+"on form_version.version_id='" + sqltext(id) + "' and form_version.form_id=form_master.form_id ";
                
                int_retval = obj_db.GetDataSet(str_sql, out obj_dataset);

                if (int_retval != 0)
                {
                    return int_retval;
                }
            }
            catch (Exception err)
            {
				obj_db.logerror(err, "Fendetec.Forms.formversion.displayform", str_sql);
				int_retval = -1;
                throw;
            }

            return int_retval;
        }
		/// <summary>
		/// Makes sure the version has security entries of type 1 and type 2, creating the missing
		/// ones. Lookups use str_formversionid, while new entries are created for id, the loaded
		/// version. Exceptions are logged through errorlogger and the last code is returned.
		/// </summary>
		public int addformsecurity(string str_formversionid)
		{
			int int_retval=-1;

			try
			{
				datasecurity obj_datasecurity=null;
				datasecurity obj_securitysrch=new datasecurity();
				obj_securitysrch.db=obj_db;
				obj_securitysrch.loggedinuser=obj_user;

				int_retval=obj_securitysrch.loadbytype(str_formversionid,1);

				if(obj_securitysrch.ifexists==false)
				{
					// A missing type 1 entry is created as create, with addeveryone(0).
					int_retval=obj_securitysrch.add("create",id,obj_user.user_kid,1,0,out obj_datasecurity);
					
					if(int_retval!=0)
					{
						return int_retval;
					}
					
					int_retval=obj_datasecurity.addeveryone(0);
					
					if(int_retval!=0)
					{
						return int_retval;
					}

					if(obj_datasecurity!=null)
					{
						obj_datasecurity.Dispose();
					}
					obj_datasecurity=null;
				}

				// Closed before reusing the same search object for the type 2 lookup.
				obj_securitysrch.Close();

				int_retval=obj_securitysrch.loadbytype(str_formversionid,2);

				if(obj_securitysrch.ifexists==false)
				{
					// A missing type 2 entry is created as update, then given addeveryone(3) and
					// addadmin(4).
					int_retval=obj_securitysrch.add("update",id,obj_user.user_kid,2,0,out obj_datasecurity);
					
					if(int_retval!=0)
					{	
						return int_retval;
					}
					
					int_retval=obj_datasecurity.addeveryone(3);
					
					if(int_retval!=0)
					{
						return int_retval;
					}

					int_retval=obj_datasecurity.addadmin(4);
					
					if(int_retval!=0)
					{
						return int_retval;
					}

					if(obj_datasecurity!=null)
					{
						obj_datasecurity.Dispose();
					}
					obj_datasecurity=null;
				}
				
				obj_securitysrch.Dispose();
				obj_securitysrch=null;
			}
			catch (Exception err)
			{
				Fendetec.Util.errorlogger.logerror(err);
			}

			return int_retval;
		}

        /// <summary>
        /// Replaces external_xml of the given version id, which need not be the loaded one.
        /// Execute's code is returned, or -1 after a logged exception; a null str_externalxml
        /// throws at Replace and ends that way.
        /// </summary>
        public int update(string str_externalxml,string str_versionid)
        {
            int int_retval = -1;
            string str_sql = "";

            try
            {
                str_sql = "update " + obj_db.configdb + "form_version " + obj_db.rowlock + " set external_xml=N'" + str_externalxml.Replace("'", "''") + "' where version_id='" + sqltext(str_versionid) + "'";
                
                int_retval=obj_db.Execute(str_sql);
            }
            catch (Exception err)
            {
                Fendetec.Util.errorlogger.logerror(err);
            }

            return int_retval;
        }
        #region fiscalyear

        /// <summary>
        /// Advances and returns a per-form, per-tenant counter in form_uniquenumber. For example,
        /// the first call inserts snno 1 and returns 1, and the next updates it to 2 and returns 2.
        /// It returns 0 when nothing is loaded or when an exception is logged.
        /// </summary>
        public int get_uniquenumber()
        {
            int int_retval = -1;
            int int_maxid = 0;
            string str_maxid = "";
            string str_sql = "";

            try
            {
                if (ifexists == true)
                {
                    //check whether record is exists or not
                    //if not exists insert else update
                    str_sql = "select count(*) from " + obj_db.datadb + "form_uniquenumber " + obj_db.nolock + " where form_name='" + sqltext(formname) + "' and tenant_id='" + obj_db.tenantid + "'";
                    int_retval = obj_db.GetSingleValue(str_sql, 0, out str_maxid);

                    if (int_retval != 0)
                    {
                        return int_retval;
                    }
                    // A count of zero means no counter row yet, so the insert starts it at 1
                    // instead of incrementing.
                    if (Convert.ToInt32(str_maxid) > 0)
                    {
                        str_sql = "update " + obj_db.datadb + "form_uniquenumber " + obj_db.rowlock + " set snno=snno+1 where form_name='" + sqltext(formname) + "'  and tenant_id='" + obj_db.tenantid + "'";
                    }
                    else
                    {
                        str_sql = "insert into " + obj_db.datadb + "form_uniquenumber " + obj_db.rowlock + " (snno,form_name,tenant_id) values (1,'"+sqltext(formname)+"','"+obj_db.tenantid+"')";
                    }

                    int_retval = obj_db.Execute(str_sql);
                    if (int_retval != 0)
                    {
                        return int_retval;
                    }

                    // Read back after the write, so the returned value is the number stored in the
                    // row.
                    str_sql = "select snno from " + obj_db.datadb + "form_uniquenumber " + obj_db.nolock + " where form_name='" + sqltext(formname) + "' and tenant_id='" + obj_db.tenantid + "'";
                    int_retval = obj_db.GetSingleValue(str_sql, 0, out str_maxid);

                    if (int_retval != 0)
                    {
                        return int_retval;
                    }

                    int_maxid = Convert.ToInt32(str_maxid);
                }
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.Forms.publishform.get_uniquenumber", str_sql);
                int_retval = -1;
            }

            return int_maxid;
        }

        /// <summary>
        /// Returns the element id of the loaded version's parameter flagged autoincrement=1,
        /// reading the first value GetSingleValue supplies.
        /// </summary>
        public string get_autoincelement()
        {
            string str_element = "";
            string str_sql = "select element_id from " + obj_db.configdb + "form_parameter " + obj_db.nolock + " where form_version_id='" + sqltext(id) + "' and autoincrement=1";
            obj_db.GetSingleValue(str_sql, 0, out str_element);

            return str_element;
        }
        #endregion fiscalyear
        #region Dipose Methods

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// The finalizer passes false, which releases nothing here.
        /// </summary>
        ~formversion() { Dispose(false); }

        #endregion Dispose Methods
    }
}
