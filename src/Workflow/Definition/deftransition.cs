/*
 * Wraps one Transition element of a workflow definition's XML and reads or edits its attributes,
 * its Condition child and its ExtendedAttributes entries in place. A caller sets db, loggedinuser,
 * definitionid and processid. It then either hands in a shared deffunction through functions or
 * calls initialise_function to build one, and only after that calls load, which finds the node by
 * process id and transition id. Most members return null, an empty string or zero, or do nothing,
 * until load has found a node. Edits stay in the deffunction's in-memory definition until
 * savedefinition writes it. convert_conditions turns stored Xpression conditions into a small
 * if/return script.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Xml;
using System.Text.RegularExpressions;
using Fendetec.Util;
using Fendetec.Forms;
using Fendetec.Security;

namespace Fendetec.Workflow.Definition
{
    public class deftransition : IDisposable
    {
        karomidb obj_db;
        user obj_loggedinuser;

        /// <summary>
        /// Supplies the definition's XML lookups, node appends and saving. It must be set, either
        /// through functions or initialise_function, before load can find anything.
        /// </summary>
        deffunction obj_function;
        /// <summary>
        /// The Transition element found by load. Null means no transition is loaded, which is
        /// exactly what ifexists tests.
        /// </summary>
        XmlNode obj_xmltransition;
        bool IsDisposed = false;
        /// <summary>
        /// True only when initialise_function created obj_function. Dispose uses it to dispose a
        /// deffunction this object built and to leave one supplied through functions to its owner.
        /// </summary>
        bool initialisation = false;

        int int_versionno;
        string str_definitionid = "";
        string str_processid = "";
        string str_language = "";

        #region " Properties "

        public deftransition()
        {
        }

        public karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }

        public user loggedinuser
        {
            get { return obj_loggedinuser; }
            set { obj_loggedinuser = value; }
        }

        public string definitionid
        {
            get { return str_definitionid; }
            set { str_definitionid = value; }
        }

        public string processid
        {
            get { return str_processid; }
            set { str_processid = value; }
        }

        public int versionno
        {
            get { return int_versionno; }
            set { int_versionno = value; }
        }

        /// <summary>
        /// A deffunction set here is shared with the caller and is not disposed by this object,
        /// because initialisation stays false.
        /// </summary>
        public deffunction functions
        {
            get { return obj_function; }
            set { obj_function = value; }
        }

        public XmlNode xmltransition
        {
            set { obj_xmltransition = value; }
        }

        /// <summary>
        /// The value is lowercased on assignment, so a null value throws here.
        /// </summary>
        public string langauge
        {
            set { str_language = value.ToLower(); }
        }

        /// <summary>
        /// Quote string that buildquery wraps around form and element names in the generated
        /// script.
        /// </summary>
        public string script_seperator
        {
            get
            {
                return glbfunctions.quote;
            }
        }

        /// <summary>
        /// Each read builds a defprocess from this object's context, loads processid, copies its
        /// type and disposes it. Every read therefore costs a full process load, and
        /// transition_type and the activity id setters read it on each use.
        /// </summary>
        public int process_type
        {
            get
            {
                int int_processtype = 0;
                defprocess dp = new defprocess();
                dp.db = this.obj_db;
                dp.loggedinuser = this.obj_loggedinuser;
                dp.definitionid = this.definitionid;
                dp.functions = this.obj_function;
                dp.load(this.processid);

                int_processtype = dp.process_type;

                dp.Dispose();

                return int_processtype;
            }
        }

        /// <summary>
        /// Each read returns a freshly loaded defprocess that the caller owns and must dispose, as
        /// convert_conditions does.
        /// </summary>
        public defprocess getprocess
        {
            get
            {
                defprocess dp = new defprocess();
                dp.db = this.obj_db;
                dp.loggedinuser = this.obj_loggedinuser;
                dp.definitionid = this.definitionid;
                dp.functions = this.obj_function;

                dp.load(this.processid);

                return dp;
            }
        }

        #endregion

        #region " Initialise Function "

        /// <summary>
        /// Builds a private deffunction for this definition and loads it. db, loggedinuser and
        /// definitionid must already be set, since they are copied here. Setting initialisation
        /// hands ownership to this object so Dispose releases it later.
        /// </summary>
        public void initialise_function()
        {
            obj_function = new deffunction();

            obj_function.db = obj_db;
            obj_function.loggedinuser = obj_loggedinuser;
            obj_function.definitionid = this.definitionid;
            obj_function.loaddefinition();

            initialisation = true;
        }

        #endregion

        /// <summary>
        /// Reports whether load found a node. It stays true after delete, because delete detaches
        /// the node without clearing the field.
        /// </summary>
        public bool ifexists
        {
            get
            {
                bool blnreturn = false;
                if (obj_xmltransition != null)
                {
                    blnreturn = true;
                }
                return blnreturn;
            }
        }

        public string transitionid
        {
            get
            {
                string str_return = "";
                if (this.ifexists == true)
                {
                    xmlutil.getattribute(null, obj_xmltransition, "Id", out str_return);
                    return str_return;
                }
                else
                    return null;
            }
        }

        public string name
        {
            get
            {
                string str_return = "";
                if (this.ifexists == true)
                {
                    xmlutil.getattribute(null, obj_xmltransition, "Name", out str_return);
                    return str_return;
                }
                else
                    return null;
            }
            // Without a loaded node the new name is dropped silently. The same holds for every
            // setter in this class.
            set
            {
                if (this.ifexists == true)
                {
                    xmlutil.setattribute(null, obj_xmltransition, "Name", value);
                }
            }
        }

        /// <summary>
        /// A missing or non-numeric Index attribute reads as 0, because TryParse leaves 0 on
        /// failure; for example "3a" gives 0.
        /// </summary>
        public int index
        {
            get
            {
                int int_return = 0;
                string str_index = "";
                if (this.ifexists == true)
                {
                    xmlutil.getattribute(null, obj_xmltransition, "Index", out str_index);
                    int.TryParse(str_index, out int_return);
                    return int_return;
                }

                return int_return;
            }
            set
            {
                if (this.ifexists == true)
                {
                    xmlutil.setattribute(null, obj_xmltransition, "Index", value.ToString());
                }
            }
        }

        public string description
        {
            get
            {
                string str_return = "";
                if (this.ifexists == true)
                {
                    xmlutil.getvalue((XmlNamespaceManager)null, obj_xmltransition, "Description", out str_return);
                    return str_return;
                }
                else
                    return null;
            }
            // Only changes an existing Description child. When the transition has none, the value
            // is dropped and no element is created.
            set
            {
                if (this.ifexists == true)
                {
                    XmlNodeList obj_nodelist = null;
                    obj_function.getxmlnodelist(ref obj_xmltransition, "Description", out obj_nodelist);

                    if (obj_nodelist != null && obj_nodelist.Count > 0)
                    {
                        obj_nodelist[0].InnerText = value;
                    }

                    obj_nodelist = null;
                }
            }
        }

        /// <summary>
        /// Only meaningful for MSProject processes, where the type is stored as the name of the
        /// first child element under the Type extended attribute, for example an empty Forward
        /// element. Other process types, a missing Type entry or an unknown element name all read
        /// as 0.
        /// </summary>
        public int transition_type
        {
            get
            {
                int int_return = 0;
                if (this.ifexists == true)
                {
                    if (this.process_type == (int)processtype.MSProject)
                    {
                        XmlNode obj_xmlattr = null;
                        obj_function.getxmlnode(ref obj_xmltransition, "ExtendedAttributes/ExtendedAttribute[@Name='Type']/*", out obj_xmlattr);
                        if (obj_xmlattr != null)
                        {
                            if (obj_xmlattr.Name == "Forward")
                            {
                                int_return = (int)transitiontype.Forward;
                            }
                            else if (obj_xmlattr.Name == "End")
                            {
                                int_return = (int)transitiontype.End;
                            }
                            else if (obj_xmlattr.Name == "Reject")
                            {
                                int_return = (int)transitiontype.Reject;
                            }
                        }
                        obj_xmlattr = null;
                    }
                    return int_return;
                }

                return int_return;
            }
            // Replaces the Type entry's children with one empty element named after the value. For
            // example, Reject leaves the Type attribute holding only a Reject element. An
            // unrecognised value still removes the old children but adds nothing. Non-MSProject
            // processes are left untouched.
            set
            {
                if (this.ifexists == true && this.process_type == (int)processtype.MSProject)
                {
                    XmlNodeList obj_nodelist = null;
                    // Gets the Type ExtendedAttribute node through addextendedattribute, so the
                    // old type element can be removed from it before the new one is added.
                    XmlNode obj_nodetype = addextendedattribute("Type");

                    obj_function.getxmlnodelist(ref obj_nodetype, "*", out obj_nodelist);
                    if (obj_nodelist != null && obj_nodelist.Count > 0)
                    {
                        foreach (XmlNode obj_node in obj_nodelist)
                        {
                            obj_node.ParentNode.RemoveChild(obj_node);
                        }
                    }

                    string str_typename = value == (int)transitiontype.Forward ? "Forward" : value == (int)transitiontype.End ? "End" : value == (int)transitiontype.Reject ? "Reject" : "";
                    if (obj_nodetype != null && str_typename != "")
                    {
                        obj_nodetype.AppendChild(obj_nodetype.OwnerDocument.CreateElement(str_typename));
                    }

                    obj_nodelist = null;
                    obj_nodetype = null;
                }
            }
        }

        /// <summary>
        /// The getter returns the whole Coordinates ExtendedAttribute element's markup, wrapper
        /// included, while the setter expects only the inner content and wraps it itself. Passing a
        /// read value straight back therefore nests one Coordinates element inside another.
        /// </summary>
        public string shape_size
        {
            get
            {
                string str_shapesize = "";

                if (this.ifexists == true)
                {
                    XmlNode obj_extendattribute = null;

                    obj_function.getxmlnode(ref obj_xmltransition, "ExtendedAttributes/ExtendedAttribute[@Name='Coordinates']", out obj_extendattribute);
                    if (obj_extendattribute != null)
                    {
                        str_shapesize = obj_extendattribute.OuterXml;
                    }

                    obj_extendattribute = null;

                    return str_shapesize;
                }
                else
                    return null;

            }
            // The value is spliced into the markup as is, unlike conditionscript, which passes its
            // value through encodexml. Any earlier Coordinates entry is deleted first. When there
            // is no ExtendedAttributes container, one is created around the new entry.
            set
            {
                if (this.ifexists == true)
                {
                    XmlNode obj_xmlextendedattributes = null;
                    XmlNode obj_xmlextendedattribute = null;
                    string str_xmlnewattribute = "";
                    string str_shapesize = value;

                    this.obj_function.getxmlnode(ref this.obj_xmltransition, "ExtendedAttributes", out obj_xmlextendedattributes);
                    if (obj_xmlextendedattributes != null)
                    {
                        xmlutil.deletenode(null, obj_xmlextendedattributes, "ExtendedAttribute[@Name='Coordinates']");

                        str_xmlnewattribute = "<ExtendedAttribute" + glbfunctions.blank + "Name=\"Coordinates\">" + str_shapesize + "</ExtendedAttribute>";

                        this.obj_function.appendnode(ref obj_xmlextendedattributes, str_xmlnewattribute, "ExtendedAttributes", false, out obj_xmlextendedattribute);
                    }
                    else
                    {
                        str_xmlnewattribute = "<ExtendedAttributes>";
                        str_xmlnewattribute += "<ExtendedAttribute" + glbfunctions.blank + "Name=\"Coordinates\">" + str_shapesize + "</ExtendedAttribute>";
                        str_xmlnewattribute += "</ExtendedAttributes>";

                        this.obj_function.appendnode(ref this.obj_xmltransition, str_xmlnewattribute, "", false, out obj_xmlextendedattribute);
                    }

                    obj_xmlextendedattribute = null;
                    obj_xmlextendedattributes = null;
                }
            }
        }

        /// <summary>
        /// Reads as the string "true" only when the Loopback entry's text equals true in any letter
        /// case. A missing entry or any other text gives "false", and no loaded node gives null.
        /// </summary>
        public string loopback
        {
            get
            {
                if (this.ifexists == true)
                {
                    XmlNode obj_xml = null;
                    string str_loopback = "";
                    string str_return = "false";

                    this.obj_function.getxmlnode(ref this.obj_xmltransition, "ExtendedAttributes/ExtendedAttribute[@Name='Loopback']", out obj_xml);
                    if (obj_xml != null)
                    {
                        str_loopback = obj_xml.InnerText;
                        if (str_loopback != "" && str_loopback != null)
                        {
                            if (str_loopback.ToLower() == "true")
                                str_return = "true";
                        }
                    }

                    obj_xml = null;

                    return str_return;
                }
                else
                    return null;
            }
            // Stores the lowercased value, so a null value throws at ToLower before anything
            // changes. The old Loopback entry is removed first, and a container is created when
            // none exists.
            set
            {
                if (this.ifexists == true)
                {
                    XmlNode obj_xmlextendedattributes = null;
                    XmlNode obj_xmlextendedattribute = null;
                    string str_xmlnewattribute = "";
                    string str_loopback = value.ToLower();

                    this.obj_function.getxmlnode(ref this.obj_xmltransition, "ExtendedAttributes", out obj_xmlextendedattributes);
                    if (obj_xmlextendedattributes != null)
                    {
                        xmlutil.deletenode(null, obj_xmlextendedattributes, "ExtendedAttribute[@Name='Loopback']");

                        str_xmlnewattribute = "<ExtendedAttribute" + glbfunctions.blank + "Name=\"Loopback\">" + str_loopback + "</ExtendedAttribute>";

                        this.obj_function.appendnode(ref obj_xmlextendedattributes, str_xmlnewattribute, "", false, out obj_xmlextendedattribute);
                    }
                    else
                    {
                        str_xmlnewattribute = "<ExtendedAttributes>";
                        str_xmlnewattribute += "<ExtendedAttribute" + glbfunctions.blank + "Name=\"Loopback\">" + str_loopback + "</ExtendedAttribute>";
                        str_xmlnewattribute += "</ExtendedAttributes>";

                        this.obj_function.appendnode(ref this.obj_xmltransition, str_xmlnewattribute, "", false, out obj_xmlextendedattribute);
                    }

                    obj_xmlextendedattribute = null;
                    obj_xmlextendedattributes = null;
                }
            }
        }

        /// <summary>
        /// Unlike most getters here, this returns an empty string rather than null when no
        /// transition is loaded. It also returns an empty string when the Script entry is missing
        /// or empty.
        /// </summary>
        public string conditionscript
        {
            get
            {
                if (this.ifexists == true)
                {
                    XmlNode obj_xml = null;
                    string str_xml = "";
                    string str_script = "";

                    this.obj_function.getxmlnode(ref this.obj_xmltransition, "ExtendedAttributes/ExtendedAttribute[@Name='Script']", out obj_xml);
                    if (obj_xml != null)
                    {
                        str_xml = obj_xml.InnerText;
                        if (str_xml != "" && str_xml != null)
                        {
                            str_script = str_xml;
                        }
                    }

                    obj_xml = null;

                    return str_script;
                }
                else
                    return "";
            }
            // The script text goes through glbfunctions.encodexml before being spliced into the
            // markup, while the getter returns InnerText. Otherwise it follows the same
            // delete-then-append steps as loopback.
            set
            {
                if (this.ifexists == true)
                {
                    XmlNode obj_xmlextendedattributes = null;
                    XmlNode obj_xmlextendedattribute = null;
                    string str_xmlnewattribute = "";
                    string str_script = value;

                    this.obj_function.getxmlnode(ref this.obj_xmltransition, "ExtendedAttributes", out obj_xmlextendedattributes);
                    if (obj_xmlextendedattributes != null)
                    {
                        xmlutil.deletenode(null, obj_xmlextendedattributes, "ExtendedAttribute[@Name='Script']");

                        str_xmlnewattribute = "<ExtendedAttribute" + glbfunctions.blank + "Name=\"Script\">" + glbfunctions.encodexml(str_script) + "</ExtendedAttribute>";

                        this.obj_function.appendnode(ref obj_xmlextendedattributes, str_xmlnewattribute, "", false, out obj_xmlextendedattribute);
                    }
                    else
                    {
                        str_xmlnewattribute = "<ExtendedAttributes>";
                        str_xmlnewattribute += "<ExtendedAttribute" + glbfunctions.blank + "Name=\"Script\">" + glbfunctions.encodexml(str_script) + "</ExtendedAttribute>";
                        str_xmlnewattribute += "</ExtendedAttributes>";

                        this.obj_function.appendnode(ref this.obj_xmltransition, str_xmlnewattribute, "", false, out obj_xmlextendedattribute);
                    }

                    obj_xmlextendedattribute = null;
                    obj_xmlextendedattributes = null;
                }
            }
        }

        /// <summary>
        /// Reads through getextend, which returns an empty string when no node is loaded. So this
        /// getter gives "" where the neighbouring getters give null.
        /// </summary>
        public string confirm_message
        {
            get
            {
                return getextend("Confirm");
            }
            set
            {
                if (this.ifexists == true)
                {
                    addextend("Confirm", value);
                }
            }
        }

        public string transit_url
        {
            get
            {
                if (this.ifexists == true)
                {
                    return getextend("Url");
                }
                else
                    return null;
            }
            set
            {
                if (this.ifexists == true)
                {
                    addextend("Url", value);
                }
            }
        }

        public string from_activityid
        {
            get
            {
                string str_fromactivityid = "";

                if (this.ifexists == true)
                {
                    xmlutil.getattribute(null, obj_xmltransition, "From", out str_fromactivityid);
                    return str_fromactivityid;
                }
                else
                    return null;
            }
            // Writes From only for FlowChart processes. It refuses the string "2" and any value
            // equal to the current To, so a transition cannot start at its own target. Refused
            // values are dropped without notice.
            set
            {
                if (this.ifexists == true)
                {
                    if (this.process_type == (int)processtype.FlowChart)
                    {
                        if (value != "2")
                        {
                            if (value != to_activityid)
                            {
                                xmlutil.setattribute(null, obj_xmltransition, "From", value);
                            }
                        }
                    }
                }
            }
        }

        public string to_activityid
        {
            get
            {
                string str_toactivityid = "";

                if (this.ifexists == true)
                {
                    xmlutil.getattribute(null, obj_xmltransition, "To", out str_toactivityid);
                    return str_toactivityid;
                }
                else
                    return null;
            }
            // Writes To only for FlowChart processes and skips the write when the value already
            // matches. Unlike from_activityid it does not compare against From, so To may be set
            // equal to From.
            set
            {
                if (this.ifexists == true)
                {
                    if (this.process_type == (int)processtype.FlowChart)
                    {
                        if (value != to_activityid)
                        {
                            xmlutil.setattribute(null, obj_xmltransition, "To", value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a new defactivity loaded from the From attribute with this object's context and
        /// shared deffunction, and the caller owns it. Its load result is not checked, so an id
        /// that does not resolve still yields an object.
        /// </summary>
        public defactivity from_activity
        {
            get
            {
                if (this.ifexists == true)
                {
                    string str_activityid = "";
                    xmlutil.getattribute(null, obj_xmltransition, "From", out str_activityid);

                    defactivity oDefAct = new defactivity();
                    oDefAct.db = obj_db;
                    oDefAct.loggedinuser = this.obj_loggedinuser;
                    oDefAct.definitionid = this.definitionid;
                    oDefAct.processid = this.processid;
                    oDefAct.functions = this.obj_function;

                    oDefAct.load(str_activityid);

                    return oDefAct;
                }
                return null;
            }
        }

        /// <summary>
        /// Same as from_activity, but built from the To attribute.
        /// </summary>
        public defactivity to_activity
        {
            get
            {
                if (this.ifexists == true)
                {
                    string str_activityid = "";
                    xmlutil.getattribute(null, obj_xmltransition, "To", out str_activityid);

                    defactivity oDefAct = new defactivity();
                    oDefAct.db = obj_db;
                    oDefAct.loggedinuser = this.obj_loggedinuser;
                    oDefAct.definitionid = this.definitionid;
                    oDefAct.processid = this.processid;
                    oDefAct.functions = this.obj_function;

                    oDefAct.load(str_activityid);

                    return oDefAct;
                }
                return null;
            }
        }

        /// <summary>
        /// Maps the first Condition child's type attribute to a transitioncondition value and
        /// returns it as text; for example "OTHERWISE" gives the Secondary value as a string. A
        /// missing Condition or an unknown type gives "0". Matching is case-sensitive, so
        /// "otherwise" also gives "0".
        /// </summary>
        public string condition_type
        {
            get
            {
                if (this.ifexists == true)
                {
                    string str_conditiontype = "";
                    int int_type = 0;
                    XmlNode obj_conditionnode = null;
                    XmlNodeList obj_nodelist = obj_xmltransition.SelectNodes("Condition");
                    if (obj_nodelist != null && obj_nodelist.Count > 0)
                    {
                        obj_conditionnode = obj_nodelist[0];
                        xmlutil.getattribute(null, obj_conditionnode, "type", out str_conditiontype);

                        if (str_conditiontype == "CONDITION")
                        {
                            int_type = (int)transitioncondition.Primary;
                        }
                        else if (str_conditiontype == "OTHERWISE")
                        {
                            int_type = (int)transitioncondition.Secondary;
                        }
                        else if (str_conditiontype == "EXCEPTION")
                        {
                            int_type = (int)transitioncondition.Exception;
                        }
                        else if (str_conditiontype == "DEFAULTEXCEPTION")
                        {
                            int_type = (int)transitioncondition.DefaultException;
                        }
                    }

                    obj_conditionnode = null;
                    obj_nodelist = null;

                    return int_type.ToString();
                }
                return null;
            }
        }

        /// <summary>
        /// Classifies the stored condition. It is XPRESSION when at least one Condition/Xpression
        /// element exists, otherwise EXPRESSION when the Condition has non-empty text, otherwise
        /// NONE. The Xpression test runs first and wins, so the text check only runs when there are
        /// no Xpression elements.
        /// </summary>
        public int parsetype
        {
            get
            {
                if (this.ifexists == true)
                {
                    XmlNode obj_node = null;
                    XmlNodeList obj_nodelist = null;
                    int ivalue = (int)parsevalue.NONE;

                    obj_function.getxmlnodelist(ref this.obj_xmltransition, "Condition/Xpression", out obj_nodelist);
                    if (obj_nodelist != null && obj_nodelist.Count > 0)
                    {
                        ivalue = (int)parsevalue.XPRESSION;
                    }

                    if (ivalue != (int)parsevalue.XPRESSION)
                    {
                        obj_function.getxmlnode(ref this.obj_xmltransition, "Condition", out obj_node);
                        if (obj_node != null && obj_node.InnerText != "")
                        {
                            ivalue = (int)parsevalue.EXPRESSION;
                        }
                    }

                    obj_node = null;
                    obj_nodelist = null;

                    return ivalue;
                }
                else
                    return (int)parsevalue.NONE;
            }
        }

        /// <summary>
        /// For XPRESSION, joins the OuterXml of every Xpression element into one string that may
        /// hold several root elements side by side. For EXPRESSION, returns the Condition's plain
        /// text. NONE gives an empty string.
        /// </summary>
        public string expression
        {
            get
            {
                if (this.ifexists == true)
                {
                    XmlNodeList obj_nodelist = null;
                    XmlNode obj_node = null;
                    string str_expression = "";
                    int value = this.parsetype;

                    if (value == (int)parsevalue.XPRESSION)
                    {
                        obj_function.getxmlnodelist(ref this.obj_xmltransition, "Condition/Xpression", out obj_nodelist);
                        if (obj_nodelist != null && obj_nodelist.Count > 0)
                        {
                            foreach (XmlNode obj_child in obj_nodelist)
                            {
                                str_expression += obj_child.OuterXml;
                            }
                        }
                    }
                    else if (value == (int)parsevalue.EXPRESSION)
                    {
                        obj_function.getxmlnode(ref this.obj_xmltransition, "Condition", out obj_node);
                        if (obj_node != null)
                            str_expression = obj_node.InnerText;
                    }

                    obj_node = null;
                    obj_nodelist = null;

                    return str_expression;
                }
                else
                    return null;
            }
        }

        public string display_name
        {
            get
            {
                string str_name = "";

                if (this.ifexists == true)
                {
                    xmlutil.getattribute(null, obj_xmltransition, "DisplayName", out str_name);
                    return str_name;
                }
                else
                    return null;
            }
            set
            {
                if (this.ifexists == true)
                {
                    xmlutil.setattribute(null, obj_xmltransition, "DisplayName", value);
                }
            }
        }

        /// <summary>
        /// Without a node this returns approvalnotification.none. With a node, a missing or
        /// unparsable ApprovalType attribute yields 0 rather than that default, because TryParse
        /// overwrites the out value with 0 on failure.
        /// </summary>
        public int approval_type
        {
            get
            {
                int approvaltype = (int)approvalnotification.none;
                if (this.ifexists == true)
                {
                    string str_approvaltype = "";
                    xmlutil.getattribute(null, obj_xmltransition, "ApprovalType", out str_approvaltype);
                    int.TryParse(str_approvaltype, out approvaltype);
                }
                return approvaltype;
            }
            set
            {
                if (this.ifexists == true)
                {
                    xmlutil.setattribute(null, obj_xmltransition, "ApprovalType", value.ToString());
                }
            }
        }

        #region " Load Transition "

        /// <summary>
        /// Returns 0 when the transition is found and -1 otherwise. That includes no deffunction
        /// set, an empty processid or id, or an exception, which is logged through db. On the early
        /// returns obj_xmltransition keeps whatever it held before, so an earlier loaded transition
        /// remains current.
        /// </summary>
        public int load(string str_transitionid)
        {
            int int_return = -1;

            try
            {
                if (this.obj_function != null)
                {
                    if (processid == "" || processid == null)
                    {
                        return int_return;
                    }

                    if (str_transitionid == "" || str_transitionid == null)
                    {
                        return int_return;
                    }

                    // The path is scoped to the WorkflowProcess with the matching Id, so a
                    // transition id that exists only under another process is not found. For
                    // example, processid P1 and id T3 look for Transition[@Id='T3'] under
                    // WorkflowProcess[@Id='P1'].
                    obj_function.getxmlnode("/Package/WorkflowProcesses/WorkflowProcess[@Id='" + processid + "']/Transitions/Transition[@Id='" + str_transitionid + "']",
                                out obj_xmltransition);

                    if (obj_xmltransition != null)
                    {
                        int_return = 0;
                    }
                }
            }
            catch (Exception oerr)
            {
                obj_db.logerror(oerr, "Fendetec.Workflow.Definition.deftransition.load", "");
            }

            return int_return;
        }

        #endregion

        #region " Extended Properties "

        /// <summary>
        /// Returns the ExtendedAttribute node with the given Name under ExtendedAttributes. It
        /// calls xmlutil.appendnode for the container and then for the entry, each with a lookup
        /// path and a true flag. It returns null if the container step yields nothing or if an
        /// exception is logged. The name is encoded the same way as in the lookups of addextend and
        /// getextend.
        /// </summary>
        public XmlNode addextendedattribute(string str_name)
        {
            XmlNode obj_xml = null;
            XmlNode obj_xmlnewattribute = null;

            try
            {
                xmlutil.appendnode((XmlNamespaceManager)null, this.obj_xmltransition, ("<ExtendedAttributes></ExtendedAttributes>"), "ExtendedAttributes", true, out obj_xml);
                if (obj_xml != null)
                {
                    xmlutil.appendnode((XmlNamespaceManager)null, obj_xml, ("<ExtendedAttribute" + glbfunctions.blank + "Name=\"" + glbfunctions.encodexml(str_name) + "\"></ExtendedAttribute>"), "ExtendedAttribute[@Name='" + glbfunctions.encodexml(str_name) + "']", true, out obj_xmlnewattribute);
                }
            }
            catch (Exception oerr)
            {
                obj_db.logerror(oerr, "Fendetec.Workflow.Definition.deftransition.addextendedattribute", "");
            }

            return obj_xmlnewattribute;
        }

        /// <summary>
        /// Replaces one named ExtendedAttribute. A null name or value becomes an empty string, any
        /// entry with that name is deleted, and a new entry with the encoded value is appended. The
        /// ExtendedAttributes container is created when it is absent. For example, ("Confirm",
        /// null) stores an empty Confirm entry.
        /// </summary>
        private void addextend(string str_attribute, string str_vnewdata)
        {
            string str_xml = "";
            XmlNode obj_attributesnode = null;
            XmlNode obj_nodelist = null;

            try
            {
                if (str_attribute == null)
                    str_attribute = "";

                if (str_vnewdata == null)
                    str_vnewdata = "";

                if (ifexists == true)
                {
                    obj_function.getxmlnode(ref obj_xmltransition, "ExtendedAttributes", out obj_attributesnode);
                    if (obj_attributesnode != null)
                    {
                        xmlutil.deletenode(null, obj_attributesnode, "ExtendedAttribute[@Name='" + glbfunctions.encodexml(str_attribute) + "']");

                        str_xml = "<ExtendedAttribute" + glbfunctions.blank + "Name=\"" + glbfunctions.encodexml(str_attribute) + "\">" + glbfunctions.encodexml(str_vnewdata) + "</ExtendedAttribute>";

                        obj_function.appendnode(ref obj_attributesnode, str_xml, "", false, out obj_nodelist);
                    }
                    else
                    {
                        str_xml = "<ExtendedAttributes>";
                        str_xml += "<ExtendedAttribute" + glbfunctions.blank + "Name=\"" + glbfunctions.encodexml(str_attribute) + "\">" + glbfunctions.encodexml(str_vnewdata) + "</ExtendedAttribute>";
                        str_xml += "</ExtendedAttributes>";

                        obj_function.appendnode(ref obj_xmltransition, str_xml, "", false, out obj_nodelist);
                    }

                }
                obj_nodelist = null;
                obj_attributesnode = null;
            }
            catch (Exception oerr)
            {
                obj_db.logerror(oerr, "Fendetec.Workflow.Definition.deftransition.addextend", "");
            }
        }

        /// <summary>
        /// Returns the InnerText of the named ExtendedAttribute. It returns an empty string when no
        /// node is loaded, when there is no such entry, or when an error is logged.
        /// </summary>
        private string getextend(string str_attribute)
        {
            XmlNode obj_node = null;
            string str_vdata = "";

            try
            {
                if (this.ifexists == true)
                {
                    obj_function.getxmlnode(ref this.obj_xmltransition, "ExtendedAttributes/ExtendedAttribute[@Name='" + glbfunctions.encodexml(str_attribute) + "']", out obj_node);
                    if (obj_node != null)
                    {
                        str_vdata = obj_node.InnerText;
                    }
                }

                obj_node = null;
            }
            catch (Exception oerr)
            {
                obj_db.logerror(oerr, "Fendetec.Workflow.Definition.deftransition.getextend", "");
            }

            return str_vdata;
        }

        #endregion

        #region " Save Definition "

        /// <summary>
        /// Persists the whole definition through the deffunction and passes on its result. It
        /// returns -1 when no deffunction is set or when saving throws. The setters only edit XML
        /// in memory, so their changes are lost unless this runs.
        /// </summary>
        public int savedefinition()
        {
            int int_return = -1;

            try
            {
                if (this.obj_function != null)
                {
                    int_return = obj_function.definition_savexml();
                }
            }
            catch (Exception oerr)
            {
                obj_db.logerror(oerr, "Fendetec.Workflow.Definition.deftransition.savedefinition", "");
            }

            return int_return;
        }

        #endregion

        #region " set xml "

        /// <summary>
        /// Appends a raw XML fragment to the transition node and ignores empty or null input.
        /// Within this class only set_condition calls it.
        /// </summary>
        private void set_xml(string str_xml)
        {
            try
            {
                XmlNode obj_node = null;

                if (str_xml != "" && str_xml != null)
                {
                    obj_function.appendnode(ref obj_xmltransition, str_xml, "", false, out obj_node);
                }

                obj_node = null;
            }
            catch (Exception oerr)
            {
                obj_db.logerror(oerr, "Fendetec.Workflow.Definition.deftransition.set_xml", "");
            }
        }

        #endregion

        #region " Constants and Build Expressions "

        /// <summary>
        /// Builds the Condition element text. It writes a Condition tag whose type attribute is
        /// CONDITION, OTHERWISE, EXCEPTION or DEFAULTEXCEPTION, then inserts the expression
        /// unchanged, then adds the closing tag. An unknown type returns an empty string, so the
        /// expression is discarded. For example, Primary with an Xpression child gives a CONDITION
        /// element wrapping that Xpression.
        /// </summary>
        private string transition_setcondition(int int_conditiontype, string str_conditionexpression)
        {
            string str_xmlcond = "";
            try
            {
                if (int_conditiontype == (int)transitioncondition.Primary)
                {
                    str_xmlcond += "<Condition" + glbfunctions.blank + "type" + glbfunctions.equal + glbfunctions.quote + "CONDITION" + glbfunctions.quote + ">";
                }
                else if (int_conditiontype == (int)transitioncondition.Secondary)
                {
                    str_xmlcond += "<Condition" + glbfunctions.blank + "type" + glbfunctions.equal + glbfunctions.quote + "OTHERWISE" + glbfunctions.quote + ">";
                }
                else if (int_conditiontype == (int)transitioncondition.Exception)
                {
                    str_xmlcond += "<Condition" + glbfunctions.blank + "type" + glbfunctions.equal + glbfunctions.quote + "EXCEPTION" + glbfunctions.quote + ">";
                }
                else if (int_conditiontype == (int)transitioncondition.DefaultException)
                {
                    str_xmlcond += "<Condition" + glbfunctions.blank + "type" + glbfunctions.equal + glbfunctions.quote + "DEFAULTEXCEPTION" + glbfunctions.quote + ">";
                }

                // Only a recognised type opened the tag, so the expression and the closing tag are
                // added only in that case.
                if (str_xmlcond != "" && str_xmlcond != null)
                {
                    str_xmlcond += str_conditionexpression;
                    str_xmlcond += "</Condition>";
                }

            }
            catch (Exception oerr)
            {
                obj_db.logerror(oerr, "Fendetec.Workflow.Definition.deftransition.transition_setcondition", "");
            }

            return str_xmlcond;
        }

        /// <summary>
        /// Removes the existing Condition first and then appends the new one. An unrecognised type
        /// therefore leaves the transition with no Condition at all. The type words written here
        /// are the ones condition_type maps back.
        /// </summary>
        public void set_condition(int int_conditiontype, string str_conditionexpression)
        {
            string str_xml = "";
            try
            {
                if (this.ifexists == true)
                {
                    xmlutil.deletenode(null, this.obj_xmltransition, "Condition");
                    str_xml = transition_setcondition(int_conditiontype, str_conditionexpression);
                    if (str_xml != "" && str_xml != null)
                    {
                        set_xml(str_xml);
                    }
                }
            }
            catch (Exception oerr)
            {
                obj_db.logerror(oerr, "Fendetec.Workflow.Definition.deftransition.set_condition", "");
            }
        }

        #endregion

        #region " Delete "

        /// <summary>
        /// Detaches the Transition node from its parent in the in-memory definition; savedefinition
        /// must follow to persist the removal. The field still holds the detached node, so ifexists
        /// stays true and the accessors keep working on a node that is no longer in the document.
        /// </summary>
        public void delete()
        {
            try
            {
                if (ifexists == true)
                {
                    obj_xmltransition.ParentNode.RemoveChild(obj_xmltransition);
                }
            }
            catch (Exception oerr)
            {
                obj_db.logerror(oerr, "Fendetec.Workflow.Definition.deftransition.delete", "");
            }
        }
        #endregion

        #region " Transition Condition "

        /// <summary>
        /// Maps and, or and not, in any letter case, to &amp;&amp;, || and ! for the generated
        /// script. Any other word, including an empty one, maps to an empty string. A null operator
        /// throws at ToLower, is logged, and also gives an empty string.
        /// </summary>
        private string logical_operator(string str_voperator)
        {
            string lstrlogicaloperator = "";

            try
            {
                lstrlogicaloperator = "";

                if (str_voperator.ToLower() == "and")
                {
                    lstrlogicaloperator = "&&";
                }
                else if (str_voperator.ToLower() == "or")
                {
                    lstrlogicaloperator = "||";
                }
                else if (str_voperator.ToLower() == "not")
                {
                    lstrlogicaloperator = "!";
                }

                return lstrlogicaloperator;
            }
            catch (Exception oerr)
            {
                errorlogger.logerror(oerr);
            }

            return lstrlogicaloperator;
        }

        /// <summary>
        /// Loads the published form for a form id and returns its version id. It returns an empty
        /// string when the id is empty, when no published form is found, or when an error is
        /// logged.
        /// </summary>
        private string GetFormVersionID(string str_formid)
        {
            string str_formversionid = "";

            try
            {
                if (str_formid != null && str_formid != "")
                {
                    publishform oform = null;

                    oform = new publishform();
                    oform.db = this.obj_db;
                    oform.loggedinuser = this.obj_loggedinuser;

                    oform.loadby_form(str_formid);
                    if (oform.ifexists == true)
                    {
                        str_formversionid = oform.versionid;
                    }
                    oform.Dispose();
                    oform = null;

                    return str_formversionid;
                }
            }
            catch (Exception oerr)
            {
                errorlogger.logerror(oerr);
            }

            return str_formversionid;
        }

        /// <summary>
        /// Each Xpression, such as Form1.Amount&gt;100, is split at its first run of comparison
        /// characters. The left side is looked up among known parameter ids to get its data type,
        /// and buildquery renders one comparison. Comparisons are joined into if(...){return true;}
        /// else {return false;}. The method returns -1 on failure and otherwise the last result
        /// obtained; the script stays empty when nothing converts.
        /// </summary>
        public int convert_conditions(out string str_convertscript)
        {
            str_convertscript = "";

            int int_return = -1;
            defformlist obj_formlist = null;

            string str_parametervalue = "";
            string str_operator = "";
            string str_checkvalue = "";
            string str_instancefield = "";
            string str_querybuild = "";
            string str_regexpression = "";
            string str_matchexp = "";
            string str_parameters = "";
            string str_formversionid = "";

            XmlDocument obj_xmldoc = null;

            try
            {
                str_parametervalue = this.expression;
                defprocess obj_process = this.getprocess;
                // int_return takes getforms' result first. If no comparison is built later, that
                // value is what the method returns.
                int_return = obj_process.getforms(out obj_formlist);
                obj_process.Dispose();

                if (obj_formlist != null)
                {
                    // Builds a quoted, comma-separated list for the SQL IN clause and doubles
                    // single quotes; form ids A and x'y become 'A','x''y'. Empty ids are skipped.
                    foreach (defform obj_form in obj_formlist)
                    {
                        string str_versionid = obj_form.formid;
                        if (str_versionid != "" && str_versionid != null)
                        {
                            if (str_formversionid != "" && str_formversionid != null)
                            {
                                str_formversionid += ",";
                            }

                            str_formversionid += "'" + str_versionid.Replace("'", "''") + "'";
                        }
                    }
                }

                // The first query part is always present. The form parameter part is added with
                // union all only when at least one form id was collected, so the IN list is never
                // empty.
                str_parameters = "select parameter_id,parameter_datatype from " + obj_db.defaultdb + "portal_sys_parameters portal_sys_parameters " + obj_db.nolock + " where object_type='9001'";
                //Get form parameters
                if (str_formversionid != "" && str_formversionid != null)
                {
                    str_parameters += " union all ";
                    str_parameters += "select parameter_id,parameter_datatype from " + obj_db.configdb + "form_parameter  form_parameter  " + obj_db.nolock + " where form_version_id in (" + str_formversionid + ")";
                }


                DataSet obj_parameterset = null;
                obj_db.GetDataSet(str_parameters, out obj_parameterset);

                // Character class matching a run of =, > and < characters. The first run found in
                // an Xpression is taken as its comparison operator, so <>, >= and <= are picked up
                // whole.
                str_regexpression = "[\\=\\>=\\>\\<=\\<\\<>]+";

                if (str_parametervalue != "" && str_parametervalue != null)
                {
                    // Wrapping the expression in a condition root turns the several top-level
                    // Xpression elements from expression into one document that can be parsed. An
                    // EXPRESSION-type condition is plain text, yields no Xpression nodes here, and
                    // so produces no script.
                    str_parametervalue = "<condition>" + str_parametervalue + "</condition>";
                    obj_xmldoc = new XmlDocument();
                    obj_xmldoc.LoadXml(str_parametervalue);
                    if (obj_xmldoc.HasChildNodes)
                    {
                        XmlNodeList obj_list = obj_xmldoc.SelectNodes("condition/Xpression");
                        int i = 0;
                        foreach (XmlNode obj_node in obj_list)
                        {
                            str_parametervalue = "";
                            str_operator = "";
                            str_parametervalue = obj_node.InnerText;
                            xmlutil.getattribute(null, obj_node, "operator", out str_operator);
                            // The first Xpression's operator is never used, because that Xpression
                            // starts the expression. Later ones with an empty operator attribute
                            // default to and.
                            if (i > 0 && str_operator != null && str_operator == "")
                            {
                                str_operator = "and";
                            }

                            MatchCollection lstrexp = Regex.Matches(str_parametervalue, str_regexpression);

                            if (lstrexp.Count > 0)
                            {
                                str_matchexp = lstrexp[0].Value.ToString();
                                // The matched operator text is spliced into a second pattern that
                                // splits the Xpression into parameter and value. The parameter
                                // group is greedy, so a.b>c>d gives parameter a.b>c and value d.
                                // Both sides are trimmed, so "Form1.Amount > 100" gives
                                // Form1.Amount and 100.
                                string lstrregexp = "(?<parameter>.*)" + lstrexp[0].Value + "(?<value>.*)";
                                Match lmatch = Regex.Match(str_parametervalue, lstrregexp);
                                if (lmatch.Success)
                                {
                                    str_parameters = lmatch.Groups["parameter"].Value.ToString().Trim();
                                    str_checkvalue = lmatch.Groups["value"].Value.ToString().Trim();

                                    // Parameters missing from the loaded parameter set are skipped
                                    // without notice, and so is their joining operator. Column 1
                                    // of the row is parameter_datatype, the second selected
                                    // column.
                                    DataRow[] lrecords = obj_parameterset.Tables[0].Select("parameter_id='" + str_parameters.Trim().Replace("'", "''") + "'");
                                    if (lrecords != null && lrecords.Length >= 1)
                                    {
                                        string datatype = "";
                                        datatype = lrecords[0][1].ToString();

                                        // A failed buildquery, for instance a parameter without a
                                        // dot, ends the whole conversion with -1 and an empty
                                        // script, because str_convertscript is only filled after
                                        // the loop.
                                        int_return = buildquery(str_parameters, str_matchexp, str_checkvalue, datatype, out str_querybuild);
                                        if (int_return == -1)
                                        {
                                            return int_return;
                                        }

                                        if (str_instancefield == "")
                                        {
                                            str_instancefield = str_querybuild;
                                        }
                                        else
                                        {
                                            // Example: Form1.Amount>100 followed by Form1.Code=x
                                            // with operator or yields the first comparison, then
                                            // ||, then the second comparison, separated by
                                            // glbfunctions.blank.
                                            str_instancefield = str_instancefield + glbfunctions.blank + this.logical_operator(str_operator) + glbfunctions.blank + str_querybuild;
                                        }

                                    }
                                }

                            }

                            i++;
                        }
                    }
                    obj_xmldoc = null;
                }

                if (str_instancefield != null && str_instancefield != "")
                {
                    str_convertscript += "if(" + str_instancefield + ")" + Environment.NewLine;
                    str_convertscript += "{return true;}" + Environment.NewLine;
                    str_convertscript += "else " + Environment.NewLine;
                    str_convertscript += "{return false;} " + Environment.NewLine;
                }
            }
            catch (Exception oerr)
            {
                errorlogger.logerror(oerr);
                int_return = -1;
            }

            return int_return;
        }

        /// <summary>
        /// Splits the parameter at its last dot into form instance and field id; the instance group
        /// is greedy, so a.b.c gives a.b and c. It then renders
        /// document.forms[..].elements[..].value compared with the check value, quoting names with
        /// script_seperator. Returns -1 with an empty result when there is no dot.
        /// </summary>
        private int buildquery(string str_parameter, string str_operator, string str_checkvalue, string data_type, out string str_querybuild)
        {
            str_querybuild = "";
            int int_return = -1;


            string str_queryvalues = "";
            string str_paramid = "";
            string str_instance = "";


            try
            {
                string str_scriptseperator = script_seperator;
                string lstrparam = "(?<instance>.*)\\.(?<paramid>.*)";
                Match lmatchparam = Regex.Match(str_parameter, lstrparam);

                if (lmatchparam.Success)
                {
                    str_instance = lmatchparam.Groups["instance"].Value.ToString();
                    str_paramid = lmatchparam.Groups["paramid"].Value.ToString();

                    // Data types are compared as strings because the parameter set's column is
                    // read as text. Number types wrap the field in System.Convert.ToDecimal and
                    // leave the check value unquoted, while every other type quotes it.
                    if (data_type == ((int)datatype.number).ToString())
                    {
                        str_queryvalues = "System.Convert.ToDecimal(document.forms[" + str_scriptseperator + str_instance.Trim() + str_scriptseperator + "].elements[" + str_scriptseperator + str_paramid.Trim() + str_scriptseperator + "].value)" + equal_operator(data_type, str_operator) + str_checkvalue + glbvbscript.empty;
                    }
                    else
                    {
                        str_queryvalues = "document.forms[" + str_scriptseperator + str_instance.Trim() + str_scriptseperator + "].elements[" + str_scriptseperator + str_paramid.Trim() + str_scriptseperator + "].value" + equal_operator(data_type, str_operator) + str_scriptseperator + str_checkvalue + str_scriptseperator + glbvbscript.empty;        
                    }

                    str_querybuild = str_queryvalues;
                    int_return = 0;

                }
            }
            catch (Exception oerr)
            {
                errorlogger.logerror(oerr);
                int_return = -1;
            }

            return int_return;
        }

        /// <summary>
        /// For characters data, &lt;&gt; becomes glbfunctions.exclamation followed by
        /// glbfunctions.equal, and equal becomes ==. Any other operator throws, and the catch below
        /// logs it and returns the operator unchanged, since lstroperator was set before the throw.
        /// For other types, &lt;&gt; and equal convert the same way and everything else, such as
        /// &gt;=, passes through.
        /// </summary>
        private string equal_operator(string data_type, string str_voperator)
        {
            string lstroperator = "";
            try
            {
                lstroperator = str_voperator;
                if (data_type == ((int)datatype.characters).ToString())
                {
                    if (str_voperator.ToLower() == "<>")
                    {
                        lstroperator = glbfunctions.exclamation + glbfunctions.equal;
                    }
                    else if (str_voperator.ToLower() == glbfunctions.equal)
                    {
                        lstroperator = "==";
                    }
                    else
                    {
                        throw new Exception("Operator " + str_voperator + " not supported in strings");
                    }
                }
                else
                {
                    if (str_voperator.ToLower() == "<>")
                    {
                        lstroperator = glbfunctions.exclamation + glbfunctions.equal;
                    }
                    else if (str_voperator.ToLower() == glbfunctions.equal)
                    {
                        lstroperator = "" + glbfunctions.equal + "" + glbfunctions.equal + "";
                    }
                    else
                    {
                        lstroperator = str_voperator;
                    }
                }

                return lstroperator;
            }
            catch (Exception oerr)
            {
                errorlogger.logerror(oerr);
            }
            return lstroperator;
        }

        #endregion

        #region " Dispose "

        /// <summary>
        /// Releases owned state once and suppresses the finalizer, since Dispose(true) already did
        /// its work.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the deffunction only when initialise_function created it, leaving one shared
        /// through the functions setter to its owner, then clears all references. A call with
        /// false, as from the finalizer, changes nothing and leaves IsDisposed false.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    if (this.initialisation == true)
                    {
                        if (this.obj_function != null)
                        {
                            obj_function.Dispose();
                        }
                    }

                    this.obj_function = null;
                    this.obj_xmltransition = null;
                    this.obj_loggedinuser = null;
                    this.obj_db = null;

                    IsDisposed = true;
                }
            }
        }

        ~deftransition()
        {
            Dispose(false);
        }
        #endregion

    }

}
