using Fendetec.Global;

namespace Fendetec.DMS
{
    public class Errors
    {
        /// <summary>
        /// Result of the DMS listener and the reference configuration: 0 success, -1 failure.
        /// </summary>
        public enum ecode
        {
            eOK = globalconstants.STATUS_SUCCESS,
            eError = globalconstants.STATUS_ERROR
        }
    }

    /// <summary>
    /// Result of a content type call; the failures carry the errorconstants numbers.
    /// </summary>
    public enum errorlist
    {
        success = globalconstants.STATUS_SUCCESS,
        methodexception = globalconstants.STATUS_ERROR,
        invalid_itemid = errorconstants.DMS_CT_ITEMIDINVALID,
        contenttype_empty_typename = errorconstants.DMS_CT_TYPENAMEINVALID,
        contenttype_invalid_description = errorconstants.DMS_CT_DESCINVALID,
        contenttype_alreadyexists = errorconstants.DMS_CT_TYPENAMEEXIST,
        contenttype_notexists = errorconstants.DMS_CT_NOTEXIST,
        contenttype_validationerror = errorconstants.DMS_CT_COUNTFAIL,
        invalid_objecttype = errorconstants.DMS_CT_OBJECTTYPEINAVLID
    }

    public enum karomierror
    {
        noerror = globalconstants.STATUS_SUCCESS
    }

    public class dmsenum
    {
        /// <summary>
        /// The status of a version row; a major (published) version is the one in force.
        /// </summary>
        public enum filestatus
        {
            filestatus_activemajor = dmsconstants.DMS_PUBLISH
        }
    }
}
