/*
 * Routes an incoming event by object type. For 2401 it stores the event in the adapter queue
 * through adapterqueue.add, and for 2403 it loads an external web service definition and invokes
 * it at once with logging on. Other types touch nothing and return -1. Both branches hand this
 * listener's db and user to the object they create, so both must be set first.
 */
using System;
using System.Web;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Handlers
{
	public class assetlistener : Global.IFendetecListener, IDisposable
	{
		private karomidb obj_db;
		private user obj_user;
		private bool IsDisposed = false;

		public assetlistener() { }

		public karomidb db { get { return obj_db; } set { obj_db = value; } }
		public user loggedinuser { get { return obj_user; } set { obj_user = value; } }
		
		/// <summary>
		/// Every backing field starts as an empty string rather than null, so each getter returns
		/// an empty string until it is set.
		/// </summary>
		private string str_srcmoduleid = "";
		private string str_srcobjectid = "";
		private string str_srcobjecttype = "";
		private string str_srceventid = "";

		private string str_em_eventid = "";
		private string str_em_eventby = "";
		private string str_em_eventdate = "";

		private string str_relatedobjectid = "";
		private string str_relatedobjecttype = "";
		private string str_relatedmsgeventid = "";

        public string sourcemoduleid { get { return this.str_srcmoduleid; } set { this.str_srcmoduleid = value; } }
        public string sourceobjectid { get { return this.str_srcobjectid; } set { this.str_srcobjectid = value; } }
        public string sourceobjecttype { get { return this.str_srcobjecttype; } set { this.str_srcobjecttype = value; } }
        public string sourceeventid { get { return this.str_srceventid; } set { this.str_srceventid = value; } }
        public string emeventid { get { return this.str_em_eventid; } set { this.str_em_eventid = value; } }
        public string emeventby { get { return this.str_em_eventby; } set { this.str_em_eventby = value; } }
        public string emeventdate { get { return this.str_em_eventdate; } set { this.str_em_eventdate = value; } }
        public string relatedobjectid { get { return this.str_relatedobjectid; } set { this.str_relatedobjectid = value; } }
        public string relatedobjecttype { get { return this.str_relatedobjecttype; } set { this.str_relatedobjecttype = value; } }
        public string msgeventid { get { return this.str_relatedmsgeventid; } set { this.str_relatedmsgeventid = value; } }

        /// <summary>
        /// The three out values are set to empty strings on entry and not changed afterwards.
        /// Returns -1 for unhandled types or when an exception is logged; otherwise it returns the
        /// status of the queue insert or of the web service call.
        /// </summary>
        public int invoke(string str_moduleid, string str_objectid, string str_objecttype, string str_eventid, string str_xmldata, out string str_sourceobjectid, out string str_sourceobjecttype, out string str_sourceeventid)
		{
			str_sourceobjectid = "";
			str_sourceobjecttype = "";
			str_sourceeventid = "";

            int int_err = -1;

			try
			{
                adapterqueue obj_adapterqueue;
                externalwebservice objExternalWebservice;

                Fendetec.Util.Log.Debug("The assetlistener are started");

                if (str_objecttype == "2401")
                {
                    // add uses the user's key to generate the queue id, so loggedinuser must be
                    // non-null here.
                    obj_adapterqueue = new adapterqueue() { db = this.obj_db, loggedinuser = this.obj_user };

                    Fendetec.Util.Log.Debug("Asset listener id : " + str_objectid + " added into the queue");

                    // The type is stored as the row's objecttype, so adapterqueue.invoke later
                    // sends this row to its asset processor branch.
                    int_err = obj_adapterqueue.add(str_objectid, str_objecttype, str_eventid, str_xmldata);

                    Fendetec.Util.Log.Debug("The queue entry status : " + int_err.ToString());

                    obj_adapterqueue.Dispose();
                }
                else if (str_objecttype == "2403")
                {                    
                    objExternalWebservice = new externalwebservice() { db = this.obj_db,loggedinuser=this.obj_user };
                    objExternalWebservice.load(str_objectid);

                    Fendetec.Util.Log.Debug("External webservice : " + str_objectid + " has bee invoked");

                    // Logging is always enabled for web service calls, and their status becomes
                    // this method's result.
                    int_err = objExternalWebservice.invoke(true, str_xmldata);

                    objExternalWebservice.Dispose();
                }
			}
			catch (Exception e)
			{
                // Logging goes through obj_db, so a null db makes this handler throw as well.
                obj_db.logerror(e, "Fendetec.Handlers.assetlistener.invoke", "");
			}

			return int_err;
		}

        public int response(string str_moduleid, string str_objectid, string str_objecttype, string str_eventid, string str_xmldata)
		{
			return -1;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		
		/// <summary>
		/// References are dropped only on the managed path; the finalizer's Dispose(false) leaves
		/// them, and IsDisposed makes repeated calls no-ops.
		/// </summary>
		protected virtual void Dispose(bool disposedStatus)
		{
			if (!IsDisposed)
			{
				if (disposedStatus)
				{
					this.obj_db = null;
					this.obj_user = null;
					IsDisposed = true;
				}
			}
		}

        ~assetlistener()
        {
            Dispose(false);
        }
	}
}
