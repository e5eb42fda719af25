/*
 * Reads and writes the three attributes of the ExternalReference element under an application
 * node. The getters look the element up each time and give "" when it or the attribute is missing.
 * The setters first make sure the element exists through the shared deffunction and then write the
 * attribute, so a setter does nothing while functions or xmlparent is null.
 */
using System;
using System.Xml;
using Fendetec.Security;
using Fendetec.Util;

namespace Fendetec.Workflow.Definition
{
    /// <summary>
    /// The ExternalReference (location, namespace, xref) of an application node (xmlparent). A
    /// value set on an application without one adds the element.
    /// </summary>
    public class defexternal : IDisposable
    {
        public karomidb db { get; set; }
        public user loggedinuser { get; set; }
        public deffunction functions { get; set; }
        public XmlNode xmlparent { get; set; }

        public string location
        {
            get { return getvalue("location"); }
            set { setvalue("location", value); }
        }

        public string externalnamespace
        {
            get { return getvalue("namespace"); }
            set { setvalue("namespace", value); }
        }

        public string xref
        {
            get { return getvalue("xref"); }
            set { setvalue("xref", value); }
        }

        /// <summary>
        /// str_value starts as "" and a null result is turned into "", so a missing element or
        /// attribute both read as "".
        /// </summary>
        private string getvalue(string str_name)
        {
            XmlNode obj_node = null;
            string str_value = "";
            xmlutil.getnode(null, xmlparent, "ExternalReference", out obj_node);
            if (obj_node != null) xmlutil.getattribute(null, obj_node, str_name, out str_value);
            return str_value ?? "";
        }

        private void setvalue(string str_name, string str_value)
        {
            XmlNode obj_parent = xmlparent;
            XmlNode obj_node = null;
            // addelement_ifnotexists returns the existing ExternalReference when there is one, so
            // setting all three values updates a single element instead of appending more. A null
            // value is written as an empty attribute.
            if (functions != null && obj_parent != null)
                functions.addelement_ifnotexists(ref obj_parent, "ExternalReference", "<ExternalReference/>", out obj_node);
            if (obj_node != null) xmlutil.setattribute(null, obj_node, str_name, str_value ?? "");
        }

        public void Dispose()
        {
            xmlparent = null;
            functions = null;
            loggedinuser = null;
            db = null;
        }
    }
}
