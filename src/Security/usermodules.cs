using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using Fendetec.Util;

namespace Fendetec.Security
{
	/// <summary>
	///		One user module parameter (a portal_role_parameter row such as location or department) and
	///		the security SQL built from the modules. A rights row (user_type 'u', 'g' or 'r') grants a
	///		user directly, through one of his groups (a global group holds every user), or through one
	///		of his roles; a role row also carries one column per module (named by column_primary) and,
	///		where that column is set, grants only users whose own module value (in the module's user
	///		table) matches it.
	/// </summary>
	public class usermodules : IDisposable
	{
		private karomidb	obj_db;
		private user		obj_user;
		private DataSet		obj_dataset;
		private string		str_moduleid	=	"";
		private bool		IsDisposed;

		public usermodules()
		{}

		#region "Properties"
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
		///		parameter_id of the module that loadmodule loads.
		/// </summary>
		public string moduleid
		{
			get { return str_moduleid; }
			set { str_moduleid = value; }
		}
		public string selectedcolumns
		{
			get
			{
				return "portal_role_parameter.parameter_id,portal_role_parameter.parameter_name,portal_role_parameter.table_name,portal_role_parameter.column_display," +
					"portal_role_parameter.column_primary,portal_role_parameter.role_columnname,portal_role_parameter.user_table,portal_role_parameter.parameter_label,portal_role_parameter.isdisplay";
			}
		}
		public bool ifexists
		{
			get { return obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0; }
		}
		private string field(int int_index)
		{
			return ifexists ? obj_dataset.Tables[0].Rows[0][int_index].ToString() : "";
		}
		public string parameterid		{ get { return field(0); } }
		public string parametername		{ get { return field(1); } }
		public string tablename			{ get { return field(2); } }
		public string columnprimary		{ get { return field(4); } }
		public string rolecolumnname	{ get { return field(5); } }
		public string usertable			{ get { return field(6); } }
		#endregion

		#region "Loading"
		internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
		{
			obj_dataset = obj_parentdataset.Clone();
			obj_dataset.Tables[0].ImportRow(obj_row);
		}

		/// <summary>
		///		Loads the module whose parameter_id is moduleid.
		/// </summary>
		public int loadmodule()
		{
			return paramsql.fill(obj_db, "select " + selectedcolumns + " from " + obj_db.defaultdb + "portal_role_parameter portal_role_parameter " + obj_db.nolock + " where parameter_id=?", out obj_dataset, str_moduleid);
		}

		/// <summary>
		///		Loads the module by its parameter_name (the name used in {internal_name.column} tags).
		/// </summary>
		public int load(string str_parametername)
		{
			return paramsql.fill(obj_db, "select " + selectedcolumns + " from " + obj_db.defaultdb + "portal_role_parameter portal_role_parameter " + obj_db.nolock + " where parameter_name=?", out obj_dataset, str_parametername);
		}

		/// <summary>
		///		The master row of one module value: column 0 the key, column 1 the display name.
		/// </summary>
		public int loaddata(string str_value, out DataSet obj_data)
		{
			return paramsql.fill(obj_db, "select " + columnprimary + "," + field(3) + " from " + obj_db.datadb + tablename + " " + obj_db.nolock + " where " + columnprimary + "=? and tenant_id=?", out obj_data, str_value, obj_db.tenantid);
		}
		#endregion

		#region "Security SQL"
		private static string sqlvalue(string str_value)
		{
			return (str_value ?? "").Replace("'", "''");
		}

		/// <summary>
		///		Condition on the rights table str_alias that is true for the rows granting str_userkid.
		///		With obj_values the user kid and tenant are ? markers whose values are added to
		///		obj_values in order; without, they are written into the text.
		/// </summary>
		private string grantsql(string str_alias, string str_groupcol, string str_typecol, string str_userkid, ArrayList obj_values = null)
		{
			string str_kid = obj_values == null ? "'" + sqlvalue(str_userkid) + "'" : "?";
			string str_tenant = obj_values == null ? "'" + obj_db.tenantid + "'" : "?";
			string str_type = str_alias + "." + str_typecol;
			string str_group = str_alias + "." + str_groupcol;
			string str_sql = "((" + str_type + "='u' and " + str_group + "=" + str_kid + ")" +
				" or (" + str_type + "='g' and " + str_group + " in (select group_id from " + obj_db.datadb + "portal_admin_ab_user " + obj_db.nolock + " where user_kid=" + str_kid +
				" union select group_id from " + obj_db.datadb + "portal_admin_ab_group " + obj_db.nolock + " where group_global=1 and tenant_id=" + str_tenant + "))" +
				" or (" + str_type + "='r' and " + str_group + " in (select role_id from " + obj_db.datadb + "portal_roleuser " + obj_db.nolock + " where user_kid=" + str_kid + " and tenant_id=" + str_tenant + ")";
			if (obj_values != null)
				obj_values.AddRange(new object[] { str_userkid, str_userkid, obj_db.tenantid, str_userkid, obj_db.tenantid });
			usermodulelist obj_list = new usermodulelist();
			obj_list.db = obj_db;
			obj_list.loggedinuser = obj_user;
			obj_list.getmodules();
			foreach (usermodules obj_module in obj_list.items)
			{
				string str_column = str_alias + "." + obj_module.columnprimary;
				str_sql = str_sql + " and (coalesce(" + str_column + ",'')='' or " + str_column + " in (select " + obj_module.columnprimary + " from " + obj_db.datadb + obj_module.usertable + " " + obj_db.nolock + " where user_kid=" + str_kid + "))";
				if (obj_values != null)
					obj_values.Add(str_userkid);
			}
			obj_list.Dispose();
			return str_sql + "))";
		}

		/// <summary>
		///		SQL selecting str_column of the rows of str_table (in database str_dbname) that grant
		///		str_userkid and meet str_condition.
		/// </summary>
		public int securitysql(string str_userkid, string str_table, string str_column, string str_dbname, string str_groupcol, string str_typecol, string str_condition, out string str_sql)
		{
			return securitysql(str_userkid, str_table, str_column, str_dbname, str_groupcol, str_typecol, str_condition, null, out str_sql);
		}

		/// <summary>
		///		As above; with obj_values the user kid and tenant are ? markers (see grantsql).
		/// </summary>
		private int securitysql(string str_userkid, string str_table, string str_column, string str_dbname, string str_groupcol, string str_typecol, string str_condition, ArrayList obj_values, out string str_sql)
		{
			str_sql = "";
			try
			{
				str_sql = "select " + str_table + "." + str_column + " from " + str_dbname + str_table + " " + str_table + " " + obj_db.nolock + " where " +
					(string.IsNullOrEmpty(str_condition) ? "" : "(" + str_condition + ") and ") + grantsql(str_table, str_groupcol, str_typecol, str_userkid, obj_values);
				return 0;
			}
			catch (Exception e)
			{
				obj_db.logerror(e, "Fendetec.Security.usermodules.securitysql", str_sql);
			}
			return -1;
		}

		/// <summary>
		///		True in bool_access when some row of str_table grants str_userkid and meets str_condition.
		/// </summary>
		public int checkaccess(string str_userkid, string str_table, string str_column, string str_dbname, string str_groupcol, string str_typecol, string str_condition, out bool bool_access)
		{
			string str_sql;
			DataSet obj_ds = null;
			ArrayList obj_values = new ArrayList();
			bool_access = false;
			int int_ret = securitysql(str_userkid, str_table, str_column, str_dbname, str_groupcol, str_typecol, str_condition, obj_values, out str_sql);
			if (int_ret == 0)
				int_ret = paramsql.fill(obj_db, str_sql, out obj_ds, obj_values.ToArray());
			if (int_ret == 0)
				bool_access = obj_ds.Tables[0].Rows.Count > 0;
			if (obj_ds != null)
				obj_ds.Dispose();
			return int_ret;
		}

		/// <summary>
		///		Rows (security_id, sec_type, sec_value, sec_deny, security_name) of the data security
		///		rules of a form version that apply to str_userkid. Mode 2 keeps the record rules
		///		(sec_type 2) of at least level int_securitytype with sec_deny int_deny.
		/// </summary>
		public int formsecuritysql(int int_mode, int int_securitytype, int int_deny, string str_formversionid, string str_userkid, out string str_sql)
		{
			str_sql = "";
			try
			{
				str_sql = "select form_data_secmaster.security_id,form_data_secmaster.sec_type,form_data_secuser.sec_value,form_data_secuser.sec_deny,form_data_secmaster.security_name from " +
					obj_db.datadb + "form_data_secmaster form_data_secmaster " + obj_db.nolock + " inner join " + obj_db.datadb + "form_data_secuser form_data_secuser " + obj_db.nolock +
					" on form_data_secmaster.security_id=form_data_secuser.security_id and form_data_secmaster.form_version_id='" + sqlvalue(str_formversionid) + "' and form_data_secmaster.tenant_id='" + obj_db.tenantid + "'" +
					" where " + grantsql("form_data_secuser", "sec_user_group_id", "sec_user_type", str_userkid);
				if (int_mode == 2)
					str_sql = str_sql + " and form_data_secmaster.sec_type=2 and form_data_secuser.sec_value>=" + int_securitytype + " and form_data_secuser.sec_deny=" + int_deny;
				return 0;
			}
			catch (Exception e)
			{
				obj_db.logerror(e, "Fendetec.Security.usermodules.formsecuritysql", str_sql);
			}
			return -1;
		}

		/// <summary>
		///		Rows (object_id, config_id, sec_value, sec_deny) of the DMS rights granting str_userkid
		///		on the objects that str_objects selects as (object_id, rights_id, rights_type).
		/// </summary>
		private string dmsrightsql(string str_objects, string str_userkid)
		{
			return "select a.object_id,kb_rights_user.config_id,kb_rights_user.sec_value,kb_rights_user.sec_deny from (" + str_objects + ") as a inner join " +
				obj_db.datadb + "kb_rights kb_rights " + obj_db.nolock + " on kb_rights.object_id=a.rights_id and kb_rights.object_type=a.rights_type and kb_rights.tenant_id='" + obj_db.tenantid + "' inner join " +
				obj_db.datadb + "kb_rights_user kb_rights_user " + obj_db.nolock + " on kb_rights_user.security_id=kb_rights.security_id and " + grantsql("kb_rights_user", "user_group_id", "user_type", str_userkid);
		}

		/// <summary>
		///		Files under the folders that str_folderfilter selects, each with the object its rights
		///		come from: its own rights when it does not inherit (kb_file.inherit_sec 0), else its
		///		folder's security folder.
		/// </summary>
		private string dmsfilesql(string str_folderfilter)
		{
			string str_own = "coalesce(kb_file.inherit_sec,0)=0";
			string str_files = " from " + obj_db.datadb + "kb_file kb_file " + obj_db.nolock + " inner join " + obj_db.datadb + "kb_folder kb_folder " + obj_db.nolock +
				" on kb_folder.folderid=kb_file.folderid and " + str_folderfilter + " where kb_file.binflag=0 and ";
			return "select kb_file.fileid as object_id,kb_file.fileid as rights_id,'2002' as rights_type" + str_files + str_own +
				" union all select kb_file.fileid,kb_folder.security_folder,'2003'" + str_files + "not " + str_own;
		}

		/// <summary>
		///		Rights (config_id, sec_value, sec_deny) of str_userkid on one DMS object: its own rights
		///		when set locally (or when it has no security folder), else those of its security folder.
		/// </summary>
		public int dmssingleobject(string str_boxid, string str_userkid, string str_objectid, string str_objecttype, bool bool_localrightsset, string str_securityfolder, out string str_sql)
		{
			bool bool_own = bool_localrightsset || string.IsNullOrEmpty(str_securityfolder);
			str_sql = "select config_id,sec_value,sec_deny from (" + dmsrightsql("select '" + sqlvalue(str_objectid) + "' as object_id,'" + sqlvalue(bool_own ? str_objectid : str_securityfolder) +
				"' as rights_id,'" + (bool_own ? sqlvalue(str_objecttype) : globalconstants.OBJECT_DOCUMENTS_FOLDER) + "' as rights_type", str_userkid) + ") as b";
			return 0;
		}

		/// <summary>
		///		Rights rows (object_id, config_id, sec_value, sec_deny) of str_userkid on the children
		///		of type str_objecttype (2002 files, 2003 folders, 2024 boxes) of str_parentid.
		/// </summary>
		public int dmssecuritysql(string str_boxid, string str_userkid, string str_parentid, string str_objecttype, int int_mode, out string str_sql)
		{
			string str_parent = sqlvalue(str_parentid);
			string str_objects;
			if (str_objecttype == globalconstants.OBJECT_DOCUMENTS_FILE)
				str_objects = dmsfilesql("kb_folder.folderid='" + str_parent + "'");
			else if (str_objecttype == globalconstants.OBJECT_DOCUMENTS_FOLDER)
				str_objects = "select folderid as object_id,security_folder as rights_id,'2003' as rights_type from " + obj_db.datadb + "kb_folder " + obj_db.nolock + " where parent_folder='" + str_parent + "' and binflag=0";
			else
				str_objects = "select box_id as object_id,box_id as rights_id,'2024' as rights_type from " + obj_db.datadb + "kb_box " + obj_db.nolock + " where tenant_id='" + obj_db.tenantid + "'" + (str_parent == "" ? "" : " and repository_id='" + str_parent + "'");
			str_sql = dmsrightsql(str_objects, str_userkid);
			return 0;
		}

		/// <summary>
		///		SQL selecting the ids of the files whose content str_userkid may read in a repository
		///		(int_viewtype 2) or in a box (any other view type).
		/// </summary>
		public int dmsallobjectsecuritysql(int int_viewtype, string str_userkid, string str_objectid, out string str_sql)
		{
			str_sql = "select a.object_id from (" + dmsrightsql(dmsfilesql((int_viewtype == 2 ? "kb_folder.repository_id='" : "kb_folder.box_id='") + sqlvalue(str_objectid) + "'"), str_userkid) +
				") as a inner join " + obj_db.defaultdb + "kb_rights_config kb_rights_config " + obj_db.nolock + " on a.config_id=kb_rights_config.config_id and a.sec_value>=kb_rights_config.readcontent" +
				" group by a.object_id having sum(a.sec_deny)=0";
			return 0;
		}

		/// <summary>
		///		Rights of a master object as &lt;items&gt;&lt;item type value name .../&gt;&lt;/items&gt;: one item
		///		per rights row of str_rightstable joined to str_mastertable on str_idcolumn, with
		///		str_columns and one attribute per module (named by its column_primary). The rows are
		///		those of master id str_id (when given) that meet str_condition (when given).
		/// </summary>
		public int getsetsecurityxml(string str_masterdb, string str_mastertable, string str_rightstable, string str_columns, string str_rightsdb, string str_groupcol, string str_typecol,
			string str_idcolumn, string str_id, string str_condition, out string str_xml)
		{
			bool bool_exists;
			return getsetsecurityxml(str_masterdb, str_mastertable, str_rightstable, str_columns, str_rightsdb, str_groupcol, str_typecol, str_idcolumn, str_id, str_condition, out str_xml, out bool_exists);
		}

		/// <summary>
		///		As above; bool_exists tells whether any rights row was found.
		/// </summary>
		public int getsetsecurityxml(string str_masterdb, string str_mastertable, string str_rightstable, string str_columns, string str_rightsdb, string str_groupcol, string str_typecol,
			string str_idcolumn, string str_id, string str_condition, out string str_xml, out bool bool_exists)
		{
			str_xml = "<items></items>";
			bool_exists = false;
			string str_sql = "";
			DataSet obj_ds = null;
			try
			{
				string str_type = str_rightstable + "." + str_typecol;
				string str_group = str_rightstable + "." + str_groupcol;
				str_sql = "select " + str_type + " as \"type\"," + str_group + " as \"value\",coalesce(portal_user.user_lastname,portal_admin_ab_group.group_name,portal_role_master.role_name," + str_group + ") as \"name\"" +
					(string.IsNullOrEmpty(str_columns) ? "" : "," + str_columns);
				usermodulelist obj_list = new usermodulelist();
				obj_list.db = obj_db;
				obj_list.loggedinuser = obj_user;
				obj_list.getmodules();
				foreach (usermodules obj_module in obj_list.items)
					str_sql = str_sql + "," + str_rightstable + "." + obj_module.columnprimary;
				obj_list.Dispose();
				str_sql = str_sql + " from " + str_masterdb + str_mastertable + " " + str_mastertable + " " + obj_db.nolock + " inner join " + str_rightsdb + str_rightstable + " " + str_rightstable + " " + obj_db.nolock +
					" on " + str_mastertable + "." + str_idcolumn + "=" + str_rightstable + "." + str_idcolumn +
					" left outer join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on " + str_type + "='u' and portal_user.user_kid=" + str_group +
					" left outer join " + obj_db.datadb + "portal_admin_ab_group portal_admin_ab_group " + obj_db.nolock + " on " + str_type + "='g' and portal_admin_ab_group.group_id=" + str_group +
					" left outer join " + obj_db.datadb + "portal_role_master portal_role_master " + obj_db.nolock + " on " + str_type + "='r' and portal_role_master.role_id=" + str_group + " and portal_role_master.tenant_id=?" +
					" where 1=1" + (string.IsNullOrEmpty(str_id) ? "" : " and " + str_mastertable + "." + str_idcolumn + "=?") +
					(string.IsNullOrEmpty(str_condition) ? "" : " and (" + str_condition + ")");
				int int_ret = paramsql.fill(obj_db, str_sql, out obj_ds, string.IsNullOrEmpty(str_id) ? new object[] { obj_db.tenantid } : new object[] { obj_db.tenantid, str_id });
				if (int_ret != 0)
					return int_ret;
				bool_exists = obj_ds.Tables[0].Rows.Count > 0;
				obj_db.getdataset_itemxml(ref obj_ds, out str_xml);
				obj_ds.Dispose();
				return 0;
			}
			catch (Exception e)
			{
				obj_db.logerror(e, "Fendetec.Security.usermodules.getsetsecurityxml", str_sql);
			}
			return -1;
		}

		/// <summary>
		///		SQL of the ids a workflow participant can stand for when it is the logged-in user:
		///		his user kid, his roles and his groups (global groups included).
		/// </summary>
		public int wf_role_unionsql(out string str_sql)
		{
			string str_kid = sqlvalue(obj_user.user_kid);
			str_sql = "select '" + str_kid + "' union select role_id from " + obj_db.datadb + "portal_roleuser " + obj_db.nolock + " where user_kid='" + str_kid + "' and tenant_id='" + obj_db.tenantid + "'" +
				" union select group_id from " + obj_db.datadb + "portal_admin_ab_user " + obj_db.nolock + " where user_kid='" + str_kid + "'" +
				" union select group_id from " + obj_db.datadb + "portal_admin_ab_group " + obj_db.nolock + " where group_global=1 and tenant_id='" + obj_db.tenantid + "'";
			return 0;
		}

		/// <summary>
		///		SQL of a user's role, as column "role.role_id" (what user.getroleid reads).
		/// </summary>
		public int userdata(string str_userkid, out string str_sql)
		{
			str_sql = "select portal_roleuser.role_id as \"role.role_id\" from " + obj_db.datadb + "portal_roleuser portal_roleuser " + obj_db.nolock +
				" where portal_roleuser.user_kid='" + sqlvalue(str_userkid) + "' and portal_roleuser.tenant_id='" + obj_db.tenantid + "'";
			return 0;
		}
		#endregion

		#region "Resolving users"
		/// <summary>
		///		Active users of a role, narrowed by location, department and the role conditions the
		///		way user.checkuser_inrole checks one user.
		/// </summary>
		public int resolverole(string str_userkid, string str_roleid, string str_locationid, string str_departmentid, DataSet obj_rolecondds, out DataSet obj_userds)
		{
			string str_sql;
			user obj_roleuser = new user();
			obj_roleuser.db = obj_db;
			obj_roleuser.role_sql(false, str_userkid, str_roleid, str_locationid, str_departmentid, obj_rolecondds, out str_sql);
			obj_roleuser.Dispose();
			return obj_db.GetDataSet(str_sql, out obj_userds);
		}

		/// <summary>
		///		Users of a group (every user for a global group).
		/// </summary>
		public int resolvegroup(string str_groupid, out DataSet obj_userds)
		{
			group obj_group = new group();
			obj_group.db = obj_db;
			obj_group.loggedinuser = obj_user;
			obj_group.loadbyid(str_groupid);
			int int_ret = obj_group.resolve(out obj_userds);
			obj_group.Dispose();
			return int_ret;
		}

		/// <summary>
		///		Users on the parent node of the org chart nodes of the users in column 0 of
		///		obj_reportusers, or of str_userkid when that set is empty.
		/// </summary>
		public int resolvereportingto(string str_userkid, DataSet obj_reportusers, out DataSet obj_userds)
		{
			string str_users = "";
			ArrayList obj_values = new ArrayList();
			if (obj_reportusers != null)
				foreach (DataRow obj_row in obj_reportusers.Tables[0].Rows)
				{
					str_users = str_users + (str_users == "" ? "?" : ",?");
					obj_values.Add(obj_row[0].ToString());
				}
			if (str_users == "")
			{
				str_users = "?";
				obj_values.Add(str_userkid);
			}
			obj_values.AddRange(new object[] { obj_db.tenantid, obj_db.tenantid, obj_db.tenantid });
			return paramsql.fill(obj_db, "select distinct c.user_kid from " + obj_db.datadb + "portal_nodeusers portal_nodeusers " + obj_db.nolock + " inner join " + obj_db.datadb + "portal_roles portal_roles " + obj_db.nolock +
				" on portal_nodeusers.user_kid in (" + str_users + ") and portal_nodeusers.tenant_id=? and portal_nodeusers.node_id=portal_roles.node_id inner join " + obj_db.datadb + "portal_roles b " + obj_db.nolock +
				" on portal_roles.node_parentid=b.node_id and b.tenant_id=? inner join " + obj_db.datadb + "portal_nodeusers c " + obj_db.nolock + " on b.node_id=c.node_id and c.tenant_id=?", out obj_userds, obj_values.ToArray());
		}

		/// <summary>
		///		Sets the loaded module's values (comma separated) of a user in its user table.
		/// </summary>
		public int updateparamforuser(string str_values, string str_userkid)
		{
			int int_ret = -1;
			try
			{
				int_ret = paramsql.run(obj_db, "delete from " + obj_db.datadb + usertable + " " + obj_db.rowlock + " where user_kid=? and tenant_id=?", str_userkid, obj_db.tenantid);
				foreach (string str_value in (str_values ?? "").Split(','))
				{
					if (int_ret == 0 && str_value != "")
						int_ret = paramsql.run(obj_db, "insert into " + obj_db.datadb + usertable + " " + obj_db.rowlock + " (user_kid," + columnprimary + ",tenant_id) values (?,?,?)", str_userkid, str_value, obj_db.tenantid);
				}
			}
			catch (Exception e)
			{
				obj_db.logerror(e, "Fendetec.Security.usermodules.updateparamforuser", "");
				int_ret = -1;
			}
			return int_ret;
		}
		#endregion

		#region IDisposable Members
		protected virtual void Dispose(bool disposedStatus)
		{
			if (!IsDisposed)
			{
				if (disposedStatus)
				{
					// The module's row stays: callers such as importdatatemplate read columnprimary of
					// modules they have already disposed.
					obj_user = null;
					obj_db = null;
					IsDisposed = true;
				}
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~usermodules()
		{
			Dispose(false);
		}
		#endregion
	}

	/// <summary>
	///		Runs SQL whose values are OleDb parameters (? markers, bound in order) on the connection
	///		and transaction of a karomidb. Both return 0 on success.
	/// </summary>
	internal static class paramsql
	{
		internal static int run(karomidb obj_db, string str_sql, params object[] arr_values)
		{
			try
			{
				return dbparameters.execute(obj_db, str_sql, arr_values);
			}
			catch (Exception e)
			{
				obj_db.logerror(e, "Fendetec.Security.paramsql.run", str_sql);
			}
			return -1;
		}

		internal static int fill(karomidb obj_db, string str_sql, out DataSet obj_dataset, params object[] arr_values)
		{
			obj_dataset = null;
			try
			{
				return dbparameters.getdataset(obj_db, str_sql, out obj_dataset, arr_values);
			}
			catch (Exception e)
			{
				obj_db.logerror(e, "Fendetec.Security.paramsql.fill", str_sql);
			}
			return -1;
		}
	}
}
