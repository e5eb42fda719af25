/*
 * Login event contract: once a karomidb is assigned, validateuser takes a user id and password and
 * returns an int with an out message.
 */
using System;
using Fendetec.Util;

namespace Fendetec.Security
{
    public interface ILoginevents : IDisposable
   {
       karomidb db { get; set; }

       //To validate user login
       int validateuser(string str_userid, string str_password, out string str_message);
       new void Dispose();
   }
}
