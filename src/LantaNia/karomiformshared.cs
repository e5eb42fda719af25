/*
 * Works on an XML model whose root holds 'instance' elements. forms owns the document, keeps one
 * form per distinct instance id and offers XPath lookups, additions and merges. form reads and
 * edits a single instance node, finds related sibling instances and makes copies of it. formitems
 * turns a node list into forms keyed by position. addform, sinkform and newform each end with
 * closeandreload, which disposes the cached forms and rebuilds them from the document. Nodes
 * parsed from other text are brought in with ImportNode before AppendChild.
 */
using System;
using System.Xml;
using System.Collections;

namespace LantaNia
{
    /// <summary>
    /// Holds one instance node in obj_instance and, optionally, the list of nodes sharing its id in
    /// obj_instancecol. The attribute members cast obj_instance to XmlElement, so they fail when it
    /// is null or not an element.
    /// </summary>
    public class form : IDisposable
    {
        private XmlNode obj_instance;
        private XmlNodeList obj_instancecol;
        private bool IsDisposed;

        public form()
        {
        }

        /// <summary>
        /// Returns an empty string when the attribute is absent, as XmlElement.GetAttribute does,
        /// so callers cannot tell a missing attribute from an empty one.
        /// </summary>
        public void getattribute(string str_name, out string str_value)
        {
            XmlElement obj_element;
            str_value = "";
            obj_element = (XmlElement)obj_instance;
            str_value = obj_element.GetAttribute(str_name);
            obj_element = null;
        }

        public void setattribute(string str_name, string str_value)
        {
            XmlElement obj_element;
            obj_element = (XmlElement)obj_instance;
            obj_element.SetAttribute(str_name, str_value);
        }

        public void removeattribute(string str_name)
        {
            XmlElement obj_element;
            obj_element = (XmlElement)obj_instance;
            obj_element.RemoveAttribute(str_name);
        }

        /// <summary>
        /// The node is detached from the document, but this form still references it, so later
        /// reads and edits act on the detached node.
        /// </summary>
        public void delete()
        {
            if (obj_instance != null)
            {
                obj_instance.ParentNode.RemoveChild(obj_instance);
            }
        }

        /// <summary>
        /// Maps a module id to the name of the child element that ties its related instances
        /// together. 'workflow' and any unknown id give an empty string, which forms treats as no
        /// key filter. The comparison is case-sensitive, which is why forms lowercases the id
        /// first.
        /// </summary>
        private string getkey(string str_module)
        {
            string str_return = "";
            if (str_module == "workitem")
            {
                str_return = "workitemid";
            }
            else if (str_module == "link")
            {
                str_return = "transitioninstanceid";
            }
            else if (str_module == "participant")
            {
                str_return = "participantinstanceid";
            }
            else if (str_module == "workflow")
            {
                str_return = "";
            }
            else if (str_module == "workitemform")
            {
                str_return = "workitemid";
            }
            return str_return;
        }

        /// <summary>
        /// Reads the child value through the elements collection, which is built on first use from
        /// the node list or the wrapped node.
        /// </summary>
        private string getvalue(string str_key)
        {
            return elements[str_key].value;
        }

        public string id
        {
            get
            {
                string s_id;
                getattribute("id", out s_id);
                return s_id;
            }
        }

        /// <summary>
        /// An absent or empty 'no' attribute reads as '0'; any other value is returned as stored.
        /// </summary>
        public string no
        {
            get
            {
                string s_no;
                string s_no1;
                getattribute("no", out s_no);
                if (s_no == "")
                {
                    s_no1 = "0";
                }
                else
                {
                    s_no1 = s_no;
                }
                return s_no1;
            }
        }
        public XmlNode xmlinstance
        {
            get
            {
                return obj_instance;
            }
            // Setting a new node leaves obj_elements and obj_formitems in place, so cached
            // children keep describing the previous node until close is called.
            set
            {
                obj_instance = value;
            }
        }
        public XmlNodeList xmlinstancecol
        {
            get
            {
                return obj_instancecol;
            }
            set
            {
                obj_instancecol = value;
            }
        }

        public string getattribute(string name)
        {
            string s_temp = "";
            getattribute(name, out s_temp);
            return s_temp;
        }
        /// <summary>
        /// Replaces the node's children with the given markup and rebuilds elements to match the
        /// new content. obj_formitems is not rebuilt, and nothing happens when no node is wrapped.
        /// </summary>
        public void loadxml(string str_xml)
        {
            if (obj_instance != null)
            {
                obj_instance.InnerXml = str_xml;
                if (obj_elements != null) obj_elements.Dispose();
                loadelements();
            }
        }
        /// <summary>
        /// When a node list was set, its first node is used instead of obj_instance. The parent id
        /// is assigned before loadchilds runs, so the collection knows which instance it belongs
        /// to.
        /// </summary>
        private void loadelements()
        {
            obj_elements = new fields();
            obj_elements.parent = id;
            if (obj_instancecol != null)
            {
                obj_elements.xmlinstance = obj_instancecol.Item(0);
            }
            else
            {
                obj_elements.xmlinstance = obj_instance;
            }

            obj_elements.loadchilds();
        }
        /// <summary>
        /// Built lazily on first access, then reused until close, Dispose or loadxml replaces it.
        /// </summary>
        public fields elements
        {
            get
            {
                if (obj_elements == null)
                {
                    loadelements();
                }
                return obj_elements;
            }
        }
        /// <summary>
        /// Built once from obj_instancecol as one form per node, keyed '0', '1' and so on. A null
        /// list gives an empty collection, and later changes to the list are not reflected.
        /// </summary>
        public formitems items
        {
            get
            {
                if (obj_formitems == null)
                {
                    obj_formitems = new formitems();
                    obj_formitems.xmlcollection = obj_instancecol;
                    obj_formitems.getforms();
                }
                return obj_formitems;
            }
        }
        public string xml
        {
            get
            {
                string str_xml = "";
                if (obj_instance != null)
                {
                    str_xml = obj_instance.OuterXml;

                }
                return str_xml;
            }
            // Parses the new markup separately, so invalid text makes LoadXml throw before the old
            // node is removed. The new node is appended as the parent's last child, not at the old
            // position, and it receives the old 'id' and 'no'; a missing 'no' is written as '0'.
            // obj_elements still describes the removed node afterwards.
            set
            {
                XmlDocument obj_xmldoc = null;
                string s_id = null;
                string s_no = null;
                XmlNode obj_parent = null;
                if (obj_instance != null)
                {
                    obj_xmldoc = new XmlDocument();
                    // With no resolver, parsing does not fetch external DTDs or entities.
                    obj_xmldoc.XmlResolver = null;
                    obj_xmldoc.LoadXml(value);
                    if (obj_xmldoc.HasChildNodes)
                    {
                        s_id = id;
                        s_no = no;
                        obj_parent = obj_instance.ParentNode;
                        obj_parent.RemoveChild(obj_instance);
                        obj_instance = obj_parent.AppendChild(obj_parent.OwnerDocument.ImportNode(obj_xmldoc.DocumentElement, true));
                        setattribute(obj_instance, "id", s_id);
                        setattribute(obj_instance, "no", s_no);
                        obj_parent = null;
                    }
                }
                obj_xmldoc = null;
            }
        }

        public form forms(string str_module)
        {
            return forms(str_module, "");
        }
        public form forms(string str_module, string str_xslquery)
        {
            XmlNodeList obj_col;
            form obj_x;
            string s_key;
            string s_value;
            string s_add;
            XmlNode obj_parent;
            obj_x = new form();
            s_add = "";
            // An empty module returns a form with no node. Any other module needs a wrapped node
            // that has a parent.
            if (str_module != "")
            {
                obj_parent = obj_instance.ParentNode;
                s_key = getkey(id.ToLower());
                if (s_key != "")
                {
                    s_value = getvalue(s_key);
                    // The value is placed inside single quotes in the XPath text, so the key
                    // child's text must equal it exactly.
                    s_add = " and " + s_key + "[.='" + s_value + "'] ";
                }
                if (str_xslquery != "")
                {
                    s_add = s_add + " and " + str_xslquery;
                }
                obj_col = obj_parent.SelectNodes("instance[@id='" + str_module + "'" + s_add + "]");
                if (obj_col.Count > 0)
                {
                    obj_x.xmlinstance = obj_col.Item(0);
                    obj_x.xmlinstancecol = obj_col;
                }
                else
                {
                    // Fallback without the key and extra filter: all instances with that id are
                    // considered.
                    obj_col = obj_parent.SelectNodes("instance[@id='" + str_module + "']");
                    if (obj_col.Count > 0)
                    {
                        obj_x = new form();
                        // Several unfiltered matches are ambiguous, so the returned form stays
                        // empty instead of picking one.
                        if (obj_col.Count == 1)
                        {
                            obj_x.xmlinstance = obj_col.Item(0);
                            obj_x.xmlinstancecol = obj_col;
                        }
                    }
                }
                obj_parent = null;
                obj_col = null;
            }
            return obj_x;
        }
        /// <summary>
        /// Copies the node by serializing and reparsing it, appends the copy as the parent's last
        /// child and marks it Add='1'. The returned form wraps only the copy, with no node list.
        /// Without a wrapped node, it wraps nothing.
        /// </summary>
        public form createcopy()
        {
            string s1;
            XmlNode obj_instanceclone;
            XmlDocument obj_xmldoc;
            obj_instanceclone = null;
            s1 = "";
            if (obj_instance != null)
            {
                s1 = obj_instance.OuterXml;
                obj_xmldoc = new XmlDocument();
                obj_xmldoc.XmlResolver = null;
                obj_xmldoc.LoadXml(s1);
                if (obj_xmldoc.HasChildNodes)
                {
                    XmlNode obj_parent = obj_instance.ParentNode;
                    XmlNode obj_anynode = obj_parent.OwnerDocument.ImportNode(obj_xmldoc.DocumentElement, true);
                    obj_instanceclone = obj_parent.AppendChild(obj_anynode);
                    obj_anynode = null;
                    setattribute(obj_instanceclone, "Add", "1");
                }
                obj_xmldoc = null;
            }
            form obj_f = new form();
            obj_f.xmlinstance = obj_instanceclone;
            obj_instanceclone = null;
            return obj_f;
        }
        private void setattribute(XmlNode obj_parent, string str_name, string str_value)
        {
            XmlElement obj_element;
            obj_element = (XmlElement)obj_parent;
            obj_element.SetAttribute(str_name, str_value);
        }
        public form createuserform(int int_instanceno)
        {
            string s1;
            XmlNode obj_instanceclone;
            XmlNode obj_parent;
            XmlNode obj_anynode;
            XmlNode obj_anynode1;
            XmlNode obj_anyparent;
            XmlDocument obj_xmldoc;
            XmlDocument obj_xmldoc1;
            string s_no;
            string s_name;
            s_no = "";
            s_name = "";
            // Zero and negative numbers are refused before the document is touched.
            if (int_instanceno <= 0)
            {
                throw new Exception("Mention an instance no other than zero. The number should be greater than zero.");
            }
            obj_instanceclone = null;
            s1 = "";
            if (obj_instance != null)
            {
                s1 = obj_instance.OuterXml;
                obj_xmldoc = new XmlDocument();
                obj_xmldoc.XmlResolver = null;
                obj_xmldoc.LoadXml(s1);
                if (obj_xmldoc.HasChildNodes)
                {
                    obj_parent = obj_instance.ParentNode;
                    XmlNode obj_any = obj_parent.OwnerDocument.ImportNode(obj_xmldoc.DocumentElement, true);
                    obj_instanceclone = obj_parent.AppendChild(obj_any);
                    obj_any = null;
                    setattribute(obj_instanceclone, "Add", "1");
                    obj_anynode = obj_instanceclone.SelectNodes("instanceno").Item(0);
                    if (obj_anynode != null)
                    {
                        s_no = obj_anynode.InnerText;
                        obj_anynode.InnerText = int_instanceno.ToString();
                    }
                    obj_anynode = null;
                    // A missing or empty 'instanceno' counts as 0, so the related instance is then
                    // looked up with no='0'.
                    if (s_no == "" || s_no == null)
                    {
                        s_no = "0";
                    }
                    obj_anynode = obj_instanceclone.SelectNodes("name").Item(0);
                    if (obj_anynode != null)
                    {
                        s_name = obj_anynode.InnerText;
                    }
                    obj_anynode = null;
                    if (s_name != "" && s_name != null)
                    {
                        // Skips the related copy when an instance with that name and the new
                        // number already exists, so repeated calls with the same number add it
                        // only once.
                        if (obj_parent.SelectNodes("instance[@id='" + s_name + "' and @no='" + int_instanceno + "']").Count == 0)
                        {
                            obj_anynode = obj_parent.SelectNodes("instance[@id='" + s_name + "' and @no='" + s_no + "']").Item(0);
                            if (obj_anynode != null)
                            {
                                s1 = obj_anynode.OuterXml;
                                obj_xmldoc1 = new XmlDocument();
                                obj_xmldoc1.XmlResolver = null;
                                obj_xmldoc1.LoadXml(s1);
                                if (obj_xmldoc1.HasChildNodes)
                                {
                                    obj_anynode1 = obj_parent.OwnerDocument.ImportNode(obj_xmldoc1.DocumentElement, true);
                                    obj_anyparent = obj_parent.AppendChild(obj_anynode1);
                                    // Only the 'no' attribute of the related copy changes; its
                                    // children stay as they were in the source instance.
                                    setattribute(obj_anyparent, "no", int_instanceno.ToString());
                                    obj_anynode1 = null;
                                }
                                obj_xmldoc1 = null;
                                obj_anyparent = null;
                            }
                        }
                    }
                    obj_parent = null;
                    obj_anynode = null;
                }
                obj_xmldoc = null;
            }
            form obj_f = new form();
            obj_f.xmlinstance = obj_instanceclone;
            obj_instanceclone = null;
            return obj_f;
        }

        /// <summary>
        /// Disposes and drops the lazily built items and elements so the next access rebuilds them
        /// from the current nodes. The wrapped node is kept.
        /// </summary>
        public void close()
        {
            if (obj_formitems != null)
            {
                obj_formitems.Dispose();
            }
            obj_formitems = null;
            if (obj_elements != null)
            {
                obj_elements.Dispose();
            }
            obj_elements = null;
        }
        private formitems obj_formitems;
        
        /// <summary>
        /// Only the explicit Dispose path does work: it runs close, marks the object disposed and
        /// drops both node references. The finalizer passes false and changes nothing, and a second
        /// Dispose call is ignored.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {

                if (disposedStatus)
                {
                    close();
                    IsDisposed = true;
                    obj_instance = null;
                    obj_instancecol = null;

                }

            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        ~form()
        {
            Dispose(false);
        }
        private fields obj_elements;
    }
    /// <summary>
    /// Positional collection: each form wraps one node of a list and is stored under the string key
    /// of its position, '0', '1' and so on, in the order added.
    /// </summary>
    public class formitems : DictionaryBase, IDisposable
    {
        private bool IsDisposed;
        private XmlNodeList obj_instancecol;
        /// <summary>
        /// The next key to use. It only grows, so keys freed by Remove are never reused and the
        /// positions can have gaps.
        /// </summary>
        private int int_index;
        public formitems()
        {
        }
        public bool Contains(string key)
        {
            return Dictionary.Contains(key);
        }
        /// <summary>
        /// An absent key throws. The catch replaces any exception, including that one, with a new
        /// one carrying the same message.
        /// </summary>
        public form this[string key]
        {
            get
            {
                try
                {
                    if (Dictionary.Contains(key))
                        return (form)Dictionary[key];
                    else
                        throw new Exception("Unable to retereive form with key:" + key);
                }
                catch (Exception ex)
                {
                    throw new Exception("Unable to retereive form with key:" + key);
                }
            }
        }
        public int count
        {
            get { return Dictionary.Count; }
        }

        /// <summary>
        /// The position is looked up as a string key, so 3 reads key '3'. A missing key gets null
        /// from the underlying Hashtable rather than an exception.
        /// </summary>
        public form this[int index]
        {
            get
            {
                try
                {
                    return ((form)Dictionary[index.ToString()]);
                }
                catch (Exception ex)
                {
                    throw new Exception("Unable to retereive form items in index:" + index);
                }
            }
        }
        public void Remove(string str_id)
        {
            Dictionary.Remove(str_id);
        }
        internal XmlNodeList xmlcollection
        {
            set
            {
                obj_instancecol = value;
            }
        }
        public void Add(XmlNode obj_instance)
        {
            form obj_f;
            obj_f = new form();
            obj_f.xmlinstance = obj_instance;
            Dictionary.Add(int_index.ToString(), obj_f);
            int_index = int_index + 1;
        }

        /// <summary>
        /// Adds to any existing entries, so a second call would store every node again under new
        /// keys.
        /// </summary>
        internal void getforms()
        {
            if (obj_instancecol != null && obj_instancecol.Count > 0)
            {
                foreach (XmlNode obj_xmlel in obj_instancecol)
                {
                    Add(obj_xmlel);
                }
            }
        }
        /// <summary>
        /// Disposes each stored form, walking the copied key array from its end. The final Clear
        /// leaves the dictionary empty whatever the loop removed.
        /// </summary>
        private void disposechilds()
        {
            if (Dictionary.Count > 0)
            {
                string[] arrayforms = new string[Dictionary.Count];
                Dictionary.Keys.CopyTo(arrayforms, 0);

                for (int i = Dictionary.Count - 1; i >= 0; i--)
                {
                    string s_key = arrayforms[i];
                    form obj_f = this[s_key];
                    if (obj_f != null)
                    {
                        obj_f.Dispose();
                    }
                    obj_f = null;
                    Dictionary.Remove(Dictionary[s_key]);
                }
            }
            Dictionary.Clear();
        }
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {

                if (disposedStatus)
                {
                    disposechilds();
                    obj_instancecol = null;
                    IsDisposed = true;
                }

            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        ~formitems()
        {
            Dispose(false);
        }
    }
    /// <summary>
    /// Owns the model document and caches one form per distinct instance id, keyed by the id as
    /// written in the first instance that carries it. The cache is rebuilt from the document by
    /// reloadform.
    /// </summary>
    public class forms : DictionaryBase, IDisposable
    {
        private XmlDocument obj_xml;
        private bool IsDisposed;
        private bool bool_loaded;
        public forms()
        {
            // An XmlDataDocument is used through its XmlDocument base. Its resolver is cleared so
            // loading does not fetch external resources.
            obj_xml = new XmlDataDocument();
            obj_xml.XmlResolver = null;
        }
        public int count
        {
            get
            {
                return Dictionary.Count;
            }
        }

        /// <summary>
        /// A duplicate id makes the dictionary throw, which is why reloadform adds each id only
        /// once.
        /// </summary>
        public void Add(string str_id, XmlElement obj_instance, XmlNodeList obj_instancecol)
        {
            form obj_form;
            obj_form = new form();
            obj_form.xmlinstance = obj_instance;
            obj_form.xmlinstancecol = obj_instancecol;
            Dictionary.Add(str_id, obj_form);
        }
        /// <summary>
        /// True or False returned depending whether the specified object is available in the Dictionary
        /// </summary>
        /// <param name="key"></param>
        /// <returns>True if available</returns>
        public bool Contains(string key)
        {
            return Dictionary.Contains(key);
        }
        public form this[string key]
        {
            get
            {
                try
                {
                    if (Dictionary.Contains(key))
                        return (form)Dictionary[key];
                    else
                        throw new Exception("Unable to retereive form with id:" + key);
                }
                catch (Exception ex)
                {
                    throw new Exception("Unable to retereive form with id:" + key);
                }
            }
        }
        /// <summary>
        /// The position follows the Hashtable's key order, which need not match document order. An
        /// out-of-range index throws and is reported with the index.
        /// </summary>
        public form this[int index]
        {
            get
            {
                try
                {
                    string[] arrayforms = new string[Dictionary.Count];
                    Dictionary.Keys.CopyTo(arrayforms, 0);
                    string s = arrayforms[index];
                    return ((form)Dictionary[s]);
                }
                catch (Exception ex)
                {
                    throw new Exception("Unable to retereive form in index:" + index.ToString());
                }
            }
        }
        public void Remove(string str_id)
        {
            Dictionary.Remove(str_id);
        }
        /// <summary>
        /// Serializes the whole document, including edits made through any form, because forms wrap
        /// nodes of this same document.
        /// </summary>
        public string xml
        {
            get
            {
                if (obj_xml != null)
                {
                    return obj_xml.OuterXml;
                }
                else
                {
                    return "";
                }

            }
        }
        /// <summary>
        /// Clears the cache, then walks the root's 'instance' children in document order. It adds a
        /// form for the first instance of each id, comparing ids case-insensitively, with the list
        /// of every instance having exactly that id. For example, ids A, b, a give keys 'A' and
        /// 'b', and the 'a' instance is in no list. It returns 0.
        /// </summary>
        public int reloadform()
        {
            XmlElement obj_xmlelement;
            XmlNodeList obj_anynodes, obj_nodes;
            ArrayList obj_id;
            int i;
            bool b_create;
            string s_id;
            obj_id = new ArrayList();
            disposechilds();
            if (obj_xml.HasChildNodes)
            {
                obj_xmlelement = obj_xml.DocumentElement;
                obj_nodes = obj_xmlelement.SelectNodes("instance");
                if (obj_nodes.Count > 0)
                {
                    foreach (XmlElement obj_xmlel in obj_nodes)
                    {
                        b_create = false;
                        // An instance without an id attribute gives the key ''. Its list, selected
                        // by @id='', holds only instances whose id is present but empty.
                        s_id = obj_xmlel.GetAttribute("id").ToString();
                        if (obj_id.Count > 0)
                        {
                            for (i = 0; i < obj_id.Count; i++)
                            {
                                if (obj_id[i].ToString() == s_id.ToLower().ToString())
                                {
                                    b_create = true;
                                    break;
                                }
                            }
                        }
                        if (b_create == false)
                        {
                            obj_id.Add(s_id.ToLower().ToString());
                            obj_anynodes = obj_xmlelement.SelectNodes("instance[@id='" + s_id + "']");
                            Add(s_id, obj_xmlel, obj_anynodes);
                            obj_anynodes = null;
                            bool_loaded = true;
                        }
                    }
                }
            }
            return 0;
        }
        /// <summary>
        /// Replaces any previous content and rebuilds the cache. bool_loaded is cleared just before
        /// the check, so the reload runs whenever the document has content.
        /// </summary>
        public int initform(string str_xml)
        {
            obj_xml.LoadXml(str_xml);
            bool_loaded = false;
            if (obj_xml.HasChildNodes)
            {
                if (!bool_loaded)
                {
                    reloadform();
                }
            }
            return 0;
        }
        public bool HasChildNodes
        {
            get
            {
                return obj_xml.HasChildNodes;
            }
        }

        /// <summary>
        /// Wraps the first match and keeps all matches as its list. No match gives null, unlike
        /// form.forms, which returns an empty form.
        /// </summary>
        private form getformbyname1(string str_xsl)
        {
            XmlNodeList obj_col = null;
            XmlNode obj_node = null;
            form obj_f = null;
            obj_col = obj_xml.SelectNodes(str_xsl);
            if (obj_col.Count >= 1)
            {
                obj_node = obj_col.Item(0);
                obj_f = new form();
                obj_f.xmlinstance = obj_node;
                obj_f.xmlinstancecol = obj_col;
            }
            return obj_f;
        }

        public form getformbyname(string str_module, string str_key, string str_value, string str_xslquery)
        {
            bool b_executed;
            form obj_form;
            b_executed = false;
            obj_form = null;
            if (obj_xml.HasChildNodes)
            {
                if (str_xslquery != "" && str_xslquery != null)
                {
                    obj_form = getformbyname1(str_xslquery);
                    b_executed = true;
                }
                if (str_module != "" && !b_executed)
                {
                    if (str_key != "")
                    {
                        obj_form = getformbyname1("/model/instance[@id='" + str_module + "' and " + str_key + "[.='" + str_value + "']]");
                    }
                    else
                    {
                        obj_form = getformbyname1("/model/instance[@id='" + str_module + "']");
                    }
                }
            }
            return obj_form;
        }

        /// <summary>
        /// Unlike getformbyname1, the node is set only when exactly one instance matches. With
        /// several matches the form holds just the list, and its node is null.
        /// </summary>
        private form getformsbyname1(string str_xsl)
        {
            XmlNodeList obj_nodecol = null;
            form obj_f = null;
            obj_nodecol = obj_xml.SelectNodes(str_xsl);
            if (obj_nodecol.Count > 0)
            {
                obj_f = new form();
                if (obj_nodecol.Count == 1)
                {
                    obj_f.xmlinstance = obj_nodecol.Item(0);
                }
                obj_f.xmlinstancecol = obj_nodecol;
            }
            return obj_f;
        }

        /// <summary>
        /// Same argument handling as getformbyname, but the result comes from getformsbyname1.
        /// </summary>
        public form getformsbyname(string str_module, string str_key, string str_value, string str_xslquery)
        {
            form obj_forms;
            obj_forms = null;
            bool b_executed;
            b_executed = false;
            if (obj_xml.HasChildNodes)
            {
                if (str_xslquery != "" && str_xslquery != null)
                {
                    obj_forms = getformsbyname1(str_xslquery);
                    b_executed = true;
                }
                if (str_module != "" && !b_executed)
                {
                    if (str_key != "")
                    {
                        obj_forms = getformsbyname1("/model/instance[@id='" + str_module + "' and " + str_key + "[.='" + str_value + "']]");
                    }
                    else
                    {
                        obj_forms = getformsbyname1("/model/instance[@id='" + str_module + "']");
                    }
                }
            }
            return obj_forms;
        }
        /// <summary>
        /// Optionally deletes every node matched by str_delxslquery, then parses str_instancexml
        /// and inserts it when str_addxsl matches exactly one node. The returned form wraps the
        /// last child appended. It is null when ifaddroot is set, when nothing was appended, or
        /// when str_addxsl does not match exactly one node.
        /// </summary>
        public form addform(string str_delxslquery, string str_instancexml, string str_addxsl, bool ifaddroot, string str_xslfilter)
        {
            XmlNodeList obj_parentnodecol = null;
            XmlNode obj_formxmlnode = null;
            XmlNode obj_parentnode = null;
            XmlDocument obj_xmldoc = null;
            XmlNodeList obj_childnodecol;
            form obj_itemobj = null;
            if (obj_xml.HasChildNodes)
            {
                if (str_delxslquery != "")
                {
                    obj_parentnodecol = obj_xml.SelectNodes(str_delxslquery);
                    if (obj_parentnodecol.Count > 0)
                    {
                        foreach (XmlNode obj_parentnode1 in obj_parentnodecol)
                        {
                            // Each match is removed from its own parent, so the deletion query may
                            // reach nodes at any depth.
                            obj_parentnode1.ParentNode.RemoveChild(obj_parentnode1);
                        }
                    }
                    obj_parentnodecol = null;
                }
            }
            else
            {
                // An empty document gets a bare model root first, so str_addxsl such as '/model'
                // can match.
                obj_xml.LoadXml("<model />");
            }
            obj_parentnodecol = obj_xml.SelectNodes(str_addxsl);
            // Zero or several targets mean nothing is inserted, even though the deletion above has
            // already happened.
            if (obj_parentnodecol.Count == 1)
            {
                obj_xmldoc = new XmlDocument();
                obj_xmldoc.XmlResolver = null;
                obj_xmldoc.LoadXml(str_instancexml);
                if (obj_xmldoc.HasChildNodes)
                {
                    obj_formxmlnode = obj_xmldoc.DocumentElement;
                    // With ifaddroot the whole parsed root goes under the model root, not under
                    // the str_addxsl match; that match only has to exist exactly once.
                    if (ifaddroot)
                    {
                        appendnode(null, obj_xml.DocumentElement, obj_formxmlnode, out obj_parentnode);
                    }
                    else
                    {
                        if (str_xslfilter == "" || str_xslfilter == null)
                        {
                            // '*' selects every element child of the parsed root.
                            str_xslfilter = "*";
                        }
                        obj_childnodecol = obj_formxmlnode.SelectNodes(str_xslfilter);
                        if (obj_childnodecol.Count > 0)
                        {
                            foreach (XmlNode obj_childnode in obj_childnodecol)
                            {
                                appendnode(null, obj_parentnodecol.Item(0), obj_childnode, out obj_parentnode);
                                obj_itemobj = new form();
                                obj_itemobj.xmlinstance = obj_parentnode;
                            }
                        }
                        obj_childnodecol = null;
                    }
                }
                obj_parentnode = null;
                obj_xmldoc = null;
            }
            obj_parentnodecol = null;
            // Forms cached before this call are disposed here. The returned form was created
            // separately, so it is not affected.
            closeandreload();
            return obj_itemobj;
        }

        /// <summary>
        /// Merges a model document instance by instance. Each incoming /model/instance replaces all
        /// existing instances with the same id, and with the same 'no' when the incoming one has a
        /// non-empty 'no'. Unmatched instances are appended to the root. For example, incoming
        /// id='addr' no='2' replaces only the addr instances numbered 2. An incoming addr without
        /// 'no' replaces every addr instance.
        /// </summary>
        public void sinkform(string str_modelxml)
        {
            XmlNodeList obj_parentnodecol = null;
            XmlNodeList obj_sinknodecol = null;
            XmlDocument obj_sinknodes = null;
            XmlNode obj_sinknode = null;
            XmlNode obj_parentnode = null;

            string condition = "";
            string s_no;

            if (!obj_xml.HasChildNodes)
            {
                obj_xml.LoadXml("<model />");
                
            }

            obj_sinknodes = new XmlDocument();
            obj_sinknodes.XmlResolver = null;
            obj_sinknodes.LoadXml(str_modelxml);
            if (obj_sinknodes.HasChildNodes)
            {
               
                //read all the sink attributes and fill the parameter document accordingly
                obj_parentnodecol = obj_sinknodes.SelectNodes("/model/instance");

                if (obj_parentnodecol.Count > 0)
                {
                    foreach (XmlNode obj_sinknode1 in obj_parentnodecol)
                    {
                        s_no = getattribute(obj_sinknode1, "no");
                        condition = "@id='" + getattribute(obj_sinknode1, "id") + "'";
                        if (s_no != "" && s_no != null)
                        {
                            condition = condition + " and @no='" + s_no+ "'";
                        }
                        obj_sinknodecol = obj_xml.SelectNodes("/model/instance[" + condition + "]");
                        if (obj_sinknodecol.Count > 0)
                        {
                            // All matches are children of the model root, so removing them from
                            // the first match's parent removes them all. The incoming copy then
                            // goes to the end of the root, not to the old position.
                            obj_parentnode = obj_sinknodecol.Item(0).ParentNode;
                            foreach (XmlNode t_node in obj_sinknodecol)
                            {
                                obj_parentnode.RemoveChild(t_node);
                            }
                            appendnode(null, obj_parentnode, obj_sinknode1, out obj_sinknode);
                            obj_parentnode = null;
                        }
                        else
                        {
                            obj_parentnode = obj_xml.DocumentElement;
                            appendnode(null, obj_parentnode, obj_sinknode1, out obj_sinknode);
                            obj_parentnode = null;
                        }
                        obj_sinknodecol = null;
                    }
                    obj_parentnodecol = null;
                }
            }
            obj_sinknodes = null;
            closeandreload();
        }

        public string getattribute(XmlNode obj_instance, string name)
        {
            string s_temp = "";
            getattribute(obj_instance, name, out s_temp);
            return s_temp;
        }

        public void getattribute(XmlNode obj_instance, string str_name, out string str_value)
        {
            XmlElement obj_element;
            str_value = "";
            obj_element = (XmlElement)obj_instance;
            str_value = obj_element.GetAttribute(str_name);
            obj_element = null;
        }
        /// <summary>
        /// Only markup whose root element is 'instance' is appended to the model root, marked
        /// Add='1'. Any other root is ignored, but the cache is still rebuilt.
        /// </summary>
        public void newform(string str_instancexml)
        {
            XmlNodeList obj_nodecol = null;
            XmlDocument obj_xmldoc = null;
            XmlNode obj_newnode = null;
            if (!obj_xml.HasChildNodes)
            {
                obj_xml.LoadXml("<model />");
            }
            obj_xmldoc = new XmlDocument();
            obj_xmldoc.XmlResolver = null;
            obj_xmldoc.LoadXml(str_instancexml);
            if (obj_xmldoc.HasChildNodes)
            {
                obj_nodecol = obj_xmldoc.SelectNodes("/instance");
                if (obj_nodecol.Count == 1)
                {
                    appendnode(null, obj_xml.DocumentElement, obj_nodecol.Item(0), out obj_newnode);
                    setattribute(obj_newnode, "Add", "1");
                    obj_newnode = null;
                }
                obj_nodecol = null;
            }
            obj_xmldoc = null;
            closeandreload();
        }
        private void setattribute(XmlNode obj_parent, string str_name, string str_value)
        {
            XmlElement obj_element;
            obj_element = (XmlElement)obj_parent;
            obj_element.SetAttribute(str_name, str_value);
        }
        public string getxml(string str_xslquery)
        {
            string s_xml;
            s_xml = "";
            s_xml = "<model>";
            XmlNodeList nodelist;
            nodelist = obj_xml.SelectNodes(str_xslquery);
            foreach (XmlNode node in nodelist)
            {
                s_xml = s_xml + node.OuterXml;
            }
            s_xml = s_xml + "</model>";
            return s_xml;
        }
        /// <summary>
        /// Exceptions from disposing the cached forms are swallowed.
        /// </summary>
        public void closeforms()
        {
            try
            {
                bool_loaded = false;
                disposechilds();
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Exceptions from either step are swallowed, so after a failure the cache can hold only
        /// the forms added before it.
        /// </summary>
        public void closeandreload()
        {
            try
            {
                closeforms();
                reloadform();
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// The out node is the first match of str_xslstring under obj_parent. It is null when the
        /// parent is null or nothing matches.
        /// </summary>
        public void getnode(XmlNamespaceManager obj_ns, XmlNode obj_parent, string str_xslstring, out XmlNode obj_xmlnode)
        {
            XmlNodeList obj_childnodes;
            XmlNode obj_tempnode;
            obj_xmlnode = null;
            obj_tempnode = null;
            if (obj_parent == null)
            {
                return;
            }
            obj_childnodes = obj_parent.SelectNodes(str_xslstring, obj_ns);
            if (obj_childnodes.Count > 0)
            {
                obj_tempnode = obj_childnodes[0];
            }
            obj_xmlnode = obj_tempnode;
        }
        public void appendnode(XmlNamespaceManager obj_ns, XmlNode obj_parent, string str_xml, string str_xslstring, bool checkifexists)
        {
            XmlNode obj_node;
            appendnode(obj_ns, obj_parent, str_xml, str_xslstring, checkifexists, out obj_node);
        }
        /// <summary>
        /// When checkifexists is set and str_xslstring already matches under obj_parent, nothing is
        /// added and the existing node is returned. Otherwise str_xml is parsed and appended, and
        /// an empty str_xml yields null.
        /// </summary>
        public void appendnode(XmlNamespaceManager obj_ns, XmlNode obj_parent, string str_xml, string str_xslstring, bool checkifexists, out XmlNode obj_node)
        {
            XmlNode obj_XmlNode = null;
            if (checkifexists)
            {
                getnode(obj_ns, obj_parent, str_xslstring, out obj_XmlNode);
            }
            if (obj_XmlNode == null)
            {
                appendnode(obj_ns, obj_parent, str_xml, out obj_XmlNode);
            }
            obj_node = obj_XmlNode;
        }
        /// <summary>
        /// Imports obj_insertnode deeply into the parent's document and appends the copy, leaving
        /// the source node in its own document. An XmlNode cast with 'as IDisposable' is null, and
        /// a using over null disposes nothing.
        /// </summary>
        public void appendnode(XmlNamespaceManager obj_ns, XmlNode obj_parent, XmlNode obj_insertnode, out XmlNode obj_node)
        {
            XmlNode obj_insNode;
            XmlNode obj_anyNode;
            obj_insNode = obj_parent.OwnerDocument.ImportNode(obj_insertnode, true);
            using (obj_insNode as IDisposable)
            {
                obj_anyNode = obj_parent.AppendChild(obj_insNode);
            }
            obj_insNode = null;
            obj_node = obj_anyNode;
            obj_anyNode = null;
        }
        private void appendnode(XmlNamespaceManager obj_ns, XmlNode obj_parent, string str_xml, out XmlNode obj_node)
        {
            XmlNode obj_insNode;
            XmlNode obj_anyNode = null;
            XmlDocument obj_doc;
            if (str_xml != null && str_xml != "")
            {
                obj_doc = new XmlDocument();
                obj_doc.XmlResolver = null;
                using (obj_doc as IDisposable)
                {
                    obj_doc.LoadXml(str_xml);
                    obj_insNode = obj_parent.OwnerDocument.ImportNode(obj_doc.DocumentElement, true);
                    using (obj_insNode as IDisposable)
                    {
                        obj_anyNode = obj_parent.AppendChild(obj_insNode);
                    }
                    obj_insNode = null;
                }
            }
            obj_doc = null;
            obj_node = obj_anyNode;
            obj_anyNode = null;
        }
        /// <summary>
        /// Same disposal as formitems.disposechilds: each cached form is disposed, and Clear then
        /// empties the dictionary.
        /// </summary>
        private void disposechilds()
        {
            if (Dictionary.Count > 0)
            {
                string[] arrayforms = new string[Dictionary.Count];
                Dictionary.Keys.CopyTo(arrayforms, 0);

                for (int i = Dictionary.Count - 1; i >= 0; i--)
                 {
                    string s_key = arrayforms[i];
                    form obj_f = this[s_key];
                    if (obj_f != null)
                    {
                        obj_f.Dispose();
                    }
                    obj_f = null;
                    Dictionary.Remove(Dictionary[s_key]);
                }
            }
            Dictionary.Clear();
        }
        /// <summary>
        /// Besides disposing the cached forms, this empties the document and drops it, so any later
        /// call that reads obj_xml fails. A second call is ignored.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {               
                if (disposedStatus)
                {
                    disposechilds();
                    obj_xml.RemoveAll();
                    obj_xml = null;
                    IsDisposed = true;
                }

            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// The finalizer does not call Dispose(false). It only resets the flag and drops the
        /// document reference.
        /// </summary>
        ~forms()
        {
            bool_loaded = false;
            obj_xml = null;
        }
    }
}
