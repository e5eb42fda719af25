using System;

namespace Fendetec.Workflow
{
	/// <summary>
	/// Summary description for wfconstants.
	/// </summary>
	public class wfconstants : IDisposable
	{
		#region Variables
		#region Language
		/// <summary>
		/// Stays null until loadlanguage runs, and is released in Dispose.
		/// </summary>
		Fendetec.Util.language obj_language;
		bool	IsDisposed;
		#endregion
		#endregion

		#region Declarations
		/// <summary>
		/// New Process from Walk Through
		/// </summary>
		public const int WF_OPERATION_ADD=1;
		/// <summary>
		/// These are const, so their values are compiled into every calling assembly. Changing one
		/// needs those callers rebuilt, and values already stored keep their old meaning.
		/// </summary>
		public const int WF_OPERATION_EDIT=2;
		public const int WF_OPERATION_DELETE=3;
		public const int WF_CUST_SHOWQRY=1;
        /// <summary>
        /// Process Type is Template (Saved Process Template)
        /// </summary>
        public const int PROCESS_TEMPLATE=1;
		/// <summary>
		/// Process Type is dynamic
		/// </summary>
		public const int PROCESS_DYNAMIC=2;

		/// <summary>
		/// Shape of Activity in Process
		/// </summary>
		public const int ACTIVITY_CIRCLE_WIDTH=70;
		public const int ACTIVITY_CIRCLE_HEIGHT=70;
		public const int ACTIVITY_ROUNDRECT_WIDTH=80;
		public const int ACTIVITY_ROUNDRECT_HEIGHT=25;
		public const int ACTIVITY_RECT_WIDTH=80;
		public const int ACTIVITY_RECT_HEIGHT=25;

		public const string ACTIVITY_START_COLOR = "#79d0ff";

		public const string ACTIVITY_START_SHAPE = "image";

		public const int ACTIVITY_IMAGE_WIDTH = 51;
		public const int ACTIVITY_IMAGE_HEIGHT = 40;
		public const int ACTIVITY_PIXELLEFT = 30;
		public const int ACTIVITY_PIXELTOP = 30;

		/// <summary>
		/// Status codes run from 0 to 5. Because 0 is also the default of an unset int, an
		/// uninitialised status reads as idle.
		/// </summary>
		public const int STATUS_IDLE = 0;
		public const int STATUS_ACTIVE = 1;
		public const int STATUS_COMPLETE = 2;
		public const int STATUS_STOP = 3;
		public const int STATUS_ABANDONED = 4;
        public const int STATUS_NOTEXIST = 5;

        public const int ACTIVITY_TYPE_BLOCKED=1;
		public const int ACTIVITY_TYPE_ROUTE=2;
		public const int ACTIVITY_TYPE_GENERIC=3;


		public const int ACTIVITY_MANUAL=1;
		public const int ACTIVITY_AUTOMATIC=2;

		public const int IMPLEMENTATION_NO=1;
		public const int IMPLEMENTATION_TOOL=2;
		public const int IMPLEMENTATION_SUBFLOW=3;
		public const int IMPLEMENTATION_WORKFLOW=4;
		public const int IMPLEMENTATION_EXCELUPLOAD=5;

		/// <summary>
		/// No of Activities in the activity collection
		/// </summary>
		public const int ACTIVITY_GROUP=2;
		public const int ACTIVITY_NOGROUP=1;

		/// <summary>
		/// Join & Split Constants	
		/// </summary>
		public const int JOIN_AND_TYPE=1;
		/// <summary>
		/// Join and split types reuse 1 and 2, so a value alone does not say which kind it is. Read
		/// it together with the field it came from.
		/// </summary>
		public const int JOIN_XOR_TYPE=2;

		public const int SPLIT_AND_TYPE=1;
		public const int SPLIT_XOR_TYPE=2;

		public const int TOOL_APPLICATION=1;
		public const int TOOL_PROCEDURE=2;

		public const int ASYNCHRONOUS_TYPE=1;
		public const int SYNCHRONOUS_TYPE=2;

		public const int HUMAN_TYPE=5;
		public const int ORGANIZATIONAL_UNIT_TYPE=4;
		public const int RESOURCE_SET_TYPE=1;
		public const int RESOURCE_TYPE=2;
		public const int ROLE_TYPE=3;
		public const int SYSTEM_TYPE=6;
		public const int MAIL_TYPE=7;


		public const int DEADLINE_DURATION=1;
		public const int DEADLINE_RELATIVE=2;

		public const int PROCESS_PUBLIC=1;
		public const int PROCESS_PRIVATE=2;

		public const int CONDITION_EXPR=1;
		public const int CONDITION_OTHERWISE=2;
		public const int CONDITION_EXCEPTION=3;
		public const int CONDITION_DEFAULTEXCEPTION=4;

		public const int DURATION_HOUR=1;
		public const int DURATION_DAY=2;
		public const int DURATION_WEEK=3;
		public const int DURATION_MIN=4;

		public const int PARTICPANT_AND=1;
		public const int PARTICIPANT_XOR=2;

		public const int MODE_INOUT=1;
		public const int MODE_IN=2;
		public const int MODE_OUT=3;

		public const int TRANSIT_EXPRESSION=1;
		public const int TRANSIT_ADVANCED=2;

		public const int SCRIPT_PRE=1;
		public const int SCRIPT_POST=2;

		/// <summary>
		/// Template states use 0 and 2, while 1 in the same run belongs to TEMPLATE_EDITMODE below.
		/// </summary>
		public const int TEMPLATE_INCOMPLETE=0;
		public const int TEMPLATE_COMPLETE=2;
        /// <summary>
        /// [Main Purpose]: to load the parameter mapping of process definition if edit mode else, load from the activity template
        /// [Remarks]: will have to use the "loadtemplate" function of Xom.activitytemplate class (module level)        
        /// </summary>
        public const int TEMPLATE_EDITMODE=1;

		/// <summary>
		/// Transit Type
		/// Transit Type = 1 Normal Transit
		/// Transit Type = 2 Final Transit
		/// Transit Type = 3 Rejection Transit
		/// </summary>
		public const int TRANSIT_TYPE_FORWARD=1;
		public const int TRANSIT_TYPE_END=2;
		public const int TRANSIT_TYPE_REJECT=3;

		public const int TRANSITION_TYPE_APPROVE=1;
		public const int TRANSITION_TYPE_REJECT=2;
		public const int TRANSITION_TYPE_SENDBACK=3;

		public const int DEFINITION_TEMPLATE=1;
		public const int DEFINITION_QUICKWORKFLOW=2;

		public const int ACTIVITY_HISTORY=1;
		public const int ACTIVITY_CURRENT=2;
		public const int ACTIVITY_FUTURE=3;
		/// <summary>
		/// Return value from Package New or Complete
		/// </summary>		
		public const int WF_STATUS_ERROR=-1;
		/// <summary>
		/// Zero means success, matching the non-zero error checks the workflow classes make on
		/// returned codes.
		/// </summary>
		public const int WF_STATUS_SUCCESS=0;
		public const int WF_STATUS_DYN_ADDUSER=9;

		/// <summary>
		/// WF_SHOW_DYNAMIC
		/// </summary>
		public const int WF_SHOW_DYNAMIC=0;

		/// <summary>
		/// Error Constants for Process Definition Save
		/// </summary>
		public const int WF_DEF_EXISTALREADY=1;
		public const int WF_DEF_NAMENOTINVALID=2;
		public const int WF_DEF_NoCategory=3;


        /// <summary>
        /// wf_definition.custom_view column
        /// </summary>
        public const int WF_DEF_CUST_HOME=1;
        public const int WF_DEF_CUST_DIS_WFLOW = 2;		

        //state of wflow.
        public const int WF_STATE_NEW = 0;
        public const int WF_STATE_EDITED = 1;
		public const int WF_STATE_PUBLISHED = 2;		

		#region Form Reference integration
		/// <summary>
		/// the itemid to be passed along with the object type for istance/work item
		/// </summary>
		public const int FORM_ITEM_PACKAGE=1; //itemid = package id 
		public const int FORM_ITEM_INSTANCE=2; //itemid = package id 
		public const int FORM_ITEM_WITEM=3; //itemid = workitem id
		public const int FORM_ITEM_WITEM_HISTORY=4; //itemid = workitem id

		#endregion

		#region Events
		/// <summary>
		/// Event ids are strings compared as text, so any leading zero is part of the value:
		/// "09001" does not match "9001".
		/// </summary>
		public const string WF_EVENT_PACK_START="09001";
		public const string WF_EVENT_PACK_END="09002";
		public const string WF_EVENT_ACTIVITY_START="09003";
		public const string WF_EVENT_ACTIVITY_END="09004";
		public const string WF_EVENT_ACTIVITY_CROSS_EST="09005";
		public const string WF_EVENT_WITEM_SUBMIT="09006";
		public const string WF_EVENT_ACTIVITY_CROSS_DUR="09007";
		public const string WF_EVENT_ACTIVITY_CROSS_PLANNED="09008";
		public const string WF_EVENT_ACTIVITY_NOTSTART_PLANNED="09009";




		#endregion

		#region Viewer
		public const int WF_DISPLAY_FORM=1;
		public const int WF_DISPLAY_FLOW=2;
		public const int WF_DISPLAY_APPL=3;
		#endregion

		#region Security
		public const int WF_VIEW_SECURITY_USER=1; //individual user security based on workflow permission
		public const int WF_VIEW_SECURITY_ROLE=2; //Role based security based on workflow permission
		public const int WF_VIEW_SECURITY_ALL=3; //No Security
		#endregion

		#region Subflow Parameter
		public const int PARAM_TYPE_FORM=1;
		public const int PARAM_TYPE_INTERNAL=2;
		public const int PARAM_TYPE_SYSTEM=3;
		#endregion

		#region Select History
		public const int LOAD_DATA_INSTANCE=1;
		public const int LOAD_DATA_WITEM=2;
		#endregion

		#region SubFlow
		public const int WF_SUBFLOW_FORMSINK=1;
		public const int WF_SUBFLOW_PARAMSINK=2;
		#endregion

		#region WF Web
		/// <summary>
		/// Equal values here are separate settings, so compare each only against its own name.
		/// </summary>
		public const int WF_SHOWCUSTOMVIEWS=0;
		public const int WF_SHOWCUSTOMLINKS=0;
		public const int WF_BulkApprove = 0 ;
		public const int WF_ForwardJobs = 1 ;
		public const int WF_Designate = 1 ;
		#endregion

		#region Reports
		public const int WF_RPT_RUN_MODE=1;
		public const int WF_RPT_VIEW_MODE=2;
		#endregion

		#region Planned Calculation
		/// <summary>
		/// 1= planned date are system generated
		/// </summary>
		public const int WF_CALCULATE_PLANNED=1;
		/// <summary>
		/// allowable time gap between planned dates
		/// </summary>
		public const int WF_TIMEGAP_ACCEPTABLE=-2;
		#endregion

		#region Paging
		/// <summary>
		/// Paging Constants
		/// </summary>
		public const int WF_VIEW_ENABLEPAGING=1;
		/// <summary>
		/// Sets the page size to 25 rows when paging is enabled.
		/// </summary>
		public const int WF_VIEW_PAGE_MAXRECORDS=25;
		#endregion

		/// <summary>
		/// ECMDesigner.Constants
		/// </summary>
		public const int WF_DEF_SECURITY = 0;

		public const int WF_ACTIVITY=1;
		public const int WF_GROUP=2;


		// Association
		public const int WF_ASSOC_ASSOCDEFID_INVALID=1001;
		public const int WF_ASSOC_NAME_INVALID=1002;
		public const int WF_ASSOC_CONFMSG_INVALID=1003;
		public const int WF_ASSOC_ACTID_INVALID=1004;
		public const int WF_ASSOC_CREATOR_INVALID=1005;
		public const int WF_ASSOC_ADMIN_INVALID=1005;
		public const int WF_ASSOC_NAME_EXISTS=1006;
		public const int WF_ASSOC_NOTEXISTS=1007;
		public const int WF_ASSOC_PARAMMAPPING_INVALID=1008;

		// Managing Designate
		public const int WF_DESIGNATE_ID_INVALID=2001;
		public const int WF_DESIGNATE_DEFID_INVALID=2002;
		public const int WF_DESIGNATE_CREATOR_INVALID=2003;
		public const int WF_DESIGNATE_NOTFOUND=2004;

		public const int WF_ACT_REPLICATE=2;
		public const int WF_ACT_NORMAL=1;

		public const int WF_ACT_REPLICATE_PARAMETER=1;
		public const int WF_ACT_REPLICATE_SCRIPT=2;

		public const int WF_WITEM_DATA_PACKAGE=1;
		public const int WF_WITEM_DATA_WITEM=2;


		public const int TYPE_INTEGER=1;
		public const int TYPE_STRING=2;
		public const int TYPE_BOOLEAN=3;
		public const int TYPE_DATETIME=4;
		/// <summary>
		/// Currency is 30, outside the 1 to 4 run of the other types. Keep the exact value rather
		/// than renumbering.
		/// </summary>
		public const int TYPE_CURRENCY=30;


		public const int DEFINITION_DOCUMENTS=3;
		public const int DATE_PLANNED=1;
		public const int DATE_ESTIMATED=2;

		public const int UPDATE_DATA_PACKAGE=1;
		public const int UPDATE_DATA_WITEM=2;

		public const int ELEMENT_TYPE_WITEM=1;
		public const int ELEMENT_TYPE_GROUP=2;

		public const int AUTH_FENDETEC=1;
		public const int AUTH_LDAP=2;



		#region DEADLINE CONDITION CONSTANTS
		// Deadline Condition
		public const string DEADLINE_AUTOCOMPLETE = "AUTOCOMPLETEACTI";
		#endregion

		#region OBJECT CONSTANTS

		/*The ECM Object types , used for sending Email */

		public const string OBJECT_FORMS="17";
		public const string OBJECT_DOCUMENTS="2";
		public const string OBJECT_DOCUMENTS_REPOSITORY="2001";
		public const string OBJECT_DOCUMENTS_FILE="2002";
		public const string OBJECT_DOCUMENTS_FOLDER="2003";
		/// <summary>
		/// "9" is the same code that designate.raisevent passes as the first argument to addevent,
		/// so keep the two in step.
		/// </summary>
		public const string OBJECT_WORKFLOW="9";
		public const string OBJECT_WORKFLOW_DEFINITION="9001";
		public const string OBJECT_WORKFLOW_ACTIVITY="9091";
		public const string OBJECT_WORKFLOW_PACKAGE="9011";
		public const string OBJECT_WORKFLOW_WORKITEM="9012";
		public const string OBJECT_WORKFLOW_INSTANCE="9013";
		public const string OBJECT_WORKFLOW_WORKITEM_PARTICIPANT="9014";
		public const string OBJECT_WORKFLOW_WORKITEM_LINK="9015";

		public const string OBJECT_MESSAGING_EMAIL="2205";

		#endregion

		#region EVENT CONSTANTS
		/* The Actions table contains a record for every event that can occurr in the lifecycle
		 * of each component in Fendetec workflow system (package, group, etc)
		 * We use the following constants for simplification*/

		public const string WF_EVENT_NEWPACKAGE="9E0201";
		public const string WF_EVENT_COMPLETEPACKAGE="9E0202";
		public const string WF_EVENT_WORKITEM_ACTIVATE="9E0203";
		public const string WF_EVENT_WORKITEM_COMPLETE="9E0204";
		public const string WF_EVENT_WORKITEM_SENDMAIL="9E0205";
		public const string WF_EVENT_DELETEWORKFLOW="09E0206"; 

		#endregion



		public const int ACTIVATE_ACTIVITY=1;
		public const int ACTIVATE_INSTANCE=2;


		public const int SCRIPTENGINE_LOAD_ALLPARTICIPANT=1;
		public const int SCRIPTENGINE_LOAD_ONLYNEWPARTICIPANT=2;
		public const int SCRIPTENGINE_LOAD_PARTICIPANTCOLLECTION=3;

		public const string ACTIVITY_STARTID="1";
		public const string ACTIVITY_ENDID="2";
		#endregion

		#region Methods
		public wfconstants()
		{
		}

		/// <summary>
		/// With D:\site as the install directory the path becomes D:\site\workflow\language\. A
		/// trailing backslash on str_installdir doubles the separator. Calling again replaces
		/// obj_language.
		/// </summary>
		public void loadlanguage(string str_culture,string str_installdir)
		{
			obj_language = new Fendetec.Util.language("wf_lang", str_installdir + "\\workflow\\language\\", str_culture);
		}
		#endregion

		#region Destructor
		/// <summary>
		/// Only the disposing path releases the language object. The finalizer call does nothing
		/// and leaves IsDisposed false.
		/// </summary>
		protected virtual void Dispose(bool disposedStatus)
		{
			if (!IsDisposed)
			{
				if (disposedStatus)
				{
					if (obj_language!=null)
					{
						obj_language.Dispose();
					}
					obj_language=null;
					IsDisposed=true;
				}
			}
		}
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		~wfconstants()      
		{
			Dispose(false);
		}
		#endregion
	}
}
