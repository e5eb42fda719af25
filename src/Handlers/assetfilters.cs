/*
 * Represents one filter definition row from the config database and runs it by loading an adapter
 * type from an assembly found relative to the executing assembly. load fills a one-row DataSet
 * whose column positions match selectedcolumns. The parameter methods use the loaded id to manage
 * links in the filter-parameter table per extension. invoke needs a loaded row, because the
 * assembly path and type name come from it, and it passes the shared db and user to the adapter by
 * reference.
 */
using System;
using System.IO;
using System.Data;
using System.Web;
using System.Reflection;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Handlers
{
	public class assetfilters : IDisposable
	{
		private karomidb obj_db;
		private user obj_user;
		private DataSet obj_dataset;
		private bool IsDisposed = false;

		public assetfilters() { }

		public karomidb db { get { return obj_db; } set { obj_db = value; } }
		public user loggedinuser { get { return obj_user; } set { obj_user = value; } }
		
		#region row level property
		
		/// <summary>
		/// Copies one row from a parent DataSet, such as one returned by getdigfilters, into an
		/// independent one-row table with the same column order.
		/// </summary>
		internal void datarow(ref DataSet obj_parentdataset,ref DataRow obj_row)
		{
			obj_dataset = obj_parentdataset.Clone();
			obj_dataset.Tables[0].ImportRow(obj_row);
		}
		
		public string selectedcolumns { get { return "filter_id,filter_name,istag,setting_url,assembly_path,typename"; } }
		/// <summary>
		/// Every getter reads row 0 by ordinal in selectedcolumns order and returns null, or 0 for
		/// istag, when nothing is loaded.
		/// </summary>
		public bool ifexists { get { if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0) { return true; } return false; } }
		public string id { get { if (ifexists) { return obj_dataset.Tables[0].Rows[0][0].ToString(); } return null; } }
		public string name { get { if (ifexists) { return obj_dataset.Tables[0].Rows[0][1].ToString(); } return null; } }
		/// <summary>
		/// Unlike the other getters, this uses Convert.ToInt32, so an empty or non-numeric value
		/// throws instead of giving 0.
		/// </summary>
		public int istag { get { if (ifexists) { return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][2].ToString()); } return 0; } }
		public string settingurl { get { if (ifexists) { return obj_dataset.Tables[0].Rows[0][3].ToString(); } return null; } }
		public string assemblypath { get { if (ifexists) { return obj_dataset.Tables[0].Rows[0][4].ToString(); } return null; } }
		public string typename { get { if (ifexists) { return obj_dataset.Tables[0].Rows[0][5].ToString(); } return null; } }

		#endregion
		
		/// <summary>
		/// Replaces the backing dataset with the filter row for this id; str_filterid must be
		/// non-null. Returns -1 if an exception is logged.
		/// </summary>
		public int load(string str_filterid)
		{
			string cmdSelect = "";
			int int_err=-1;

			try
			{
                cmdSelect = "select " + this.selectedcolumns + " from " + obj_db.configdb + "kb_dig_filters kb_dig_filters " + obj_db.nolock + " where filter_id='" + str_filterid.Replace("'", "''") + "'";
				int_err = obj_db.GetDataSet(cmdSelect, out obj_dataset);
			}
			catch (Exception e)
			{
				obj_db.logerror(e,"Fendetec.Handlers.assetfilters.load",cmdSelect);	
				int_err=-1;
			}
			return int_err;

		}
	
		/// <summary>
		/// Inserts the parameter link only when a count query finds no row with the same parameter,
		/// filter and extension, so repeated calls with the same arguments add it once. id comes
		/// from the loaded row. The result is the insert's status when it runs, otherwise the count
		/// query's status.
		/// </summary>
		public int addparams(string str_paramid, string str_extension)
		{
			string cmdInsert = "";
			string cmdSelect = "";
			string str_ret = "";
			int int_err = -1;

			try
			{
                cmdSelect = "select count(*) from " + obj_db.configdb + "kb_dig_filterparams kb_dig_filterparams" + obj_db.nolock + " where param_uniqueid='" + (str_paramid ?? "").Replace("'", "''") + "' and filter_id='" + id + "' and extension='" + str_extension.Replace("'", "''") + "'";
				int_err= obj_db.GetSingleValue(cmdSelect, 0, out str_ret);
				if (Convert.ToInt32(str_ret) == 0)
				{
                    cmdInsert = "insert into " + obj_db.configdb + "kb_dig_filterparams " + obj_db.rowlock + " (param_uniqueid,filter_id,extension) values ('" + str_paramid.Replace("'", "''") + "','" + id + "','" + str_extension.Replace("'", "''") + "')";

					int_err = obj_db.Execute(cmdInsert);
				}
			}
			catch (Exception e)
			{
				// Logs the insert statement if one was built, otherwise the count query.
				obj_db.logerror(e,"Fendetec.Handlers.addparams",cmdInsert == "" ? cmdSelect : cmdInsert);
			}

			return int_err;
		}

		/// <summary>
		/// Removes every parameter link for the loaded filter and the given extension. With no row
		/// loaded, id is null, which C# concatenates as an empty string, so the statement matches
		/// filter_id equal to ''.
		/// </summary>
		public int truncate_param(string str_extension)
		{
			int int_err = -1;
			string cmdDelete = "";

			try
			{
                cmdDelete = "delete from " + obj_db.configdb + "kb_dig_filterparams " + obj_db.rowlock + " where filter_id = '" + id + "' and extension='" + str_extension.Replace("'", "''") + "'";
				int_err = obj_db.Execute(cmdDelete);
			}
			catch (Exception e)
			{
				obj_db.logerror(e,"Fendetec.Handlers.truncate_param",cmdDelete);
			}
			return int_err;
		}

		/// <summary>
		/// Returns all filter rows, unordered, in the same column order as the getters, so each row
		/// can be handed to datarow.
		/// </summary>
		public int getdigfilters(out DataSet obj_ds)
		{
			obj_ds = null;
			string cmdSelect="";
			int int_ret=-1;

			try
			{
                cmdSelect = "Select " + this.selectedcolumns + " from " + obj_db.configdb + "kb_dig_filters " + obj_db.nolock;
				int_ret = obj_db.GetDataSet(cmdSelect,out obj_ds);
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.Handlers.getdigfilters",cmdSelect);
			}
			return int_ret;
		}

        /// <summary>
        /// The out parameter shares its name with the field and hides it, so the result goes to the
        /// caller and the loaded filter row is left unchanged. Rows are ordered by filter name,
        /// then by tag name.
        /// </summary>
        public int getfilterparameters(string str_extension, out DataSet obj_dataset)
		{
			obj_dataset = null;
			int int_err = -1;
			string str_query = "";

			try
			{
                str_query = " select param_uniqueid,tag_name,filter_name from " + obj_db.configdb + "kb_dig_filterparams " + obj_db.nolock + "  inner join " + obj_db.configdb + "kb_dig_parameters " + obj_db.nolock + " on kb_dig_filterparams.param_uniqueid=kb_dig_parameters.unique_id   inner join " + obj_db.configdb + "kb_dig_filters " + obj_db.nolock + " on kb_dig_filterparams.filter_id=kb_dig_filters.filter_id  where kb_dig_filterparams.filter_id='" + this.id + "' and kb_dig_filterparams.extension='" + str_extension.Replace("'", "''") + "' order by filter_name,tag_name";

				int_err = obj_db.GetDataSet(str_query, out obj_dataset);
			}
			catch (Exception e)
			{
                obj_db.logerror(e, "Fendetec.Handlers.getfilterparameters", str_query);
			}
			return int_err;
		}

		/// <summary>
		/// Creates the adapter, sets its logging flag, starts it with an empty string and the event
		/// XML, then closes and disposes it. Because db and user are passed by ref, the adapter can
		/// replace this instance's references. Any exception is logged and -1 returned, including
		/// the NullReferenceException raised when invokeadapter returns null.
		/// </summary>
		public int invoke(bool bool_logenabled, string str_xml)
		{
			int int_err=-1;

			try
			{
                IAdapter obj_asset = this.invokeadapter();
                obj_asset.Logenabled = bool_logenabled;
                int_err = obj_asset.start(ref obj_db, ref obj_user, "", str_xml);
                obj_asset.close();
                obj_asset.Dispose();
			}
			catch (Exception e)
			{
				obj_db.logerror(e,"Fendetec.Handlers.assetprocessor.invoke","");
			}
			return int_err;
		}
		
		/// <summary>
		/// Resolves assemblypath against the executing assembly's directory and creates typename
		/// through its parameterless constructor. Path.Combine returns assemblypath unchanged when
		/// it is rooted. The as cast yields null when the created object is not an IAdapter or no
		/// type was found.
		/// </summary>
		private IAdapter invokeadapter()
		{
			return System.Reflection.Assembly.LoadFrom(Path.Combine(Directory.GetParent(Assembly.GetExecutingAssembly().Location).FullName, this.assemblypath)).CreateInstance(this.typename) as IAdapter;
		}
				
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		
		/// <summary>
		/// Cleanup happens only on the managed path; the finalizer's Dispose(false) does nothing,
		/// and IsDisposed makes repeated calls no-ops.
		/// </summary>
		protected virtual void Dispose(bool disposedStatus)
		{
			if (!IsDisposed)
			{
				if (disposedStatus)
				{
					obj_db = null;
					obj_user = null;

					if (obj_dataset != null)
					{
						obj_dataset.Dispose();
					}
					obj_dataset = null;
					IsDisposed = true;
				}
			}
		}

        ~assetfilters()
        {
            Dispose(false);
        }
	}
}
