/*
 * Holds the state of one file view, such as session, user, file and version, workflow and
 * comparison data, and can emit it as a script element that assigns it to a JavaScript variable
 * named viewer.
 */
using System;
using System.Collections.Generic;

namespace Fendetec.Artwork
{
	public class ViewerData
	{
		public string session_kid;
		public string user_kid;

		public ViewerType viewer_type;
		public string file_id;
		public string file_version_id;
        public string highestversion;
        public string versionNo;
        public WorkflowData workflow;
		public CompareData compare;

		public string filename;
		public string fileextension;
		
		public AccessArea user_accessarea;

        public List<Displayfields> displayFields;
        public string ViewOnlyWF;
        public bool isFileLock;
        public bool IsThumbCreated;
        public TimeSpan timeSpan;
        public string userUTC;
        public bool isWorkflowFile;
        public string fileDocumentType;

        public string GetScriptBlock(ViewerData Data)
		{
			if (Data == null)
			{
				return "";
			}

			return
				"<script type=\"text/javascript\">\nvar viewer = " +
				Newtonsoft.Json.JsonConvert.SerializeObject(Data, new Newtonsoft.Json.JsonSerializerSettings
				{
					StringEscapeHandling = Newtonsoft.Json.StringEscapeHandling.EscapeHtml
				}) +
				"\n</script>";
		}

		public class WorkflowData
		{
			public string packageid;
			public string workitemid;
			public int inboxtype;
			public string requestnumber;
			public string participantinstanceid;
			public int selectedFileVersionIndex;

			public List<WfFile> attachedFiles;
		}

		public class CompareData
		{
			/// <summary>
			/// CompareData.FileVersion is its own nested type, separate from
			/// ArtworkFileVersion.FileVersion, and here the PNG page number is an int.
			/// </summary>
			public FileVersion FileVersionId1;
			public FileVersion FileVersionId2;

			public class FileVersion
			{
				public string FileVersionId;
				public string FileName;
				public List<PngFiles> PngFilesList;

				public class PngFiles
				{
					public int PngPageNo;
					public string PngVersionId;
				}
			}
		}
	}
}
