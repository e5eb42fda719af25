using Fendetec.Global;

namespace Fendetec.Util
{
    /// <summary>The status codes the workflow classes return, as errorconstants numbers them.</summary>
    public class glberror
    {
        public enum Enumerrorcodes
        {
            ASSOCIATION_ASSOCCIATED_DEFINITION_ID_IS_INVALID = errorconstants.WF_ASSOC_ASSOCDEFID_INVALID,
            ASSOCIATION_ASSOC_DEFN_NAME_IS_INVALID = errorconstants.WF_ASSOC_NAME_INVALID,
            ASSOCIATION_CONFIRMATION_MESSAGE_IS_INVALID = errorconstants.WF_ASSOC_CONFMSG_INVALID,
            ASSOCIATION_PARAMETERMAPPING_IS_INVALID = errorconstants.WF_ASSOC_PARAMMAPPING_INVALID,
            ASSOCIATION_ACTIVITY_ID_IS_INVALID = errorconstants.WF_ASSOC_ACTID_INVALID,
            // The creator flag tells a local user from a group.
            LOCALUSERGROUPSELECTIONTYPE_IS_INVALID = errorconstants.WF_ASSOC_CREATOR_INVALID,
            ASSOCIATION_DUPLICATE = errorconstants.WF_ASSOC_NAME_EXISTS,
            ASSOCIATION_DOES_NOT_EXIST = errorconstants.WF_ASSOC_NOTEXISTS
        }
    }
}
