/*
 * Adapter started with a karomidb, a user, a processor id and XML. Because start takes db and user
 * by ref, an implementation may replace the caller's references. close and Dispose are separate
 * members.
 */
using System;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Handlers
{
    public interface IAdapter : IDisposable
    {
        bool Logenabled { get; set; }

        int start(ref karomidb obj_db, ref user obj_user, string str_processorid, string str_xml);
        string errortext { get; }
        new void Dispose();
        void close();
    }
}
