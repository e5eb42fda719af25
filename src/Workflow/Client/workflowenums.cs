namespace Fendetec.Workflow.Client
{
    // Value sets of the run time. The numbers are those the wf_* status and type columns hold,
    // as written by this folder's SQL; where wfconstants names a number, it is taken from there.

    /// <summary>wf_package.package_status and wf_instance.instance_status (update_status texts: 1 started, 2 completed, 3 stopped).</summary>
    public enum workitemstatus { Activate = wfconstants.STATUS_ACTIVE, Complete = wfconstants.STATUS_COMPLETE, Cancel = wfconstants.STATUS_STOP }

    /// <summary>wf_workitem.workitem_status and wf_instance.instance_status.</summary>
    public enum workflowstatus { Running = wfconstants.STATUS_ACTIVE, Completed = wfconstants.STATUS_COMPLETE }

    /// <summary>wf_workitem.workitem_status.</summary>
    public enum WIStatus { Active = wfconstants.STATUS_ACTIVE }

    /// <summary>wf_instance.access_type: the main instance of a package is the public one.</summary>
    public enum workitemaccess { publictouser = wfconstants.PROCESS_PUBLIC }

    /// <summary>Status of an event queued through eventms.addevent; every module queues with 3.</summary>
    public enum messagestatus { Queued = 3 }

    /// <summary>wf_participant.participant_type (2 parameter, 3 role, 4 group, 5 user: workfunction.participant_resolverole).</summary>
    public enum WFParticipantType { Param = wfconstants.RESOURCE_TYPE, Manager = wfconstants.ROLE_TYPE, Group = wfconstants.ORGANIZATIONAL_UNIT_TYPE, User = wfconstants.HUMAN_TYPE }

    /// <summary>
    /// wf_participant.participant_status: rows are inserted with 0 and set Active on activation.
    /// Current_Inactive is handed to resolveparticipants as its load mode 3 (from the model as it
    /// stands, as activate_by_implementation does).
    /// </summary>
    public enum WFParticipantStatus { Inactive = 0, Active = 1, Complete = 2, Current_Inactive = 3 }

    /// <summary>wf_participant.participant_status of the participants copied from the definition (inserted with 0).</summary>
    public enum WorkParticipantStatusEnum { Declare = 0 }

    /// <summary>wf_participant.deleteflag: escalation sets 1 on the participants it replaces.</summary>
    public enum DeleteFlag { Available = 0 }

    /// <summary>wf_workitem.workitem_duration_unit.</summary>
    public enum Durationunit { hour = wfconstants.DURATION_HOUR, day = wfconstants.DURATION_DAY, week = wfconstants.DURATION_WEEK, minute = wfconstants.DURATION_MIN }

    /// <summary>Status handed to witem_addevent: 1 raises event 09003, 2 raises 09004.</summary>
    public enum Workitemevents { Activated = wfconstants.STATUS_ACTIVE, Completed = wfconstants.STATUS_COMPLETE }

    /// <summary>wf_workitem.workitem_type: a route activity completes at once, a generic one runs its implementation.</summary>
    public enum ActivityType { Milestone = wfconstants.ACTIVITY_TYPE_ROUTE, Operative = wfconstants.ACTIVITY_TYPE_GENERIC }

    /// <summary>wf_workitem.workitem_join_transition.</summary>
    public enum IncomingTransition { AllIncome = wfconstants.JOIN_AND_TYPE, SingleIncome = wfconstants.JOIN_XOR_TYPE }

    /// <summary>
    /// wf_workitem.workitem_startmode and workitem_endmode. Only ManualOperation lets a transition
    /// activate a step, and defprocess.createstartactivity gives the End step start mode 2, so
    /// Manual is 2 (wfconstants' unused ACTIVITY_MANUAL/ACTIVITY_AUTOMATIC pair reads the other way).
    /// </summary>
    public enum ActivityMode { AutomaticOperation = 1, ManualOperation = 2 }

    /// <summary>wf_workitem.workitem_implementation (1 participants, 3 subflow: loadby_workitem).</summary>
    public enum Implementation { Resolved = wfconstants.IMPLEMENTATION_NO, Tool = wfconstants.IMPLEMENTATION_TOOL, Subflow = wfconstants.IMPLEMENTATION_SUBFLOW, Package = wfconstants.IMPLEMENTATION_WORKFLOW, InternalExcelLink = wfconstants.IMPLEMENTATION_EXCELUPLOAD }

    /// <summary>wf_workitem.workitem_implementation of a task done by participants.</summary>
    public enum WorkImplementEnum { task = wfconstants.IMPLEMENTATION_NO }

    /// <summary>wf_workitem.activity_tool_type (1 loads wf_workitem_tools applications).</summary>
    public enum Tooltype { Application = wfconstants.TOOL_APPLICATION }

    /// <summary>wf_workitem.participant_action_type.</summary>
    public enum ParticipantAction { AllMustComplete = wfconstants.PARTICPANT_AND, FirstComplete = wfconstants.PARTICIPANT_XOR }
}
