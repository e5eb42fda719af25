/*
 * Builds the JSON-like text that a client grid reads, with Ext JS style keys such as dataIndex,
 * xtype and summaryType. getproperties writes the column model, record field list, default-value
 * list and child-view tabs, and getdata writes a block of rows as {"rCnt":n,"rows":[...]}. Callers
 * first fill the shared state through the write-only properties: db, the parameter DataSet
 * describing columns, the view data, link definitions, query-string filters and sort order. Both
 * entry points then read that state and append to the caller's StringBuilder. Link columns named
 * link_<x> come before the parameter columns in every section, so header entries and row keys line
 * up.
 */
using System;
using System.Text;
using System.Data;
using Fendetec.Global;
using Fendetec.Util;
using Fendetec.Security;
using System.Collections;
using System.Globalization;
using System.Xml;
using System.Web;
namespace Fendetec.Application
{
	public class jsondata : System.IDisposable
	{
		/// <summary>
		/// Sent as repositoryid in DMS URLs, and passed with str_objecttype to globalurl.getquery
		/// when link URLs are built.
		/// </summary>
		private string str_objectid="";
		/// <summary>
		/// When this is "25", row values are read by the parameter's column name (parameter column
		/// 0) instead of by position.
		/// </summary>
		private string str_objecttype="";
		/// <summary>
		/// Any non-empty value adds summaryType entries to date and numeric columns in
		/// print_properties.
		/// </summary>
		private string str_groupparameter="";
		private int int_widthpercent=100;
		/// <summary>
		/// Id of the child view marked "checked"; print_childviews sets it to the first view's id
		/// when it is empty.
		/// </summary>
		private string str_currentid="";
		/// <summary>
		/// When set, this replaces every child view's own displayurl in the tab links.
		/// </summary>
		private string str_viewdisplayurl="";
		/// <summary>
		/// Appended by appendautoquery to every lookup combo URL.
		/// </summary>
		private string str_autoquerystring="";

		/// <summary>
		/// One row per grid column, read by position throughout: 0 id, 1 header text, 2 data type,
		/// 7 query name, 8 dataIndex, 9 display type, 15 lookup kind, and others noted where used.
		/// </summary>
		private DataSet obj_parameters=null;
		/// <summary>
		/// Row i of Tables[0] becomes record i, and its values are read by the same position as the
		/// matching parameter row unless the object type is "25".
		/// </summary>
		private DataSet obj_viewdata=null;
		/// <summary>
		/// Holds parameter_id plus a sort direction in column 1, searched by getsort.
		/// </summary>
		private DataSet obj_orderds=null;

		private viewlist obj_list=null;
		private karomidb obj_db=null;
		private user obj_user=null;
		private pageconfig obj_config=null;

		/// <summary>
		/// When positive, scales each column's width percentage in print_properties.
		/// </summary>
		private int int_clientwidth=0;

		private bool IsDisposed=false;
		/// <summary>
		/// Name/value pairs in columns 0 and 1, used as query text and as default values in the
		/// dataIndex list.
		/// </summary>
		private DataSet obj_qsfilterdataset=null;
		/// <summary>
		/// One row per icon or link column drawn before the data columns; column 2 forms the
		/// link_&lt;x&gt; key.
		/// </summary>
		private DataSet obj_dsincludelinks=null;
		public jsondata()
		{
		}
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
		public string displayurl
		{
			set
			{
				str_viewdisplayurl=value;
			}
		}
		public string suggestquerystring
		{
			set
			{
				str_autoquerystring=value;
			}
		}
		public DataSet data
		{
			set
			{
				obj_viewdata=value;
			}
		}
		public viewlist associatedviews
		{
			set
			{
				obj_list=value;
			}
		}
		public pageconfig pageconfig
		{
			set
			{
				obj_config=value;
			}
		}
		public DataSet properties
		{
			set
			{
				obj_parameters=value;
			}
		}
		public string currentid
		{
			set
			{
				str_currentid=value;
			}
		}
		public string objectid
		{
			set
			{
				str_objectid=value;
			}
		}
		public string objecttype
		{
			set
			{
				str_objecttype=value;
			}
		}
		public DataSet dsincludelinks
		{
			set
			{
				obj_dsincludelinks=value;
			}
		}
		public int widthpercent
		{
			set
			{
				int_widthpercent=value;
			}
		}
		public int clientwidth
		{
			set
			{
				int_clientwidth=value;
			}
		}
		public DataSet qsFilterDataset
		{
			set
			{
				obj_qsfilterdataset=value;
			}
		}
		public DataSet orderDataset
		{
			set
			{
				obj_orderds=value;
			}
		}
		public string groupParameter
		{
			set
			{
				str_groupparameter=value;
			}
		}
		/// <summary>
		/// Writes the caller's count as rCnt, but when it is positive every row of Tables[0] is
		/// emitted whatever the count is, so the view data must hold at least one table.
		/// </summary>
		public void getdata(int int_count,ref StringBuilder obj_sb)
		{
			DateTimeFormatInfo curDTI=(new CultureInfo(obj_db.locale,false)).DateTimeFormat;
			obj_sb.Append("{\"rCnt\":"+ int_count.ToString() +",\"rows\":[");
			if(int_count>0)
				formjsondata(0,obj_viewdata.Tables[0].Rows.Count,ref obj_parameters,ref obj_viewdata,ref obj_sb);
			obj_sb.Append("]}");
		}
		/// <summary>
		/// With bool_showall the range becomes the whole table; otherwise int_end is clamped to the
		/// row count. Example: 45 rows, start 40, end 60 gives end 45, so rows 40 to 44 are written
		/// with rCnt 45, which is the total and not the page size.
		/// </summary>
		public void getdata(bool bool_showall,int int_start,int int_end,ref StringBuilder obj_sb)
		{
			int int_rcount=0;
			if(bool_showall)
			{
				if(obj_viewdata!=null && obj_viewdata.Tables.Count>0)
				{
					int_rcount=obj_viewdata.Tables[0].Rows.Count;
					if(obj_viewdata.Tables[0].Rows.Count>0)
					{
						int_start=0;
						int_end=obj_viewdata.Tables[0].Rows.Count;
					}
				}
			}
			else
			{
				if(obj_viewdata!=null && obj_viewdata.Tables.Count>0)
				{
					int_rcount=obj_viewdata.Tables[0].Rows.Count;
					if(int_end>obj_viewdata.Tables[0].Rows.Count)
						int_end=obj_viewdata.Tables[0].Rows.Count;
				}
			}
			DateTimeFormatInfo curDTI=(new CultureInfo(obj_db.locale,false)).DateTimeFormat;
			obj_sb.Append("{\"rCnt\":"+int_rcount.ToString() +",\"rows\":[");
			// An empty or missing table leaves rCnt 0 and an empty rows array, and formjsondata is
			// not called.
			if(int_rcount>0)
				formjsondata(int_start,int_end,ref obj_parameters,ref obj_viewdata,ref obj_sb);
			obj_sb.Append("]}");
		}
		/// <summary>
		/// The text written here is one array that opens in print_properties and closes in
		/// print_header.
		/// </summary>
		public void getproperties(ref StringBuilder obj_sb)
		{
			print_header(ref obj_sb);
		}
		/// <summary>
		/// Returns comma-joined tab objects. Each view is disposed right after it is written, so
		/// the items in obj_list cannot be used again after this call.
		/// </summary>
		private string print_childviews()
		{
			int int_count=0;
			string str_child="";
			append_filterinheader();
			if(obj_list!=null)
			{
				ICollection icol=obj_list.items;
				if(icol.Count>0 && str_currentid=="")
					str_currentid=((view)obj_list[0]).id;
				foreach(view obj_view in icol)
				{
					if(int_count>0)
						str_child +=",";
					string str_url="";
					// A display URL set on this object wins over the view's own URL for every tab.
					if(str_viewdisplayurl!="" && str_viewdisplayurl!=null)
						str_url=str_viewdisplayurl;
					else str_url=obj_view.displayurl;
					// Only the tab whose id equals str_currentid gets "checked":true.
					if(str_currentid==obj_view.id)
						str_child+="{\"text\": \"" + glbfunctions.formatjson(obj_view.displayname) + "\", \"url\": \"" + obj_db.serverconfig.createurl(str_url) + "&view_id=" + obj_view.id +"\",\"checked\":true}";
					else str_child+="{\"text\": \"" + glbfunctions.formatjson(obj_view.displayname) + "\", \"url\": \"" + obj_db.serverconfig.createurl(str_url) + "&view_id=" + obj_view.id +"\"}";
					int_count+=1;
					obj_view.Dispose();
				}
			}
			return str_child;
		}
		/// <summary>
		/// Joins each filter row into &amp;name=value with the text as it stands. Example: rows
		/// (status, open) and (type, 2) give "&amp;status=open&amp;type=2".
		/// </summary>
		private string append_filterinheader()
		{
			string str_param="";
			string str_paramvalue="";
			string str_query="";
			StringBuilder obj_sbquery=new StringBuilder();
			// A non-null filter DataSet must contain at least one table, because Tables[0] is read
			// before the row count.
			if(obj_qsfilterdataset!=null && obj_qsfilterdataset.Tables[0].Rows.Count>0)
			{
				for(int int_pos=0;int_pos<obj_qsfilterdataset.Tables[0].Rows.Count;int_pos++)
				{
					str_query="";
					str_param=obj_qsfilterdataset.Tables[0].Rows[int_pos][0].ToString();
					str_paramvalue=obj_qsfilterdataset.Tables[0].Rows[int_pos][1].ToString();
					str_query="&"+str_param + "=" +  str_paramvalue;
					obj_sbquery.Append(str_query);
				}
			}
			return obj_sbquery.ToString();
		}
		/// <summary>
		/// The output order is the column model, field list, dataIndex/default list, an empty
		/// tabNameHeader array, the child-view tabs and a tab settings object, which closes the
		/// "[[" opened by print_properties. The copy through str_xml leaves the builder holding the
		/// same text.
		/// </summary>
		private void print_header(ref StringBuilder obj_sb)
		{
			string str_xml="";
			print_properties(ref obj_dsincludelinks,ref obj_parameters,ref obj_sb);
			print_nameproperties(ref obj_dsincludelinks,ref obj_parameters,ref obj_sb);
			print_dindexproperties(ref obj_dsincludelinks,ref obj_parameters,ref obj_sb);
			//append the tabNameHeader
			obj_sb.Append("[],[");
			string str_child=print_childviews();
			obj_sb.Append(str_child);
			obj_sb.Append("],{\"tabHeader\":\"Category\",\"editColName\":\"\"} ]");
			str_xml+=obj_sb.ToString();
			obj_sb.Remove(0,obj_sb.Length);
			obj_sb.Append(str_xml);
		}
		/// <summary>
		/// The base URL comes from the page config entry named by the link's column 5, plus the
		/// object query. Then each parameter with a query name in column 7 adds &amp;name=value,
		/// with the escaped value taken from the row at that parameter's position. Example: query
		/// name "cid" with row value "A B" adds "&amp;cid=A%20B". Without a page config the URL
		/// starts empty, but the parameters are still appended.
		/// </summary>
		private string geturl(DataRow obj_row,string str_name)
		{
			string str_param="";
			string str_uri="";
			string str_query="";
			str_query=globalurl.getquery(str_objectid,str_objecttype);
			if(obj_config!=null)
				str_uri=obj_db.serverconfig.createurl(obj_config.geturl(str_name)) + str_query;
			if(obj_parameters!=null)
			{
				for(int int_pos=0;int_pos<obj_parameters.Tables[0].Rows.Count;int_pos++)
				{
					str_param=obj_parameters.Tables[0].Rows[int_pos][7].ToString();
					if(str_param!=null && str_param!="")
						str_uri+=("&" +  str_param + "=" + Uri.EscapeDataString(obj_row[int_pos].ToString()));
				}
			}
			return str_uri;
		}
		/// <summary>
		/// Emits one object per row in the range [int_start, int_end). Each object holds its link
		/// entries first and then one key per parameter row.
		/// </summary>
		private void formjsondata(int int_start,int int_end,ref DataSet obj_parameters,ref DataSet obj_viewdata,ref StringBuilder obj_sb)
		{
			DataRow obj_row;
			bool bool_last=false;
			string str_url="";
			DateTimeFormatInfo curDTI=(new CultureInfo(obj_db.locale,false)).DateTimeFormat;
			for(int int_pos=int_start;int_pos<int_end;int_pos++)
			{
				obj_row=obj_viewdata.Tables[0].Rows[int_pos];
				// A comma goes before every record except the first in the range.
				if(int_pos>int_start || bool_last)
					obj_sb.Append(",");
				obj_sb.Append("{");
				//LinkList..
				bool_last=false;
				// bool_last records that link entries were written, so a comma is needed before
				// the parameter values.
				if(obj_dsincludelinks!=null && obj_dsincludelinks.Tables[0].Rows.Count>0)
				{
					bool_last=true;
					for(int int_pos1=0;int_pos1<obj_dsincludelinks.Tables[0].Rows.Count;int_pos1++)
					{
						string str_iconclick=string.Empty;
						string str_url1="";
						string str_title="";
						string str_alttag="";
						int int_icon=1;
						string str_iconfunction="";
						str_iconclick=obj_dsincludelinks.Tables[0].Rows[int_pos1][2].ToString();
						str_alttag=obj_dsincludelinks.Tables[0].Rows[int_pos1][3].ToString();
						str_url1=obj_dsincludelinks.Tables[0].Rows[int_pos1][5].ToString();
						str_title=obj_dsincludelinks.Tables[0].Rows[int_pos1][7].ToString();
						str_iconfunction=obj_dsincludelinks.Tables[0].Rows[int_pos1][10].ToString();
						// Column 9 chooses an image (1) or a text anchor; a missing or non-numeric
						// value counts as an image.
						if(!int.TryParse(obj_dsincludelinks.Tables[0].Rows[int_pos1][9].ToString(),out int_icon))
							int_icon=1;
						str_url=geturl(obj_row,str_url1);
						if(str_alttag!=null && str_alttag!="")
							str_alttag=obj_config.gettext(str_alttag);
						if(str_title!=null && str_title!="")
						{
							str_title=obj_config.gettext(str_title);
							// Spaces become &nbsp; so the title stays one unbroken string when
							// passed to the client function.
							str_title=str_title.Replace(" ","&nbsp;");
						}
						if(int_pos1>0)
							obj_sb.Append(",");
						// Link type "2001" calls the column 10 function with the URL only; other
						// types also pass the title. Anchors of other types always call viewlinks
						// instead of the column 10 function. Column 4 is the image path for icons
						// and the anchor text for anchors.
						if(int_icon==1)
							if(obj_dsincludelinks.Tables[0].Rows[int_pos1][0].ToString()=="2001")
								obj_sb.Append("\"link_" + str_iconclick + "\":\"<img onclick=" + str_iconfunction + "('" + str_url + "') style='cursor:pointer' title='" + glbfunctions.formatjson(str_alttag) + "' src='" + obj_db.serverconfig.virtualfolderpath + obj_dsincludelinks.Tables[0].Rows[int_pos1][4].ToString() + "'>\"");
							else obj_sb.Append("\"link_" + str_iconclick + "\":\"<img onclick=" + str_iconfunction + "('" + str_url + "','" + glbfunctions.formatjson(str_title) + "') style='cursor:pointer' title='" + glbfunctions.formatjson(str_alttag) + "' src='" + obj_db.serverconfig.virtualfolderpath + obj_dsincludelinks.Tables[0].Rows[int_pos1][4].ToString() + "'>\"");
						else
						{
							if(obj_dsincludelinks.Tables[0].Rows[int_pos1][0].ToString()=="2001")
								obj_sb.Append("\"link_" + str_iconclick + "\":\"<a onclick=" + str_iconfunction + "('" + str_url + "') style='cursor:pointer'>"+ obj_dsincludelinks.Tables[0].Rows[int_pos1][4].ToString() +"</a>\"");
							else obj_sb.Append("\"link_" + str_iconclick + "\":\"<a onclick=viewlinks('" + str_url + "','" + glbfunctions.formatjson(str_title) + "') style='cursor:pointer'>"+ obj_dsincludelinks.Tables[0].Rows[int_pos1][4].ToString() +"</a>\"");
						}
					}
				}
				if(bool_last)
					obj_sb.Append(",");
				//Actual parameters
				for(int int_pos1=0;int_pos1<obj_parameters.Tables[0].Rows.Count;int_pos1++)
				{
					// Parameter column 9 is passed to formatdatabytype as the display type and
					// column 2 as the data type; Convert.ToInt32 throws if either is not numeric.
					int int_datatype=Convert.ToInt32(obj_parameters.Tables[0].Rows[int_pos1][9].ToString());
					if(int_pos1>0)
						obj_sb.Append(",");
					string str_val="";
					string str_xxval="";
					// Object type "25" looks up the row by parameter id; other types rely on view
					// columns being in parameter order.
					if(str_objecttype=="25")
						str_xxval=obj_row[obj_parameters.Tables[0].Rows[int_pos1][0].ToString()].ToString();
					else str_xxval=obj_row[int_pos1].ToString();
					str_val=formatdatabytype(obj_row,str_xxval,int_datatype,Convert.ToInt32(obj_parameters.Tables[0].Rows[int_pos1][2].ToString()),curDTI);
					// The key is parameter column 8, the same dataIndex used in the header, so
					// cell and column match.
					obj_sb.Append("\"" + obj_parameters.Tables[0].Rows[int_pos1][8].ToString() + "\":\"" + str_val + "\"");
				}
				obj_sb.Append("}");
				obj_row=null;
			}
			curDTI=null;
		}
		/// <summary>
		/// By default the value is HTML-encoded and then escaped for JSON. Display types 21 (URL),
		/// 23 (image), 24 and 32 (DMS thumbnail) and 18 (DMS document) are checked first, and only
		/// when none of them matches does data type 4 trigger date conversion. A date column with
		/// display type 21 therefore stays as unconverted text.
		/// </summary>
		private string formatdatabytype(DataRow obj_row,string str_value,int int_displaytype,int int_datatype,DateTimeFormatInfo obj_format)
		{
			string str_colvalue=glbfunctions.formatjson(HttpUtility.HtmlEncode(str_value));
			if(int_displaytype==21)
			{
				//Url..Check
				string str_text=glbfunctions.formatjson(HttpUtility.HtmlEncode(str_value));
				// Only values accepted by islinkurl become anchors; anything else is shown as
				// encoded text.
				if(islinkurl(str_value))
					str_colvalue="<a title='Click to view' href='" + str_text + "' target='_blank'>" + str_text + "</a>";
				else
					str_colvalue=str_text;
			}
			else if(int_displaytype==23)
			{
				//Image
				string str_url="";
				if(str_colvalue!="")
				{
					str_url=obj_db.serverconfig.createurl(str_value);
					string str_src=glbfunctions.formatjson(HttpUtility.HtmlEncode(str_url));
					// The onclick argument is JavaScript-escaped, then HTML- and JSON-escaped. The
					// \" written around the attribute stays a literal quote inside the JSON
					// string.
					string str_script=glbfunctions.formatjson(HttpUtility.HtmlEncode(HttpUtility.JavaScriptStringEncode(str_url)));
					str_colvalue="<img height=20 width=20 style='cursor:pointer' onclick=\\\"view_showimage('" + str_script + "')\\\" title='Click to expand' src='" + str_src + "'>";
				}
				else
					str_colvalue="<img height=20 width=20 style='cursor:pointer' title='Click to expand' src=''>";
			}
			else if(int_displaytype==24)
			{
				//DMS Image, Thumbnail..
				if(str_colvalue!="" && str_colvalue!=null)
				{
					string str_dmsid="";
					// The file id comes from the row's "dmsfile.fileid" column, and it is empty
					// when that column is absent.
					str_dmsid=getcolumnvalue(obj_row,"dmsfile.fileid");
					str_colvalue=obj_db.serverconfig.createurl("/dms/filemanager/file/getthumb.aspx") + "&repositoryid=" + str_objectid + "&oid=" + str_dmsid + "&otype=2002&thumbid="+ obj_db.serverconfig.thumbnail_grid??"";
				}
			}
			else if(int_displaytype==32)
			{
				//DMS document images..
				int int_isimage=0;
				// Only a cell value of exactly 1 produces a thumbnail URL; any other or
				// non-numeric value gives an empty cell.
				if(!int.TryParse(str_colvalue,out int_isimage))
					int_isimage=0;
				if(int_isimage==1)
				{
					string str_dmsid="";
					str_dmsid=getcolumnvalue(obj_row,"dmsfile.fileid");
					str_colvalue=obj_db.serverconfig.createurl("/dms/filemanager/file/getthumb.aspx") + "&repositoryid=" + str_objectid + "&oid=" + str_dmsid + "&otype=2002&thumbid="+ obj_db.serverconfig.thumbnail_grid??"";
				}
				else 
					str_colvalue="";
			}
			else if(int_displaytype==18)
			{
				//DMS document view
				if(str_colvalue!="" && str_colvalue!=null)
				{
					string str_url="";
					// The raw value, escaped, is the document id in the viewer URL; the anchor
					// text is always "Document".
					str_url=obj_db.serverconfig.createurl("/dms/filemanager/file/viewdoc.aspx") + "&repositoryid=" + str_objectid + "&oid=" + Uri.EscapeDataString(str_value) + "&otype=2002";
					str_colvalue="<a title='Click to view' href='" + glbfunctions.formatjson(HttpUtility.HtmlEncode(str_url)) + "' target='_blank'>Document</a>";
				}
			}
			else if(int_datatype==4)
			{
				string str_date="";
				if(str_colvalue!="" && str_colvalue!=null)
				{
					// The parsed text is the already encoded value; when parsing fails, that
					// encoded text is kept.
					convertdatetime(str_colvalue,obj_format,out str_date);
					str_colvalue=str_date;
				}
			}
			return str_colvalue;
		}
		/// <summary>
		/// Absolute URIs pass only for http, https, ftp and mailto, so a value such as
		/// "javascript:x" is refused. Relative text passes when it has no colon, or when a '/', '?'
		/// or '#' comes before its first colon.
		/// </summary>
		private static bool islinkurl(string str_url)
		{
			Uri obj_uri;
			if(str_url==null || !Uri.TryCreate(str_url.Trim(),UriKind.RelativeOrAbsolute,out obj_uri))
				return false;
			if(obj_uri.IsAbsoluteUri)
				return obj_uri.Scheme==Uri.UriSchemeHttp || obj_uri.Scheme==Uri.UriSchemeHttps || obj_uri.Scheme==Uri.UriSchemeFtp || obj_uri.Scheme==Uri.UriSchemeMailto;
			int int_colon=str_url.IndexOf(':');
			int int_stop=str_url.IndexOfAny(new char[]{'/','?','#'});
			// Example: "page?a=b:c" has '?' at 4 before ':' at 8, so it counts as a link;
			// "/files/report.pdf" has no colon and counts too.
			return int_colon<0 || (int_stop>=0 && int_stop<int_colon);
		}
		/// <summary>
		/// The output starts as the input. The value is parsed with the locale's format first and,
		/// if that throws, as an eight-digit yyyyMMdd value in the invariant culture. If both fail
		/// the input is returned unchanged; otherwise date.systemtoinput reformats it with the db's
		/// format and locale.
		/// </summary>
		private void convertdatetime(string str_value,DateTimeFormatInfo obj_format,out string str_datevalue)
		{
			DateTime obj_datevalue;
			str_datevalue=str_value;
			try
			{
				obj_datevalue=Convert.ToDateTime(str_value,obj_format);
			}
			catch(System.Exception)
			{
				if(!DateTime.TryParseExact(str_value,"yyyyMMdd",CultureInfo.InvariantCulture,DateTimeStyles.None,out obj_datevalue))
					return;
			}
			date.systemtoinput(obj_datevalue,obj_db.karomiextjsformat,obj_db.locale,out str_datevalue);
		}
		/// <summary>
		/// Any exception, such as a missing column, is swallowed and gives an empty string.
		/// </summary>
		private string getcolumnvalue(DataRow obj_row,string str_columnname)
		{
			string str_val="";
			try
			{
				str_val=obj_row[str_columnname].ToString();
			}
			catch(System.Exception)
			{
			}
			return str_val;
		}
		private string appendautoquery(string str_data)
		{
			string str_return=str_data;
			if(str_autoquerystring!="")
				str_return+=str_autoquerystring;
			return str_return;
		}
		/// <summary>
		/// Opens the outer array with ["myGrid"] and then the column model. Link columns come
		/// first, with their width from column 8 (default 25). Then there is one column per
		/// parameter row, using column 6 as the width percentage, 14 as visibility, 16 as renderer,
		/// 17 as decimals, 20 as the read-only flag, 21 as the onchange handler and 22 as
		/// maxLength.
		/// </summary>
		private void print_properties(ref DataSet obj_dslinks,ref DataSet obj_parameters,ref StringBuilder obj_sb)
		{
			DataRow obj_row;
			string str_placeholder="";
			string str_paramname="";
			int int_datatype=0;
			int int_maxwdth=0;
			string str_qname="";
			string str_qvalue="";
			string str_qdisplay="";
			string str_qtable="";
			bool bool_grouped=false;
			if(str_groupparameter!=null && str_groupparameter!="")
				bool_grouped=true;
			//Header
			obj_sb.Append("[[\"myGrid\"],[");
			bool bool_linkadded=false;
			if(obj_dslinks!=null && obj_dslinks.Tables[0].Rows.Count>0)
			{
				bool_linkadded=true;
				for(int int_pos=0;int_pos<obj_dslinks.Tables[0].Rows.Count;int_pos++)
				{
					string str_headername=string.Empty;
					str_headername=obj_dslinks.Tables[0].Rows[int_pos][2].ToString();
					int int_width=25;
					if(!int.TryParse(obj_dslinks.Tables[0].Rows[int_pos][8].ToString(),out int_width))
						int_width=25;
					if(int_pos>0)
						obj_sb.Append(",");
					obj_sb.Append("{\"id\": \"link_" + str_headername + "\", \"header\": \"\", \"width\": "+ int_width + ", \"dataIndex\": \"link_" + str_headername +"\"}");
				}
			}
			if(obj_parameters!=null)
			{
				if(bool_linkadded)
					obj_sb.Append(",");
				for(int int_pos=0;int_pos<obj_parameters.Tables[0].Rows.Count;int_pos++)
				{
					obj_row=obj_parameters.Tables[0].Rows[int_pos];
					str_placeholder=obj_row[6].ToString();
					int_datatype=Convert.ToInt32(obj_row[2].ToString());
					int int_precision=Convert.ToInt32(obj_row[5].ToString());
					int int_visible=Convert.ToInt32(obj_row[14].ToString());
					int int_decimals=Convert.ToInt32(obj_row[17].ToString());
					string str_displaytype=obj_row["display_type"].ToString();
					str_qname="";
					string str_reldataid=obj_row[20].ToString();
					string str_localomethod=obj_row[21].ToString();
					string str_template=obj_row[22].ToString();
					int int_reldataid=0;
					if(!int.TryParse(str_reldataid,out int_reldataid))
						int_reldataid=0;
					int int_displaytype=0;
					if(!int.TryParse(str_displaytype,out int_displaytype))
						int_displaytype=0;
					if(str_localomethod=="" || str_localomethod==null)
						str_localomethod="";
					str_qname=obj_row[7].ToString();
					// An empty placeholder means 10 percent; a non-numeric one makes
					// Convert.ToInt32 throw.
					if(str_placeholder==null || str_placeholder=="")
						str_placeholder="10";
					int_maxwdth=Convert.ToInt32(str_placeholder);
					if(int_pos==0)
						obj_sb.Append("{");
					else obj_sb.Append(",{");
                    obj_sb.Append("\"id\":\"" + obj_row[0].ToString() + "\",\"onchange\":\"" + str_localomethod + "\"");
                    // Only a value of exactly 1 in column 20 makes the column read-only.
                    if (int_reldataid==1)
                        obj_sb.Append(",\"readOnly\":\"true\"");
                    else obj_sb.Append(",\"readOnly\":\"false\"");
                    if (int_visible==0)
						obj_sb.Append(",\"hidden\":true");
                    if (str_qname!=null && str_qname!="")
						obj_sb.Append(",\"in_query\":true,\"in_query_name\":\"" + str_qname.ToString() + "\"");
					string str_renderer=obj_row[16].ToString();
					// A renderer takes precedence over any etype, so a date column with a renderer
					// gets no date editor. The function literals and the unquoted data key below
					// mean the header must be evaluated as JavaScript rather than parsed as strict
					// JSON.
					if (str_renderer!="" && str_renderer!=null)
						obj_sb.Append(",\"renderer\":\"" + str_renderer + "\",\"summaryRenderer\":function(v){return '';},\"groupRenderer\":function(v){return v;},\"editable\": false");
					else if(int_datatype==4)
						obj_sb.Append(",\"etype\":\"date\",\"format\":\"" + obj_db.serverconfig.extgriddatedisplayformat + "\",\"xtype\":\"datecolumn\"");
					else if(int_datatype==30)
						obj_sb.Append(",\"etype\":\"float\"");
					else if(int_datatype==1 && int_decimals>0)
						obj_sb.Append(",\"etype\":\"float\"");
					// Dates summarise by max and numeric types 1 and 30 by sum; the other types
					// get no summary.
					if(bool_grouped)
					{
						if(int_datatype==4)
							obj_sb.Append(",\"summaryType\":\"max\"");
						if(int_datatype==1)
							obj_sb.Append(",\"summaryType\":\"sum\"");
						if(int_datatype==30)
							obj_sb.Append(",\"summaryType\":\"sum\"");
					}
					str_paramname=obj_row[1].ToString();
					// A value of 1 in column 3 means column 1 is a text key resolved through
					// pageconfig; with no pageconfig the header becomes empty.
					if(Convert.ToInt32(obj_row[3].ToString())==1)
						str_paramname=getdisplayname(str_paramname);
					// Lookup kinds: 1 is a remote combo, 3 is a remote auto-suggest combo with a
					// null valueField, 2 is a local combo and 4 is a local auto-suggest combo.
					// str_qname is reused here for the lookup URL after in_query has already been
					// written.
					int int_lookup=Convert.ToInt32(obj_row[15].ToString());
					if(int_lookup!=0)
					{
						str_qtable=obj_row[11].ToString();
						str_qvalue=obj_row[12].ToString();
						str_qdisplay=obj_row[13].ToString();
						str_qname=appendautoquery(obj_db.serverconfig.createurl(Appllinks.pageurl("APPLMAP_DISPLAY_VIEWDATA")) + "&viewid=" + str_qtable + "&format=1&jsonprop=data&autoquery=1&mappedfield=" + str_qdisplay);
						if(int_lookup==1)
						{
							string str_geturl=obj_row[19].ToString();
							// A lookup view id in column 11 wins over the column 19 URL; if both
							// are empty no combo settings are added.
							if(str_qtable!="" && str_qtable!=null)
								obj_sb.Append(",\"autoSuggest\":false,\"hideTrigger\":false,\"etype\":\"remote-combo\",\"url\":\"" + str_qname.Replace("\"","\"\"") + "\",\"textField\":\"" + str_qdisplay.Replace("\"","\"\"") + "\",\"valueField\":\"" + str_qvalue.Replace("\"","\"\"") + "\"");
							else if(str_geturl!="" && str_geturl!=null)
								obj_sb.Append(",\"autoSuggest\":false,\"hideTrigger\":false,\"etype\":\"remote-combo\",\"url\":\"" + appendautoquery(obj_db.serverconfig.createurl(str_geturl)).Replace("\"","\"\"") + "\",\"textField\":\"text\",\"valueField\":\"id\"");
						}
						else if(int_lookup==3)
						{
							string str_geturl=obj_row[19].ToString();
							if(str_qtable!="" && str_qtable!=null)
								obj_sb.Append(",\"autoSuggest\":true,\"hideTrigger\":false,\"etype\":\"remote-combo\",\"url\":\"" + str_qname.Replace("\"","\"\"") + "\",\"textField\":\"" + str_qdisplay.Replace("\"","\"\"") + "\",\"valueField\":null");
							else if(str_geturl!="" && str_geturl!=null)
								obj_sb.Append(",\"autoSuggest\":true,\"hideTrigger\":false,\"etype\":\"remote-combo\",\"url\":\"" + appendautoquery(obj_db.serverconfig.createurl(str_geturl)).Replace("\"","\"\"") + "\",\"textField\":\"text\",\"valueField\":null");
						}
						else if(int_lookup==2)
						{
							string str_localxml=obj_row[18].ToString();
							obj_sb.Append(",\"etype\": \"local-combo\",data: [");
							// Data sources are tried in order: a view (column 11), inline XML
							// (column 18), then the built-in filter list for the display type. If
							// none applies, the data array stays empty.
							if(str_qtable!="" && str_qtable!=null)
								localcombo_view(str_qtable,ref obj_sb,str_qvalue,str_qdisplay);
							else if(str_localxml!="" && str_localxml!=null)
								localcombo_xml(ref obj_sb,str_localxml);
							else if(int_displaytype>0)
								localcombo_internalxml(ref obj_sb,int_displaytype);
							obj_sb.Append("]");
						}
						else if(int_lookup==4)
						{
							string str_localxml=obj_row[18].ToString();
							obj_sb.Append(",\"autoSuggest\":true,\"etype\": \"local-combo\",data: [");
							if(str_qtable!="" && str_qtable!=null)
								localcombo_view(str_qtable,ref obj_sb,str_qvalue,str_qdisplay);
							else if(str_localxml!="" && str_localxml!=null)
								localcombo_xml(ref obj_sb,str_localxml);
							else if(int_displaytype>0)
								localcombo_internalxml(ref obj_sb,int_displaytype);
							obj_sb.Append("]");
						}
					}
					string str_width="";
					// With client width 80 and placeholder 25, (80*25)/100 gives "20%"; integer
					// division drops any remainder.
					if(int_clientwidth<=0)
						str_width=int_maxwdth.ToString() + "%";
					else str_width=(((int_clientwidth*int_maxwdth)/100)).ToString() + "%";
					// The dataIndex from column 8 matches the keys formjsondata writes for each
					// record.
					obj_sb.Append(",\"dataIndex\":\"" + obj_row[8].ToString() + "\",\"header\":\"" + str_paramname + "\",\"width\":\""+ str_width +"\",\"sortable\":true,\"sortDir\":\"DESC\",\"maxLength\":\""+ str_template +"\"}");
					obj_row=null;
				}
			}
			obj_sb.Append("],");
		}
		/// <summary>
		/// Loads the view as the logged-in user and emits [value, text] pairs taken from the named
		/// columns, but only when getviewdataset returns 0. Errors are logged, and any pairs
		/// already written stay in the builder.
		/// </summary>
		private void localcombo_view(string str_viewid,ref StringBuilder obj_sb,string str_valuefield,string str_textfield)
		{
			string str_reccount="0";
			string str_message="";
			DataSet obj_viewddds=null;
			try
			{
				clientview obj_view=new clientview();
				obj_view.loggedinuser=obj_user;
				obj_view.db=obj_db;
				obj_view.load(str_viewid);
				if(obj_view.getviewdataset(true,0,0,out str_reccount,out obj_viewddds,out str_message)==0)
				{
					if(obj_viewddds!=null)
					{
						if(obj_viewddds.Tables[0].Rows.Count>0)
						{
							string str_val="";
							string str_txt="";
							for(int int_pos=0;int_pos<obj_viewddds.Tables[0].Rows.Count;int_pos++)
							{
								str_val=obj_viewddds.Tables[0].Rows[int_pos][str_valuefield].ToString();
								str_txt=obj_viewddds.Tables[0].Rows[int_pos][str_textfield].ToString();
								obj_sb.Append("[\"" + glbfunctions.formatjson(str_val) + "\", \"" + glbfunctions.formatjson(str_txt) + "\"] ");
								// A comma goes after every pair except the last.
								if(int_pos!=obj_viewddds.Tables[0].Rows.Count-1)
									obj_sb.Append(",");
							}
						}
					}
				}
				if(obj_viewddds!=null)
				{
					obj_viewddds.Clear();
					obj_viewddds.Dispose();
					obj_viewddds=null;
				}
			}
			catch(System.Exception objError)
			{
				errorlogger.logerror(objError);
			}
		}
		/// <summary>
		/// Reads the third table of the filter reply and emits [column 0, column 1] pairs. A reply
		/// with fewer than three tables adds nothing.
		/// </summary>
		private void localcombo_internalxml(ref StringBuilder obj_sb,int int_displaytype)
		{
			try
			{
				DataSet dsReply=null;
				bool bValueAdded=false;
				filter obj_filter=new filter();
				obj_filter.db=this.db;
				obj_filter.loggedinuser=this.loggedinuser;
				obj_filter.get_filter(int_displaytype.ToString(),out dsReply);
				obj_filter.Dispose();
				if(dsReply!=null)
				{
					if(dsReply.Tables.Count>2 && dsReply.Tables[2].Rows.Count>0)
					{
						for(int int_pos=0;int_pos<dsReply.Tables[2].Rows.Count;int_pos++)
						{
							string str_val="";
							string str_txt="";
							str_val=dsReply.Tables[2].Rows[int_pos][1].ToString();
							str_txt=dsReply.Tables[2].Rows[int_pos][0].ToString();
							if(bValueAdded)
								obj_sb.Append(",");
							obj_sb.Append("[\"" + glbfunctions.formatjson(str_txt) + "\", \"" + glbfunctions.formatjson(str_val) + "\"]");
							bValueAdded=true;
						}
					}
					dsReply.Dispose();
				}
				dsReply=null;
			}
			catch(System.Exception objError)
			{
				errorlogger.logerror(objError);
			}
		}
		/// <summary>
		/// Expects &lt;rows&gt;&lt;row value=".." text=".."/&gt;&lt;/rows&gt; and emits [value,
		/// text] pairs. The resolver is null so no external resources are fetched while loading.
		/// Malformed XML throws before anything is appended and is logged.
		/// </summary>
		private void localcombo_xml(ref StringBuilder obj_sb,string str_localxml)
		{
			try
			{
				bool bAddedValue=false;
				XmlDocument obj_xmldoc=new XmlDocument();
				obj_xmldoc.XmlResolver=null;
				obj_xmldoc.LoadXml(str_localxml);
				if(obj_xmldoc.HasChildNodes)
				{
					XmlNodeList listrows=obj_xmldoc.SelectNodes("rows/row");
					if(listrows.Count>0)
					{
						foreach(XmlNode obj_xmlnode in listrows)
						{
							string str_val="";
							string str_txt="";
							xmlutil.getattribute(null,obj_xmlnode,"value",out str_val);
							xmlutil.getattribute(null,obj_xmlnode,"text",out str_txt);
							if(bAddedValue)
								obj_sb.Append(",");
							obj_sb.Append("[\"" + glbfunctions.formatjson(str_val) + "\", \"" + glbfunctions.formatjson(str_txt) + "\"]");
							bAddedValue=true;
						}
					}
					listrows=null;
				}
				obj_xmldoc=null;
			}
			catch(System.Exception objError)
			{
				errorlogger.logerror(objError);
			}
		}
		private string getdisplayname(string str_tagname)
		{
			string str_displayname="";
			if(obj_config!=null)
				str_displayname=obj_config.gettext(str_tagname);
			return str_displayname;
		}
		/// <summary>
		/// Writes the record field list, with link fields first. Date fields carry the db's
		/// extjsformat. Numeric fields are typed float only when they have no lookup. Any sort
		/// direction found for the parameter id is added.
		/// </summary>
		private void print_nameproperties(ref DataSet obj_dslink,ref DataSet obj_parameters,ref StringBuilder obj_sb)
		{
			DataRow obj_row;
			bool bLinkadded=false;
			string str_sort="";
			string str_type="";
			obj_sb.Append("[");
			if(obj_dslink!=null && obj_dslink.Tables[0].Rows.Count>0)
			{
				bLinkadded=true;
				for(int int_pos=0;int_pos<obj_dslink.Tables[0].Rows.Count;int_pos++)
				{
					if(int_pos>0)
						obj_sb.Append(",");
					obj_sb.Append("{\"name\":\"link_" + obj_dslink.Tables[0].Rows[int_pos][2].ToString() + "\"}");
				}
			}
			if(obj_parameters!=null)
			{
				if(bLinkadded)
					obj_sb.Append(",");
				for (int int_pos=0;int_pos<obj_parameters.Tables[0].Rows.Count;int_pos++)
				{
					obj_row=obj_parameters.Tables[0].Rows[int_pos];
					if(int_pos>0)
						obj_sb.Append(",");
					str_type=get_datatypename(Convert.ToInt32(obj_row[2].ToString()));
					int int_lookup=Convert.ToInt32(obj_row[15].ToString());
					if (str_type=="date")
						obj_sb.Append("{\"dateFormat\":\"" + obj_db.extjsformat + "\",\"name\":\"" + obj_row[8].ToString() + "\",\"type\":\"date\"");
					else if (str_type=="numeric")
					{
						if(int_lookup==0)
                                                        obj_sb.Append("{\"name\":\"" + obj_row[8].ToString() + "\",\"type\":\"float\"");
						else obj_sb.Append("{\"name\":\"" + obj_row[8].ToString() + "\"");
					}
					else obj_sb.Append("{\"name\":\"" + obj_row[8].ToString() + "\"");
					str_sort=getsort(obj_row[0].ToString());
					if(str_sort!="" && str_sort!=null)						
						obj_sb.Append(",\"sortDir\":\"" + str_sort +"\"}");	
					else obj_sb.Append("}");
					obj_row=null;
				}
			}
			obj_sb.Append("],");
		}
		/// <summary>
		/// Single quotes in the id are doubled so the Select filter stays a valid literal; the
		/// first match's column 1 is returned, or empty when nothing matches.
		/// </summary>
		private string getsort(string str_parameterid)
		{
			string str_sort="";
			if(obj_orderds!=null && obj_orderds.Tables[0].Rows.Count>0)
			{
				string str_expr="(parameter_id='" + str_parameterid.Replace("'","''") + "')";
				DataRow [] obj_rows=obj_orderds.Tables[0].Select(str_expr,"");
				if(obj_rows.Length>0)
					str_sort=obj_rows[0][1].ToString();
			}
			return str_sort;
		}
		/// <summary>
		/// Link entries are written only when parameters exist, which keeps this list aligned with
		/// the other sections. Unknown data type codes fall back to "string". Each value is the
		/// query-string default for that parameter id.
		/// </summary>
		private void print_dindexproperties(ref DataSet obj_dslink,ref DataSet obj_parameters,ref StringBuilder obj_sb)
		{
			bool bLinkadded=false;
			DataRow obj_row;
			string str_type="";
			string str_default="";
			obj_sb.Append("[");
			if (obj_parameters!=null)
			{
					if(obj_dslink!=null && obj_dslink.Tables[0].Rows.Count>0)
					{
						bLinkadded=true;
						for(int int_pos=0;int_pos<obj_dslink.Tables[0].Rows.Count;int_pos++)
						{
							if(int_pos>0)
								obj_sb.Append(",");
							obj_sb.Append("{\"dataIndex\":\"link_" + obj_dslink.Tables[0].Rows[int_pos][2].ToString() + "\",\"type\":\"string\"}");
						}
					}

					if(bLinkadded)
						obj_sb.Append(",");
					for(int int_pos=0;int_pos<obj_parameters.Tables[0].Rows.Count;int_pos++)
					{
						obj_row=obj_parameters.Tables[0].Rows[int_pos];
						if(int_pos>0)
							obj_sb.Append(",");
						str_default=getdefaultvalue(obj_row[0].ToString());
						str_type=get_datatypename(Convert.ToInt32(obj_row[2].ToString()));
						str_type=str_type==""?"string":str_type;
						obj_sb.Append("{\"dataIndex\":\"" + obj_row[8].ToString() + "\",\"type\":\"" + str_type + "\",\"value\":\"" + glbfunctions.formatjson(str_default) + "\"}");
						obj_row=null;
					}
			}
			obj_sb.Append("],");
		}
		/// <summary>
		/// When the same id appears more than once, the last matching row's value is used; with no
		/// match the result is empty.
		/// </summary>
		private string getdefaultvalue(string str_parameterid)
		{
			string str_value="";
			if(obj_qsfilterdataset!=null && obj_qsfilterdataset.Tables[0].Rows.Count>0)
			{
				for(int int_pos=0;int_pos<obj_qsfilterdataset.Tables[0].Rows.Count;int_pos++)
				{
					if(obj_qsfilterdataset.Tables[0].Rows[int_pos][0].ToString()==str_parameterid)
					{
						str_value=obj_qsfilterdataset.Tables[0].Rows[int_pos][1].ToString();
					}
				}
			}
			return str_value;
		}
		/// <summary>
		/// Codes 0 and 2 map to string, 1 and 30 to numeric, 3 to boolean and 4 to date; any other
		/// code gives an empty string, which callers treat as untyped or string.
		/// </summary>
		private string get_datatypename(int int_dtype)
		{
			string str_datatype="";
			switch(int_dtype)
			{
				case 0:
					str_datatype="string";
					break;
				case 1:
					str_datatype="numeric";
					break;
				case 2:
					str_datatype="string";
					break;
				case 3:
					str_datatype="boolean";
					break;
				case 4:
					str_datatype="date";
					break;
				case 30:
					str_datatype="numeric";
					break;
			}
			return str_datatype;
		}
		/// <summary>
		/// Clears and disposes every DataSet handed in through the properties, so callers must not
		/// use them afterwards. The references to config, view list, db and user are only dropped,
		/// not disposed. IsDisposed is set only in the true branch, so the finalizer's call with
		/// false changes nothing.
		/// </summary>
		protected virtual void Dispose(bool disposedStatus)
		{
			if(!IsDisposed)
			{
				if(disposedStatus)
				{
					obj_config=null;
					obj_list=null;
					obj_db=null;
					obj_user=null;
					if(obj_dsincludelinks!=null)
					{
						obj_dsincludelinks.Clear();
						obj_dsincludelinks.Dispose();
					}
					obj_dsincludelinks=null;
					if(obj_parameters!=null)
					{
						obj_parameters.Clear();
						obj_parameters.Dispose();
					}
					obj_parameters=null;
					if(obj_qsfilterdataset!=null)
					{
						obj_qsfilterdataset.Clear();
						obj_qsfilterdataset.Dispose();
					}
					obj_qsfilterdataset=null;
					if(obj_viewdata!=null)
					{
						obj_viewdata.Clear();
						obj_viewdata.Dispose();
					}
					obj_viewdata=null;
					if(obj_orderds!=null)
					{
						obj_orderds.Clear();
						obj_orderds.Dispose();
					}
					obj_orderds=null;
					IsDisposed=true;
				}
			}
		}
		/// <summary>
		/// Runs the managed cleanup once and then skips finalization of this object.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		~jsondata()
		{
			Dispose(false);
		}
	}
}
