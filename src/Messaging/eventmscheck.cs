/*
 * Runs pending messaging events through their subscriptions, either for every tenant or for one
 * tenant user. checkalltenants reads tenant ids from the shared db and opens a separate karomidb
 * for each tenant. It loads that tenant's user rows and hands them to checktenant, which loads
 * each user and calls entirecheck. entirecheck loads up to 1000 event master rows through
 * eventmslist and passes them to check. For each event, check runs checkevent on the event's own
 * object and on every row in msg_event_objects, then passes the combined status to
 * logeventhistory. Errors are logged through the karomidb passed in, and callers receive integer
 * statuses in which 0 is treated as success.
 */
using System;
using System.Xml;
using System.Data;
using System.Web;
using System.Web.SessionState;

namespace Fendetec.Messaging
{
    /// <summary>
    /// One instance can be reused across all tenants and users in a run; sessionid is overwritten
    /// by each entirecheck or conditioncheck call, so afterwards it belongs to the last user
    /// processed.
    /// </summary>
    public class eventmscheck : IDisposable
    {
        private bool IsDisposed;
        /// <summary>
        /// Shared connection used by checkalltenants to list tenants. It also supplies the company
        /// id, server config, session connection and db type for each per-tenant connection, so it
        /// must be set before checkalltenants runs.
        /// </summary>
        private Fendetec.Util.karomidb obj_db;
        private bool bool_log = false;
        /// <summary>
        /// Empty until entirecheck or conditioncheck assigns it from getuniquenumber on the current
        /// user's kid.
        /// </summary>
        private string str_sessionid = "";

        public eventmscheck()
        { }

        public Fendetec.Util.karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }

        public bool log
        {
            get { return bool_log; }
            set { bool_log = value; }
        }

        public string sessionid
        {
            get { return str_sessionid; }
        }

        /// <summary>
        /// Returns the status of the last call made: gettenantdbid, then for each tenant the
        /// gettenants status, or checktenant's status when gettenants returned 0. The result stays
        /// -1 only if the first call throws. Exceptions are logged on the shared db and not
        /// rethrown.
        /// </summary>
        public int checkalltenants()
        {
            int int_status = -1;
            System.Data.DataSet obj_tenantds = null;
            System.Data.DataSet obj_userds = null;
            string str_tenantid = "";
            Fendetec.Util.karomidb obj_tenantdb = null;

            try
            {
                Fendetec.Portal.tenant obj_tenant = new Portal.tenant();

                obj_tenant.db = obj_db;

                // The first column of each returned row is taken as a tenant id.
                int_status = obj_tenant.gettenantdbid(out obj_tenantds);

                if (obj_tenantds != null)
                {
                    if (obj_tenantds.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < obj_tenantds.Tables[0].Rows.Count; i++)
                        {
                            str_tenantid = obj_tenantds.Tables[0].Rows[i][0].ToString();

                            // A fresh karomidb is created for each tenant from the shared db's
                            // company id and enterprise directory and opened on the shared session
                            // connection and db type. It is closed and disposed at the end of the
                            // same iteration, so nothing carries over to the next tenant.
                            obj_tenantdb = new Util.karomidb(obj_db.companyid, str_tenantid, obj_db.serverconfig.karomienterprisedirectory());
                            obj_tenantdb.open(obj_db.sessionconn, obj_db.dbtype);

                            // checktenant reads column 0 of these rows as the tenant id and column
                            // 5 as the user to load.
                            int_status = obj_tenant.gettenants(str_tenantid, out obj_userds);

                            if (int_status == 0)
                            {
                                int_status = checktenant(ref obj_userds, ref obj_tenantdb);
                            }

                            // Released before the next tenant; gettenants assigns obj_userds again
                            // on the next pass.
                            if (obj_userds != null)
                            {
                                obj_userds.Clear();
                                obj_userds.Dispose();
                            }
                            obj_userds = null;

                            obj_tenantdb.close();
                            obj_tenantdb.Dispose();
                            obj_tenantdb = null;
                        }
                    }
                    obj_tenantds.Clear();
                    obj_tenantds.Dispose();
                }

                obj_tenantds = null;
                obj_tenant.Dispose();
                obj_tenant = null;

            }
            catch (Exception ex)
            {
                // An exception ends the loop, so the remaining tenants are not processed in this
                // call; the status reached so far is returned.
                obj_db.logerror(ex, "Fendetec.Messaging.eventmscheck.checkalltenants", "");
            }
            return int_status;
        }

        /// <summary>
        /// Gives the instance a new session id, loads the event master rows for the tenant on
        /// obj_tenantdb, and hands them to check. Returns geteventmaster's status if it is nonzero.
        /// Otherwise it returns check's result, which is the last nonzero status reported by any
        /// checkevent, or 0.
        /// </summary>
        public int entirecheck(ref Fendetec.Util.karomidb obj_tenantdb, Fendetec.Security.user obj_tenantuser)
        {
            System.Data.DataSet obj_dataset;
            int int_status = -1;
            bool bool_waitforresponse = false;

            try
            {

                // Regenerated on every call, so sessionid afterwards belongs to this user.
                this.str_sessionid = Fendetec.Util.glbfunctions.getuniquenumber(obj_tenantuser.user_kid);

                int_status = this.geteventmaster(ref obj_tenantdb, obj_tenantuser, out obj_dataset);
                if (int_status != 0)
                    return int_status;


                // A zero status with a null dataset leaves int_status at 0 and checks nothing.
                if (obj_dataset != null)
                {
                    Fendetec.Util.Log.Debug("The Check events are started");

                    int_status = this.check(ref obj_tenantdb, obj_tenantuser, ref obj_dataset, ref bool_waitforresponse);

                    obj_dataset.Dispose();

                    Fendetec.Util.Log.Debug("The Check events are ended");
                }
                obj_dataset = null;

            }
            catch (Exception ex)
           
            {
                obj_tenantdb.logerror(ex, "Fendetec.Messaging.eventmscheck.entirecheck", "");
            }
            return int_status;
        }

        /// <summary>
        /// For each user row, it loads the tenant details on the shared per-tenant connection,
        /// loads the user named in column 5 through that connection, and runs entirecheck. Returns
        /// 0 once every row is processed, whatever entirecheck returned. Returns -1 only if an
        /// exception interrupts the loop.
        /// </summary>
        private int checktenant(ref System.Data.DataSet obj_tenantds, ref Fendetec.Util.karomidb obj_tenantdb)
        {
            int int_status = -1;
            string str_tenantid = "";
            string str_user = "";
            try
            {
                if (obj_tenantds != null)
                {
                    if (obj_tenantds.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < obj_tenantds.Tables[0].Rows.Count; i++)
                        {
                            str_tenantid = obj_tenantds.Tables[0].Rows[i][0].ToString();
                            str_user = obj_tenantds.Tables[0].Rows[i][5].ToString();

                            // Called on every row, so obj_tenantdb's tenant state follows the row
                            // being processed before that user is loaded and checked.
                            obj_tenantdb.loadtenantdetails(str_tenantid);

                            Fendetec.Security.user obj_user = new Fendetec.Security.user();
                            obj_user.db = obj_tenantdb;

                            obj_user.loaduser(str_user);

                            entirecheck(ref obj_tenantdb, obj_user);

                            obj_user.Dispose();
                            obj_user = null;
                        }
                    }
                }
                int_status = 0;
            }
            catch (Exception ex)
            {
                obj_tenantdb.logerror(ex, "Fendetec.Messaging.eventmscheck.checktenant", "");
            }
            return int_status;
        }
        /// <summary>
        /// Loads the event by id and passes check's combined status to eventms.delete, so each
        /// processed event is handed over once with its outcome. If load fails, delete is not
        /// called and the load status is returned.
        /// </summary>
        private int logeventhistory(ref Fendetec.Util.karomidb obj_tenantdb, Fendetec.Security.user obj_tenantuser, string str_eventid, int int_statuslog)
        {

            int int_status = -1;

            try
            {
                Fendetec.Messaging.eventms obj_event = new eventms();
                obj_event.db = obj_tenantdb;
                obj_event.loggedinuser = obj_tenantuser;

                int_status = obj_event.load(str_eventid);
                if (int_status == 0)
                {

                    int_status = obj_event.delete(int_statuslog);
                }
                obj_event.Dispose();
                obj_event = null;

            }
            catch (Exception ex)
            {
                obj_tenantdb.logerror(ex, "Fendetec.Messaging.eventmscheck.deleteeventmaster", "");
            }
            return int_status;
        }
        /// <summary>
        /// Requests at most 1000 rows with no search text. The list's object, type and action
        /// filters are left unset, so only the tenant filter on obj_tenantdb.tenantid applies, and
        /// rows come newest first by event_date.
        /// </summary>
        private int geteventmaster(ref Fendetec.Util.karomidb obj_tenantdb, Fendetec.Security.user obj_tenantuser, out System.Data.DataSet obj_dataset)
        {
            // Assigned before the try so the out parameter is null if getitems throws before
            // filling it.
            obj_dataset = null;

            int int_status = -1;

            try
            {
                Fendetec.Messaging.eventmslist obj_eventlist = new eventmslist();
                obj_eventlist.db = obj_tenantdb;
                obj_eventlist.loggedinuser = obj_tenantuser;

                int_status = obj_eventlist.getitems(1000, "", out obj_dataset);

                obj_eventlist.Dispose();
            }
            catch (Exception ex)
            {
                obj_tenantdb.logerror(ex, "Fendetec.Messaging.eventmscheck.geteventmaster", "");
            }
            return int_status;
        }
        /// <summary>
        /// Builds an element string from str_nodename around the encoded text and appends it under
        /// obj_node, returning the new node through obj_childnode. When obj_node is null nothing
        /// happens and obj_childnode is left as passed in.
        /// </summary>
        private void appendnode(ref XmlNode obj_node, ref XmlNode obj_childnode, string str_text, string str_nodename)
        {
            string str_xml = "";
            if (obj_node != null)
            {
                str_xml = "<" + str_nodename + ">" + Fendetec.Util.glbfunctions.encodexml(str_text) + "</" + str_nodename + ">";
                Fendetec.Util.xmlutil.appendnode(null, obj_node, str_xml, "", false, out obj_childnode);
            }
        }
        /// <summary>
        /// Checks a single event by id. It assigns a new session id, loads the event, and runs
        /// checkevent once with index 0, using the event's own object as both the checked object
        /// and the source. Returns the load status, not checkevent's result. bool_waitforresponse
        /// comes back set if any subscription asked for a response.
        /// </summary>
        public int conditioncheck(ref Fendetec.Util.karomidb obj_tenantdb, Fendetec.Security.user obj_tenantuser, string str_eventid, ref bool bool_waitforresponse)
        {
            int int_status = -1;

            int int_globalerror = 0;


            try
            {
                this.str_sessionid = Fendetec.Util.glbfunctions.getuniquenumber(obj_tenantuser.user_kid);

                Fendetec.Messaging.eventms obj_event = new eventms();
                obj_event.db = obj_tenantdb;
                obj_event.loggedinuser = obj_tenantuser;

                int_status = obj_event.load(str_eventid);
                if (int_status == 0)
                {
                    // Unlike check, the extra objects in msg_event_objects are not visited here
                    // and logeventhistory is not called.
                    checkevent(ref obj_tenantdb, obj_tenantuser, 0, ref int_globalerror, obj_event.objectid, obj_event.objecttype, str_eventid, obj_event.objectid, obj_event.objecttype, obj_event.actionid, obj_event.eventxml, obj_event.moduleid,

                    obj_event.eventstatus, obj_event.checkxml, ref bool_waitforresponse, obj_event.eventby, obj_event.eventdate);

                }
                obj_event.Dispose();
                obj_event = null;

            }
            catch (Exception ex)
            {
                obj_tenantdb.logerror(ex, "Fendetec.Messaging.eventmscheck.conditioncheck", "");
            }
            return int_status;
        }
        /// <summary>
        /// Processes each row in order and returns int_globalerror, the last nonzero status any
        /// checkevent reported, or 0. Column positions are fixed: 1 event id, 2 action id, 3 object
        /// id, 4 object type, 7 event date, 10 xml, 11 module id, 12 event status, 13 checkxml
        /// flag, 14 performed by.
        /// </summary>
        private int check(ref Fendetec.Util.karomidb obj_tenantdb, Fendetec.Security.user obj_tenantuser, ref System.Data.DataSet obj_dataset, ref bool bool_waitforresponse)
        {
            string str_objectid = string.Empty;
            string str_objecttype = string.Empty;
            string str_actionid = string.Empty;
            string str_xml = string.Empty;
            string str_moduleid = string.Empty;
            string str_eventid = "";
            string str_eventby = "";
            string str_eventdate = "";
            int int_checkxml = 0;
            int int_eventstatus = 0;

            int int_globalerror = 0;

            try
            {
                // Tables[0] is read without a null check, so callers must pass a non-null dataset,
                // as entirecheck does.
                Fendetec.Util.Log.Debug("The number of events to check is : " + obj_dataset.Tables[0].Rows.Count.ToString());
                if (obj_dataset.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                    {
                        str_eventid = obj_dataset.Tables[0].Rows[i][1].ToString();
                        str_objectid = obj_dataset.Tables[0].Rows[i][3].ToString();
                        str_objecttype = obj_dataset.Tables[0].Rows[i][4].ToString();
                        str_actionid = obj_dataset.Tables[0].Rows[i][2].ToString();
                        str_moduleid = obj_dataset.Tables[0].Rows[i][11].ToString();
                        str_xml = obj_dataset.Tables[0].Rows[i][10].ToString();
                        str_eventby = obj_dataset.Tables[0].Rows[i][14].ToString();
                        str_eventdate = obj_dataset.Tables[0].Rows[i][7].ToString();

                        // Columns 12 and 13 must hold integer text. A null value converts to an
                        // empty string, Convert.ToInt32 throws, and the catch ends processing of
                        // all remaining events.
                        int_eventstatus = Convert.ToInt32(obj_dataset.Tables[0].Rows[i][12].ToString());
                        int_checkxml = Convert.ToInt32(obj_dataset.Tables[0].Rows[i][13].ToString());

                        int int_status = 0;

                        // First pass: the event's own object is both the key for the subscription
                        // lookup and the source reported to the listener.
                        int_status = checkevent(ref obj_tenantdb, obj_tenantuser, i, ref int_globalerror, str_objectid, str_objecttype, str_eventid, str_objectid, str_objecttype, str_actionid, str_xml, str_moduleid, int_eventstatus, int_checkxml, ref bool_waitforresponse, str_eventby, str_eventdate);

                        System.Data.DataSet obj_ds = null;
                        // Each extra object linked to the event is checked as the lookup key,
                        // while the listener still reports the event's own object as its source.
                        // The event id is quote-doubled for the SQL literal.
                        obj_tenantdb.GetDataSet("select object_id,object_type from " + obj_tenantdb.datadb + "msg_event_objects " + obj_tenantdb.nolock + " where event_id='" + str_eventid.Replace("'", "''") + "'", out obj_ds);
                        if (obj_ds != null)
                        {
                            if (obj_ds.Tables[0].Rows.Count>0)
                            {
                                for (int j=0;j<obj_ds.Tables[0].Rows.Count;j=j+1)
                                {
                                    string str_objectid1 =obj_ds.Tables[0].Rows[j][0].ToString();
                                    string str_objecttype1 = obj_ds.Tables[0].Rows[j][1].ToString();
                                    int int_objectstatus = checkevent(ref obj_tenantdb, obj_tenantuser, i, ref int_globalerror, str_objectid1, str_objecttype1, str_eventid, str_objectid, str_objecttype, str_actionid, str_xml, str_moduleid, int_eventstatus, int_checkxml, ref bool_waitforresponse, str_eventby, str_eventdate);
                                    
                                    // Any nonzero object status replaces the event's status, so
                                    // the last failing object wins. For example, object statuses
                                    // 0, -1, 0 leave int_status at -1.
                                    if (int_objectstatus != 0)
                                    {
                                        int_status = int_objectstatus;
                                    }
                                }
                            }
                            obj_ds.Dispose();
                        }
                        obj_ds = null;
                        // Runs once per event after all its objects are checked; its return value
                        // is not used.
                        logeventhistory(ref obj_tenantdb, obj_tenantuser, str_eventid, int_status);


                        
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception skips the remaining events, but errors already collected in
                // int_globalerror are still returned.
                obj_tenantdb.logerror(ex, "Fendetec.Messaging.eventmscheck.check", "");
            }
            return int_globalerror;
        }
        /// <summary>
        /// Runs the XML check when int_checkxml is 1, then always runs checkforobject. Returns
        /// checkforobject's status. Any nonzero status from either step is also written to
        /// int_globalerror, which the caller keeps across events. int_i appears only in the debug
        /// line.
        /// </summary>
        private int checkevent(ref Fendetec.Util.karomidb obj_tenantdb, Fendetec.Security.user obj_tenantuser, int int_i,ref int int_globalerror, string str_checkobjectid, string str_checkobjecttype, string str_eventid, string str_objectid, string str_objecttype, string str_actionid, string str_xml, string str_moduleid, int int_eventstatus, int int_checkxml, ref bool bool_waitforresponse, string str_eventby, string str_eventdate)
        {
            int int_status = -1;
            try
            {

                int_status = 0;
                Fendetec.Util.Log.Debug("Event " + int_i.ToString()  + " actionid : " + str_actionid + ", objectid : " + str_objectid + ", objecttype : " + str_objecttype + ", moduleid : " + str_moduleid);

                // Any value other than 1 skips the XML check.
                if (int_checkxml == 1)
                {
                    int_status = checkxml(ref obj_tenantdb, obj_tenantuser, str_objectid, str_objecttype, str_xml, str_eventid);
                    if (int_status != 0)
                    {
                        int_globalerror = int_status;
                    }
                }
                int_status = checkforobject(ref obj_tenantdb, obj_tenantuser, str_checkobjectid, str_checkobjecttype, str_objectid, str_objecttype, str_actionid, str_xml, str_moduleid, int_eventstatus, ref bool_waitforresponse, str_eventid);
                if (int_status != 0)
                {
                    int_globalerror = int_status;
                }

            }
            catch (Exception ex)
            {
                obj_tenantdb.logerror(ex, "Fendetec.Messaging.eventmscheck.checkevent", "");
            }
            return int_status;
        }
        /// <summary>
        /// Sends the model XML to a fixed listener destination, together with the source object,
        /// the module id looked up from its object type, and the event id. The invoke status is
        /// only written to the debug log. The method returns 0 after the call and -1 only if an
        /// exception is thrown.
        /// </summary>
        private int checkxml(ref Fendetec.Util.karomidb obj_tenantdb, Fendetec.Security.user obj_tenantuser, string str_sourceobjectid, string str_sourceobjecttype, string str_modelxml, string str_eventid)
        {
            int int_status = -1;

            string str_datareturnedobjectid;
            string str_datareturnedobjecttype;
            string str_datareturnedxml;

            try
            {
                Fendetec.Util.Log.Debug("The check for xml started");


                Fendetec.Global.listener obj_listener = new Fendetec.Global.listener();
                obj_listener.db = obj_tenantdb;
                obj_listener.loggedinuser = obj_tenantuser;

                obj_listener.sourceobjectid = str_sourceobjectid;
                obj_listener.sourceobjecttype = str_sourceobjecttype;
                obj_listener.msgeventid = str_eventid;
                obj_listener.sourcemoduleid = Fendetec.Global.objects.getmoduleid(str_sourceobjecttype);

                // Set to empty so this call carries no source event id.
                obj_listener.sourceeventid = "";


                int_status = obj_listener.invoke("22", "", "2205", "22E0134", str_modelxml, out str_datareturnedobjectid, out str_datareturnedobjecttype, out str_datareturnedxml);


                obj_listener.Dispose();

                Fendetec.Util.Log.Debug("The check for xml status : " +  int_status.ToString());
                int_status = 0;
                Fendetec.Util.Log.Debug("The check for xml ended");
            }
            catch (Exception ex)
            {
                obj_tenantdb.logerror(ex, "Fendetec.Messaging.eventmscheck.checkxml", "");
            }
            return int_status;
        }
        /// <summary>
        /// Finds offline subscriptions keyed by the checked object and the action id, then invokes
        /// each subscription's destination with the event XML. Returns the lookup status if it is
        /// nonzero, otherwise the first nonzero invoke status. Returns 0 when every invoke succeeds
        /// or there are no subscriptions.
        /// </summary>
        private int checkforobject(ref Fendetec.Util.karomidb obj_tenantdb, Fendetec.Security.user obj_tenantuser, string str_checkobjectid, string str_checkobjecttype, string str_objectid, string str_objecttype, string str_actionid, string str_xmldata, string str_moduleid, int int_eventstatus, ref bool bool_waitforresponse, string str_eventid)
        {
            string str_datareturnedobjectid;
            string str_datareturnedobjecttype;
            string str_datareturnedxml;

            int int_status = -1;

            try
            {
                Fendetec.Util.Log.Debug("The check for objects started");

                Fendetec.Messaging.objecteventlist obj_objecteventlist = new Fendetec.Messaging.objecteventlist();
                obj_objecteventlist.db = obj_tenantdb;
                obj_objecteventlist.loggedinuser = obj_tenantuser;

                obj_objecteventlist.sourceobjectid = str_checkobjectid;
                obj_objecteventlist.sourceobjecttype = str_checkobjecttype;
                // The action id serves as the source event id both here and on the listener below.
                obj_objecteventlist.sourceeventid = str_actionid;


                int_status = obj_objecteventlist.getbysourcesoffline();


                if (int_status != 0)
                {
                    return int_status;
                }

                Fendetec.Util.Log.Debug("The number of subscription is : " + obj_objecteventlist.items.Count.ToString());

                if (obj_objecteventlist.items.Count > 0)
                {
                    Fendetec.Global.listener obj_listener = new Fendetec.Global.listener();
                    obj_listener.db = obj_tenantdb;
                    obj_listener.loggedinuser = obj_tenantuser;

                    // The listener's source fields carry the event's own object and its related
                    // fields carry the checked object. For extra objects from msg_event_objects,
                    // the destination therefore receives both.
                    obj_listener.sourceobjectid = str_objectid;
                    obj_listener.sourceobjecttype = str_objecttype;
                    obj_listener.sourcemoduleid = str_moduleid;
                    obj_listener.sourceeventid = str_actionid;

                    obj_listener.relatedobjectid = str_checkobjectid;
                    obj_listener.relatedobjecttype = str_checkobjecttype;
                    obj_listener.msgeventid = str_eventid;


                    foreach (Fendetec.Messaging.objectevent objectevent_Item in obj_objecteventlist.items)
                    {
                        string str_callbackevent = objectevent_Item.callbackevent;
                        // Reassigned for every subscription, so one item's callback event never
                        // carries over to the next.
                        obj_listener.callbackevent = str_callbackevent;

                        int_status = obj_listener.invoke(objectevent_Item.destmoduleid, objectevent_Item.destobjectid, objectevent_Item.destobjecttype, objectevent_Item.desteventid, str_xmldata, out str_datareturnedobjectid, out str_datareturnedobjecttype, out str_datareturnedxml);

                        // The flag is only ever turned on here, never cleared. Once any
                        // subscription with a callback event returns 0 and an object id other than
                        // the empty string, the caller keeps seeing true for the rest of its run.
                        if (str_callbackevent != "" && str_callbackevent != null && int_status == 0 && str_datareturnedobjectid != "")
                            bool_waitforresponse = true;

                        // Subscriptions with deleteafterprocess equal to 1 are deleted right after
                        // their invoke, whether or not it succeeded.
                        if (objectevent_Item.deleteafterprocess == 1)
                        {
                            objectevent_Item.delete();
                        }
                        Fendetec.Util.Log.Debug("The subscrive destination  with module id named " + objectevent_Item.destmoduleid + ", object type " + objectevent_Item.destobjecttype +  " invoked, and status returned is" + int_status.ToString() + ", Data returned object id " + str_datareturnedobjectid + " module id " + str_datareturnedobjecttype);
                        
                        
                        // A -1 status also logs the error source and description held on
                        // obj_tenantdb.
                        if (int_status == -1)
                        {
                            Fendetec.Util.Log.Debug(" Error Occured Source " + obj_tenantdb.error.source + " , Description " + obj_tenantdb.error.description);
                        }
                        // The first failing destination returns at once, so later subscriptions
                        // for this object are not invoked.
                        if (int_status != 0)
                        {
                            return int_status;
                        }

                        objectevent_Item.Dispose();
                    }

                    obj_listener.Dispose();
                    obj_listener = null;
                }

                // Reached only when the lookup succeeded and every invoke returned 0.
                int_status = 0;

                obj_objecteventlist.Dispose();
                obj_objecteventlist = null;

                Fendetec.Util.Log.Debug("The check for objects ended");

            }
            catch (Exception ex)
            {
                obj_tenantdb.logerror(ex, "Fendetec.Messaging.eventmscheck.checkforobject", "");
            }
            return int_status;
        }



        /// <summary>
        /// Only the managed path does anything: it drops the shared db reference without disposing
        /// it and marks the instance disposed. The finalizer path, called with false, leaves state
        /// unchanged, and repeat calls are ignored.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_db = null;
                    IsDisposed = true;
                }                
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~eventmscheck()
        {
            Dispose(false);
        }

    }
}
