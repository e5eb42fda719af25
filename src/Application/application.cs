/*
 * Manages application records stored in the appl_master and appl_version tables, and exports them
 * to and imports them from XML files. A caller assigns db and loggedinuser first. Then load or
 * loadbyname fills one cached DataSet row, which the column properties such as id and name read by
 * position. edit, delete, deletelinkdata, raisevent and export all act on the application that row
 * identifies. add and import create rows through addapplication, which reloads the new record and
 * raises a creation event. Failures come back as integer codes, with 0 for success.
 */
using System;
using Fendetec.Security;
using Fendetec.Util;
using Fendetec.DMS;
using Fendetec.Global;
using Fendetec.Messaging;
using System.Data;
using System.Data.SqlClient;
namespace Fendetec.Application
{
	/// <summary>
	/// Implements IDisposable because each instance holds a cached DataSet and a pageconfig that
	/// Dispose releases.
	/// </summary>
	public class application : IDisposable , IFendetecObject
	{
		#region declarations
		/// <summary>
		/// Database helper that supplies the configdb, sessiondb and defaultdb prefixes, lock
		/// hints, tenant id and query methods. It must be assigned before any method that builds
		/// SQL, since none of them check it for null.
		/// </summary>
		private karomidb obj_db;
		/// <summary>
		/// Current user. add reads its user_kid to generate ids and to fill created_by, and
		/// checkUserId asks it to map imported creator ids.
		/// </summary>
		private user obj_user;
		/// <summary>
		/// Result of the last load or loadbyname, null until one of them runs. ifexists and the
		/// column properties read only row 0 of its first table.
		/// </summary>
		private DataSet obj_dataset;
		/// <summary>
		/// Page configuration created by loadpageconfig during load. getcontenttypesxml reads URLs
		/// from it, so that method needs a prior successful load.
		/// </summary>
		private pageconfig obj_pageconfig;
		#endregion

		//Standard DB and User object properties - Begin
		#region properties
		public karomidb db
		{
			get
			{
				return obj_db;
			}
			set
			{
				obj_db = value;
			}
		}
		public user loggedinuser
		{
			get
			{
				return obj_user;
			}
			set
			{
				obj_user = value;
			}
		}
		#endregion
		//Standard DB and User object properties - End

		#region userdefined properties		
		public application()
		{
            
		}
		/// <summary>
		/// Column 0 of the loaded row, appl_master.appl_id. It is null when no row is loaded, and
		/// string concatenation then turns it into an empty string in the SQL and XML built from
		/// it.
		/// </summary>
		public string id
		{
			get
			{
				if (ifexists) return (obj_dataset.Tables[0].Rows[0][0].ToString());
				else return null;
			}
		}
		/// <summary>
		/// Column 8 is created_by, the creator's user key, whereas createdby returns column 5, the
		/// creator's last name from portal_user.
		/// </summary>
		public string createduserid
		{
			get
			{
				if (ifexists) return (obj_dataset.Tables[0].Rows[0][8].ToString());
				else return null;
			}
		}
        /// <summary>
        /// This column order fixes the indexes the properties use: 0 appl_id, 1 appl_name, 2
        /// disp_name, 3 appl_descr, 4 created_Date, 5 user_lastname, 6 version_id, 7 image_path, 8
        /// created_by, 9 home_objectid, 10 home_objecttype. Inserting or reordering a column shifts
        /// every property after it.
        /// </summary>
        private string selectedcolumns
        {
            get
            {
                return "appl_master.appl_id,appl_name,disp_name,appl_descr,created_Date created_Date,user_lastname,version_id,image_path,created_by,home_objectid,home_objecttype";
            }
        }

		#endregion
		
		#region functions
		/// <summary>
		/// Loads the current version of one application by id, joining portal_user on created_by
		/// and appl_version on the matching version_no, so an application whose creator is missing
		/// from portal_user yields no row. An exception is logged and the last code is returned;
		/// that code is -1 if the exception came before the query returned.
		/// </summary>
		public int load(string str_applicationid)
		{
			string str_sql = "";
			int int_errorcode = -1;
			try
			{
				// Single quotes in the id are doubled, so a'b becomes 'a''b' inside the literal,
				// and a null id is searched for as an empty string.
				str_sql = " select " + selectedcolumns + " "
						+	" from " + obj_db.configdb + "appl_master appl_master " + obj_db.nolock + ""
						+ "	 inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + ""
						+ " on  portal_user.user_kid = appl_master.created_by"
						+ "  inner join " + obj_db.configdb + "appl_version appl_version " + obj_db.nolock + ""
						+	" on appl_version.appl_id = appl_master.appl_id"
						+" where appl_master.appl_id ='" + (str_applicationid ?? "").Replace("'", "''") + "' "
						+ "  and appl_master.version_no = appl_version.version_no";

				int_errorcode = obj_db.GetDataSet(str_sql, out obj_dataset);
				// A non-zero code returns before the page configuration is rebuilt, so
				// obj_pageconfig keeps whatever an earlier load left there.
				if (int_errorcode != 0)
				{
					return int_errorcode;
                }
                // loadpageconfig always returns 0, so load returns 0 after a successful query even
                // when no row matched; callers test ifexists for that case.
                int_errorcode = loadpageconfig();
            }
			catch (Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Application.application.load", str_sql);			
			}
			return int_errorcode;
		}
        /// <summary>
        /// Records an event for the loaded application through eventms. It passes the action id,
        /// the code 21 as source and object type, the value 3 and an XML message that carries the
        /// application id. A non-zero code from addevent is replaced by 221071; on success both
        /// event objects are disposed and 0 is returned.
        /// </summary>
        public int raisevent(string str_actionid)
        {

            int int_errcode = 0;
            bool bool_hasntic = false;
            eventms obj_eventmsg = null;
            eventms obj_eventms;

            // The id and action id are inserted as they are; with no loaded row, the objectid
            // element is empty.
            string str_evntmsgxml = "<Event><source><objectid>" + id + "</objectid><objecttype>21</objecttype><actionid>" + str_actionid + "</actionid><model></model></source></Event>";


            obj_eventms = new eventms();
            obj_eventms.db = obj_db;
            obj_eventms.loggedinuser = obj_user;
            int_errcode = obj_eventms.addevent("21", id, "21", str_actionid, 3, "", str_evntmsgxml, out obj_eventmsg, out bool_hasntic);
            if (int_errcode != 0)
            {
                int_errcode = 221071;
                return int_errcode;
            }
            if (obj_eventmsg != null) obj_eventmsg.Dispose();
            obj_eventmsg = null;
            obj_eventms.Dispose();
            obj_eventms = null;
            return int_errcode;
        }

        /// <summary>
        /// Runs the same query as load but matches on appl_name. Unlike load, it does not rebuild
        /// the page configuration. A null name makes Replace throw, and exceptions are logged and
        /// rethrown instead of being turned into a return code.
        /// </summary>
        public int loadbyname(string str_name)
        {
            string str_sql = "";
            int int_errorcode = -1;
            try
            {
                str_sql = " select " + selectedcolumns + " "
                        + " from " + obj_db.configdb + "appl_master appl_master " + obj_db.nolock + ""
                        + " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + ""
                        + " on  portal_user.user_kid = appl_master.created_by"
                        + "  inner join " + obj_db.configdb + "appl_version appl_version " + obj_db.nolock + ""
                        + " on appl_version.appl_id = appl_master.appl_id"
                        + " where appl_master.appl_name ='" + str_name.Replace("'", "''") + "' "
                        + "  and appl_master.version_no = appl_version.version_no";

                int_errorcode = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                throw;
            }            
            return int_errorcode;
        }        
        /// <summary>
        /// True only when a dataset is cached and its first table has at least one row. Every
        /// column property checks it, and so do edit, delete and deletelinkdata.
        /// </summary>
        public bool ifexists
        {
            get {
                bool bool_exist = false;
				if (obj_dataset!=null)
				{
					if (obj_dataset.Tables[0].Rows.Count > 0)
						bool_exist = true;
					else
						bool_exist = false;
				}
				return bool_exist;
            }
        }
		public string name
        {
            get
            {
                if (ifexists) return (obj_dataset.Tables[0].Rows[0][1].ToString());
                else return null;
            }
        }
        /// <summary>
        /// Column 6 is the version_id of the appl_version row whose version_no matches the
        /// application's; delete, deletelinkdata and export key their work on it.
        /// </summary>
        public string versionid
        {
            get
            {
                if (ifexists) return (obj_dataset.Tables[0].Rows[0][6].ToString());
                else return null;
            }
        }
		public string displayname
        {
            get
            {
                if (ifexists) return (obj_dataset.Tables[0].Rows[0][2].ToString());
                else return null;
            }
        }
		public string description
        {
            get
            {
                if (ifexists) return (obj_dataset.Tables[0].Rows[0][3].ToString());
                else return null;
            }
        }
		public string createddate
        {
            get
            {
                if (ifexists) return (obj_dataset.Tables[0].Rows[0][4].ToString());
                else return null;
            }
        }
		/// <summary>
		/// Column 5 is user_lastname from portal_user, not the created_by key; createduserid
		/// returns the key.
		/// </summary>
		public string createdby
        {
            get
            {
                if (ifexists) return (obj_dataset.Tables[0].Rows[0][5].ToString());
                else return null;
            }
        }
		public string imagepath
		{
			get
			{
				if (ifexists) return (obj_dataset.Tables[0].Rows[0][7].ToString());
				else return null;
			}
		}
		/// <summary>
		/// Columns 9 and 10 hold home_objectid and home_objecttype as written by add or edit.
		/// </summary>
		public string homepageid
		{
			get
			{
				if (ifexists) return (obj_dataset.Tables[0].Rows[0][9].ToString());
				else return null;
			}
		}
		public string homepageobjecttype
		{
			get
			{
				if (ifexists) return (obj_dataset.Tables[0].Rows[0][10].ToString());
				else return null;
			}
		}
		/// <summary>
		/// Replaces obj_pageconfig with a new pageconfig loaded for module "2" and the current id.
		/// It returns 0 whatever loadbymodule returns.
		/// </summary>
		internal int loadpageconfig()
		{
            obj_pageconfig = new pageconfig();
            obj_pageconfig.db = obj_db;
            obj_pageconfig.loggedinuser = obj_user;
            obj_pageconfig.loadbymodule("2", id);            
			return 0;
        }
        /// <summary>
        /// Builds one Link element for each content type in the application's repository. Each link
        /// points at the add-content page, with cid set from the item's column 0 and the label
        /// taken from column 1. On a non-zero code or a null dataset, str_contentxml stays empty
        /// and the code is returned.
        /// </summary>
        int getcontenttypesxml(out string str_contentxml)
        {
            str_contentxml = "";
            contenttypelist obj_ctlist = new contenttypelist();
            DataSet obj_dset = null;
            string str_url = "";
            int int_err = -1;
            obj_ctlist.db = obj_db;
            obj_ctlist.loggedinuser = obj_user;

            int_err = obj_ctlist.getrepositoryitems(id, "21", out obj_dset);
            if (int_err == 0 && obj_dset!=null)
            {
                for (int int_cnt = 0; int_cnt < obj_dset.Tables[0].Rows.Count; int_cnt++)
                {
                    // Example: an item with id 7 gives the configured DMS_FILE_ADDCONTENT URL
                    // passed through createurl, followed by &cid=7. The whole URL is XML-encoded
                    // when it goes into the url attribute.
                    str_url = obj_db.serverconfig.createurl(obj_pageconfig.geturl("DMS_FILE_ADDCONTENT")) + "&cid=" + obj_dset.Tables[0].Rows[int_cnt][0].ToString();
                    str_contentxml = str_contentxml + "<Link img=\"" + obj_db.serverconfig.virtualfolderpath + obj_pageconfig.geturl("DMS_CONTENTIMG") + "\" cls=\"\" name=\"" + obj_dset.Tables[0].Rows[int_cnt][1].ToString() +
                           "\" FullText=\"" + obj_dset.Tables[0].Rows[int_cnt][1].ToString() + "\"  url=\"" + glbfunctions.encodexml(str_url) + "\" serviceurl=\"\" leafnode=\"true\"/>";
                }
                obj_dset.Clear();
                obj_dset.Dispose();
            }

            obj_ctlist.Dispose();
            obj_ctlist = null;
            obj_dset = null;
            return int_err;
        }

		/// <summary>
		/// Creates a new application owned by the logged-in user, generating separate unique
		/// numbers for the application id and the first version id. Both ids are returned through
		/// the out parameters even when addapplication rejects the input, so callers must check the
		/// return code before using them.
		/// </summary>
		public int add(string str_applname,string str_appldispname,string str_desc,string str_imgpath,string str_homepageid,string str_homepageotype, out string str_applicationid,out string str_versionid)
		{
			int int_errorcode=-1; 
			string str_createdby = ""; 
			str_applicationid = "";
			str_versionid = "";
			try
			{
				str_applicationid = glbfunctions.getuniquenumber(obj_user.user_kid);
                str_versionid = glbfunctions.getuniquenumber(obj_user.user_kid);
				str_createdby = obj_user.user_kid; 
				int_errorcode = addapplication(str_applicationid, str_versionid, str_applname, str_createdby, str_appldispname, str_desc, str_imgpath, str_homepageid, str_homepageotype);
			}
			catch (Exception ex)
			{
                errorlogger.logerror(ex);
				throw;
			}
			return int_errorcode;
		}

        /// <summary>
        /// Validates the fields and refuses a name already in appl_master with code 101. It then
        /// inserts the master row with version_no 1 and a matching appl_version row, both stamped
        /// with the current tenant. Validation failures return 102 for the name, 104 for the
        /// display name, 103 for the description, 105 for the image path and 108 for the home page
        /// id. After the inserts it reloads onto the new record and raises event 21E0001, whose
        /// code becomes the result.
        /// </summary>
        int addapplication(string str_applicationid, string str_versionid, string str_name, string str_crby, string str_displayname, string str_desc, string str_imagepath, string str_homepageid, string str_homepageotype)
		{
			string str_sql="";
			string str_tmpid="";
			int int_errorcode=-1;
			try 
			{
				if (!glbfunctions.ValidateParameter(str_name,true,true,true,50)) return 102;
				if (!glbfunctions.ValidateParameter(str_displayname,true,true,false,50)) return 104;
				if (!glbfunctions.ValidateParameter(str_desc,true,false,false,250)) return 103;
                if (!glbfunctions.ValidateParameter(str_imagepath, false, false, false, 100)) return 105;
                if (!glbfunctions.ValidateParameter(str_homepageid, false, false, false, 30)) return 108;
				// The name check counts rows across all of appl_master, with no tenant filter.
				str_sql = "select count(*) from " + obj_db.configdb + "appl_master " + obj_db.nolock + " where appl_name=N'" + str_name.Replace("'", "''") + "'";
				int_errorcode =obj_db.GetSingleValue(str_sql ,0,out str_tmpid); 
				if (int_errorcode !=0) 
				{
					return (int_errorcode);
				}
				// The count must be zero; any match, such as a count of 1, takes the else branch
				// and returns 101.
				if (Convert.ToUInt32(str_tmpid) == 0)
				{
                    // created_date comes from the server's getdate(), and version_no is fixed at 1
                    // to match the appl_version row inserted next, which is the pair load joins
                    // on.
                    str_sql = "insert into " + obj_db.configdb + "appl_master "+ obj_db.rowlock + " (appl_id,appl_name,created_date,created_by,disp_name,appl_descr,version_no,image_path,home_objectid,home_objecttype,tenant_id) values ('" + str_applicationid.Replace("'", "''") + "',N'" + str_name.Replace("'", "''") + "',getdate(),'" + str_crby.Replace("'", "''") + "',N'" + str_displayname.Replace("'", "''") + "',N'" + str_desc.Replace("'", "''") + "',1,N'" + str_imagepath.Replace("'", "''") + "','" + str_homepageid.Replace("'", "''") + "','" + str_homepageotype.Replace("'", "''") + "','" + obj_db.tenantid + "')";
					int_errorcode = obj_db.Execute(str_sql); 
					if (int_errorcode !=0) 
					{
						return (int_errorcode);
					}
                    str_sql = "insert into " + obj_db.configdb + "appl_version " + obj_db.rowlock + " (appl_id,version_no,version_id,tenant_id) values ('" + str_applicationid.Replace("'", "''") + "',1,'" + str_versionid.Replace("'", "''") + "','" + obj_db.tenantid + "')";
					int_errorcode = obj_db.Execute(str_sql); 
					if (int_errorcode !=0) 
					{
						return (int_errorcode);
					}
					// Reloading points id, versionid and the other properties at the new record,
					// and raisevent needs that id.
					int_errorcode = load(str_applicationid);
					if (int_errorcode !=0) 
					{
						return (int_errorcode);
					}
					int_errorcode = raisevent("21E0001");
				}
				else
				{
					int_errorcode = 101;
				}
			}
			catch(Exception jfwf_ex) 
			{
				obj_db.logerror(jfwf_ex,"",str_sql);
			}
			return int_errorcode;
		}

        /// <summary>
        /// Updates the name, display name, description, image path and home page fields of the
        /// loaded application. It first confirms that no other application id already has the new
        /// name, returning 101 if one does. It returns 106 when nothing is loaded and uses the same
        /// validation codes as add; on success it raises event 21E0003. The cached row is not
        /// reloaded, so the properties show the old values until load runs again.
        /// </summary>
        public int edit(string str_applname, string str_appldispname, string str_desc, string str_imgpath, string str_homepageid, string str_homepageotype)
        {
            int int_errorcode = -1;
            string str_sql = "";
            string str_tmpid = "";

            try
            {
                if (!ifexists) return 106;
                if (!glbfunctions.ValidateParameter(str_applname, true, true, true, 50)) return 102;
                if (!glbfunctions.ValidateParameter(str_appldispname, true, true, false, 50)) return 104;
                if (!glbfunctions.ValidateParameter(str_desc, true, false, false, 250)) return 103;
                if (!glbfunctions.ValidateParameter(str_imgpath, false, false, false, 200)) return 105;
                if (!glbfunctions.ValidateParameter(str_homepageid, false, false, false, 30)) return 108;

                // The appl_id<>id condition lets the application keep its own name. A failing
                // count query skips the update and returns that query's code.
                int_errorcode = obj_db.GetSingleValue("select count(*) from " + obj_db.configdb + "appl_master " + obj_db.nolock + " where appl_name ='" + str_applname.Replace("'", "''")
                                                        + "' and appl_id<>'" + id + "'", 0, out str_tmpid);
                if (int_errorcode == 0)
                {
                    if ((Convert.ToInt32(str_tmpid)) == 0)
                    {
                        // A null image path, home page id or home page object type is written as
                        // an empty string.
                        str_sql = "Update " + obj_db.configdb + "appl_master " + obj_db.rowlock + " set appl_name = N'" + str_applname.Replace("'", "''") + "',"
                                + "disp_name = N'" + str_appldispname.Replace("'", "''") + "',"
                                + "appl_descr = N'" + str_desc.Replace("'", "''") + "',"
                                + "image_path = N'" + (str_imgpath ?? "").Replace("'", "''") + "',"
                                + "home_objectid = '" + (str_homepageid ?? "").Replace("'", "''") + "',"
                                + "home_objecttype ='" + (str_homepageotype ?? "").Replace("'", "''") + "' "
                                + "where appl_id = '" + id + "' ";

                        int_errorcode = obj_db.Execute(str_sql);
                        if (int_errorcode != 0) return int_errorcode;
                        int_errorcode = raisevent("21E0003");
                    }
                    else
                    {
                        int_errorcode = 101;
                    }
                }
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                throw;
            }
            return int_errorcode;
        }	

		/// <summary>
		/// Deletes the loaded application. It removes the appl_master row by id, then the
		/// appl_version, appl_linkedparameters and appl_master_link rows by version id, stopping at
		/// the first non-zero code. versionid comes from the cached row, so it is still available
		/// after the master row is gone. On success it raises event 21E0005; in this class,
		/// appl_link_data is cleared only by deletelinkdata.
		/// </summary>
		public int delete() 
		{
			int int_errorcode=-1;
			string str_sql="";
			try 
			{
				if (!ifexists) return 106;
                str_sql = "delete from " + obj_db.configdb + "appl_master " + obj_db.rowlock + " where appl_id = '" + id + "' ";
				int_errorcode =obj_db.Execute(str_sql); 
				if (int_errorcode !=0) 
				{
					return (int_errorcode);
				}
                str_sql = "delete from " + obj_db.configdb + "appl_version " + obj_db.rowlock + " where version_id = '" + versionid + "' ";
				int_errorcode =obj_db.Execute(str_sql); 
				if (int_errorcode !=0) 
				{
					return (int_errorcode);
				}

                str_sql = "delete from " + obj_db.configdb + "appl_linkedparameters " + obj_db.rowlock + " where version_id='" + versionid + "'";
                int_errorcode = obj_db.Execute(str_sql);
                if (int_errorcode != 0)
                {
                    return (int_errorcode);
                }

                str_sql = "delete from " + obj_db.configdb + "appl_master_link " + obj_db.rowlock + " where version_id='" + versionid + "'";
                int_errorcode = obj_db.Execute(str_sql);
                if (int_errorcode != 0)
                {
                    return (int_errorcode);
                }
                int_errorcode = raisevent("21E0005");
			}
			catch(Exception jfwf_ex) 
			{
				obj_db.logerror(jfwf_ex,"Fendetec.Application.application.deletelinkdata",str_sql);
			}
			return int_errorcode;
		}

		/// <summary>
		/// Removes the appl_link_data rows for the loaded version and returns 106 if nothing is
		/// loaded. It raises no event and leaves the other tables alone.
		/// </summary>
		public int deletelinkdata()
		{
			int int_errorcode=-1;
			string str_sql="";
			try 
			{
				if (!ifexists) return 106;
                str_sql = "delete from " + obj_db.configdb + "appl_link_data " + obj_db.rowlock + " where version_id = '" + versionid + "' ";
				int_errorcode =obj_db.Execute(str_sql); 
				if (int_errorcode !=0) 
				{
					return (int_errorcode);
				}
				

			}
			catch(Exception jfwf_ex) 
			{
				obj_db.logerror(jfwf_ex,"Fendetec.Application.application.deletelinkdata",str_sql);
			}
			return int_errorcode;
		}
		
		/// <summary>
		/// Lists applications visible to the current tenant: those whose appl_master.tenant_id
		/// matches, plus those whose current version id is mapped to the tenant in appl_tenant_map.
		/// An empty search lists all of them. A search such as "ab" keeps rows whose name or
		/// display name contains ab. user_lastname is returned as an empty literal, and rows are
		/// ordered by appl_name.
		/// </summary>
		public int getitems(string str_search, out System.Data.OleDb.OleDbDataReader obj_datareader)
		{
            string str_sql;
            string str_search_crit = "";
			int int_errorcode=-1;
			try
			{
				// Only the empty string skips the filter; a null search reaches Replace and
				// throws, and the exception is logged and rethrown.
				if (str_search != "")
                {
                    str_search_crit = " where (appl_name like N'%" + str_search.Replace("'", "''") + "%' or disp_name like N'%" + str_search.Replace("'", "''") + "%')";
                }

                str_sql = "select distinct appl_master.appl_id,appl_name,disp_name,created_Date,'' as user_lastname,appl_version.version_id,appl_version.tenant_id from " + obj_db.configdb + "appl_master appl_master " + obj_db.nolock + ""
                        + "  inner join " + obj_db.configdb + "appl_version appl_version " + obj_db.nolock + " on (appl_master.tenant_id='" + obj_db.tenantid + "' or appl_version.version_id in (select appl_versionid from " + obj_db.configdb + "appl_tenant_map appl_tenant_map " + obj_db.nolock + " where appl_tenant_map.tenant_id='" + obj_db.tenantid + "')) and appl_version.appl_id=appl_master.appl_id and appl_version.version_no=appl_master.version_no "
                        + str_search_crit + " order by appl_name";
				int_errorcode =obj_db.get_datareader(str_sql, out obj_datareader); 
			}
			catch (Exception ex)
			{
				errorlogger.logerror(ex);
				throw;
			}
			return (int_errorcode); 
		}
		/// <summary>
		/// Runs the same query as the reader overload and returns the rows as a DataSet; any
		/// exception is logged and rethrown.
		/// </summary>
		public int getitems(string str_search,out System.Data.DataSet obj_ds)
		{
            obj_ds = null;
            string str_sql;
            string str_search_crit = "";
			int int_errorcode=-1;
			try
			{
                if (str_search != "")
                {
                    str_search_crit = " where (appl_name like N'%" + str_search.Replace("'", "''") + "%' or disp_name like N'%" + str_search.Replace("'", "''") + "%')";
                }

                str_sql = "select distinct appl_master.appl_id,appl_name,disp_name,created_Date,'' as user_lastname,appl_version.version_id,appl_version.tenant_id from " + obj_db.configdb + "appl_master appl_master " + obj_db.nolock + ""
                        + "  inner join " + obj_db.configdb + "appl_version appl_version " + obj_db.nolock + " on (appl_master.tenant_id='" + obj_db.tenantid + "' or appl_version.version_id in (select appl_versionid from " + obj_db.configdb + "appl_tenant_map appl_tenant_map " + obj_db.nolock + " where appl_tenant_map.tenant_id='" + obj_db.tenantid + "')) and appl_version.appl_id=appl_master.appl_id and appl_version.version_no=appl_master.version_no "
                        + str_search_crit + " order by appl_name";
                int_errorcode = obj_db.GetDataSet(str_sql, out obj_ds);
			}
			catch (Exception ex)
			{
				errorlogger.logerror(ex);
				throw;
			}
			return (int_errorcode); 
		}
		/// <summary>
		/// Lists the current version of every application, with no tenant filter, joined to
		/// portal_user for the creator's last name; applications whose creator is not in
		/// portal_user are left out. The out parameter hides the obj_dataset field, so the loaded
		/// row is untouched.
		/// </summary>
		public int getallitems(out DataSet obj_dataset)
		{
			obj_dataset = null;
			string str_sql = "";
			int int_errorcode=-1;
			try
			{
				str_sql = " select distinct appl_master.appl_id,appl_name,disp_name,created_Date created_Date,user_lastname,version_id "
						+" from " + obj_db.configdb + "appl_master appl_master " + obj_db.nolock + ""
						+ "  inner join " + obj_db.sessiondb + "portal_user portal_user  " + obj_db.nolock + " on "
						+ "  portal_user.user_kid = appl_master.created_by"
						+" inner join " + obj_db.configdb + "appl_version appl_version  " + obj_db.nolock + " on"
						+ "  appl_version.appl_id = appl_master.appl_id"
						+ "  and appl_version.version_no = appl_master.version_no"
						+" order by appl_name";
				int_errorcode = obj_db.GetDataSet(str_sql, out obj_dataset);
			}
			catch(Exception ex) 
			{
				errorlogger.logerror(ex);
				throw;
			}
			return int_errorcode;
		}
		/// <summary>
		/// Reads module_id and module_name from portal_modules in the default database for rows
		/// whose application column is 1, ordered by module_name.
		/// </summary>
		public int get_modules(out DataSet obj_ds)
		{
			string str_sql = "";
			int int_errorcode=-1;
			try 
			{
				str_sql = "select module_id,module_name from " + obj_db.defaultdb + "portal_modules  " + obj_db.nolock
						+ " where application=1 order by module_name";
				int_errorcode= obj_db.GetDataSet(str_sql, out obj_ds);

			}
			catch(Exception ex) 
			{
				errorlogger.logerror(ex);
				throw;
			}
			return int_errorcode;
		}

		/// <summary>
		/// Exports the loaded application to str_path. A version object is loaded for the cached
		/// versionid, exportapplication writes the application's own file and manifest entry, and
		/// then the version writes its own parts. The result is the version export's code. Errors
		/// inside exportapplication are only logged, and an exception before the version export
		/// returns leaves -1.
		/// </summary>
		public int export(string str_path,System.Xml.XmlNode obj_zipnode,bool bool_exportobjects)
		{
			version obj_version=null;
			int int_errorcode=-1;
			try 
			{
				obj_version = new version();
				obj_version.db = obj_db;
				obj_version.loggedinuser = obj_user;
				obj_version.load(versionid);
				exportapplication(str_path,bool_exportobjects,ref obj_version,obj_zipnode);
				int_errorcode = obj_version.export(str_path,bool_exportobjects,obj_zipnode);
				obj_version.Dispose();
				obj_version=null;
			}
			catch (Exception jfwf_ex)
			{
				obj_db.logerror(jfwf_ex,"Fendetec.Application.application.export","");				
			}
			return int_errorcode;
		}

		/// <summary>
		/// Appends a Zip entry of type 21 to the manifest node, then writes
		/// application&lt;id&gt;.xml, for example application42.xml for id 42. The file holds an
		/// Object element whose attributes mirror the cached properties and whose body is the
		/// version XML from exportversionobjects. versionno is always 1, and the createdby
		/// attribute carries createduserid, the user key, not the last name.
		/// </summary>
		void exportapplication(string str_path,bool bool_exportobjects,ref version obj_version,System.Xml.XmlNode obj_zipnode)
		{
			string str_obj="";
			string str_tmpxml="";
			string str_filename="";
			try 
			{
                str_filename = "application" + id + ".xml";
				xmlutil.appendnode((System.Xml.XmlNamespaceManager)null, obj_zipnode,"<Zip type=\"" + glbfunctions.encodexml("21") + "\" filename=\"" 
					+ glbfunctions.encodexml(str_filename) + "\"/>","",false);
				str_obj =  "<Object id=\"" + glbfunctions.encodexml(id)
					+"\" type=\"" + glbfunctions.encodexml("21")
					+"\" name=\"" + glbfunctions.encodexml(name)
					+"\" createddate=\"" + glbfunctions.encodexml(createddate)
					+"\" createdby=\"" + glbfunctions.encodexml(createduserid)
					+"\" displayname=\"" + glbfunctions.encodexml(displayname)
					+"\" description=\"" + glbfunctions.encodexml(description)
					+"\" versionno=\"1"
                    + "\" imagepath=\"" + glbfunctions.encodexml(imagepath)
                    + "\" homepageid=\"" + glbfunctions.encodexml(homepageid)
                    + "\" homepageotype=\"" + glbfunctions.encodexml(homepageobjecttype)
					+"\">" ;
				
				obj_version.exportversionobjects(str_path,bool_exportobjects,obj_zipnode,out str_tmpxml);
				str_obj = str_obj + str_tmpxml;
				str_obj = str_obj + "</Object>";
				// addfile does not write when the target already exists, so an older export file
				// of the same name in the folder is kept.
				addfile(str_path + @"\" + str_filename, str_obj);
			}
			catch (Exception jfwf_ex)
			{
				obj_db.logerror(jfwf_ex,"Fendetec.Application.application.export","");				
			}
		}

		/// <summary>
		/// Imports an application package. str_zippedxmlpath points at a manifest with a Zipped
		/// root of Zip entries, each giving a type and a file name inside str_path. Type 21 entries
		/// recreate the application and load obj_ver with its version. Every other entry goes to
		/// obj_ver.importxml, so it lands in whichever version the latest application entry loaded.
		/// A manifest with no Zip entries returns -1.
		/// </summary>
		public int import(string str_path,string str_zippedxmlpath)
		{
			System.Xml.XmlNodeList obj_xmlnodelist=null;
            string str_objtype = "";
            string str_filename = "";
            string str_zippedxml = "";
            string str_xml = "";
            string str_versionid = "";
			version obj_ver = null;
			int int_errorcode=-1;
			try 
			{
				str_zippedxml = getxmlfromfile(str_zippedxmlpath);
				System.Xml.XmlDocument obj_zippedxmldoc = new System.Xml.XmlDocument();
				// With XmlResolver set to null, the parser does not resolve external resources
				// such as DTDs or entities referenced by the document.
				obj_zippedxmldoc.XmlResolver = null;
				obj_zippedxmldoc.LoadXml(str_zippedxml);
				obj_xmlnodelist = obj_zippedxmldoc.SelectNodes("/Zipped/Zip");
				if (obj_xmlnodelist.Count > 0)
				{
					obj_ver = new version();
					obj_ver.db = obj_db;
					obj_ver.loggedinuser = obj_user;

					// A failed application entry stops the loop and its code is returned.
					// Otherwise only the last entry's code is returned, and earlier failures are
					// overwritten unless they throw.
					foreach (System.Xml.XmlNode obj_xmlnode in obj_xmlnodelist)
					{
						xmlutil.getattribute(null, obj_xmlnode,"type",out str_objtype);				
						xmlutil.getattribute(null, obj_xmlnode,"filename",out str_filename);
						// Both paths are resolved before the comparison, so a file name such as
						// ..\other.xml that points outside str_path is skipped and never read.
						if (!isinfolder(str_path, str_path + @"\" + str_filename))
						{
							int_errorcode = -1;
							continue;
						}
						str_xml = getxmlfromfile(str_path + @"\" + str_filename);
						if (str_objtype == "21")
						{
							int_errorcode=importapplication(str_xml,out str_versionid);
							if (int_errorcode != 0) break;
							// This is the version id that applicationxmltodb read from the Version
							// element and passed to addapplication.
							obj_ver.load(str_versionid);
						}
						else	
						{
							int_errorcode = obj_ver.importxml(str_path,str_objtype,str_xml);
						}
					}
					obj_ver.Dispose();
					obj_ver = null;
				}
			}
			catch (Exception jfwf_ex)
			{
				obj_db.logerror(jfwf_ex,"Fendetec.Application.application.import","");				
			}
			return int_errorcode;			
		}
		/// <summary>
		/// Recreates one application from its Object XML. It loads any existing application with
		/// the same id, deletes it if found, then rebuilds it from the XML, so a re-import replaces
		/// the record instead of hitting the duplicate-name code. A non-zero code from load or
		/// delete ends this entry.
		/// </summary>
		int importapplication(string str_xml, out string str_versionid)
		{
			string str_appid="";
			str_versionid = "";
			int int_errorcode = -1;
			try 
			{
				System.Xml.XmlDocument obj_xmldoc = new System.Xml.XmlDocument();				
				obj_xmldoc.XmlResolver = null;
				obj_xmldoc.LoadXml(str_xml);
				System.Xml.XmlNode obj_xmlnode = obj_xmldoc.SelectSingleNode("//Object");
				xmlutil.getattribute(null, obj_xmlnode,"id", out str_appid);

				// load points this object at the existing row, and delete relies on that row for
				// id and versionid; when no row matches, ifexists stays false and nothing is
				// deleted.
				int_errorcode = load(str_appid);
				if (int_errorcode != 0)
				{
					return int_errorcode;				
				}
				if (ifexists)
				{
					int_errorcode = delete();
					if (int_errorcode != 0)
					{
						return int_errorcode;				
					}
				}
				int_errorcode = applicationxmltodb(ref obj_xmldoc, out str_versionid);
				
				obj_xmldoc = null;
				obj_xmlnode = null;
			}
			catch (Exception jfwf_ex)
			{
				obj_db.logerror(jfwf_ex,"Fendetec.Application.application.import",str_xml);				
			}
			return int_errorcode;
		}
		
		/// <summary>
		/// Reads the Object and Version attributes, maps the creator through checkUserId, and calls
		/// addapplication with the file's application and version ids and empty home page fields.
		/// It then loads that version and adds each Module id, stopping at the first failure. After
		/// that it adds the objects listed under Form, Definition, EmailTemplate and Repository,
		/// then the linked objects. Only the version load and the module additions affect the
		/// result, since importlinkdata and importlinkedobject return nothing.
		/// </summary>
		int applicationxmltodb(ref System.Xml.XmlDocument obj_xmldoc, out string str_versionid)
		{
			System.Xml.XmlNode obj_xmlnode,obj_vernode;
			System.Xml.XmlNodeList obj_modulenodes,obj_linkednodes;
			version obj_ver=null;
			int int_errorcode=-1;
			string str_user="";
			str_versionid="";
			string str_appid="";
			string str_name="";
			string str_crdate="";
			string str_crby="";
			string str_dispname="";
			string str_desc="";
			string str_imgpath="";
			string str_tmpid="";

			try 
			{
                obj_xmlnode = obj_xmldoc.SelectSingleNode("//Object");
				obj_vernode = obj_xmldoc.SelectSingleNode("//Object//Version");
				obj_modulenodes = obj_xmldoc.SelectNodes("//Object//Version//Modules//Module");
				obj_linkednodes = obj_xmldoc.SelectNodes("//Object//Version//Linkedobjects//Linkedobject");

				xmlutil.getattribute(null,obj_xmlnode,"id",out str_appid);
				xmlutil.getattribute(null,obj_xmlnode,"name",out str_name);
				xmlutil.getattribute(null,obj_xmlnode,"createddate",out str_crdate);
				xmlutil.getattribute(null,obj_xmlnode,"createdby",out str_crby);
				xmlutil.getattribute(null,obj_xmlnode,"displayname",out str_dispname);
				xmlutil.getattribute(null,obj_xmlnode,"description",out str_desc);
				xmlutil.getattribute(null,obj_xmlnode,"imagepath",out str_imgpath);
				xmlutil.getattribute(null,obj_vernode,"id",out  str_versionid);

				// If the mapping throws, checkUserId returns an empty string, and that becomes
				// created_by.
				str_user = checkUserId(str_crby);
				obj_ver = new version();
				obj_ver.db = obj_db;
				obj_ver.loggedinuser = obj_user;

                // addapplication also reloads this object and raises the creation event, so after
                // import the properties describe the new record.
                int_errorcode = addapplication(str_appid, str_versionid, str_name, str_user, str_dispname, str_desc, str_imgpath, "", "");
				if (int_errorcode == 0)
				{
					int_errorcode = obj_ver.load(str_versionid);
					if (int_errorcode == 0)
					{
						foreach (System.Xml.XmlNode obj_node in obj_modulenodes)
						{
							xmlutil.getattribute(null,obj_node,"id",out str_tmpid);
							int_errorcode = obj_ver.addmodule(str_tmpid);
							if (int_errorcode != 0)
							{
								obj_ver.Dispose();
								obj_ver = null;
								return int_errorcode;
							}
						}
                        importlinkdata("//Object//Version//Form", ref obj_ver, ref obj_xmldoc);
                        importlinkdata("//Object//Version//Definition", ref obj_ver, ref obj_xmldoc);
                        importlinkdata("//Object//Version//EmailTemplate", ref obj_ver, ref obj_xmldoc);
                        importlinkdata("//Object//Version//Repository", ref obj_ver, ref obj_xmldoc);
                        importlinkedobject(obj_linkednodes, ref obj_ver);
					}
					else 
					{
						obj_ver.Dispose();
						obj_ver = null;
						return int_errorcode;
					}
				}
				else 
				{
					return int_errorcode;
				}
				if (obj_ver != null) obj_ver.Dispose();
				obj_ver=null;
				obj_xmlnode = null; 
				obj_vernode = null; 
				obj_modulenodes = null; 
				obj_linkednodes = null; 
			}
			catch (Exception jfwf_ex)
			{
				obj_db.logerror(jfwf_ex,"Fendetec.Application.application.addimport","");				
			}
			return int_errorcode;
		}
		/// <summary>
		/// For each Linkedobject node, passes its objectid and objecttype attributes to
		/// addlinkedobject; an empty list does nothing.
		/// </summary>
		void importlinkedobject(System.Xml.XmlNodeList obj_linkednodelist,ref version obj_version)
		{
			string str_objid="";
			string str_objtype="";
			if (obj_linkednodelist.Count > 0)
			{
				foreach (System.Xml.XmlNode obj_node in obj_linkednodelist)
				{
					xmlutil.getattribute(null,obj_node,"objecttype",out str_objtype);				
					xmlutil.getattribute(null,obj_node,"objectid",out str_objid);				
					obj_version.addlinkedobject(str_objid,str_objtype);
				}
			}
		}
		/// <summary>
		/// Selects the nodes matching str_xpath and passes each node's id and type attributes to
		/// addobject, in document order.
		/// </summary>
		void importlinkdata(string str_xpath,ref version obj_version, ref System.Xml.XmlDocument obj_xmldoc)
		{
			string str_objid="";
			string str_objtype="";
			System.Xml.XmlNodeList obj_nodelist;
			obj_nodelist = obj_xmldoc.SelectNodes(str_xpath);
			
			foreach (System.Xml.XmlNode obj_node in obj_nodelist)
			{
				xmlutil.getattribute(null,obj_node,"id",out str_objid);
				xmlutil.getattribute(null,obj_node,"type",out str_objtype);				
				obj_version.addobject(str_objid,str_objtype);
			}
		}

		/// <summary>
		/// Writes str_xml as a new file only when the text is non-empty and no file of that name
		/// exists. CreateNew makes creation throw if the file appears in the meantime, and that
		/// exception, like any other here, is only logged. On a new file the Seek to the end stays
		/// at position 0.
		/// </summary>
		void addfile(string str_filename, string str_xml)
		{
            try
            {
                if (str_xml != null && str_xml != "" && (System.IO.File.Exists(str_filename) == false))
                {
                    System.IO.FileStream obj_file = new System.IO.FileStream(str_filename, System.IO.FileMode.CreateNew, System.IO.FileAccess.Write);
                    System.IO.StreamWriter obj_streamwriter = new System.IO.StreamWriter(obj_file);
                    obj_streamwriter.BaseStream.Seek(0, System.IO.SeekOrigin.End);
                    obj_streamwriter.Write(str_xml);
                    obj_streamwriter.Flush();
                    obj_streamwriter.Close();
                    obj_streamwriter.Dispose();
                    obj_file.Close();
                    obj_file.Dispose();
                }
            }
            catch (Exception jfwd_ex)
            {
                obj_db.logerror(jfwd_ex, "Fendetec.Application.application.getfile", "");
            }
		}
		
		/// <summary>
		/// Resolves both paths with GetFullPath so that segments such as .. are applied, then tests
		/// a case-insensitive prefix. The trailing backslash keeps C:\exp2\a.xml from passing for
		/// folder C:\exp. C:\exp\..\x.xml resolves to C:\x.xml and is rejected.
		/// </summary>
		private bool isinfolder(string str_folder, string str_file)
		{
			string str_base = System.IO.Path.GetFullPath(str_folder + @"\");
			string str_full = System.IO.Path.GetFullPath(str_file);
			return str_full.StartsWith(str_base, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Reads the whole file as text, with StreamReader detecting the encoding. A missing file
		/// throws out of this method and is caught by import, its only caller.
		/// </summary>
		string getxmlfromfile(string str_filename)
		{
			string str_xml="";
			System.IO.StreamReader objFStream = new System.IO.StreamReader(str_filename);
			str_xml = objFStream.ReadToEnd();
			objFStream.Close();
			objFStream.Dispose();
			return str_xml;
		}
		/// <summary>
		/// Asks the logged-in user object for the creator id to store on an imported record;
		/// exceptions are logged and an empty string is returned.
		/// </summary>
		string checkUserId(string str_userid)
		{
			string str_newuserid="";
			try 
			{
				str_newuserid = obj_user.getdefaultcreator(str_userid);
			}
			catch(Exception ex)
			{
				errorlogger.logerror(ex);
			}
			return str_newuserid;
		}

		#endregion

		#region disposemethods
		/// <summary>
		/// Set only on the disposing path, so the finalizer's Dispose(false) neither changes it nor
		/// releases anything.
		/// </summary>
		bool IsDisposed;
		/// <summary>
		/// When disposedStatus is true, disposes the page configuration and the cached dataset, and
		/// drops the db and user references without disposing them. When it is false, nothing is
		/// released.
		/// </summary>
		protected virtual void Dispose(bool disposedStatus) 
		{
			if (!IsDisposed) 
			{
				if (disposedStatus) 
				{
                    // The statements share a line, but only the Dispose call is guarded by the
                    // null check; the null assignment runs either way.
                    if (obj_pageconfig != null)obj_pageconfig.Dispose();obj_pageconfig = null;
					if (obj_dataset != null) 
					{
						obj_dataset.Clear();
						obj_dataset.Dispose();
					}
					obj_dataset=null;
                    obj_user = null;
					obj_db =null;
					IsDisposed=true;
				}
			}
		}

		/// Call this method if you are calling the class explicitly
		/// This method is used to remove this object reference from the finalization queue. 
		public void Dispose() 
		{
			Dispose(true);
			// Suppressing finalization after Dispose(true) keeps the finalizer from running later
			// for this instance.
			System.GC.SuppressFinalize(this);
			
		}

		/// This destructor will be called if the user forget to call Dispose method
		/// If not dispose methode is called by the Garbage collector it calls disposemethod
		~application() 
		{
			Dispose(false);
		}
		#endregion
	}
}
