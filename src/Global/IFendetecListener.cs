/*
 * Describes a listener with two calls. invoke takes a module id, object id, object type, event id
 * and XML data, and hands back a new object id, object type and event id through out parameters.
 * response takes the same inputs with no outputs. Settable properties hold source and related
 * object details alongside the db and logged-in user.
 */
using System;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Global
{
    interface IFendetecListener : IDisposable
    {
       karomidb db { get; set; }
       user loggedinuser { get; set; }

       string sourcemoduleid { get; set; }
       string sourceobjectid { get; set; }
       string sourceobjecttype { get; set; }
       string sourceeventid { get; set; }

       string msgeventid { get; set; }
       string relatedobjectid { get; set; }
       string relatedobjecttype { get; set; }


      int invoke(string str_moduleid, string str_objectid, string str_objecttype, string str_eventid, string str_xmldata, out string str_newobjectid, out string str_newobjecttype, out string str_neweventid);
      int response(string str_moduleid, string str_objectid, string str_objecttype, string str_eventid, string str_xmldata);
      new void Dispose();
    }
}
