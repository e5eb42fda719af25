/*
 * Holds one portal page as a cached one-row DataSet: load fills it from portal_pages joined with
 * the creator's last name, and the read-only properties read columns from row 0 of that cache.
 * add, edit and delete write through the karomidb set in db, reload the cache where the row still
 * exists, and then call raisevent, which posts an event whose model is the cached row; so db (and
 * loggedinuser for add and events) must be set first, and edit, delete, export and raisevent need
 * a loaded row. export builds an Object XML from the cached row, its layout items and its language
 * tags, and import reverses it by deleting any page with the same id and re-adding page, layout
 * and tags. Most methods return the int code from the db call, stop at the first nonzero code, and
 * log caught exceptions and return -1.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Fendetec.Util;
using System.Data.OleDb;
using System.Xml;
using Fendetec.Security;

namespace Fendetec.Portal
{
	public class page : IDisposable
	{
		/// <summary>
		/// Supplies every query's database prefixes (configdb, sessiondb), lock hints (nolock,
		/// rowlock) and tenantid, and the error log; nothing here works until it is set through db.
		/// </summary>
		private karomidb obj_db=null;
		/// <summary>
		/// Cached page row; null until load or datarow runs, and every getter reads
		/// Tables[0].Rows[0] of it.
		/// </summary>
		private DataSet obj_dataset=null;
		private user obj_user=null;
		bool IsDisposed;
		
		public karomidb db
		{
			set
			{
				this.obj_db=value;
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
				this.obj_user=value;
			}
			get
			{
				return this.obj_user;
			}
		}
		/// <summary>
		/// Clone copies only the parent set's schema, so ImportRow leaves this page with its own
		/// one-row set in the parent's column order, independent of later changes to the parent's
		/// rows.
		/// </summary>
		internal void datarow(ref DataSet obj_parentdataset,ref DataRow obj_row)
		{
			this.obj_dataset=obj_parentdataset.Clone();
			this.obj_dataset.Tables[0].ImportRow(obj_row);
		}


		public page()
		{
		}

		/// <summary>
		/// Quotes in the id are doubled before it goes into the literal, and the result replaces
		/// the cached set; no matching row leaves an empty table, so ifexists turns false. The
		/// positional getters rely on this select's column order: 0 page_name, 1 page_id, 3
		/// page_descr, 4 page_type, 5 page_url, 7 openin.
		/// </summary>
		public int load(string str_pageid)
		{
			string str_query="";
			int int_result=-1;
			try
			{			
				str_query =  "select page_name,page_id,page_created_date page_created_date,page_descr,page_type,page_url,portal_user.user_lastname,openin,portal_pages.tenant_id, portal_pages.access_type,portal_pages.page_localeid from " + obj_db.configdb + "portal_pages portal_pages " + obj_db.nolock + " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on portal_pages.page_creator = portal_user.user_kid where page_id='" + str_pageid.Replace("'","''")  + "'";
				int_result = obj_db.GetDataSet(str_query,out obj_dataset);	
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.Portal.page.load",str_query);
				int_result = -1;
			}
			return int_result;
		}

		/// <summary>
		/// Guards every getter: true only when a set is cached and its first table has at least one
		/// row.
		/// </summary>
		public bool ifexists
		{
			get
			{
				if (this.obj_dataset!=null&&this.obj_dataset.Tables[0].Rows.Count>0)
				{
					return true;
				}
				return false;
			}
		}

		public string id
		{
			get
			{
				if (this.ifexists)
				{
					return this.obj_dataset.Tables[0].Rows[0][1].ToString();
				}
				return null;
			}
		}
		public string name
		{
			get
			{
				if (this.ifexists)
				{
					return this.obj_dataset.Tables[0].Rows[0][0].ToString();
				}
				return null;
			}
		}
		public string description
		{
			get
			{
				if (this.ifexists)
				{
					return this.obj_dataset.Tables[0].Rows[0][3].ToString();
				}
				return null;
			}
		}
		/// <summary>
		/// The value goes through ToString and Convert.ToInt32, so a DBNull column becomes an empty
		/// string and Convert.ToInt32 throws FormatException.
		/// </summary>
		public int pagetype
		{
			get
			{
				if (this.ifexists)
				{
					return Convert.ToInt32(this.obj_dataset.Tables[0].Rows[0][4].ToString());
				}
				return 0;
			}
		}
		public string pageurl
		{
			get
			{
				if (this.ifexists)
				{
					return this.obj_dataset.Tables[0].Rows[0][5].ToString();
				}
				return null;
			}
		}
		/// <summary>
		/// Type 2 builds the client default.aspx URL through createurl and appends this page's id
		/// and pagetype=0004; type 1 returns the stored URL unchanged; type 3 passes the stored URL
		/// through createurl. Any other type, including the 0 returned when nothing is loaded,
		/// yields an empty string.
		/// </summary>
		public string displayurl
		{
			get
			{
				string str_finalurl="";
				int int_urltype=this.pagetype;
				switch(int_urltype)
				{
					case 2:
						str_finalurl=this.obj_db.serverconfig.createurl("/portal/v3/client/default.aspx") + "&pageid=" + this.id + "&pagetype=0004";
						break;
					case 1:
						str_finalurl=this.pageurl;
						break;
					case 3:
						str_finalurl=this.obj_db.serverconfig.createurl(this.pageurl);
						break;	
				}
				return str_finalurl;
			}
		}
		/// <summary>
		/// Defaults to 1 when no row is loaded.
		/// </summary>
		public int openpagein
		{
			get
			{
				if (this.ifexists)
				{
					return Convert.ToInt32(this.obj_dataset.Tables[0].Rows[0][7].ToString());
				}
				return 1;
			}
		}
		/// <summary>
		/// Read by column name with TryParse, so an empty or non-numeric value gives 0 instead of
		/// throwing.
		/// </summary>
		public int AccessType
		{
			get
			{
				if (this.ifexists)
				{
					int sess_accesstype =0;
					int.TryParse(this.obj_dataset.Tables[0].Rows[0]["access_type"].ToString(),out sess_accesstype);
					return sess_accesstype;
				}

				return 0;
			}
		}
		public string pagelocaleid
		{
			get
			{
				if (this.ifexists)
				{
					return this.obj_dataset.Tables[0].Rows[0]["page_localeid"].ToString();				
				}
				return null;
			}
		}

		/// <summary>
		/// Generates the new id with getuniquenumber from the logged-in user's user_kid and takes
		/// the locale from that user, so loggedinuser must be set. str_pageid is handed back as
		/// soon as it is generated, even when the insert then fails.
		/// </summary>
		public int add(string str_pagename,string str_desc,int int_pagetype,string str_pageurl,int int_openin,int int_accesstype,out string str_pageid)
		{
			int int_result=-1;	
			str_pageid = "";
			try
			{
				str_pageid = glbfunctions.getuniquenumber (this.obj_user.user_kid.ToString());
				int_result = this.add(str_pageid,str_pagename,str_desc,int_pagetype,str_pageurl,int_openin,int_accesstype,this.obj_user.localeid.ToString());
			}
			catch(Exception e)
			{
				this.obj_db.logerror(e,"Fendetec.Portal.page.add","");
				int_result = -1;
			}
			return int_result;
		}
		/// <summary>
		/// Returns 12 when the name fails ValidateParameter (length limit 100) and 11 when a page
		/// with another id already has this name. openin values other than 1, 3 and 4 are stored as
		/// 1, e.g. 2 becomes 1. The row gets getdate() as creation date, the user's user_kid as
		/// creator and db's tenantid.
		/// </summary>
		public int add(string str_pageid,string str_pagename,string str_desc,int int_pagetype,string str_pageurl,int int_openin,int int_accestype,string str_pagelocaleid)
		{
			string str_query="";
			int int_result=-1;	

			try
			{
				if (!glbfunctions.ValidateParameter(str_pagename,true,true,true,100))
				{
					return 12;
				}

				switch (int_openin)
				{
					case 1:
					case 3:
					case 4:
						break;
					default:
						int_openin = 1;
						break;
				}

				// Rows with the same id are excluded, so only a different page holding the same
				// name counts as a duplicate; the name is compared as a Unicode N'' literal.
				str_query = "select count(*) from " + this.obj_db.configdb + "portal_pages " + obj_db.nolock + " where page_id <> '" + str_pageid.Replace("'","''") + "' and page_name = N'" + str_pagename.Replace("'","''") + "'";
				string str_recordcount;
				int_result = this.obj_db.GetSingleValue(str_query,0,out str_recordcount);
				if (Convert.ToInt32(str_recordcount) > 0)
				{
					return 11;
				}

				str_query = "insert into " + this.obj_db.configdb + "portal_pages " + obj_db.rowlock + " (page_name,page_id,page_created_date,page_creator,page_descr,page_type,page_url,openin,tenant_id, access_type,page_localeid) values (N'" +
					str_pagename.Replace("'","''") + "','" 
					+ str_pageid.Replace("'","''") + "',getdate(),'" + this.obj_user.user_kid + "',N'" +  str_desc.Replace("'","''") + "'," 
					+ int_pagetype + ",N'" + str_pageurl.Replace("'","''") + "'," + int_openin + ",'" + this.obj_db.tenantid + "'," + int_accestype + ",'" + (str_pagelocaleid ?? "").Replace("'","''") + "')";
				int_result = this.obj_db.Execute(str_query);
				if (int_result !=0)
				{
					return int_result;
				}
				// The new row is loaded before raisevent because the event model is built from the
				// cached row.
				int_result = this.load(str_pageid);
				if (int_result != 0)
				{
					return int_result;
				}
				int_result = this.raisevent("00E0044");
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.Portal.page.add",str_query);
				int_result = -1;
			}
			return int_result;
		}

		/// <summary>
		/// Returns 13 when no row is loaded and also when another page already has the new name,
		/// and 12 when the name fails ValidateParameter, which here uses a 2000 limit and different
		/// flags than add. openin is normalised the same way as in add. The update matches only
		/// this page id within db's tenantid.
		/// </summary>
		public int edit(string str_pagename,string str_desc,int int_pagetype,string str_pageurl,int int_openin,int int_accesstype)
		{
			int int_result=-1;
			string str_query="";
			try
			{
				if (!this.ifexists)
				{
					return 13;
				}
				if (!glbfunctions.ValidateParameter(str_pagename,true,false,true,2000))
				{
					return 12;
				}
				switch (int_openin)
				{
					case 1:
					case 3:
					case 4:
						break;
					default:
						int_openin = 1;
						break;
				}

				str_query = "select count(page_name) from " + obj_db.configdb + "portal_pages  " + obj_db.nolock + " where page_name = N'" + str_pagename.Replace("'","''") + "' and page_id != '" + this.id.Replace("'","''") + "'";
				string str_recordcount;
				int_result = obj_db.GetSingleValue(str_query,0,out str_recordcount);
				if (Convert.ToInt32(str_recordcount) > 0)
				{
					return 13;
				}

				// The cached row is reloaded after the update, so the getters and the event model
				// raised below show the stored values.
				str_query = "update " + obj_db.configdb + "portal_pages  " + obj_db.rowlock + " set page_name = N'" + str_pagename.Replace("'","''") + "',page_descr = N'" + str_desc.Replace("'","''") + "',page_type = " + int_pagetype + ",page_url = N'" + str_pageurl.Replace("'","''") + "',openin=" + int_openin + ", access_type=" + int_accesstype + " where page_id = '" + this.id.Replace("'","''") + "' and tenant_id='" + this.obj_db.tenantid + "' ";
				int_result = obj_db.Execute(str_query);
				if (int_result!=0)
				{
					return int_result;
				}
				int_result = this.load(this.id);
				if (int_result!=0)
				{
					return int_result;
				}
				int_result = this.raisevent("00E0045");
				if (int_result!=0)
				{
					return int_result;
				}
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.Portal.page.edit",str_query);
				int_result = -1;
			}
			return int_result;
		}

		/// <summary>
		/// Removes the page row, then its portal_layout rows and its appl_treeitems entries of
		/// object type 0004, stopping at the first nonzero result. The cache is not cleared, so
		/// raisevent still has the deleted row as its model and ifexists stays true afterwards.
		/// </summary>
		public int delete()
		{
			string str_query="";
			int int_result=-1;
			try
			{
				if (!this.ifexists)
				{
					return 13;
				}
				str_query = "delete from " + obj_db.configdb + "portal_pages " + obj_db.rowlock + "  where page_id ='" + this.id.Replace("'","''") + "'";
				int_result = obj_db.Execute(str_query);
				if (int_result!=0)
				{
					return int_result;
				}
				str_query = "delete from " + obj_db.configdb + "portal_layout " + obj_db.rowlock + " where object_id = '" + id.Replace("'","''") + "'";
				int_result = obj_db.Execute(str_query);
				if (int_result!=0)
				{
					return int_result;
				}
				str_query = "delete from " + obj_db.configdb + "appl_treeitems " + obj_db.rowlock + " where objectid='" + id.Replace("'","''") + "' and objecttype='0004'";
				int_result = obj_db.Execute(str_query);
				if (int_result != 0)
				{
					return int_result;
				}
				int_result = raisevent("00E0046");
				if (int_result!=0)
				{
					return int_result;
				}
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.Portal.page.delete",str_query);
				int_result = -1;
			}
			return int_result;
		}

		/// <summary>
		/// Returns the tree_name of each appl_tree that has an appl_treeitems entry for this page
		/// id, or 13 when nothing is loaded.
		/// </summary>
		public int gettreeobject(out DataSet obj_ds)
		{
			obj_ds = null;
			int int_result=-1;	
			string str_query="";
			try
			{
				if (!this.ifexists)
				{
					return 13;
				}
				str_query = "select tree_name from " + obj_db.configdb + "appl_treeitems appl_treeitems " + obj_db.nolock + " inner join " + obj_db.configdb + "appl_tree appl_tree " + obj_db.nolock + " on appl_tree.tree_id= appl_treeitems.treeid and objectid='" + id.Replace("'","''") + "'";
				int_result = obj_db.GetDataSet(str_query,out obj_ds);
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.Portal.page.gettreeobject",str_query);
				int_result = -1;
			}
			return int_result;
		}
		/// <summary>
		/// Projects a page into a shared column set: page_id serves as both primaryid and objectid,
		/// page_name as both objectname and displayname, and mode, module_linked and objecttype are
		/// constants (0, 0, '0004').
		/// </summary>
		private string allobjectscolumn
		{
			get
			{
				return "portal_pages.page_id \"primaryid\",portal_pages.page_id \"objectid\",portal_pages.page_name \"objectname\",portal_pages.page_name \"displayname\",portal_user.user_lastname \"createdby\",portal_pages.page_created_date \"createddate\",0 \"mode\",cast(0 as int) \"module_linked\",cast('0004' as varchar(20)) \"objecttype\"";
			}
		}

		/// <summary>
		/// Column 0 of every row in obj_ds table 0 becomes one quoted, escaped item of the IN list;
		/// e.g. ids a and b give 'a' , 'b'. An empty table returns -1 without querying. Results are
		/// ordered by page_name.
		/// </summary>
		public int getobjects(ref DataSet obj_ds,out DataSet obj_portalpageds)
		{
			obj_portalpageds = null;
			int int_result=-1;	
			string str_query="";
			string str_object="";
			try
			{
				if (obj_ds.Tables[0].Rows.Count>0)
				{
					for (int int_cnt=0;int_cnt<Convert.ToInt32(obj_ds.Tables[0].Rows.Count);int_cnt++)
					{
						if (int_cnt == 0)
						{
							str_object = "'" + obj_ds.Tables[0].Rows[int_cnt][0].ToString().Replace("'","''") + "'";
						}
						else if (int_cnt!=0)
						{
							str_object = str_object + " , '" +obj_ds.Tables[0].Rows[int_cnt][0].ToString().Replace("'","''") + "'";
						}
					}
				}
				if (obj_ds.Tables[0].Rows.Count>0)
				{
					str_query = "select " + this.allobjectscolumn + " from " + obj_db.configdb + "portal_pages portal_pages " + obj_db.nolock + " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on portal_user.user_kid = portal_pages.page_creator where portal_pages.page_id in (" + str_object + ") order by page_name";
				}
				else
				{
					int_result = -1;
					return int_result;
				}
				int_result = obj_db.GetDataSet(str_query,out obj_portalpageds);
				if (int_result != 0)
				{
					return int_result;
				}
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.Portal.page.getobjects",str_query);
				int_result = -1;
			}

			return int_result;
		}

		/// <summary>
		/// The result has the form &lt;Object id
		/// type&gt;&lt;Page/&gt;&lt;PageLayout&gt;…&lt;/PageLayout&gt;&lt;tags&gt;…&lt;/tags&gt;&lt;/Object&gt;.
		/// The helpers' return codes are not checked, so a part that fails contributes only the
		/// string it managed to build. The export event is raised after the XML is complete.
		/// </summary>
		public int export(out string str_xml)
		{
			str_xml = "";
			int int_result=-1;
			string str_pagexml="";
			string str_layoutxml="";
			string str_langxml="";
			try
			{
				str_xml = "<Object id=\"" + glbfunctions.encodexml(this.id) + "\" type=\"" + glbfunctions.encodexml("0004") +"\">";
				this.getpagexml(out str_pagexml);
				str_xml = str_xml + str_pagexml;
				this.getlayoutxml(out str_layoutxml);
				str_xml = str_xml + str_layoutxml;
				this.getglobltag(out str_langxml);
				str_xml = str_xml + str_langxml;
				str_xml = str_xml + "</Object>";
				int_result = this.raisevent("00E0047");
				if (int_result != 0)
				{
					return int_result;
				}
				int_result = 0;
			}
			catch(Exception e)
			{
				this.obj_db.logerror(e,"Fendetec.Portal.page.export","");
				int_result = -1;
			}
			return int_result;
		}

		/// <summary>
		/// Fetches this page's language tags through globaltagbytag and emits one &lt;tag&gt; per
		/// row, its tagname from column 0 and its lang_ attributes from getlangtags. No rows, or no
		/// set, gives an empty string with no &lt;tags&gt; element; the return value is 0 on every
		/// path.
		/// </summary>
		private int getglobltag(out string str_tagsxml)
		{
			str_tagsxml = "";
			DataSet obj_ds =null;
			int int_result=0;
			Fendetec.Global.globaltagbytag obj_globaltag = new Fendetec.Global.globaltagbytag();
			obj_globaltag.db = this.obj_db;
			obj_globaltag.loggedinuser = this.obj_user;
			obj_globaltag.objectid = this.id;
			obj_globaltag.objecttype = "0004";
			obj_globaltag.getlangtag(out obj_ds);
			obj_globaltag.Dispose();

			if (obj_ds != null)
			{
				if (obj_ds.Tables[0].Rows.Count > 0)
				{
					str_tagsxml = "<tags>";
					for (int int_cnt=0;int_cnt<obj_ds.Tables[0].Rows.Count;int_cnt++)
					{
						DataRow obj_row = obj_ds.Tables[0].Rows[int_cnt]; 
						// getlangtags loads the portal language list again for every tag row.
						str_tagsxml = str_tagsxml + "<tag tagname=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_cnt][0].ToString()) + "\" " + this.getlangtags(ref obj_row,int_cnt) + " ></tag>";
					}
					str_tagsxml = str_tagsxml + "</tags>";
				}
				obj_ds.Clear();
				obj_ds.Dispose();
			}
			obj_ds = null;
			return int_result;
		}
		/// <summary>
		/// For each portal language code in column 0 of the language set, reads column
		/// "lang_&lt;code&gt;" from the tag row; e.g. codes en and fr give lang_en="…" lang_fr="…".
		/// The DataRow indexer throws ArgumentException if the tag row lacks a column for any
		/// language.
		/// </summary>
		private string getlangtags(ref DataRow obj_row,int int_index)
		{
			string str_tags="";
			string str_langvalue="";
			DataSet obj_ds = null;
			this.getportallanguages(out obj_ds);
			if (obj_ds !=null)
			{
				if (obj_ds.Tables[0].Rows.Count >0)
				{
					for(int int_cnt=0;int_cnt<obj_ds.Tables[0].Rows.Count;int_cnt++)
					{
						str_langvalue = obj_row["lang_" + obj_ds.Tables[0].Rows[int_cnt][0].ToString()].ToString();
						str_tags = str_tags + "lang_" + obj_ds.Tables[0].Rows[int_cnt][0].ToString() + "=\"" + glbfunctions.encodexml(str_langvalue) + "\" ";
					}
				}
				obj_ds.Clear();
				obj_ds.Dispose();
			}
			obj_ds = null;
			return str_tags;
		}

		/// <summary>
		/// Only db is set on the portallanguage helper, which is disposed once the set has been
		/// handed back.
		/// </summary>
		private void getportallanguages(out DataSet obj_ds)
		{
			Fendetec.Portal.portallanguage obj_langs=new Fendetec.Portal.portallanguage();
			obj_ds = null;
			obj_langs.db = this.obj_db;
			obj_langs.getportallanguages(out obj_ds);
			obj_langs.Dispose();

		}
		/// <summary>
		/// The attribute names here are the ones getpagedetails reads back on import: pagename,
		/// pagedescr, pagetype, pageurl, openpagein, accesstype and pagelocaleid.
		/// </summary>
		private int getpagexml(out string str_pagexml)
		{
			str_pagexml = "";
			int int_result = 0;
			str_pagexml = "<Page id=\"" + this.id + "\" pagename =\"" + glbfunctions.encodexml(this.name) + "\" pagedescr=\"" + glbfunctions.encodexml(this.description) + "\" pagetype=\"" + this.pagetype + "\" pageurl=\"" + glbfunctions.encodexml(this.pageurl) + "\" openpagein = \"" + glbfunctions.encodexml(this.openpagein.ToString()) + "\" pagelocaleid=\"" + this.pagelocaleid+ "\"  accesstype=\"" + this.AccessType + "\"></Page>";
			return int_result;
		}

		/// <summary>
		/// The layout helper is disposed before the reader is used; the caller owns the returned
		/// reader and must Close it, as getlayoutxml does in its finally block.
		/// </summary>
		private int getpagelayout(out OleDbDataReader obj_reader)
		{
			obj_reader = null;
			int int_result=-1;
			try
			{
				Fendetec.Portal.layout obj_layout = new layout();
				obj_layout.loggedinuser = this.obj_user;
				obj_layout.objectid = this.id;
				obj_layout.objecttype = "0004";
				obj_layout.db = this.obj_db;
				int_result = obj_layout.getitems(out obj_reader);
				obj_layout.Dispose();
			}
			catch(Exception e)
			{
				this.obj_db.logerror(e,"Fendetec.Portal.page.getpagelayout","");
				int_result = -1;
			}
			return int_result;
		}
		/// <summary>
		/// Reader ordinals 0 to 3 map to position, robjectid, robjecttype and orderid. A nonzero
		/// result from getpagelayout returns at once with an empty string, while an empty result
		/// still produces an empty &lt;PageLayout&gt;&lt;/PageLayout&gt;.
		/// </summary>
		private int getlayoutxml(out string str_layoutxml)
		{
			str_layoutxml = "";
			int int_result=-1;
			OleDbDataReader obj_reader=null;
			try
			{
				int_result = this.getpagelayout(out obj_reader);
				if (int_result != 0)
				{
					return int_result;
				}
				str_layoutxml = "<PageLayout>";
				if (int_result==0)
				{
					if (obj_reader!=null)
					{
						while (obj_reader.Read())
						{
							str_layoutxml = str_layoutxml + "<layout position=\"" + obj_reader[0].ToString() + "\" robjectid=\"" + obj_reader[1].ToString() + "\" robjecttype=\"" + obj_reader[2].ToString() + "\" orderid=\"" + obj_reader[3].ToString() + "\" ></layout>";
						}
					}
				}
				str_layoutxml = str_layoutxml + "</PageLayout>";
			}
			catch(Exception e)
			{
				this.obj_db.logerror(e,"Fendetec.Portal.page.getlayoutxml","");
				int_result = -1;
			}
			finally
			{
				if (obj_reader != null)
				{
					obj_reader.Close();
				}
			}
			return int_result;
		}

		/// <summary>
		/// XmlResolver is set to null so external resources referenced by the document are not
		/// resolved while it loads. A page that already has the imported id is deleted first (row,
		/// layout and tree items), then re-created under that same id.
		/// </summary>
		public int import(string str_xml)
		{
			int int_result=-1;
			try
			{
				string str_pageid="";
				XmlDocument obj_xmldoc = new XmlDocument();
				obj_xmldoc.XmlResolver = null;
				obj_xmldoc.LoadXml(str_xml);
				// "//Object" takes the first Object element anywhere in the document.
				XmlNode obj_node = obj_xmldoc.SelectSingleNode("//Object"); 
				xmlutil.getattribute(null , obj_node, "id" , out str_pageid);
				int_result = this.load(str_pageid);
				if (int_result != 0)
				{
					return int_result;
				}
				if (this.ifexists)
				{
					int_result = this.delete();
					if (int_result != 0)
					{
						return int_result;
					}
				}
				int_result = addpage( obj_xmldoc, str_pageid);
				if (int_result != 0)
				{
					return int_result;
				}
				int_result = this.raisevent("00E0048");
				if (int_result != 0)
				{
					return int_result;
				}
				obj_xmldoc = null;
				obj_node = null;
			}
			catch(Exception e)
			{
				this.obj_db.logerror(e,"Fendetec.Portal.page.import","");
				int_result = -1;
			}
			return int_result;
		}
	

		/// <summary>
		/// The order is required: getpagedetails inserts and loads the page, so this.id is set
		/// before the layout items and tags are attached to it.
		/// </summary>
		private int addpage(XmlDocument obj_xmldoc,string str_pageid)
		{
			int int_result=-1;
			try
			{
				int_result = this.getpagedetails(obj_xmldoc,str_pageid);
				if (int_result != 0)
				{
					return int_result;
				}
				int_result = this.addpagelayout(obj_xmldoc);
				if (int_result != 0)
				{
					return int_result;
				}
				int_result = this.addlangtags(obj_xmldoc);
				if (int_result != 0)
				{
					return int_result;
				}

			}
			catch(Exception e)
			{
				this.obj_db.logerror(e,"Fendetec.Portal.page.addpage","");
				int_result = -1;
			}
			return int_result;
		}
		/// <summary>
		/// A document without an Object/tags element is not an error and returns 0.
		/// </summary>
		private int addlangtags(XmlDocument obj_xmldoc)
		{
			int int_result=0;
			try
			{				
				XmlNode obj_tagnode = obj_xmldoc.SelectSingleNode("//Object/tags"); 
				if (obj_tagnode != null)
				{
					Fendetec.Global.globaltagbytag obj_tags = new Fendetec.Global.globaltagbytag();
					obj_tags.db = this.obj_db;
					obj_tags.loggedinuser = this.obj_user;
					obj_tags.objectid = this.id;
					obj_tags.objecttype = "0004";
					obj_tags.importtag(ref obj_tagnode);
					obj_tags.Dispose();
				}
				obj_tagnode = null;
			}
			catch(Exception e)
			{
				this.obj_db.logerror(e,"Fendetec.Portal.page.addlangtags","");
				int_result = -1;
			}
			return int_result;
		}

		/// <summary>
		/// accesstype that is missing, non-numeric or 0 becomes 1, e.g. "0" becomes 1 and "2" stays
		/// 2; an unparsable openpagein becomes 1, and add then maps anything other than 1, 3 or 4
		/// to 1. A pagetype that is not an integer throws, and the catch returns -1.
		/// </summary>
		private int getpagedetails(XmlDocument obj_xmldoc,string str_pageid)
		{
			int int_result=-1;
			string str_pagename="";
			string str_pagedescr="";
			string str_pagetype="";
			string str_pageurl="";
			string str_openpagein="";
			string str_accesstype="";
			int int_accesstype = 0;
			string str_pagelocaleid="";
			int int_openpagein=0;
			try
			{
				XmlNode obj_node = obj_xmldoc.SelectSingleNode("//Object/Page"); 
				xmlutil.getattribute(null , obj_node, "pagename" , out str_pagename);
				xmlutil.getattribute(null , obj_node, "pagedescr" , out str_pagedescr);
				xmlutil.getattribute(null , obj_node, "pagetype" , out str_pagetype);
				xmlutil.getattribute(null , obj_node, "pageurl" , out str_pageurl);
				xmlutil.getattribute(null , obj_node, "openpagein" , out str_openpagein);
				xmlutil.getattribute(null , obj_node, "accesstype" , out str_accesstype);
				xmlutil.getattribute(null , obj_node, "pagelocaleid" , out str_pagelocaleid);
				if (!int.TryParse(str_accesstype,out int_accesstype))
				{
					int_accesstype = 1;
				}
				if (int_accesstype == 0)
				{
					int_accesstype = 1;
				}

				if (!int.TryParse(str_openpagein,out int_openpagein))
				{
					int_openpagein = 1;
				}
				obj_node = null;
				int_result = this.add(str_pageid,str_pagename,str_pagedescr,Convert.ToInt32(str_pagetype),str_pageurl,int_openpagein,int_accesstype,str_pagelocaleid);
				if (int_result != 0)
				{
					return int_result;
				}
				int_result = this.load(str_pageid);
			}
			catch(Exception e)
			{
				this.obj_db.logerror(e,"Fendetec.Portal.page.getpagedetails","");
				int_result = -1;
			}
			return int_result;
		}


		/// <summary>
		/// Every Object/PageLayout/layout element is added to this page through layout.add, with
		/// position and orderid converted to int; a non-integer value throws and the method returns
		/// -1.
		/// </summary>
		private int addpagelayout(XmlDocument obj_xmldoc)
		{
			int int_result = 0;
			try
			{
				layout obj_layout = new layout();
				obj_layout.db = this.obj_db;
				obj_layout.loggedinuser = this.obj_user;
				obj_layout.objectid = this.id;
				obj_layout.objecttype = "0004";
				XmlNodeList obj_nodelist = obj_xmldoc.SelectNodes("//Object/PageLayout/layout");
				if (obj_nodelist.Count > 0)
				{
					string str_layoutposition="";
					string str_robjectid="";
					string str_robjecttype="";
					string str_orderid="";
					foreach (XmlNode obj_node in obj_nodelist)
					{
						xmlutil.getattribute(null , obj_node, "position" , out str_layoutposition);
						xmlutil.getattribute(null , obj_node, "robjectid" , out str_robjectid);
						xmlutil.getattribute(null , obj_node, "robjecttype" , out str_robjecttype);
						xmlutil.getattribute(null , obj_node, "orderid" , out str_orderid);
						
						// The loop goes on after a nonzero add result; only the last element's
						// result is returned.
						int_result = obj_layout.add( Convert.ToInt32(str_layoutposition) ,str_robjectid,str_robjecttype,Convert.ToInt32(str_orderid));
					}
				}
				obj_nodelist = null;
				obj_layout.Dispose();
				obj_layout = null;
				
			}
			catch(Exception e)
			{
				this.obj_db.logerror(e,"Fendetec.Portal.page.addpagelayout","");
				int_result = -1;
			}
			return int_result;
		}

		/// <summary>
		/// Serialises cached row 0 as an xform named layout and wraps it with the page id, object
		/// type 0004 and the action id in an &lt;Event&gt;&lt;source&gt; document. With no cached
		/// set this throws, and the caller's catch handles it; any nonzero addevent result is
		/// reported as 221071.
		/// </summary>
		public int raisevent(string str_actionid)
		{
			int int_result=-1;
			bool bl_isrulebased=false;
			string str_xform;
			Fendetec.Util.xform.converttoxform(this.obj_dataset.Tables[0].Rows[0],"layout",out str_xform);
			string str_eventxml = "<Event><source><objectid>" + this.id + "</objectid><objecttype>0004</objecttype><actionid>" + str_actionid + "</actionid><model>" + str_xform + "</model></source></Event>";
			Fendetec.Messaging.eventms  obj_messageds =null;
			Fendetec.Messaging.eventms obj_event = new Fendetec.Messaging.eventms();
			obj_event.db = this.obj_db;
			obj_event.loggedinuser = this.obj_user;
			int_result = obj_event.addevent("0",this.id,"0004",str_actionid,3,"",str_eventxml,out obj_messageds,out bl_isrulebased);
			if (int_result != 0)
			{
				int_result = 221071;
				return int_result;
			}
			if (obj_messageds != null)
			{
				obj_messageds.Dispose();
			}
			obj_messageds = null;
			obj_event.Dispose();
			obj_event = null;

			return int_result;
		}

		/// <summary>
		/// Only the disposing path releases anything: it drops the references and disposes the
		/// cached set. IsDisposed is set only there, so a repeated Dispose() does nothing, and the
		/// finalizer's Dispose(false) changes nothing.
		/// </summary>
		protected virtual void Dispose(bool disposedStatus)
		{
			if (!this.IsDisposed)
			{
				if(disposedStatus)
				{
					this.obj_user = null;
					this.obj_db = null;
					if (this.obj_dataset != null)
					{
						this.obj_dataset.Dispose();
					}
					this.obj_dataset = null;
					this.IsDisposed = true;
				}
			}
		}
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		~page()      
		{
			Dispose(false);
		}
	}
}
