/*
 * Holds one portal tab as a one-row DataSet, filled either by load, which queries the tab, its
 * type and its localized name by tab id, or by datarow, which copies a row that clienttablist has
 * already fetched. Every getter reads that single row by column position or by name, and returns
 * null, 0 or an empty string while no row is held. loggedinuser must be set before selectedcolumns
 * or load is used, because the name column is built from the user's locale id. db must be set
 * before load or bannerimage.
 */
using System;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Portal
{
	public class clienttab: IDisposable
	{
		#region Attributes

		private karomidb obj_db;
		private user obj_user;
		private string str_tabid;
		private DataSet obj_dataset;
		private bool IsDisposed=false;
		public karomidb db
		{
			get
			{
				return obj_db;
			}
			set
			{
				obj_db=value;
			}
		}
		/// <summary>
		/// Clone copies only the schema and ImportRow copies the one row, so this tab keeps its own
		/// data after the parent DataSet is disposed, which clienttablist does right after building
		/// its tabs.
		/// </summary>
		internal void datarow(ref DataSet obj_parentdataset,ref DataRow obj_row)
		{
			obj_dataset = obj_parentdataset.Clone();
			obj_dataset.Tables[0].ImportRow(obj_row);
		}
		public user loggedinuser
		{
			get
			{
				return obj_user;
			}
			set
			{
				obj_user=value;
			}
		}
		#endregion
		public clienttab()
		{
			
		}
		public string id
		{
			get
			{
				if(ifexists)
				{
					return obj_dataset.Tables[0].Rows[0][1].ToString();
				}
				return null;
			}
			set
			{
				str_tabid = value;
			}
		}
		/// <summary>
		/// The getters that use numeric indexes rely on this order: 0 name, 1 tab_id, 2 display
		/// type, 3 tab_url, 4 type id, 5 order id, 6 customizable, 7 type name, 8 type url, 9
		/// frameload, 10 istag, 11 created date, 12 creator, 13 isdefault; moving or inserting a
		/// column before index 13 shifts them.
		/// </summary>
		public string selectedcolumns
		{
			get
			{
				// The name falls back to tab_name when there is no tag row or its locale column is
				// null; with locale id en the column read is portal_tags.lang_en.
				return "coalesce(portal_tags.lang_" + obj_user.localeid + ",tab_name) as 'tab_name',tab_id,tab_display_type,tab_url,portal_tabs.tab_type_id,tab_order_id,tab_customizable,portal_tab_types.tab_type_name,portal_tab_types.tab_type_url,portal_tab_types.frameload,istag,tab_created_date,tab_creator,tab_isdefault,tenant_id,access_type,appl_versionid,portal_tabs.tab_localeid";
			}
		}

		private string gettenantcondition()
		{
			return "";
		}

		/// <summary>
		/// Returns GetDataSet's row count, or -1 after logging an exception; a null id is searched
		/// as an empty string and quotes are doubled, so a'b becomes a''b.
		/// </summary>
		public int load(string str_tabid)
		{
			string str_sql="";
			int int_rowcount=-1;
			
			try
			{
				str_sql = " select " + selectedcolumns + " from " + obj_db.configdb + "portal_tabs portal_tabs " + obj_db.nolock + " inner join " + obj_db.defaultdb + "portal_tab_types portal_tab_types " + obj_db.nolock + 
					" on portal_tabs.tab_id='" + (str_tabid ?? "").Replace("'","''") + "' " + gettenantcondition() + " and portal_tabs.tab_type_id=portal_tab_types.tab_type_id " + 
					" left outer join " + obj_db.configdb + "portal_tags " + obj_db.dbalias + " portal_tags " + obj_db.nolock + 
					" on portal_tags.object_id=portal_tabs.tab_id and portal_tags.tag_name='TAB_NAME'";
				int_rowcount = obj_db.GetDataSet(str_sql,out obj_dataset);
			}
			catch(Exception obj_err)
			{
				obj_db.logerror(obj_err,"Fendetec.Portal.tab.node",str_sql);
				int_rowcount = -1;
			}
			return int_rowcount;
		}
		public bool ifexists
		{
			get
			{
				if(obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
				{
					return true;
				}
				return false;
			}
		}
		public string name
		{
			get
			{
				if(ifexists)
				{
					return obj_dataset.Tables[0].Rows[0][0].ToString();
				}
				return null;
			}
		}
		public int displaytype
		{
			get
			{
				if(ifexists)
				{
					// The value is converted through its string form, so a NULL column becomes an
					// empty string and throws FormatException; AccessType below uses TryParse and
					// yields 0 instead.
					return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][2].ToString());
				}
				return 0;
			}
		}
		public string taburl
		{
			get
			{
				if(ifexists)
				{
					return obj_dataset.Tables[0].Rows[0][3].ToString();
				}
				return null;
			}
		}
		/// <summary>
		/// Type checks run before the display-type check, so the single-row rule applies only to
		/// other types. For example, a portal-page tab with type url page.aspx and tab url id=7
		/// gives page.aspx?id=7&amp;pagetype=0004. With no row loaded, type and display type are
		/// both 0, nothing matches, and null is returned.
		/// </summary>
		public string tabfullurl
		{
			get
			{
				if(tabtypeid == portalcontants.TAB_TYPE_EXTERNAL_URL)
				{
					return taburl;
				}
				if(tabtypeid == portalcontants.TAB_TYPE_PORTALPAGE)
				{
					return typeurl + "?" + taburl + "&pagetype=0004";
				}
                if (tabtypeid == portalcontants.TAB_TYPE_APPLICATION)
                {
					return typeurl + "?" + taburl;
                }
                if (tabtypeid == portalcontants.TAB_TYPE_APPLICATION_DASHBOARD)
                {
                    return typeurl + "?" + taburl;
                }
                if (displaytype == portalcontants.TAB_SINGLE_ROW)
                {
                    return typeurl;
                }
				return taburl ;
			}
		}
		public int tabtypeid
		{
			get
			{
				if(ifexists)
				{
					return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][4].ToString());
				}
				return 0;
			}
		}
		public int taborderid
		{
			get
			{
				if(ifexists)
				{
					return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][5].ToString());
				}
				return 0;
			}
		}
		public int customizable
		{
			get
			{
				if(ifexists)
				{
					return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][6].ToString());
				}
				return 0;
			}
		}
		public string typename
		{
			get
			{
				if(ifexists)
				{
					return obj_dataset.Tables[0].Rows[0][7].ToString();
				}
				return null;
			}
		}
		public string typeurl
		{
			get
			{
				if(ifexists)
				{
					return obj_dataset.Tables[0].Rows[0][8].ToString();
				}
				return null;
			}
		}
		public int frameload
		{
			get
			{
				if(ifexists)
				{
					return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][9].ToString());
				}
				return 0;
			}
		}
		public int istag
		{
			get
			{
				if(ifexists)
				{
					return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][10].ToString());
				}
				return 0;
			}
		}
		public string createddate
		{
			get
			{
				if(ifexists)
				{
					return obj_dataset.Tables[0].Rows[0][11].ToString();
				}
				return null;
			}
		}
		public string tabcreator
		{
			get
			{
				if(ifexists)
				{
					return obj_dataset.Tables[0].Rows[0][12].ToString();
				}
				return null;
			}
		}
		public int tabisdefault
		{
			get
			{
				if(ifexists)
				{
					return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][13].ToString());
				}
				return 0;
			}
		}
		/// <summary>
		/// Not tied to the loaded tab: each read runs a new query for the portal_setting row with
		/// tab_id '0' and returns its first column; the row count is discarded.
		/// </summary>
		public string bannerimage
		{
			get
			{
				string str_bannerimage = "";
				int int_rowcount = obj_db.GetSingleValue ("select header_url from " + obj_db.datadb + "portal_setting portal_setting " + obj_db.nolock + " where tab_id='0'",0,out str_bannerimage);
				return str_bannerimage;
			}
		}
		public int AccessType
		{
			get
			{
				if(ifexists)
				{
					int int_accesstype =0;
					// TryParse leaves 0 when the column is NULL or not numeric.
					int.TryParse(obj_dataset.Tables[0].Rows[0]["access_type"].ToString(),out int_accesstype);
					return int_accesstype;
				}
				return 0;
			}
		}
		public string tenantid
		{
			get
			{
				if(ifexists)
				{
					return obj_dataset.Tables[0].Rows[0]["tenant_id"].ToString();
				}
				return "";
			}
		}
		public string applversionid
		{
			get
			{
				if(ifexists)
				{
					return obj_dataset.Tables[0].Rows[0]["appl_versionid"].ToString();
				}
				return "";
			}
		}
		public string tablocaleid
		{
			get
			{
				if(ifexists)
				{
					return obj_dataset.Tables[0].Rows[0]["tab_localeid"].ToString();
				}
				return "";
			}
		}
		/// <summary>
		/// Only the true path releases anything, so the finalizer's call does nothing; once
		/// IsDisposed is set, further calls are no-ops, and the getters then return their empty
		/// defaults.
		/// </summary>
		protected virtual void Dispose(bool disposedStatus)
		{
			if(!this.IsDisposed)
			{
				if(disposedStatus)
				{
					if(obj_dataset != null)
					{
						obj_dataset.Dispose();
					}
					obj_dataset = null;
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
		
		~clienttab()
		{
			Dispose(false);
		}
	}
}
