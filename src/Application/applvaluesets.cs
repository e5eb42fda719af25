namespace Fendetec.Application
{
    /// <summary>
    /// Codes of the data methods; search.cs compares results with Success.
    /// </summary>
    public static class Enumerations
    {
        public enum ErrorCodes
        {
            Success = 0
        }
    }

    /// <summary>
    /// The event status passed to eventms.addevent; the other modules pass 3 for the same events.
    /// </summary>
    public static class EEVENTSEVERITY
    {
        public const int INFO = 3;
    }

    /// <summary>
    /// Tenant and tree access values of appl_tree, the same numbers the other lists use for
    /// access_type: 1 own tenant, 2 all tenants, 3 tenants other than type 5.
    /// </summary>
    public static class karomienum
    {
        public enum tenanttype
        {
            admintenant = 5
        }

        public enum treeaccesstype
        {
            mytenantonly = 1,
            alltenant = 2,
            onlynonsaastenants = 3
        }
    }

    /// <summary>
    /// appl_conn_master.accesstype; 0 (older rows) is read like all.
    /// </summary>
    public enum connectionaccesstype
    {
        me = 1,
        all = 2,
        permissiongroup = 3
    }

    /// <summary>
    /// The connection status codes, valued as their applconstants codes so getstatustext finds
    /// their text.
    /// </summary>
    public enum glbsqlerrorcode
    {
        dupkey = applconstants.CONN_NAMEALREDYEXISTS,
        invalidparam = applconstants.CONN_NAMEINVALID,
        invalidvalue = applconstants.CONN_DSNSTRINGINVALID,
        norecords = applconstants.CONN_NOTEXISTS
    }

    /// <summary>
    /// Object type code of a connection in application exports.
    /// </summary>
    public enum objecttype
    {
        connection = 26
    }

    /// <summary>
    /// The value glbfunctions.debugmode() returns when debugging is on.
    /// </summary>
    public static class glbsqldebugtype
    {
        public const int enabled = 1;
    }

    /// <summary>
    /// Data type codes of a model field, as the providers' getdatatype give them.
    /// </summary>
    public enum glbdatatypes
    {
        decimaltype = 1,
        monetarytype = 30
    }
}
