using System;
using System.Xml;
using Fendetec.Security;
using Fendetec.Util;

namespace Fendetec.Workflow.Definition
{
    /// <summary>
    /// One Exception of a process or activity (ExtendedAttribute Exceptions): its escalation
    /// participants are the ids in Escalate/Performer, its mails the ids in Mailid. Set
    /// xmlexception, or call loadexception (under xmlparent when set, else anywhere in the process).
    /// </summary>
    public class defexception : IDisposable
    {
        public karomidb db { get; set; }
        public user loggedinuser { get; set; }
        public deffunction functions { get; set; }
        public string definitionid { get; set; }
        public string processid { get; set; }
        /// <summary>The process or activity node holding the exception.</summary>
        public XmlNode xmlparent { get; set; }
        public XmlNode xmlexception { get; set; }

        public bool ifexists
        {
            get { return xmlexception != null; }
        }

        public string exceptionid
        {
            get { return attribute("Id"); }
        }

        public string name
        {
            get { return attribute("Name"); }
        }

        public string description
        {
            get { return element("Description"); }
        }

        /// <summary>The escalation participants; null when no exception is loaded.</summary>
        public defparticipantlist performer
        {
            get
            {
                if (!ifexists) return null;
                defparticipantlist obj_list = new defparticipantlist { db = db, loggedinuser = loggedinuser, functions = functions, definitionid = definitionid, processid = processid };
                obj_list.getperformers(element("Escalate/Performer"));
                return obj_list;
            }
        }

        /// <summary>The mails sent when the exception is raised; null when no exception is loaded.</summary>
        public defmaillist mails
        {
            get
            {
                if (!ifexists) return null;
                defmaillist obj_list = new defmaillist { db = db, loggedinuser = loggedinuser, functions = functions, definitionid = definitionid, processid = processid };
                obj_list.loadmail_byids(element("Mailid"));
                return obj_list;
            }
        }

        private string attribute(string str_name)
        {
            string str_value = "";
            if (ifexists) xmlutil.getattribute(null, xmlexception, str_name, out str_value);
            return str_value ?? "";
        }

        private string element(string str_xpath)
        {
            XmlNode obj_node = null;
            xmlutil.getnode(null, xmlexception, str_xpath, out obj_node);
            return obj_node == null ? "" : obj_node.InnerText;
        }

        /// <summary>0 when the exception was found, otherwise -1.</summary>
        public int loadexception(string str_exceptionid)
        {
            XmlNode obj_parent = xmlparent;
            XmlNode obj_node = null;
            string str_path = "ExtendedAttributes/ExtendedAttribute[@Name='Exceptions']/Exception[@Id='" + str_exceptionid + "']";
            try
            {
                if (functions != null && obj_parent != null)
                    functions.getxmlnode(ref obj_parent, str_path, out obj_node);
                else if (functions != null)
                    functions.getxmlnode("/Package/WorkflowProcesses/WorkflowProcess[@Id='" + processid + "']//" + str_path, out obj_node);
            }
            catch (Exception e)
            {
                db.logerror(e, "Fendetec.Workflow.Definition.defexception.loadexception", "");
            }
            xmlexception = obj_node;
            return ifexists ? 0 : -1;
        }

        /// <summary>Removes the exception from the document (saved with the definition).</summary>
        public void delete()
        {
            if (ifexists && xmlexception.ParentNode != null) xmlexception.ParentNode.RemoveChild(xmlexception);
            xmlexception = null;
        }

        public void Dispose()
        {
            xmlexception = null;
            xmlparent = null;
            functions = null;
            loggedinuser = null;
            db = null;
        }
    }

    /// <summary>The exceptions of a process (activityid "") or of one of its activities.</summary>
    public class defexceptionlist : deflist
    {
        public void getexceptions()
        {
            XmlNode obj_parent = owner();
            fill(obj_parent, "ExtendedAttributes/ExtendedAttribute[@Name='Exceptions']/Exception", obj_node => new defexception { db = db, loggedinuser = loggedinuser, functions = functions, definitionid = definitionid, processid = processid, xmlparent = obj_parent, xmlexception = obj_node }, "Fendetec.Workflow.Definition.defexceptionlist.getexceptions");
        }
    }

    /// <summary>
    /// The deadlines of a process (ExtendedAttribute Deadlines, activityid "") or of one of its
    /// activities (its Deadline elements).
    /// </summary>
    public class defdeadlinelist : deflist
    {
        public void getdeadlines()
        {
            bool bool_process = activityid == "" || activityid == null;
            fill(owner(), bool_process ? "ExtendedAttributes/ExtendedAttribute[@Name='Deadlines']/Deadline" : "Deadline", obj_node => new defdeadline { db = db, loggedinuser = loggedinuser, functions = functions, definitionid = definitionid, processid = processid, activityid = bool_process ? "" : activityid, xmldeadline = obj_node }, "Fendetec.Workflow.Definition.defdeadlinelist.getdeadlines");
        }
    }
}
