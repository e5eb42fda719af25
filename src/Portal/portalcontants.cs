/*
 * Holds the numeric constants shared by the portal classes, such as tab types and layouts, view
 * and page types, and status codes. It also maps some of the status codes to localized messages.
 * loadlanguage must be called before getstatustext, which looks texts up through the language
 * object that loadlanguage creates; Dispose releases that object.
 */
using System;
using Fendetec.Util;

namespace Fendetec.Portal
{
	public class portalcontants : IDisposable
	{
		public const int ROLE_ACTION_COPYPASTE = 1;
		public const int ROLE_ACTION_CUTPASTE = 2;
		//position
		public const int POSITION_NARROWWIDE = 1;
		public const int POSITION_WIDE = 2;
		//portlet content views
		public const int VIEW_TYPE_EXTURL = 1;
		public const int VIEW_TYPE_CONTENT = 2;
		public const int VIEW_TYPE_INTURL = 3;
		public const int VIEW_TYPE_SQL = 4;
		public const int VIEW_TYPE_FUNCTION = 5;
		public const int VIEW_TYPE_PORTALVIEW = 6;
		public const int VIEW_TYPE_PORTALREPORT = 7;
		public const int VIEW_TYPE_DOCUMENTVIEW = 8;
		/// <summary>
		/// Groups reuse the same small numbers: TAB_SINGLE_ROW, TAB_CUSTOMIZABLE,
		/// TAB_TYPE_PORTALPAGE and TAB_EXISTALREADY are all 1, so a value only has meaning next to
		/// the field it came from.
		/// </summary>
		public const int TAB_SINGLE_ROW = 1;
		public const int TAB_MULTIPLE_ROW = 2;
		public const int TAB_CUSTOMIZABLE = 1;
		public const int TAB_FIXED = 2;
		public const int TAB_TYPE_PORTALPAGE = 1;
		public const int TAB_TYPE_EXTERNAL_URL = 19;
		/// <summary>
		/// TAB_TYPE_DOCUMENT and TAB_TYPE_URL share the value 2, so a comparison against either one
		/// matches both.
		/// </summary>
		public const int TAB_TYPE_DOCUMENT = 2;
		public const int TAB_TYPE_DOCUMENT_DIR_VIEW = 27;
		public const int TAB_TYPE_INTERNAL_URL = 28;
		public const int TAB_TYPE_URL = 2;
		public const int TAB_TYPE_APPLICATION = 31;
		public const int TAB_TYPE_APPLICATION_DASHBOARD = 32;
		/// <summary>
		/// Tab status codes run from 1 to 5 and page codes from 11 to 13. Role hierarchy codes run
		/// from 1000 to 1008, role codes from 2000 to 2003, the language code is 3001, and view
		/// codes are 4001 and 4002.
		/// </summary>
		public const int TAB_EXISTALREADY = 1;
		public const int TAB_TABNAMENOTINVALID = 2;
		public const int TAB_NOTTYPEEXIST = 3;
		public const int TAB_TABNOTEXISTS = 4;
		public const int TAB_USERHASNOTABS = 5;
		public const int TAB_WORKSPACE = 30;
		public const int TAB_DATABASES = 52;
		public const int TAB_SHOWSINGLETAB = 1;
		public const int TAB_SHOWSCROLLNEWS = 1;
		public const int PAGES_ALREADYEXISTS = 11;
		public const int PAGES_PAGENAMEINVALID = 12;
		public const int PAGES_NOTEXISTS = 13;
		//pages
		public const int PAGE_TYPE_EXTURL = 1;
		public const int PAGE_TYPE_CUSPAGE = 2;
		public const int PAGE_TYPE_INTURL = 3;

		//roles
		public const int ROLE_HIERARCHY_EXISTS = 1000;
		public const int ROLE_HIERARCHY_NOTEXISTS = 1001;
		public const int ROLE_HIERARCHY_INVALIDNAME = 1002;
		public const int ROLE_HIERARCHY_INVALIDCRBY = 1003;
		public const int ROLE_HIERARCHY_INVALIDDESC = 1004;
		public const int ROLE_HIERARCHY_INVALIDROLEID = 1005;
		public const int ROLE_NODE_ADDINGINLEAFNODE = 1006;
		public const int ROLE_NODE_NOTEXISTS = 1007;
		public const int ROLE_COPYNOTALLOWEDINTOCHILD = 1008;
		public const int ROLE_ALREADYEXISTS = 2000;
		public const int ROLE_NOTEXISTS = 2001;
		public const int ROLE_NAMEINVALID = 2002;
		public const int ROLE_FULLNAMEINVALID = 2003;
		public const int PORTAL_LANGIDNOTVALID = 3001;
        public const int PORTAL_VIEW_ALREADYEXISTS = 4001;
        public const int PORTAl_VIEW_NOTEXISTS = 4002;
        private language obj_language;
		public portalcontants()
		{
			
		}

		/// <summary>
		/// The folder is the install directory with \portal\language\ appended as is, so C:\srv
		/// gives C:\srv\portal\language\. A second call replaces the earlier language object
		/// without disposing it.
		/// </summary>
		public void loadlanguage(string str_culture,string str_installdir)
		{
			obj_language = new language("portal_lang",str_installdir + "\\portal\\language\\",str_culture);
		}

		/// <summary>
		/// Each listed code maps to a fixed key, so 2001 looks up CS_ROLENOTEXISTS. Any other code
		/// returns an empty string, for example ROLE_NODE_NOTEXISTS (1007), PAGES_PAGENAMEINVALID
		/// (12) or TAB_USERHASNOTABS (5). It throws NullReferenceException if loadlanguage has not
		/// run or Dispose already has.
		/// </summary>
		public string getstatustext(int int_status)
		{
			string str_text = "";
			if(int_status == ROLE_HIERARCHY_EXISTS)
			{
				str_text = obj_language.getvalue ("CS_RHEXISTS");
			}
			else if(int_status == ROLE_HIERARCHY_NOTEXISTS)
			{
				str_text = obj_language.getvalue ("CS_RHNOTEXISTS");
			}
			else if(int_status == ROLE_HIERARCHY_INVALIDNAME)
			{
				str_text = obj_language.getvalue ("CS_RHNAMEISINVALID");
			}
			else if(int_status == ROLE_HIERARCHY_INVALIDCRBY)
			{
				str_text = obj_language.getvalue ("CS_RHCRBYINVALID");
			}
			else if(int_status == ROLE_HIERARCHY_INVALIDDESC)
			{
				str_text = obj_language.getvalue ("CS_RHDESCRINVALID");
			}
			else if(int_status == ROLE_HIERARCHY_INVALIDROLEID)
			{
				str_text = obj_language.getvalue ("CS_RHROLEIDINVALID");
			}
			else if(int_status == ROLE_NODE_ADDINGINLEAFNODE)
			{
				str_text = obj_language.getvalue ("CS_ADDINGINLEAFNODE");
			}
			else if(int_status == ROLE_ALREADYEXISTS)
			{
				str_text = obj_language.getvalue ("CS_ROLEALREADYEXISTS");
			}
			else if(int_status == ROLE_NOTEXISTS)
			{
				str_text = obj_language.getvalue ("CS_ROLENOTEXISTS");
			}
			else if(int_status == ROLE_NAMEINVALID)
			{
				str_text = obj_language.getvalue ("CS_ROLENAMEINVALID");
			}
			else if(int_status == ROLE_FULLNAMEINVALID)
			{
				str_text = obj_language.getvalue ("CS_ROLEFULLNAMEINVALID");
			}
			else if(int_status == PAGES_ALREADYEXISTS)
			{
				// The page, tab and view codes use their constant names as keys, while the role
				// codes use keys prefixed with CS_.
				str_text = obj_language.getvalue ("PAGES_ALREADYEXISTS");
			}
            else if (int_status == TAB_TABNOTEXISTS)
            {
				str_text = obj_language.getvalue ("TAB_TABNOTEXISTS");
			}
            else if (int_status == TAB_EXISTALREADY)
            {
				str_text = obj_language.getvalue ("TAB_EXISTALREADY");
			}
            else if (int_status == PORTAL_VIEW_ALREADYEXISTS)
            {
                str_text = obj_language.getvalue("PORTAL_VIEW_ALREADYEXISTS");
            }
            else if (int_status == PORTAl_VIEW_NOTEXISTS)
            {
                str_text = obj_language.getvalue("PORTAl_VIEW_NOTEXISTS");
            }
			return str_text;
		}
		#region Dispose
		private bool IsDisposed = false;
		/// <summary>
		/// Only an explicit Dispose() releases the language object, since the finalizer's false
		/// path does nothing; once IsDisposed is set, repeated calls are no-ops.
		/// </summary>
		protected virtual void Dispose(bool disposedStatus)
		{
			if(!this.IsDisposed)
			{
				if(disposedStatus)
				{
					if(obj_language != null)
					{
						obj_language.Dispose ();
					}
					obj_language=null;
					IsDisposed = true;
				}
			}
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		~portalcontants()
		{
			Dispose(false);
		}
		#endregion
	}

}
