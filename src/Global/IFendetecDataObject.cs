/*
 * Internal contract for a data object that is filled by calling load with a string id and exposes
 * an id and a dataxml string read-only.
 */
using System;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Global
{
    interface IFendetecDataObject : IDisposable
    {
        karomidb db { get; set; }
        user loggedinuser { get; set; }

        string id { get;}
        string dataxml { get;}

        int load(string str_id);
        new void Dispose();
    }
}
