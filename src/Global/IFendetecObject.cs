/*
 * Internal base contract giving an object a settable db and logged-in user plus a read-only name
 * and id.
 */
using System;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Global
{
    interface IFendetecObject : IDisposable
    {
        karomidb db { get; set; }
        user loggedinuser { get; set; }

        string name { get; }
        string id { get; }
        new void Dispose();
    }
}
