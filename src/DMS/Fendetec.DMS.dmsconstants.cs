/*
 * Holds the numeric and string codes that DMS code compares against: storage kinds, table content
 * types, paste actions, versioning configuration codes, document status codes, security operation
 * ids and thumbnail settings. The same number appears in several groups. For example, 1 is the add
 * content type, the record content type, the new document status and the read-properties security
 * id, so a value only has meaning next to the group it is checked against. The class also owns a
 * language object, which its Dispose releases.
 */
using System;
using System.Data.SqlClient;
 
using Fendetec.Global;
using Fendetec.Util;
 
namespace Fendetec.DMS
{
	public class dmsconstants : IDisposable
	{
		#region "Global Declarations"
		/// <summary>
		/// Released and cleared by Dispose(true); when it is null the release is skipped.
		/// </summary>
		private Fendetec.Util.language obj_dmslanguage;
		private bool IsDisposed;
		#endregion

		#region "DMS Repository Related Constants"
		private const string SYSTEM_REPOSITORY_NAME = "System";
		public const string DMS_VERSION_FOLDERNAME = "_dms_prop"; //foldername of versions under each file dms_comment --> kb_comment_11x6
		public const string DMS_THUMB_FOLDERNAME = "_thumbnail";//thumbnail foldername
		public const string DMS_VERSION_INDEX = "_index";
		/// <summary>
		/// Storage kind: 1 for the database, 2 for the file system; any other value matches
		/// neither.
		/// </summary>
		public const int DMS_STORAGE_DB = 1;
		public const int DMS_STORAGE_FILESYSTEM = 2;
		public const int FORMPROCESS_ABHIXML = 1;
		#endregion

		#region "Table Content Type Constants"
		/// <summary>
		/// The form modes 1 to 4 (add, edit, display, add-or-edit) and the data kinds that follow
		/// use the same numbers 1 to 4, so a check must know which of the two it is holding.
		/// </summary>
		public const int CONTENTTYPE_DATA_ADD = 1;
		public const int CONTENTTYPE_DATA_EDIT = 2;
		public const int CONTENTTYPE_DATA_DISPLAY = 3;
		public const int CONTENTTYPE_DATA_ADDOREDIT = 4;
		public const int CONTENTTYPE_DATA_RECORD = 1;
		public const int CONTENTTYPE_DATA_UPLOADFILE = 2;
		public const int CONTENTTYPE_DATA_HTMLEDITOR = 3;
		public const int CONTENTTYPE_DATA_TEMPLATE = 4;
		#endregion

		#region "DMS Action Related Constants"
		public const int DMS_ACTION_COPYPASTE = 1;
		public const int DMS_ACTION_CUTPASTE = 2;
		#endregion

		#region "DMS Config Related Constants"
		//versioning
		public const int DMS_CONFIG_NOVERSION = 51;
		/// <summary>
		/// Versioning codes are in the 50s, authority codes in the 60s, check-in comment codes in
		/// the 70s and the alpha or numeric codes in the 80s, so the tens digit keeps these groups
		/// apart.
		/// </summary>
		public const int DMS_CONFIG_MAJORVERSION = 52;
		public const int DMS_CONFIG_MINORVERSION = 53;
		//versioning authority
		public const int DMS_CONFIG_READ = 61;
		public const int DMS_CONFIG_EDIT = 62;
		public const int DMS_CONFIG_APPROVE = 63;
		//Checkin Comments
		public const int DMS_CONFIG_COYES = 71;
		public const int DMS_CONFIG_CONO = 72;
		public const int DMS_CONFIG_ALPHA = 81;
		public const int DMS_CONFIG_NUMERIC = 82;

		#endregion

		#region "DMS Document Status Constants"
		/// <summary>
		/// Statuses 6 to 9 are the awaiting-commit forms of 1 to 4 in the same order, each being
		/// the base status plus 5 (checkout 2 becomes 7); undo-checkout 5 has no awaiting form.
		/// </summary>
		public const int DMS_NEWDOC = 1;
		public const int DMS_CHECKOUT = 2;
		public const int DMS_CHECKIN = 3;
		public const int DMS_PUBLISH = 4;
		public const int DMS_UNDOCHECKOUT = 5;
		public const int DMS_AWAITINGCOMMIT_NEWDOC = 6;
		public const int DMS_AWAITINGCOMMIT_CHECKOUT = 7;
		public const int DMS_AWAITINGCOMMIT_CHECKIN = 8;
		public const int DMS_AWAITINGCOMMIT_PUBLISH = 9;
		#endregion

		#region "DMS Security Constants"
		/*
		 * Read Properties
		 * Write Properties
		 * Read Content
		 * Create Content
		 * Update Content
		 * Delete Content
		 * Copy Content
		 * Move Content
		 * Rename Content
		 * Archive Content
		 * View Owner
		 * Set Owner
		 * Add Folder
		 * Delete Folder
		 * Delete Child
		 * View Child
		 * View Security
		 * Change Security
		 * UndoCheckOut
		 * PublishCheckOut
		 * AllowPrint
		 * AllowDownload
		 * AllowToCopyText
		 * AllowToSearch
		 * Recycle Bin
		 * Unlock
		 * Content Class
		 * Update Meta Data
		 * Subscribe
		 * Distribution
		 * Approval
		*/
		/* 
		 * These value corresponds to the (rol_type operating) values in the
		  prpj_roloperating_22x2 table
		*/

		public const int DMS_SECURITY_READPROP       = 1;
		/// <summary>
		/// Ids run without gaps from 1 to 34, one per operation; the list in the comment above
		/// stops at approval (31), and 32 to 34 add file version, approval and audit history.
		/// </summary>
		public const int DMS_SECURITY_WRITEPROP      = 2;
		public const int DMS_SECURITY_READCONTENT    = 3;
		public const int DMS_SECURITY_CREATECONTENT  = 4;
		public const int DMS_SECURITY_UPDATECONTENT  = 5;
		public const int DMS_SECURITY_DELETECONTENT  = 6;
		public const int DMS_SECURITY_COPYCONTENT    = 7;
		public const int DMS_SECURITY_MOVECONTENT    = 8;
		public const int DMS_SECURITY_RENAMECONTENT  = 9;
		public const int DMS_SECURITY_ARCHCONTENT    = 10;
		public const int DMS_SECURITY_VIEWOWNER      = 11;
		public const int DMS_SECURITY_SETOWNER       = 12;
		public const int DMS_SECURITY_ADDFOLDER      = 13;
		public const int DMS_SECURITY_DELETEFOLDER   = 14;
		public const int DMS_SECURITY_DELETECHILD    = 15;
		public const int DMS_SECURITY_VIEWCHILD      = 16;
		public const int DMS_SECURITY_VIEWSECURITY   = 17;
		public const int DMS_SECURITY_CHANGESECURITY = 18;
		public const int DMS_SECURITY_UNDOCHECKOUT   = 19;
		public const int DMS_SECURITY_PUBLISHCHECKOUT = 20;
		public const int DMS_SECURITY_ALLOWPRINT     = 21;
		public const int DMS_SECURITY_ALLOWDOWNLOAD  = 22;
		public const int DMS_SECURITY_ALLOWCOPYTEXT  = 23;
		public const int DMS_SECURITY_ALLOWSEARCH    = 24;
		public const int DMS_SECURITY_RECYCLEBIN     = 25;
		public const int DMS_SECURITY_UNLOCK         = 26;
		public const int DMS_SECURITY_FOLDERCONTENTTYPE  = 27;
		public const int DMS_SECURITY_FOLDERUPDATEMETA   = 28;
		public const int DMS_SECURITY_FOLDERSUBSCRIBE    = 29;
		public const int DMS_SECURITY_FOLDERDISTR        = 30;
		public const int DMS_SECURITY_FOLDERAPPROVAL     = 31;
		public const int DMS_SECURITY_FILEVERSIONHISTORY = 32;
		public const int DMS_SECURITY_APPROVALHISTORY     = 33;
		public const int DMS_SECURITY_AUDITHISTORY = 34;
		/// <summary>
		/// Approval status 1 shares its number with the read-properties id above, so it is a status
		/// value and not a security id.
		/// </summary>
		public const int DMS_STATUS_APPROVED = 1;
		
		#endregion

		#region "DMS Thumbnail Constants"
		//Type
		public const int DMS_THUMBNAIL_INVALIDDFLTSIZE = 1;
		/// <summary>
		/// Among the thumbnail codes, 1 and 2 recur across groups: invalid size kinds, stored
		/// kinds, optimize and quality all start at 1.
		/// </summary>
		public const int DMS_THUMBNAIL_INVALIDPAGESIZE = 2;
		public const int DMS_THUMBNAIL_STOREDAVAILABLE = 1;
		public const int DMS_THUMBNAIL_STOREDLARGE = 2;
		public const int DMS_THUMBNAIL_ENTIREASSET = 3;
		public const int DMS_THUMBNAILSIZE_OTHERPIXEL = 0;
		public const int DMS_THUMBNAIL_OPTIMIZE = 1;
		//Quality
		public const int DMS_THUMBNAIL_QUALITY_NORMAL = 1;
		public const int DMS_THUMBNAIL_QUALITY_HIGH = 2;
		//Thumbnail Create Status
		public const int DMS_THUMBNAIL_CREATEYETTOSTART = 0; //Create Yet To Start
		public const int DMS_THUMBNAIL_CREATESUCCESS = 1; //Create Success
		public const int DMS_THUMBNAIL_CREATEINQUEUE = 2; //Create In progress
		public const int DMS_THUMBNAIL_CREATEERROR = 4; //Create Error
		public const int DMS_THUMBNAIL_CREATEUPDATION = 5; //Update Thubmnail status
		#endregion

		#region " IDisposable Support "
		/// <summary>
		/// Only a call with true does any work: it releases the language object and sets
		/// IsDisposed, so later calls return at once. A call with false, as the finalizer makes,
		/// leaves all state unchanged.
		/// </summary>
		protected virtual void Dispose(bool disposedStatus)
		{
			if(!this.IsDisposed)
			{
				if (disposedStatus)
				{
					if(obj_dmslanguage != null){obj_dmslanguage.Dispose();}
					obj_dmslanguage = null;
					this.IsDisposed = true;
				}
			}
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Runs only if Dispose was never called, since Dispose suppresses finalization; passing
		/// false, it touches no managed object.
		/// </summary>
		~dmsconstants()
        {
            Dispose(false);
        }
		#endregion
	}
}
