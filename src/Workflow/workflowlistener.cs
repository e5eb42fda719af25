/*
 * Reacts to workflow events: for two accepted event ids it loads a workflow definition, decides
 * from the event XML whether a workflow should be created, and creates it. The new object's id, a
 * fixed type and a fixed event id come back through out parameters so the caller can raise a
 * follow-on event. Set the db and loggedinuser properties before invoke, because the definition it
 * builds uses the same connection and user. Other events are logged and answered with status 0,
 * and a caught exception is logged through the db object and yields -1.
 */
using System;
using Fendetec.Global;
using Fendetec.Security;
using Fendetec.Util;

namespace Fendetec.Workflow
{
    public class workflowlistener : IFendetecListener, IDisposable
    {
        private karomidb obj_db = null;
        private user obj_user = null;
        /// <summary>
        /// Source and related ids are kept as strings and start empty; invoke neither reads nor
        /// writes them and works only from its arguments.
        /// </summary>
        private string str_srcmoduleid = "";
        private string str_srcobjectid = string.Empty;
        private string str_srcobjecttype = string.Empty;
        private string str_srceventid = string.Empty;
        private string str_em_eventid = "";
        private string str_em_eventby = "";
        private string str_em_eventdate = "";
        private string str_relatedobjectid = "";
        private string str_relatedobjecttype = "";
        private string str_relatedmsgeventid = "";
        private bool IsDisposed = false;
        public workflowlistener()
        {

        }
        public string sourcemoduleid
        {
            get { return str_srcmoduleid; }
            set { str_srcmoduleid = value; }
        }
        public string sourceobjectid
        {
            get { return str_srcobjectid; }
            set { str_srcobjectid = value; }
        }
        /// <summary>
        /// Reads and writes the str_relatedmsgeventid field rather than a field named after the
        /// property.
        /// </summary>
        public string msgeventid
        {
            get { return str_relatedmsgeventid; }
            set { str_relatedmsgeventid = value; }
        }
        public string sourceobjecttype
        {
            get { return str_srcobjecttype; }
            set { str_srcobjecttype = value; }
        }
        public string sourceeventid
        {
            get { return str_srceventid; }
            set { str_srceventid = value; }
        }
        public string emeventid
        {
            get { return str_em_eventid; }
            set { str_em_eventid = value; }
        }
        public string emeventby
        {
            get { return str_em_eventby; }
            set { str_em_eventby = value; }
        }
        public string emeventdate
        {
            get { return str_em_eventdate; }
            set { str_em_eventdate = value; }
        }
        public string relatedobjectid
        {
            get { return str_relatedobjectid; }
            set { str_relatedobjectid = value; }
        }

        public string relatedobjecttype
        {
            get { return str_relatedobjecttype; }
            set { str_relatedobjecttype = value; }
        }
        public karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }
        public user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }
        /// <summary>
        /// Returns 0 when the event is ignored or every definition call succeeds, the non-zero
        /// status of the call that failed otherwise, and -1 after a caught exception; the three out
        /// values stay empty unless creation is attempted.
        /// </summary>
        public int invoke(string str_moduleid, string str_objectid, string str_objecttype, string str_eventid, string str_xmldata, out string str_sourceobjectid, out string str_sourceobjecttype, out string str_sourceeventid)
        {
            str_sourceobjectid = string.Empty;
            str_sourceobjecttype = string.Empty;
            str_sourceeventid = string.Empty;
            string str_message = "";
            string str_objid = "";
            string str_objtype = "";
            // Taken from the whole event XML before the try block and later handed to the
            // definition as its defaultxml.
            string str_eventby = glbfunctions.geteventdataxml(str_xmldata);
            int int_status = 0;
            int int_inststatus = 0;
            string str_relobjectcode = "";
            try
            {
                Log.Debug("The workflowlistener are started");
                if (str_eventid == "9E0201" || str_eventid == "9E0212") //New package or Supply Form
                {
                    // The source name is passed both to relatedmodulexml and to createworkflow;
                    // the XML object id only feeds relatedmodulexml.
                    xmlutil.getvalue(str_xmldata, "/Event/source/name", out str_message);
                    xmlutil.getvalue(str_xmldata, "/Event/source/objectid", out str_objid);
                    xmlutil.getvalue(str_xmldata, "/Event/source/objecttype", out str_objtype);
                    Log.Debug("name : " + str_message + ", objectid : " + str_objid + ", objecttype" + str_objtype);

                    bool IsCreate;
                    definition obj_wfdefinition = new definition();
                    obj_wfdefinition.db = obj_db;
                    obj_wfdefinition.loggedinuser = obj_user;
                    // The definition is loaded by the objectid argument of invoke, not by the
                    // object id read from the XML.
                    obj_wfdefinition.load(str_objectid);
                    obj_wfdefinition.defaultxml = str_eventby;
                    Log.Debug("Definition name : " + obj_wfdefinition.name + " object type:" + str_objtype);
                    // For source type "2002" the definition decides, from the name and XML object
                    // id, whether to create and which related object code to use; for any other
                    // type the start activity supplies the code and creation is always attempted.
                    if (str_objtype == "2002")
                    {
                        int_status = obj_wfdefinition.relatedmodulexml(str_message, str_objid, out str_relobjectcode, out IsCreate);
                    }

                    else
                    {
                        int_status = obj_wfdefinition.startactivityxml(out str_relobjectcode);
                        IsCreate = true;
                    }

                    // Creation needs both a yes from the step above and a zero status, so a failed
                    // check never creates a workflow.
                    if (IsCreate == true && int_status == 0)
                    {
                        int_status = obj_wfdefinition.createworkflow(str_objectid, str_message, str_relobjectcode, "", str_xmldata, "", "", 1, "", "", out str_sourceobjectid, out int_inststatus);
                        // Type and event id are set right after createworkflow whatever status it
                        // returned.
                        str_sourceobjecttype = "9011";
                        str_sourceeventid = "9E0202";
                        Log.Debug("The createworkflow status: " + int_status.ToString());

                    }
                    // The definition is created per call and disposed here on the normal path.
                    obj_wfdefinition.Dispose();
                    obj_wfdefinition = null;

                }
                else
                {
                    Log.Debug("The eventid is invalid.The event is not a new package.");
                }
            }
            catch (Exception objexception)
            {
                obj_db.logerror(objexception, "Fendetec.Workflow.workflowlistener.invoke", "");
                int_status = -1;
            }
            return int_status;
        }

        /// <summary>
        /// Returns -1 for every call, whatever the arguments.
        /// </summary>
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
        /// Only the disposing path clears the db and user references and sets IsDisposed; a second
        /// call after that does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_db = null;
                    obj_user = null;
                    IsDisposed = true;
                }
            }
        }

        /// <summary>
        /// Runs Dispose(false), which leaves every field as it is.
        /// </summary>
        ~workflowlistener()
        {
            Dispose(false);
        }
    }
}
