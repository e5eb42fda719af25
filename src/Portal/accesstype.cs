namespace Fendetec
{
    /// <summary>
    /// The access_type of a shared portal row (portal_tabs, portal_views). 1, not named by any
    /// caller, keeps the row to the tenant that owns it.
    /// </summary>
    public enum accesstype
    {
        All_Tenants = 2,
        Selected_Application = 3
    }
}
