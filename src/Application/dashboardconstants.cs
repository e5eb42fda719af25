/*
 * Defines integer codes for the two dashboard types, custom and builder.
 */
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Application
{
    public class dashboardconstants
    {
        public const int DASHBOARD_TYPE_CUSTOM = 1;
        public const int DASHBOARD_TYPE_BUILDER = 2;
    }
}
