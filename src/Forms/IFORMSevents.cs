/*
 * Handles form data events: processdataevent takes an event id, a formdata object and a model XML
 * string, then returns a bool with a message and an output model XML.
 */
using System;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Forms
{
    public interface IFORMSevents : IDisposable
    {
        karomidb db { get; set;}
        user loggedinuser { get; set; }

        int source { get; set; }
        string errortext { get; }

        bool Logenabled { get; set; }

        bool processdataevent(string str_eventid, formdata obj_formdata, string str_modelxml, out string str_message, out string str_opmodelxml);
        new void Dispose();
    }
}
