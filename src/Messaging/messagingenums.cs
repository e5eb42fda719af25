namespace Fendetec.Messaging
{
    /// <summary>
    /// Return codes of the messaging lists and queues. 221071 is the code every module returns
    /// when an event could not be added.
    /// </summary>
    public enum enumresponse { rsp_success = 0, rsp_generalevent_adderr = 221071 }

    /// <summary>
    /// Tenant type 5 is the internal (vendor) database, the value the other tenant filters test.
    /// </summary>
    public enum enumtenanttype { internaldb = 5 }

    /// <summary>
    /// access_type of a shared configuration row: 1 its own tenant only, 2 every tenant, 3 the
    /// customer tenants too.
    /// </summary>
    public enum enumaccesstype { tenant = 1, global = 2, customer = 3 }

    /// <summary>
    /// How an event was raised, stored with it by msg_addevent: 3, as the modules pass it for an
    /// event raised as it happens.
    /// </summary>
    public enum enumsourcetype { realtime = 3 }

    /// <summary>
    /// The same tenant type and access values, as the alert schedules name them.
    /// </summary>
    public static class glbconstantenums
    {
        public enum tenanttype { supertenant = 5 }
        public enum sdsecurityaccess { personal = 1, global = 2, shared = 3 }
    }
}
