/*
 * Routes a listener event to a module-specific IFendetecListener chosen by module id, after
 * copying this object's connection, user and source and related context onto it. Callers set db,
 * loggedinuser and those context properties before calling invoke. When the inner listener
 * succeeds and reports a new object, invoke records a link from the source object to that new
 * object through objectlink. If callbackevent is set and the link is added, it also adds an object
 * event through objectevent. response always returns -1.
 */
using System;

namespace Fendetec.Global
{
    public class listener : IFendetecListener, IDisposable
    {
        #region Class variables

        private Fendetec.Util.karomidb obj_db;
        private Fendetec.Security.user obj_user;
        private Boolean IsDisposed;
        private String str_sourceobjectid = String.Empty;
        private String str_sourceobjecttype = String.Empty;
        private String str_sourcemoduleid = "";
        private String str_sourceventid = "";
        /// <summary>
        /// Event passed to objectevent once a new linked object is created. An empty value skips
        /// that step.
        /// </summary>
        private String str_callbackevent = String.Empty;
        private String str_relatedobjectid = "";
        private String str_relatedobjecttype = "";
        private String str_relatedmsgeventid = "";
        #endregion

        #region Constructor
        public listener()
        {
        }//End constructor
        #endregion

        #region Properties
        public Fendetec.Util.karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }//End property db

        public Fendetec.Security.user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }//End property loggedinuser

        public String sourceobjectid
        {
            get { return str_sourceobjectid; }
            set { str_sourceobjectid = value; }
        }//End property sourceobjectid

        public String sourceobjecttype
        {
            get { return str_sourceobjecttype; }
            set { str_sourceobjecttype = value; }
        }//End property sourceobjecttype

        public String sourcemoduleid
        {
            get { return str_sourcemoduleid; }
            set { str_sourcemoduleid = value; }
        }//End property sourcemoduleid

        public String sourceeventid
        {
            get { return str_sourceventid; }
            set { str_sourceventid = value; }
        }//End property sourceventid

        public String msgeventid
        {
            get { return str_relatedmsgeventid; }
            set { str_relatedmsgeventid = value; }
        }//End property msgeventid

        public String relatedobjectid
        {
            get { return str_relatedobjectid; }
            set { str_relatedobjectid = value; }
        }//End property relatedobjectid

        public String relatedobjecttype
        {
            get { return str_relatedobjecttype; }
            set { str_relatedobjecttype = value; }
        }//End property relatedobjecttype


        public String callbackevent
        {
            get { return str_callbackevent; }
            set { str_callbackevent = value; }
        }//End property callbackevent

        #endregion

        #region Public methods

        /// <summary>
        /// Returns 0 when the module id maps to no listener, including "17" and "21". Otherwise it
        /// returns the inner listener's code, replaced by the link result and then the event result
        /// when those steps run, and -1 after a caught exception.
        /// </summary>
        public int invoke(String str_moduleid, String str_objectid, String str_objecttype, String str_eventid, String str_xmldata, out String str_newobjectid, out String str_newobjecttype, out String str_neweventid)
        {
            str_newobjectid = String.Empty;
            str_newobjecttype = String.Empty;
            str_neweventid = String.Empty;

            int int_retval = 0;

            IFendetecListener obj_active = null;

            try
            {

                // "2201" and "2202" are folded into "22" before dispatch, so both the messaging
                // listener and the link record see module "22". Modules "24" and "4" both use
                // assetlistener.
                switch (str_moduleid)
                {
                    case "9":
                        obj_active = new Fendetec.Workflow.workflowlistener();
                        break;
                    case "22":
                    case "2201":
                    case "2202":
                        str_moduleid = "22";
                        obj_active = new Fendetec.Messaging.msglistener();
                        break;
                    case "2":
                        obj_active = new Fendetec.DMS.dmslistener();
                        break;
                    case "17":
                    case "21":
                        break;
                    case "24":
                        obj_active = new Fendetec.Handlers.assetlistener();
                        break;
                    case "4":
                        obj_active = new Fendetec.Handlers.assetlistener();
                        break;
                    case "26":
                        obj_active = new Fendetec.Search.searchlistener();
                        break;
                    default:
                        break;
                }

                // The context must be copied before invoke, because the inner listener reads its
                // source and related values from its own properties.
                if (obj_active != null)
                {
                    Fendetec.Util.Log.Debug("The listener invoke started.");
                    obj_active.db = this.obj_db;
                    obj_active.loggedinuser = this.obj_user;
                    obj_active.sourceobjectid = this.str_sourceobjectid;
                    obj_active.sourceobjecttype = this.str_sourceobjecttype;
                    obj_active.sourceeventid = this.str_sourceventid;
                    obj_active.sourcemoduleid = this.str_sourcemoduleid;
                    obj_active.relatedobjectid = this.str_relatedobjectid;
                    obj_active.relatedobjecttype = this.str_relatedobjecttype;
                    obj_active.msgeventid = this.str_relatedmsgeventid;
                    Fendetec.Util.Log.Debug("sourceobjectid : " + this.str_sourceobjectid + ", sourceobjecttype : " + this.str_sourceobjecttype + ", sourceeventid : " + this.str_sourceventid);
                    int_retval = obj_active.invoke(str_moduleid, str_objectid, str_objecttype, str_eventid, str_xmldata, out str_newobjectid, out str_newobjecttype, out str_neweventid);
                    obj_active.Dispose();
                    Fendetec.Util.Log.Debug("The listener invoke ended.");
                    // Linking happens only on success with a non-empty new object id. For example,
                    // a listener returning 0 and new id "77" records the source object linked to
                    // "77" under the dispatched module id.
                    if (int_retval == 0 && str_newobjectid != "" && str_newobjectid != null)
                    {
                        using (Fendetec.Global.objectlink obj_dmsobjectlink = new Fendetec.Global.objectlink())
                        {
                            obj_dmsobjectlink.db = this.obj_db;
                            obj_dmsobjectlink.loggedinuser = this.obj_user;
                            // The arguments are the source object, type and module, then the new
                            // object and type with the dispatched module id, then the source
                            // event, the incoming event id and an empty session id.
                            int_retval = obj_dmsobjectlink.add(sourceobjectid, sourceobjecttype, sourcemoduleid, str_newobjectid, str_newobjecttype, str_moduleid, str_sourceventid, str_eventid, "");
                        }//End Objectlink
                        // The event is added only when the link insert returned 0. A duplicate
                        // link (10107) or a validation code skips it and becomes invoke's return
                        // value.
                        if (callbackevent != String.Empty && int_retval == 0)
                        {
                            using (Fendetec.Messaging.objectevent obj_objectevent = new Fendetec.Messaging.objectevent())
                            {
                                obj_objectevent.db = this.db;
                                obj_objectevent.loggedinuser = this.loggedinuser;

                                // The new object's module, id, type and event come first, then the
                                // source module, object and type, followed by callbackevent.
                                int_retval = obj_objectevent.add(str_moduleid, str_newobjectid, str_newobjecttype, str_neweventid, sourcemoduleid,
                                                                    sourceobjectid, sourceobjecttype, callbackevent, "", 1, "Commit dmsevent", 0);
                            }
                        }

                    }
                }
                else
                {
                    int_retval = 0;
                    Fendetec.Util.Log.Debug("The moduleid " + str_moduleid + " is invalid.");
                }

                obj_active = null;
            }
            catch (System.Exception Ex)
            {
                // Errors go both to the shared error logger and to the database log. obj_db is
                // used here as well, so invoke expects db to be set.
                Util.errorlogger.logerror(Ex);
                obj_db.logerror(Ex, "Fendetec.Global.listener.invoke", "");
                int_retval = -1;
            }

            return int_retval;
        }//End invoke

        public int response(String str_moduleid, String str_objectid, String str_objecttype, String str_eventid, String str_xmldata)
        {
            return -1;
        }//End response

        #endregion

        #region IDisposable methods

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }//End Dispose

        /// <summary>
        /// Only the explicit Dispose path drops the db and user references. The finalizer's call
        /// with false does nothing.
        /// </summary>
        protected virtual void Dispose(Boolean disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus == true)
                {
                    obj_db = null;
                    obj_user = null;

                    IsDisposed = true;
                }
            }
        }

        ~listener()
        {
            Dispose(false);
        }

        #endregion

    }//End class listener

}//End namespace Fendetec.Global
