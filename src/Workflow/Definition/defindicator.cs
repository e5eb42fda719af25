namespace Fendetec.Workflow.Definition
{
    /// <summary>
    /// The codes the definition wrappers turn the XPDL markup into, as they are stored in the
    /// published definition's rows (wf_definition_activity and its siblings).
    /// </summary>
    public class defindicator
    {
        public enum enumactivity_type { BLOCKACTIVITY = 1, ROUTE = 2, TASK = 3 }
        /// <summary>Implementation of a TASK activity: a performer (No), a tool, a subflow, another workflow, an Excel upload.</summary>
        public enum enumactivity_implement_type { TASK = 1, TOOL = 2, SUBFLOW = 3, WORKFLOW = 4, EXCELUPLOAD = 5 }
        public enum enumactivity_accesslevel_type { PUBLIC = 1, PRIVATE = 2 }
        /// <summary>The units the deadline scheduler reads from deadline_condition_unit.</summary>
        public enum enumactivity_duration_type { HOURS = 1, DAYS = 2, WEEKS = 3, MINUTES = 4 }
        /// <summary>wf_definition_activity.execution_type: the run time starts the next step at activation only for 1.</summary>
        public enum enumexec_mode { ASYNCHRONOUS = wfconstants.ASYNCHRONOUS_TYPE, SYNCHRONOUS = wfconstants.SYNCHRONOUS_TYPE }
        /// <summary>Start and finish modes as Client.ActivityMode reads them (the End step's mode 2 is Manual); wfconstants' ACTIVITY_MANUAL/ACTIVITY_AUTOMATIC pair, used nowhere, reads the other way.</summary>
        public enum enumactivity_mode { AUTOMATIC = 1, MANUAL = 2 }
        /// <summary>wf_definition_activity.participant_action_type, read by the run time as ParticipantAction.</summary>
        public enum enumactivity_approval_type { ALL = wfconstants.PARTICPANT_AND, ANYONE = wfconstants.PARTICIPANT_XOR }
        /// <summary>Join or split of an activity; the validation accepts only these two.</summary>
        public enum enumactivity_transition_type { AND_JOIN = 1, XOR_JOIN = 2 }
        public enum enumTransit_restriction_type { default_transition = 0, AND_JOIN_transition = 1, XOR_JOIN_transition = 2 }
        /// <summary>Replication by an input variable, or by a condition script (rep_key 2).</summary>
        public enum enumdocflow_replicate_type { INPUT = 1, SCRIPT = 2 }
        public enum enumdocflow_dataupdate_type { PROCESS = 1, ACTIVITY = 2 }
        public enum enumpkgwindow_mode { XOR_ROUTE = 1, TASK = 2, SUBFLOW = 3, TOOL = 4, WORKFLOW = 5, EXCELUPLOAD = 6 }
    }

    /// <summary>Participant types of the ParticipantType Type attribute.</summary>
    public enum eparticipanttype { ResourceSet = wfconstants.RESOURCE_SET_TYPE, Resource = wfconstants.RESOURCE_TYPE, Role = wfconstants.ROLE_TYPE, OrganizationalUnit = wfconstants.ORGANIZATIONAL_UNIT_TYPE, Human = wfconstants.HUMAN_TYPE, System = wfconstants.SYSTEM_TYPE, Mailid = wfconstants.MAIL_TYPE }

    /// <summary>Data types of form and system parameters (form_parameter.parameter_datatype).</summary>
    public enum eunion { int_32 = 1, varchar = 2, boolean = 3, datetime = 4, currency = 30 }

    /// <summary>Parameter modes (defapplication adds inputs as 2, outputs as 3, and both as 1); a missing Mode reads as NAMED.</summary>
    public enum epm { NAMED = 0, INOUT = 1, IN = 2, OUT = 3 }

    public enum param_subflowexecution { asynchr = wfconstants.ASYNCHRONOUS_TYPE, synchr = wfconstants.SYNCHRONOUS_TYPE }

    /// <summary>Condition types of a transition (CONDITION, OTHERWISE, EXCEPTION, DEFAULTEXCEPTION).</summary>
    public enum transitioncondition { Primary = 1, Secondary = 2, Exception = 3, DefaultException = 4 }

    /// <summary>Transition types of a project-plan process.</summary>
    public enum transitiontype { Forward = 1, End = 2, Reject = 3 }

    /// <summary>1: activities joined by transitions; 2: a project plan whose transitions have no activities.</summary>
    public enum processtype { FlowChart = 1, MSProject = 2 }

    /// <summary>How a transition condition is stored: none, split into Xpression elements, or one expression.</summary>
    public enum parsevalue { NONE = 0, XPRESSION = 1, EXPRESSION = 2 }

    /// <summary>The parameter data types a condition compares as numbers or as text.</summary>
    public enum datatype { number = eunion.int_32, characters = eunion.varchar }

    public enum approvalnotification { none = 0 }

    /// <summary>Pieces of the condition scripts built from transition conditions.</summary>
    public static class glbvbscript
    {
        /// <summary>Ends a generated condition term.</summary>
        public const string empty = "";
    }
}

namespace Fendetec.Workflow.Master
{
    /// <summary>The participant types by their XML Type names; the same codes as eparticipanttype.</summary>
    public enum mwprtp
    {
        HUMAN = Definition.eparticipanttype.Human, ORGANIZATION = Definition.eparticipanttype.OrganizationalUnit,
        RESOURCE_SET = Definition.eparticipanttype.ResourceSet, RESOURCE = Definition.eparticipanttype.Resource,
        ROLE = Definition.eparticipanttype.Role, SYSTEM = Definition.eparticipanttype.System, MAILID = Definition.eparticipanttype.Mailid
    }
}
