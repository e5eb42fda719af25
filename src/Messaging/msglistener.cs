/*
 * Receives messaging events and turns them into emails, choosing a path from the object type. One
 * path loads a stored email template and resolves it against the event data. The other reads
 * sender, recipients, subject, body and attachments straight out of the event XML. Both paths
 * build a clientemailtemplate and copy into it the database, the user and the source and related
 * event properties set on this listener, so these must be assigned before invoke. Failures are
 * logged through the database object and reported as -1; otherwise the template's status is
 * returned.
 */
using System;
using System.Xml;
using Fendetec.Security;
using Fendetec.Util;
using Fendetec.Global;
namespace Fendetec.Messaging
{
    public class msglistener : IFendetecListener, IDisposable
    {
        /// <summary>
        /// Source and related event identifiers forwarded to each clientemailtemplate. They start
        /// empty and change only through the properties below.
        /// </summary>
        private string str_srcmoduleid = "";
        private string str_srcobjectid = string.Empty;
        private string str_srcobjecttype = string.Empty;
        private string str_srceventid = string.Empty;
        private string str_relatedobjectid = "";
        private string str_relatedobjecttype = "";
        private string str_relatedmsgeventid = "";
        /// <summary>
        /// Used by the templates and for error logging alike, so when it is null the catch blocks
        /// themselves throw.
        /// </summary>
        private karomidb obj_db;
        private user obj_user;
        private bool IsDisposed = false;
        public msglistener()
        {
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

        public string msgeventid
        {
            get { return str_relatedmsgeventid; }
            set { str_relatedmsgeventid = value; }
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

        /// <summary>
        /// Loads the stored template str_objectid and resolves it against the event data. resolve
        /// runs only when load returns 0, so a failed load's status is returned unchanged. If an
        /// exception occurs, it is logged and -1 is returned.
        /// </summary>
        private int invokeemailtemplate(string str_objectid, string str_xmldata)
        {
            // 0 means success for both load and resolve, and the same convention flows back
            // through invoke to the caller.
            int int_status = 0;
            clientemailtemplate obj_clientemail = new clientemailtemplate();            
            try
            {                
                obj_clientemail.db = obj_db;
                obj_clientemail.loggedinuser = obj_user;
                obj_clientemail.sourceobjectid = str_srcobjectid;
                obj_clientemail.sourceobjecttype = str_srcobjecttype;
                obj_clientemail.sourceeventid = str_srceventid;
                obj_clientemail.relatedobjectid = str_relatedobjectid;
                obj_clientemail.relatedobjecttype = str_relatedobjecttype;
                obj_clientemail.msgeventid = str_relatedmsgeventid;
                int_status = obj_clientemail.load(str_objectid);               
                Log.Debug("emailtemplate name : " + obj_clientemail.name);
                if (int_status == 0)
                {
                    int_status = obj_clientemail.resolve(str_xmldata);
                    
                       Log.Debug("The emailtemplate resolve status : " + int_status.ToString());                
                }
                obj_clientemail.Dispose();
                obj_clientemail = null;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Messaging.msglistener.invokeemailtemplate", "");
                int_status = -1;
            }
            return int_status;
        }

        /// <summary>
        /// Dispatches on the object type string. 2201 loads the stored template named by
        /// str_objectid, 2205 sends a mail described inline in the XML, and any other type does
        /// nothing and returns 0. The out parameters are always set to empty strings.
        /// </summary>
        public int invoke(string str_moduleid, string str_objectid, string str_objecttype, string str_eventid, string str_xmldata, out string str_sourceobjectid, out string str_sourcemoduleid, out string str_sourceeventid)
        {
            str_sourceobjectid = string.Empty;
            str_sourcemoduleid = string.Empty;
            str_sourceeventid = string.Empty;
            string str_eventdata="";
            int int_status = 0;
            try
            {
                Log.Debug("The msglistener are started");
                if (str_objecttype == "2201")
                {
                    // Only the event data part extracted by geteventdataxml reaches the template,
                    // not the whole message.
                    str_eventdata = glbfunctions.geteventdataxml(str_xmldata);
                    int_status = invokeemailtemplate(str_objectid, str_eventdata);
                }
                else if (str_objecttype == "2205")
                {
                    // The full XML is passed because invokeemail needs the destination Mail node
                    // as well as the event data it extracts itself.
                    int_status = invokeemail(str_xmldata);
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Messaging.msglistener.invoke", "");
                int_status = -1;
            }
            return int_status;
        }

        /// <summary>
        /// Reads the mail fields from the full XML and resolves them with the event data part.
        /// Malformed XML makes LoadXml throw, and the exception is logged with -1 returned.
        /// </summary>
        private int invokeemail(string str_xmldata)
        {
            string str_eventdata = "";
            int int_status = 0;
            clientemailtemplate obj_clientemail = new clientemailtemplate();
            try
            {
                str_eventdata = glbfunctions.geteventdataxml(str_xmldata);
                obj_clientemail.db = obj_db;
                obj_clientemail.loggedinuser = obj_user;
                obj_clientemail.sourceobjectid = str_srcobjectid;
                obj_clientemail.sourceobjecttype = str_srcobjecttype;
                obj_clientemail.sourceeventid = str_srceventid;
                obj_clientemail.msgeventid = str_relatedmsgeventid;
                string str_from = "";
                string str_subject = "";
                string str_body = "";
                string str_to = "";
                string str_cc = "";
                string str_bcc = "";
                // XPath prefix for the mail fields. Each field below takes the text of the first
                // node matching the prefix plus its name.
                string str_nodename = "//Event/destination/Mail/";
                XmlDocument obj_xmldoc=new XmlDocument();
                obj_xmldoc.LoadXml(str_xmldata);
                getnodevalue(str_nodename + "from", ref obj_xmldoc, out str_from);
                getnodevalue(str_nodename + "subject", ref obj_xmldoc, out str_subject);
                getnodevalue(str_nodename + "body", ref obj_xmldoc, out str_body);
                getnodevalue(str_nodename + "to", ref obj_xmldoc, out str_to);
                getnodevalue(str_nodename + "cc", ref obj_xmldoc, out str_cc);
                getnodevalue(str_nodename + "bcc", ref obj_xmldoc, out str_bcc);
                Log.Debug("from : " + str_from + ", subject : " + str_subject + ", body : "+str_body+", to : " + str_to + ", cc : " + str_cc + " bcc : " + str_bcc);
                // Collects every attachment node under the Mail node. A message without
                // attachments yields an empty list rather than null.
                XmlNodeList obj_nodelist = obj_xmldoc.SelectNodes(str_nodename + "attachments/attachment");
                
                // Subject and body come from the message itself, and resolve fills them in using
                // the extracted event data.
                int_status = obj_clientemail.resolve(str_subject, str_body, str_eventdata, str_to, str_cc, str_bcc, obj_nodelist);
                Log.Debug("The invokeemail resolve status  :" + int_status.ToString());
                obj_nodelist = null;
                obj_xmldoc = null;
                obj_clientemail.Dispose();
                obj_clientemail = null;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Messaging.msglistener.invokeemail", "");
                int_status = -1;
            }
            return int_status;
        }

        /// <summary>
        /// Yields the inner text of the first node matching the XPath, or an empty string when
        /// nothing matches. Any further matches are ignored.
        /// </summary>
        private void getnodevalue(string str_selectnode, ref XmlDocument obj_xmldoc, out string str_nodevalue)
        {
            str_nodevalue = "";
            XmlNodeList obj_nodelist = obj_xmldoc.SelectNodes(str_selectnode);
            if (obj_nodelist.Count > 0)
            {
                str_nodevalue = obj_nodelist.Item(0).InnerText;
            }
            obj_nodelist = null;
        }

        /// <summary>
        /// This listener does not handle responses, so every call returns -1.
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
        /// Only drops the references to the database and user, without disposing either object. The
        /// finalizer path changes nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (IsDisposed == false)
            {
                if (disposedStatus == true)
                {
                    obj_db = null;
                    obj_user = null;
                    IsDisposed = true;
                }
            }
        }

        ~msglistener()
        {
            Dispose(false);
        }
    }    
}
