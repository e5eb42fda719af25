using System;
using System.Xml;
using Fendetec.Security;
using Fendetec.Util;

namespace Fendetec.Workflow.Definition
{
    /// <summary>
    /// One Form of a process or activity (ExtendedAttribute Forms): Id is the form version id.
    /// Set xmlform, or xmlparentform and call loadform.
    /// </summary>
    public class defform : IDisposable
    {
        public karomidb db { get; set; }
        public user loggedinuser { get; set; }
        public deffunction functions { get; set; }
        public string definitionid { get; set; }
        public string processid { get; set; }
        public string activityid { get; set; }
        /// <summary>The process or activity node holding the form.</summary>
        public XmlNode xmlparentform { get; set; }
        public XmlNode xmlform { get; set; }

        public string formid
        {
            get { return attribute("Id"); }
        }

        /// <summary>1 when the activity may write the form's data back (UpdateDB="1"), else 0.</summary>
        public int updatedb
        {
            get { return attribute("UpdateDB") == "1" ? 1 : 0; }
        }

        private string attribute(string str_name)
        {
            string str_value = "";
            if (xmlform != null) xmlutil.getattribute(null, xmlform, str_name, out str_value);
            return str_value ?? "";
        }

        /// <summary>Finds the form under xmlparentform; 0 when found, otherwise -1.</summary>
        public int loadform(string str_formid)
        {
            XmlNode obj_parent = xmlparentform;
            XmlNode obj_node = null;
            try
            {
                if (functions != null) functions.getxmlnode(ref obj_parent, "ExtendedAttributes/ExtendedAttribute[@Name='Forms']/Form[@Id='" + str_formid + "']", out obj_node);
            }
            catch (Exception e)
            {
                db.logerror(e, "Fendetec.Workflow.Definition.defform.loadform", "");
            }
            xmlform = obj_node;
            return obj_node != null ? 0 : -1;
        }

        public void Dispose()
        {
            xmlform = null;
            xmlparentform = null;
            functions = null;
            loggedinuser = null;
            db = null;
        }
    }

    /// <summary>The forms of a process or of one of its activities (the node in parent).</summary>
    public class defformlist : deflist
    {
        public XmlNode parent { get; set; }

        public void getforms()
        {
            fill(parent, "ExtendedAttributes/ExtendedAttribute[@Name='Forms']/Form", obj_node => new defform { db = db, loggedinuser = loggedinuser, functions = functions, definitionid = definitionid, processid = processid, activityid = activityid, xmlparentform = parent, xmlform = obj_node }, "Fendetec.Workflow.Definition.defformlist.getforms");
        }

        /// <summary>Finds the node of processid (or of its activity activityid) and reads its forms.</summary>
        public void loadparent()
        {
            parent = owner();
            getforms();
        }
    }
}
