/*
 * Defines a handler for events on files, folders and repositories. Each process method takes an
 * event id and the affected object, returns a bool and hands back a message, while errortext
 * exposes error text read-only.
 */
using System;
using Fendetec.DMS.SqlStorage;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.DMS
{
    public interface IDMSevents : IDisposable
    {
        karomidb db { get; set;}
        user loggedinuser { get; set; }

        int source { get; set; }
        string errortext { get; }

        bool Logenabled { get; set; }

        bool processfileevent(string str_eventid, sqlfile obj_file, string str_filexml, out string str_message);
        bool processfolderevent(string str_eventid, sqlfolder obj_folder, string str_folderxml, out string str_message);
        bool processrepositoryevent(string str_eventid, sqlrepository obj_repository, out string str_message);
        new void Dispose();
    }
}
