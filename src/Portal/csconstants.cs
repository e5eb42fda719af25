/*
 * Defines integer status codes grouped by area and turns them into localized messages. Department
 * codes are in the 1000s, location codes in the 2000s and classification codes in the 3000s.
 * department.cs returns the department codes from its add, edit, delete and import methods.
 * loadlanguage must run before getstatustext, because getstatustext calls obj_language for every
 * listed code without a null check. Dispose releases the language object.
 */
using System;

namespace Fendetec.Portal
{
	public class csconstants: IDisposable
	{
		#region Department

		/// <summary>
		/// Department codes 1001–1003. CS_DEPTNAMEEXIST is returned for a duplicate name and also
		/// for a duplicate id in department.add.
		/// </summary>
		public const int CS_DEPTNAMEEXIST = 1001;
		public const int CS_DEPTNOTEXIST = 1002;
		public const int CS_DEPTNAMEINVALID = 1003;

		#endregion

		#region Location

		/// <summary>
		/// Location codes run from 2001 to 2010, one for each field that can fail validation.
		/// </summary>
		public const int CS_LOCNAMEEXIST = 2001;
		public const int CS_LOCNOTEXIST = 2002;
		public const int CS_LOCNAMEINVALID = 2003;
		public const int CS_LOCADDRINVALID = 2004;
		public const int CS_LOCCITYINVALID = 2005;
		public const int CS_LOCSTATEINVALID = 2006;
		public const int CS_LOCCOUNTRYINVALID = 2007;
		public const int CS_LOCPINCODEINVALID = 2008;
		public const int CS_LOCPHONEINVALID = 2009;
		public const int CS_LOCFAXINVALID = 2010;

		#endregion

	
		#region Classification

		/// <summary>
		/// Classification codes 3001–3003.
		/// </summary>
		public const int CS_CLASSIFICATIONEXIST = 3001;
		public const int CS_CLASSIFICATIONNOTEXIST = 3002;
		public const int CS_CLASSIFICATIONNAMEINVALID = 3003;

		#endregion

		#region private/public variables 
		bool IsDisposed= false;
		/// <summary>
		/// Created only by loadlanguage and disposed by Dispose(true).
		/// </summary>
		private Fendetec.Util.language obj_language;
		#endregion

		#region function to initialize language

		/// <summary>
		/// Reads the resource set "cs_lang" from the folder under the install directory for the
		/// given culture. An install directory of C:\app resolves to
		/// C:\app\company_setup\language\.
		/// </summary>
		public void loadlanguage(string str_culture, string str_installdir)
		{
			this.obj_language = new Fendetec.Util.language("cs_lang",str_installdir+"\\company_setup\\language\\",str_culture);
		}
		#endregion

		#region function to get text for statuscode
		/// <summary>
		/// Each code is looked up under a resource key spelled exactly like its constant's name. A
		/// new constant therefore needs both a branch here and a matching key in the language
		/// files. Any code not listed, including 0 and -1, returns the empty string.
		/// </summary>
		public string getstatustext(int int_status)
		{
			string str_status="";

			#region Department
			
			if (int_status==CS_DEPTNAMEEXIST)
			{
				str_status=obj_language.getvalue("CS_DEPTNAMEEXIST");
			}
			else if (int_status==CS_DEPTNOTEXIST)
			{
				str_status=obj_language.getvalue("CS_DEPTNOTEXIST");
			}
			else if (int_status==CS_DEPTNAMEINVALID)
			{
				str_status=obj_language.getvalue("CS_DEPTNAMEINVALID");
			}

			#endregion

			#region Location

			else if (int_status==CS_LOCNAMEEXIST)
			{
				str_status=obj_language.getvalue("CS_LOCNAMEEXIST");
			}
			else if (int_status==CS_LOCNOTEXIST)
			{
				str_status=obj_language.getvalue("CS_LOCNOTEXIST");
			}
			else if (int_status==CS_LOCNAMEINVALID)
			{
				str_status=obj_language.getvalue("CS_LOCNAMEINVALID");
			}
			else if (int_status==CS_LOCADDRINVALID)
			{
				str_status=obj_language.getvalue("CS_LOCADDRINVALID");
			}
			else if (int_status==CS_LOCCITYINVALID)
			{
				str_status=obj_language.getvalue("CS_LOCCITYINVALID");
			}
			else if (int_status==CS_LOCSTATEINVALID)
			{
				str_status=obj_language.getvalue("CS_LOCSTATEINVALID");
			}
			else if (int_status==CS_LOCCOUNTRYINVALID)
			{
				str_status=obj_language.getvalue("CS_LOCCOUNTRYINVALID");
			}
			else if (int_status==CS_LOCPINCODEINVALID)
			{
				str_status=obj_language.getvalue("CS_LOCPINCODEINVALID");
			}
			else if (int_status==CS_LOCPHONEINVALID)
			{
				str_status=obj_language.getvalue("CS_LOCPHONEINVALID");
			}
			else if (int_status==CS_LOCFAXINVALID)
			{
				str_status=obj_language.getvalue("CS_LOCFAXINVALID");
			}
			#endregion


			#region Classification

			else if (int_status==CS_CLASSIFICATIONEXIST)
			{
				str_status=obj_language.getvalue("CS_CLASSIFICATIONEXIST");
			}
			else if (int_status==CS_CLASSIFICATIONNOTEXIST)
			{
				str_status=obj_language.getvalue("CS_CLASSIFICATIONNOTEXIST");
			}
			else if (int_status==CS_CLASSIFICATIONNAMEINVALID)
			{
				str_status=obj_language.getvalue("CS_CLASSIFICATIONNAMEINVALID");
			}
			#endregion
			return str_status;
		}
		#endregion

		#region disposing functions

		public void Dispose() 
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// Only a call with true disposes obj_language and sets the flag, so repeated Dispose calls
		/// do nothing.
		/// </summary>
		protected virtual void Dispose(bool disposedStatus)
		{
			if (!this.IsDisposed)
			{
				if (disposedStatus)
				{
					if (obj_language!=null)
					{
						obj_language.Dispose();
					}
					obj_language=null;
					this.IsDisposed=true;
				} 
			}
		}
		~csconstants()
		{
			Dispose(false);
		}
		#endregion
	}
}
