/*
 * Reads and edits per-object tag overrides in portal_module_tags and merges them with the
 * locale-specific defaults in portal_sys_tags. A caller sets db, loggedinuser, moduleid and
 * objectid first, and every query embeds them, with moduleid used as the object_type column.
 * getitems hands the merged rows to the caller. load keeps the same rows in a private DataSet,
 * which getvalue then searches by tag name, so load must run before getvalue. add and delete
 * change only the override rows, and each public method logs a caught exception through db and
 * returns -1.
 */
using System;
using System.Data;

namespace Fendetec.Global
{
	public class adminlanguage : IDisposable
	{
		#region Class variables

		/// <summary>
		/// Connection helper used by every method: it supplies the prefixes put before table names
		/// (configdb, defaultdb), the lock hints, the query calls and logerror.
		/// </summary>
		private Fendetec.Util.karomidb obj_db;
		private Fendetec.Security.user obj_user;
		/// <summary>
		/// Filled by load and searched by getvalue; it stays null until load has run.
		/// </summary>
		private DataSet obj_ds;
		private Boolean IsDisposed;
		private String str_objectid="";
		private String str_moduleid="";
		#endregion

		#region Constructor
		public adminlanguage()
		{
		}//End constructor
		#endregion

		#region Properties
		public Fendetec.Util.karomidb db
		{
			get { return obj_db;}
			set { obj_db = value;}
		}//End property db

		public Fendetec.Security.user loggedinuser
		{
			get { return obj_user;}
			set { obj_user = value;}
		}//End property loggedinuser

		public String moduleid
		{
			get {return str_moduleid;}
			set {str_moduleid = value;}
		}//End property module

		public String objectid
		{
			get {return str_objectid;}
			set {str_objectid = value;}
		}//End property objectid
		#endregion

		#region Public methods
		
		/// <summary>
		/// The three-part union works like this: overrides that match a system tag of the same name
		/// and locale take the system display name; system tags with no override keep their default
		/// value; overrides with no system tag use the tag name as their display name. Example:
		/// system tags A and B with an override on B and an extra override C give A (default), B
		/// (override value, system name) and C (override value, name "C"), ordered by tag_name.
		/// </summary>
		public int getitems(out DataSet obj_dataset)
		{
			obj_dataset = null;

			String str_sql = "";
			int int_retval = -1;

			try
			{
				// The first branch puts the object and module filters in the join's ON clause, so
				// only this object's overrides pair with system tags of the same name and the
				// user's locale.
				str_sql = 	"select portal_module_tags.tag_name,portal_module_tags.tag_value,portal_sys_tags.display_name from " + obj_db.configdb + "portal_module_tags portal_module_tags " + obj_db.nolock + 
							" inner join " + obj_db.defaultdb + "portal_sys_tags portal_sys_tags " + obj_db.nolock + 
							" on portal_module_tags.object_id='" + sqlvalue(objectid) + "' and portal_module_tags.object_type='" + sqlvalue(str_moduleid) + "'" + 
							" and  portal_sys_tags.object_type='" + sqlvalue(str_moduleid) + "' and portal_sys_tags.locale_id='" + obj_user.localeid + "'" +
							" and portal_module_tags.tag_name=portal_sys_tags.tag_name " + 
							" union all " + 
							" select tag_name,tag_value,display_name from " + obj_db.defaultdb + "portal_sys_tags portal_sys_tags " + obj_db.nolock + 
							" where object_type='" + sqlvalue(str_moduleid) + "' and locale_id='" + obj_user.localeid + "' and " + 
							" tag_name not in (select tag_name from " + obj_db.configdb + "portal_module_tags portal_module_tags " + obj_db.nolock + " where portal_module_tags.object_type='" + sqlvalue(str_moduleid) + "' and portal_module_tags.object_id='" + sqlvalue(objectid) + "') " + 
							" union all " +
							" select portal_module_tags.tag_name,portal_module_tags.tag_value,portal_module_tags.tag_name from " + obj_db.configdb + "portal_module_tags portal_module_tags " + obj_db.nolock + 
							" where portal_module_tags.object_id='" + sqlvalue(objectid) + "' and portal_module_tags.object_type='" + sqlvalue(str_moduleid) + "' " + 
							" and portal_module_tags.tag_name not in (select tag_name from " + obj_db.defaultdb + "portal_sys_tags portal_sys_tags " + obj_db.nolock + 
							" where object_type='" + sqlvalue(str_moduleid) + "' and portal_sys_tags.locale_id='" + obj_user.localeid + "') order by portal_module_tags.tag_name";

				// The return value is GetDataSet's result. If an exception is raised before this
				// call, obj_dataset stays null and -1 is returned.
				int_retval = obj_db.GetDataSet(str_sql,out obj_dataset);
			}
			catch(System.Exception Ex)
			{
				obj_db.logerror(Ex, "Fendetec.Global.adminlanguage.delete",str_sql);
			}

			return int_retval;
		}//End getitems

		/// <summary>
		/// Removes every override row for the current moduleid and objectid pair. The defaults in
		/// portal_sys_tags are untouched, so a later getitems reports only defaults.
		/// </summary>
		public int delete()
		{
			String str_sql = "";
			int int_retval = -1;

			try
			{
				str_sql = "delete from " + obj_db.configdb + "portal_module_tags " + obj_db.rowlock  + " where object_type='" + sqlvalue(str_moduleid) + "' and object_id='" + sqlvalue(objectid)  + "' ";

				int_retval = obj_db.Execute(str_sql);
			}
			catch(System.Exception Ex)
			{
				obj_db.logerror(Ex, "Fendetec.Global.adminlanguage.delete",str_sql);
			}

			return int_retval;
		}//End delete

		/// <summary>
		/// Inserts one override only when no row with the same tag name exists for this module and
		/// object; a duplicate returns -1 without writing. The insert runs only when the count
		/// query itself returned 0.
		/// </summary>
		public int add(String str_tagname, String str_tagvalue)
		{
			int int_retval = -1;
			String str_sql="";
			String str_count = "";
			try
			{
				// Quotes are doubled inline here. Unlike sqlvalue, this does not map null to
				// empty, so a null tag name or moduleid throws and the exception is logged.
				str_sql = "select count(*) from " + obj_db.configdb + "portal_module_tags " + obj_db.nolock + " where tag_name = '" + str_tagname.Replace("'","''") + "' and object_type='" + str_moduleid.Replace("'","''") + "' and object_id='" + sqlvalue(objectid) + "'";
				int_retval = obj_db.GetSingleValue(str_sql,0,out str_count);
				// The count comes back as text; for example "1" means the tag already has an
				// override for this object.
				if(System.Convert.ToInt32(str_count) > 0) return -1;


				if(int_retval == 0)
				{
					str_sql = "insert into  " + obj_db.configdb + "portal_module_tags " + obj_db.rowlock + " (object_type,object_id,tag_name,tag_value) values('" + sqlvalue(str_moduleid) + "','" + sqlvalue(objectid) + "','" + str_tagname.Replace("'","''") + "','" + str_tagvalue.Replace("'","''") + "')";
					int_retval = obj_db.Execute(str_sql);
				}//End If
			}
			catch(System.Exception Ex)
			{
				obj_db.logerror(Ex, "Fendetec.Global.adminlanguage.add",str_sql);
			}
			return int_retval;
		}//End add

		/// <summary>
		/// Runs the same three-part union as getitems, without the ORDER BY, and keeps the result
		/// in obj_ds for getvalue instead of handing it to the caller.
		/// </summary>
		public int load()
		{
			String str_sql = "";
			int int_retval = -1;

			try
			{
				str_sql = 	"select portal_module_tags.tag_name,portal_module_tags.tag_value,portal_sys_tags.display_name from " + obj_db.configdb + "portal_module_tags portal_module_tags " + obj_db.nolock + 
					" inner join " + obj_db.defaultdb + "portal_sys_tags portal_sys_tags " + obj_db.nolock + 
					" on portal_module_tags.object_id='" + sqlvalue(objectid) + "' and portal_module_tags.object_type='" + sqlvalue(str_moduleid) + "'" + 
					" and  portal_sys_tags.object_type='" + sqlvalue(str_moduleid) + "' and portal_sys_tags.locale_id='" + obj_user.localeid + "'" +
					" and portal_module_tags.tag_name=portal_sys_tags.tag_name " + 
					" union all " + 
					" select tag_name,tag_value,display_name from " + obj_db.defaultdb + "portal_sys_tags portal_sys_tags " + obj_db.nolock + 
					" where object_type='" + sqlvalue(str_moduleid) + "' and portal_sys_tags.locale_id='" + obj_user.localeid + "' and " + 
					" tag_name not in (select tag_name from " + obj_db.configdb + "portal_module_tags portal_module_tags " + obj_db.nolock + " where portal_module_tags.object_type='" + sqlvalue(str_moduleid) + "' and portal_module_tags.object_id='" + sqlvalue(objectid) + "') " + 
					" union all " +
					" select portal_module_tags.tag_name,portal_module_tags.tag_value,portal_module_tags.tag_name from " + obj_db.configdb + "portal_module_tags portal_module_tags " + obj_db.nolock + 
					" where portal_module_tags.object_id='" + sqlvalue(objectid) + "' and portal_module_tags.object_type='" + sqlvalue(str_moduleid) + "' " + 
					" and portal_module_tags.tag_name not in (select tag_name from " + obj_db.defaultdb + "portal_sys_tags portal_sys_tags " + obj_db.nolock + 
					" where object_type='" + sqlvalue(str_moduleid) + "' and portal_sys_tags.locale_id='" + obj_user.localeid + "')";

				int_retval = obj_db.GetDataSet(str_sql,out obj_ds);
			}
			catch(System.Exception Ex)
			{
				obj_db.logerror(Ex, "Fendetec.Global.adminlanguage.load",str_sql);
			}
			return int_retval;
		}//End load

		/// <summary>
		/// Returns the tag_value of the first cached row whose tag_name matches. It returns an
		/// empty string when load has not filled obj_ds or when no row matches.
		/// </summary>
		public String getvalue(String str_tagname)
		{
			String str_retval = "";
			String str_sql = "";

			try
			{
				if(obj_ds != null)
				{
					// DataTable.Select takes a filter expression, so quotes in the tag name are
					// doubled to keep the string literal intact.
					DataRow[] rows = obj_ds.Tables[0].Select("tag_name='" + str_tagname.Replace("'","''") + "'");

					if(rows.Length > 0)
					{
						// Index 1 is tag_value in all three union branches. A tag appears only
						// once because the second branch drops the tags that already have an
						// override.
						str_retval = rows[0].ItemArray[1].ToString();
					}

					rows = null;
				}
			}
			catch(System.Exception Ex)
			{
				obj_db.logerror(Ex, "Fendetec.Global.adminurl.getvalue",str_sql);
			}
			return str_retval;
		}//End getvalue

		/// <summary>
		/// Makes a value fit inside a single-quoted SQL literal by doubling quotes, so O'Neil
		/// becomes O''Neil; null becomes an empty string.
		/// </summary>
		private static String sqlvalue(String str_value)
		{
			if(str_value == null)
				return "";

			return str_value.Replace("'","''");
		}//End sqlvalue
		#endregion

		#region IDisposable methods

		/// <summary>
		/// Only the explicit path (disposedStatus true) releases the cached DataSet and drops the
		/// references. The finalizer's call with false does nothing and leaves IsDisposed unset.
		/// </summary>
		protected virtual void Dispose(Boolean disposedStatus)
		{
			if (!IsDisposed)
			{
				if (disposedStatus == true)
				{
					if (obj_ds != null)
					{
						obj_ds.Dispose();
					}

					obj_ds = null;
					obj_user = null;
					obj_db = null;

					IsDisposed = true;
				}
			}
		}//End Dispose

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}//End Dispose

		~adminlanguage()
		{
			Dispose(false);
		}

		#endregion

	}//End class adminlanguage

}//End namespace Fendetec.Global
