/*
 * Turns an event notification into a search queue entry. invoke classifies the event held in
 * sourceeventid as action 2 (delete list) or action 1 (anything else), then has searchqueue.add
 * record the source object id, type and module with that action, using invoke's own objectid
 * argument as the adapter id. db, loggedinuser and the source properties must be set before
 * invoke, since it reads them instead of its event and type arguments.
 */
using System;
using System.Data.SqlClient;
using Fendetec.Security;
using Fendetec.Global;
using Fendetec.Util;

namespace Fendetec.Search
{
	public class searchlistener: IFendetecListener, IDisposable
	{
		private karomidb obj_db;
		private user obj_user;
		private bool IsDisposed;

		private string str_srcmoduleid="";
		private string str_srcobjectid=string.Empty;
		private string str_srcobjecttype=string.Empty;
		private string str_srceventid=string.Empty;
		private string str_relatedobjectid="";
		private string str_relatedobjecttype="";
		private string str_relatedmsgeventid="";

		public searchlistener()
		{
		}
		public karomidb db { get{ return obj_db; }set{ obj_db=value; } }
		public user loggedinuser { get{ return obj_user; }set{ obj_user=value; } }
		public string sourcemoduleid{ get{ return str_srcmoduleid; } set{ str_srcmoduleid=value; } }
		public string sourceobjectid{ get{ return str_srcobjectid; } set{ str_srcobjectid=value; } }
		public string sourceobjecttype{ get{ return str_srcobjecttype; } set{ str_srcobjecttype=value; } }
		public string sourceeventid{ get{ return str_srceventid; } set{ str_srceventid=value; } }
		public string relatedobjectid{ get{ return str_relatedobjectid; }set{ str_relatedobjectid=value; } }
		public string relatedobjecttype{ get{ return str_relatedobjecttype; }set{ str_relatedobjecttype=value; } }
		public string msgeventid{ get{ return str_relatedmsgeventid; } set{ str_relatedmsgeventid=value; } }
		public int invoke(string str_moduleid, string str_objectid, string str_objecttype, string str_eventid, string str_xmldata, out string str_sourceobjectid, out string str_sourcemoduleid, out string str_sourceeventid)
		{
			str_sourceobjectid=string.Empty;
			str_sourcemoduleid=string.Empty;
			str_sourceeventid=string.Empty;
			int int_reply=0;
			searchqueue obj_queue =null;
			int action = 0 ;
			try
			{
				 // The check uses the sourceeventid property, not the str_eventid argument; for
				 // example "17E0007" gives action 2 and "2E0100" gives action 1.
				 if(checkdeleteevent(str_srceventid)){action = 2;}else{action = 1;}

				 Log.Debug("The searchlistener are started");
				obj_queue=new searchqueue();
				obj_queue.db=obj_db;
				obj_queue.loggedinuser=obj_user;
				 Log.Debug("objectid : " + str_srcobjectid + ", objecttype : " + str_srcobjecttype + ", moduleid : " + str_srcmoduleid + ", action : " + action );
				// searchqueue.add inserts only when no queue row has the same object id, type and
				// action, so repeated events for one object add a single entry.
				obj_queue.add(str_objectid, str_srcobjectid, str_srcobjecttype, str_srcmoduleid, action) ;
				obj_queue.Dispose();
				obj_queue=null;
			}
			catch (Exception obj_e)
			{
				// The exception is logged and not rethrown, so invoke still returns 0 with empty
				// out values.
				obj_db.logerror(obj_e, "Fendetec.Search.searchlistener.invoke", "");
			}
			return int_reply;
		}
		
		 private bool checkdeleteevent(string str_eventid)
		{
			bool boolReply = false;
			// Matches are exact and case-sensitive, so "2e0205" does not count as a delete.
			string[] event_types = { "2E0205","2E0303","2E0304","2E0327","17E0007","17E0015","09E0005","09E0206"};
			foreach(string item in event_types)
			{
				if(item == str_eventid){ boolReply=true; return boolReply;}
			}
			return boolReply;
		}
		public int response(string str_moduleid, string str_objectid, string str_objecttype, string str_eventid, string str_xmldata)
		{
			// Always -1, whatever the arguments.
			return -1;
		}
		protected virtual void Dispose(bool disposedStatus)
		{
			if (!IsDisposed)
			{
				if (disposedStatus)
				{
					obj_db=null;
					obj_user=null;
					IsDisposed = true;
				}
			}
		}
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		~searchlistener()
		{
			// Dispose(false) releases nothing, because only the disposing path clears the
			// references.
			Dispose(false);
		}
	}
}
