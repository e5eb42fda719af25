/*
 * Static helpers that read and edit XmlNode trees through XPath expressions evaluated relative to
 * a parent node. getnode picks the first match and underlies getvalue. appendnode either reuses
 * such a match or parses an XML string, imports it into the parent's document and appends it;
 * setvalue combines both to find or create a child and set its text. The string overloads of
 * getvalue and setvalue parse a whole document with external resolution disabled and work on the
 * first match, and setvalue returns the re-serialised document.
 */
using System;
using System.Security.Cryptography;
using System.Net.Mail;
using System.Data.SqlClient;
using System.Xml;
using System.Xml.Xsl;
using System.Web;
using System.Web.Caching;
///<summary>Contains basic xml subroutines
///Error Code: XTIL
/// </summary>
 namespace Fendetec.Util{
    public class xmlutil
    {
        public xmlutil()
        {
        }
        /// <summary>
        /// Leaves obj_xmlnode null when obj_parent is null or nothing matches; otherwise it holds
        /// the first match in document order.
        /// </summary>
        public static void getnode(XmlNamespaceManager obj_ns, XmlNode obj_parent, string str_xslstring, out XmlNode obj_xmlnode)
        {
            obj_xmlnode = null;
            obj_xmlnode = null;
            if ((obj_parent == null))
            {
                return;
            }
            XmlNodeList obj_nodelist = obj_parent.SelectNodes(str_xslstring, obj_ns);
            if ((obj_nodelist.Count > 0))
            {
                obj_xmlnode = obj_nodelist[0];
            }
            obj_nodelist = null;
        }
        /// <summary>
        /// Unlike getnode, this has no null check, so a null obj_parent throws.
        /// </summary>
        public static void getnodelist(XmlNamespaceManager obj_ns, XmlNode obj_parent, string str_xslstring, out XmlNodeList obj_list)
        {
            obj_list = obj_parent.SelectNodes(str_xslstring, obj_ns);
        }
        public static void deletenode(XmlNamespaceManager obj_ns, XmlNode obj_parent, string str_xslstring)
        {
            XmlNodeList obj_nodelist = obj_parent.SelectNodes(str_xslstring, obj_ns);
            if ((obj_nodelist.Count > 0))
            {
                foreach (XmlNode node in obj_nodelist)
                {
                    // Each match is detached from its own parent, which may lie anywhere below
                    // obj_parent, not only among its direct children.
                    node.ParentNode.RemoveChild(node);
                }
            }
        }
        public static void appendnode(XmlNamespaceManager obj_ns, XmlNode obj_parent, string str_xml, string str_xslstring, bool checkifexists)
        {
            XmlNode obj_node;
            appendnode(obj_ns, obj_parent, str_xml, str_xslstring, checkifexists, out obj_node);
            obj_node = null;
        }
        /// <summary>
        /// With checkifexists true, an existing match for str_xslstring is returned untouched and
        /// nothing is appended. Otherwise, or when nothing matches, str_xml is parsed and appended;
        /// obj_node ends null when there is no match and str_xml is empty.
        /// </summary>
        public static void appendnode(XmlNamespaceManager obj_ns, XmlNode obj_parent, string str_xml, string str_xslstring, bool checkifexists, out XmlNode obj_node)
        {
            XmlNode obj_insertnode = null;
            if ((checkifexists == true))
            {
                getnode(obj_ns, obj_parent, str_xslstring, out obj_insertnode);
            }
            if ((obj_insertnode == null))
            {
                appendnode(obj_ns, obj_parent, str_xml, out obj_insertnode);
            }
            obj_node = obj_insertnode;
        }
        public static void appendnode(XmlNamespaceManager obj_ns, XmlNode obj_parent, XmlNode obj_insertnode, out XmlNode obj_node)
        {
            XmlNode obj_return;
            // ImportNode deep-copies obj_insertnode into the parent's document, which AppendChild
            // needs for nodes from another document, and the original stays in place. obj_parent
            // must not be an XmlDocument itself, since its OwnerDocument is null.
            XmlNode n2 = obj_parent.OwnerDocument.ImportNode(obj_insertnode, true);
            using (n2 as IDisposable)
            {
                obj_return = obj_parent.AppendChild(n2);
            }
            n2 = null;
            obj_node = obj_return;
            obj_return = null;
        }
        /// <summary>
        /// str_xml must be well-formed with a single root element, or LoadXml throws. With
        /// XmlResolver null, external resources are not resolved. Empty or null str_xml appends
        /// nothing and returns null.
        /// </summary>
        private static void appendnode(XmlNamespaceManager obj_ns, XmlNode obj_parent, string str_xml, out XmlNode obj_node)
        {
            XmlNode obj_return = null;
            XmlNode n2;
            #region new XmlDocument()
            if ((str_xml != null && str_xml != ""))
            {
                XmlDocument doc_node=new XmlDocument();
                doc_node.XmlResolver = null;
                using (doc_node as IDisposable)
                {
                doc_node.LoadXml(str_xml);
                n2 = obj_parent.OwnerDocument.ImportNode(doc_node.DocumentElement, true);
                using (n2 as IDisposable)
                {
                    obj_return = (obj_parent.AppendChild(n2));
                }
                n2 = null;
                }
            }
            #endregion
            obj_node = obj_return;
            obj_return = null;
        }
        /// <summary>
        /// obj_parent must be an XmlElement; any other node type makes the cast throw.
        /// </summary>
        public static void setattribute(XmlNamespaceManager obj_ns, XmlNode obj_parent, string str_name, string str_value)
        {
            ((XmlElement)obj_parent).SetAttribute(str_name, str_value);
        }
        public static void removeattribute(XmlNamespaceManager obj_ns, XmlNode obj_parent, string str_name)
        {
            ((XmlElement)obj_parent).RemoveAttribute(str_name);
        }
        /// <summary>
        /// GetAttribute returns "" for a missing attribute, so a missing attribute and an empty
        /// value look the same.
        /// </summary>
        public static void getattribute(XmlNamespaceManager obj_ns, XmlNode obj_parent, string str_name, out string str_value)
        {
            XmlElement obj_ele = (XmlElement)obj_parent;
            str_value = obj_ele.GetAttribute(str_name);
            obj_ele = null;
        }
        /// <summary>
        /// Yields "" when nothing matches; otherwise the joined text of the first match and all its
        /// descendants.
        /// </summary>
        public static void getvalue(XmlNamespaceManager obj_ns, XmlNode obj_parent, string str_name, out string str_value)
        {
            str_value = "";
            XmlNode obj_node;
            getnode(obj_ns, obj_parent, str_name, out obj_node);
            if ((obj_node != null))
            {
                str_value = obj_node.InnerText;
            }
        }
        public static void setvalue(XmlNamespaceManager obj_ns, XmlNode obj_parent, string str_name, string str_value)
        {
            XmlNode obj_node;
            // str_name serves both as the relative XPath and as the tag of the created element, so
            // it must be a bare element name; e.g. "city" finds or creates <city/> under
            // obj_parent and then sets its text.
            appendnode(obj_ns, obj_parent, ("<" + (str_name + "/>")), str_name, true, out obj_node);
            if ((obj_node != null))
            {
                obj_node.InnerText = str_value;
            }
        }
        /// <summary>
        /// Same lookup as the namespaced getvalue, but without a namespace manager.
        /// </summary>
        public static void getvalue(XmlNode obj_parent, string str_xslstring, out string str_value)
        {
            str_value = "";
            XmlNode obj_node;
            getnode(null, obj_parent, str_xslstring, out obj_node);
            if ((obj_node != null))
            {
                str_value = obj_node.InnerText;
            }
        }
        public static void getvalue(string str_xml, string str_xslstring, out string str_value)
        {
            str_value = "";
            #region new XmlDocument()
            if ((str_xml != null && str_xml != ""))
            {
                XmlDocument doc_node=new XmlDocument();
                doc_node.XmlResolver = null;
                using (doc_node as IDisposable)
                {
                doc_node.LoadXml(str_xml);
                // The expression is evaluated from the document node, so a relative path such as
                // "root/item" starts above the root element.
                XmlNodeList obj_nodelist = doc_node.SelectNodes(str_xslstring);
                if ((obj_nodelist.Count > 0))
                {
                    str_value = obj_nodelist[0].InnerText;
                }
                obj_nodelist = null;
                }
            }
            #endregion
        }
        /// <summary>
        /// Changes only the first match and returns the whole document re-serialised via OuterXml,
        /// even when nothing matched; empty or null input returns "".
        /// </summary>
        public static void setvalue(string str_xml, string str_xslstring, string str_value, out string str_returnxml)
        {
            str_returnxml = "";
            #region new XmlDocument()
            if ((str_xml != null && str_xml != ""))
            {
                XmlDocument doc_node=new XmlDocument();
                doc_node.XmlResolver = null;
                using (doc_node as IDisposable)
                {
                    doc_node.LoadXml(str_xml);
                    XmlNodeList obj_nodelist = doc_node.SelectNodes(str_xslstring);
                    if ((obj_nodelist.Count > 0))
                    {
                        obj_nodelist[0].InnerText = str_value;
                    }
                    obj_nodelist = null;
                }
                str_returnxml = doc_node.OuterXml;
            }
            #endregion
        }
    }
}
