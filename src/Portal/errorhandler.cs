using Fendetec.Global;

namespace Fendetec.Portal
{
    /// <summary>
    /// Return codes of the watch list classes. Each failure is the matching
    /// Fendetec.Global.errorconstants code, so errorconstants.getstatustext gives its text.
    /// </summary>
    public static class errorhandler
    {
        public enum errorcode
        {
            Success = 0,
            WatchJobNotFound = errorconstants.PORTAL_WATCH_NOTEXISTS,
            InvalidWatchObjectId = errorconstants.PORTAL_WATCH_OBJECTIDINVALID,
            InvalidWatchObjectType = errorconstants.PORTAL_WATCH_OBJECTTYPEINVALID,
            InvalidWatchType = errorconstants.PORTAL_WATCH_TYPEINVALID,
            InvalidWatchStatus = errorconstants.PORTAL_WATCH_STATUSINVALID,
            InvalidWatchProgress = errorconstants.PORTAL_WATCH_PROGRESSINVALID
        }
    }
}
