/*
 * Wraps one Activity element of a workflow package definition and exposes its attributes and child
 * elements as typed properties that read and rewrite that XmlNode in place. Callers set db,
 * loggedinuser, definitionid, versionno and processid, then call initialise_function (or assign
 * functions) before load, which finds the node by process id and activity id. Every accessor is
 * guarded by ifexists, so an unloaded or deleted activity yields defaults and setters do nothing.
 * Setters usually delete the old child element and append freshly built markup through setxml.
 * Child objects such as subflows, tools, forms, exceptions, deadlines and scripts are handed the
 * same db, user, ids and deffunction helper, so they all edit one shared document.
 */
#region Imports
using System;
using System.Xml;
using Fendetec.Util;
using Fendetec.Security;
#endregion

namespace Fendetec.Workflow.Definition
{
    /// <summary>	
    /// This class represents the Activity definition. 
    /// Contains all the properties associated with a activity as defined in the schema.
    /// </summary>	
    public class defactivity : IDisposable
    {
        #region variable declarations
        /// <summary>
        /// Shared helper that performs every XML lookup, insert and delete here through getxmlnode,
        /// addelement, addelement_ifnotexists and deletenode. It is created by initialise_function
        /// or supplied through functions, and it is passed on to each child definition object.
        /// </summary>
        private deffunction obj_function;
        /// <summary>
        /// The Activity element being edited. Null means nothing is loaded or the activity has been
        /// deleted or closed; ifexists tests exactly this reference.
        /// </summary>
        private XmlNode obj_activitynode;
        private string str_definitionid = "";
        private string str_processid = "";
        private karomidb obj_db;
        private user obj_user;
        /// <summary>
        /// Guards Dispose(bool) so that the cleanup block runs at most once.
        /// </summary>
        private bool IsDisposed = false;
        /// <summary>
        /// Set only by initialise_function. Dispose uses it to decide whether this object created
        /// obj_function and so must dispose it; a helper assigned through functions leaves this
        /// false.
        /// </summary>
        private bool initialisation = false;
        private int int_loaded = 0;
        /// <summary>
        /// Filled by parsescript when runscript rejects a script, and read back through
        /// parsemessage.
        /// </summary>
        private string str_parsemessage = "";
        /// <summary>
        /// Write-only through versionno and copied into the new deffunction by initialise_function,
        /// so it must be assigned before that call to have any effect.
        /// </summary>
        private int int_versionno = 0;
        #endregion

        #region Constructor and Destructor
        /// <summary>	
        /// Constructor for the class. Initialisation code is written here.
        /// </summary>	
        public defactivity() { }
        #endregion

        #region Public Properties

        /// <summary>	
        /// Get/ Set karomidb object
        /// </summary>	
        public karomidb db
        {
            get 
            {
                // Every catch block in this class logs through this object, so it must be set
                // before any method that can throw is called.
                return obj_db;
            }
            set 
            {
                obj_db = value;
            }
        }

        /// <summary>	
        /// Get/ Set user
        /// </summary>	
        public user loggedinuser
        {
            get 
            {
                // Handed unchanged to each child definition object that this class creates.
                return obj_user;
            }
            set 
            {
                obj_user = value;
            }
        }

        /// <summary>	
        /// Get/ Set deffunction
        /// </summary>	
        public deffunction functions
        {
            get 
            {
                return obj_function;
            }
            set 
            {
                // Assigning a helper here shares it without setting initialisation, so Dispose
                // will not dispose it; the supplier keeps ownership.
                obj_function = value;
            }
        }

        /// <summary>	
        /// Get/ Set activity xml node
        /// </summary>	
        public XmlNode xmlactivity
        {
            get 
            {
                return obj_activitynode;
            }
            set 
            {
                // Lets a caller attach an Activity node directly instead of locating it with load;
                // ifexists and every accessor then work on this node.
                obj_activitynode = value;
            }
        }

        /// <summary>	
        /// Get/ Set definitionid
        /// </summary>	
        public string definitionid
        {
            get 
            {
                return str_definitionid;
            }
            set 
            {
                // Copied into the deffunction built by initialise_function and into every child
                // object, so set it before either is used.
                str_definitionid = value;
            }
        }

        /// <summary>	
        /// Get/ Set processid
        /// </summary>	
        public string processid
        {
            get 
            {
                return str_processid;
            }
            set 
            {
                // load refuses to search when this is null or empty, and it becomes part of the
                // absolute XPath that load builds.
                str_processid = value;
            }
        }

        /// <summary>	
        /// Get/ Set parse message
        /// </summary>	
        public string parsemessage
        {
            get 
            {
                return str_parsemessage;
            }
            set 
            {
                str_parsemessage = value;
            }
        }

        /// <summary>	
        /// Set version number
        /// </summary>	
        public int versionno
        {
            set 
            {
                // There is no getter; the value is only consumed by initialise_function.
                int_versionno = value;
            }
        }

        /// <summary>	
        /// Initialise the definition functions
        /// </summary>	
        public void initialise_function()
        {
            // Builds a new helper and replaces any existing reference without disposing it. The
            // db, user, definition id and version are copied in before loaddefinition so the
            // helper has them when it loads the definition.
            obj_function = new deffunction();
            obj_function.db = obj_db;
            obj_function.loggedinuser = obj_user;
            obj_function.definitionid = definitionid;
            obj_function.versionno = int_versionno;
            obj_function.loaddefinition();
            // Marks the helper as owned by this instance so that Dispose releases it.
            initialisation = true;
        }

        /// <summary>	
        /// Get - check existance of the activity
        /// </summary>	
        public bool ifexists
        {
            get 
            {
                bool blnExists = false;
                // Checks only that a node reference is held; it does not verify that the node is
                // still attached to the document.
                if (obj_activitynode != null)
                {
                    blnExists = true;
                }
                return blnExists;
            }
        }

        /// <summary>	
        /// Get - returns Id of the activity
        /// </summary>	
        public string activityid
        {
            get 
            {
                string str_activityid = "";
                if (ifexists)
                {
                    // Read live from the Id attribute on each access, and empty when nothing is
                    // loaded. Several guards below compare this value to "1" and "2" to keep those
                    // two activities out of certain edits.
                    xmlutil.getattribute(null, obj_activitynode, "Id", out str_activityid);
                }
                return str_activityid;
            }
        }

        /// <summary>	
        /// Get/ Set the activity name
        /// </summary>	
        public string name
        {
            get 
            {
                string str_name = "";
                if (ifexists)
                {
                    // An empty string is returned when the Name attribute is absent or no activity
                    // is loaded.
                    xmlutil.getattribute(null, obj_activitynode, "Name", out str_name);
                }
                return str_name;
            }
            set 
            {
                if (ifexists)
                {
                    // The attribute is written only when a node is loaded; otherwise the
                    // assignment is silently dropped.
                    xmlutil.setattribute(null, obj_activitynode, "Name", value);
                }
            }
        }

        /// <summary>	
        /// Get - activity definition as xml
        /// </summary>	
        public string xml
        {
            get 
            {
                string str_activityxml = "";
                if (ifexists)
                {
                    // OuterXml includes the Activity element itself together with all of its
                    // children, not just its content.
                    str_activityxml = obj_activitynode.OuterXml;
                }
                return str_activityxml;
            }
        }

        /// <summary>	
        /// Get - returns the activity access level
        /// </summary>	
        public int accesslevel
        {
            get
            {
                int activity_accesslevel_type = 0;
                string str_accesslevel = "";
                if (ifexists)
                {
                    // The comparison is exact and case sensitive: "PUBLIC" or "PRIVATE" map to the
                    // enum, while "public", an unknown text or a missing attribute all return 0.
                    xmlutil.getattribute(null, obj_activitynode, "AccessLevel", out str_accesslevel);
                    if (str_accesslevel == "PUBLIC")
                    {
                        activity_accesslevel_type = (int)defindicator.enumactivity_accesslevel_type.PUBLIC;
                    }
                    else if (str_accesslevel == "PRIVATE")
                    {
                        activity_accesslevel_type = (int)defindicator.enumactivity_accesslevel_type.PRIVATE;
                    }
                }
                return activity_accesslevel_type;
            }
        }

        /// <summary>	
        /// Get - returns if the activity is a main activity
        /// </summary>	
        public bool ismain
        {
            get
            {
                bool blnmain = false;
                if (ifexists)
                {
                    // Only PUBLIC makes this true, so PRIVATE, an unknown value and an unloaded
                    // node all return false. Each comparison calls accesslevel again, which
                    // re-reads the attribute.
                    if (accesslevel == (int)defindicator.enumactivity_accesslevel_type.PUBLIC)
                    {
                        blnmain = true;
                    }
                    else if (accesslevel == (int)defindicator.enumactivity_accesslevel_type.PRIVATE)
                    {
                        blnmain = false;
                    }
                }
                return blnmain;
            }
        }

        /// <summary>	
        /// Get/ Set duration unit
        /// </summary>	
        public int durationunit
        {
            get 
            {
                string str_durationunit = "";
                int int_durationunit = 0;
                if (ifexists)
                {
                    // The single-letter codes are matched case sensitively: "h" gives HOURS, "D"
                    // gives DAYS, "W" gives WEEKS and "m" gives MINUTES. A code such as "d" or "M"
                    // therefore returns 0.
                    xmlutil.getattribute(null, obj_activitynode, "DurationUnit", out str_durationunit);
                    if (str_durationunit == "h")
                    {
                        int_durationunit = (int)defindicator.enumactivity_duration_type.HOURS;
                    }
                    else if (str_durationunit == "D")
                    {
                        int_durationunit = (int)defindicator.enumactivity_duration_type.DAYS;
                    }
                    else if (str_durationunit == "W")
                    {
                        int_durationunit = (int)defindicator.enumactivity_duration_type.WEEKS;
                    }
                    else if (str_durationunit == "m")
                    {
                        int_durationunit = (int)defindicator.enumactivity_duration_type.MINUTES;
                    }
                }
                return int_durationunit;
            }
            set 
            {
                int activity_timeunit_type = value;
                string str_durationtype = "";
                // durationtype is the inverse of the getter's mapping. For a value outside the
                // four known units it returns "", and that empty text is still written as the
                // attribute.
                str_durationtype = durationtype(activity_timeunit_type);
                if (ifexists)
                {
                    xmlutil.setattribute(null, obj_activitynode, "DurationUnit", str_durationtype);
                }
            }
        }

        /// <summary>	
        /// Get/ Set activity execution type
        /// </summary>	
        public int execution_type
        {
            get
            {
                string str_exectype = "";
                int int_activity_exectype = 0;
                if (ifexists)
                {
                    // Accepts exactly "SYNCHR" or "ASYNCHR". Any other text or a missing attribute
                    // returns 0.
                    xmlutil.getattribute(null, obj_activitynode, "Execution", out str_exectype);
                    if (str_exectype == "SYNCHR")
                    {
                        int_activity_exectype = (int)defindicator.enumexec_mode.SYNCHRONOUS;
                    }
                    else if (str_exectype == "ASYNCHR")
                    {
                        int_activity_exectype = (int)defindicator.enumexec_mode.ASYNCHRONOUS;
                    }
                }
                return int_activity_exectype;
            }
            set
            {
                if (ifexists)
                {
                    int exec_type = value;
                    // The attribute is written only when the value actually changes. An int that
                    // is neither SYNCHRONOUS nor ASYNCHRONOUS leaves the attribute untouched.
                    if (execution_type != exec_type)
                    {
                        if (exec_type == (int)defindicator.enumexec_mode.SYNCHRONOUS)
                        {
                            xmlutil.setattribute(null, obj_activitynode, "Execution", "SYNCHR");
                        }
                        else if (exec_type == (int)defindicator.enumexec_mode.ASYNCHRONOUS)
                        {
                            xmlutil.setattribute(null, obj_activitynode, "Execution", "ASYNCHR");
                        }
                    }
                }
            }
        }

        /// <summary>	
        /// Get/ Set activity type
        /// </summary>	
        public int atype
        {
            get 
            {
                int activity_type = 0;
                if (ifexists)
                {
                    // The direct children are tested in the order Implementation, Route,
                    // BlockActivity, and the first one present decides the type. A node that has
                    // none of them returns 0.
                    if (obj_activitynode.SelectNodes("Implementation").Count > 0)
                    {
                        activity_type = (int)defindicator.enumactivity_type.TASK;
                    }
                    else if (obj_activitynode.SelectNodes("Route").Count > 0)
                    {
                        activity_type = (int)defindicator.enumactivity_type.ROUTE;
                    }
                    else if (obj_activitynode.SelectNodes("BlockActivity").Count > 0)
                    {
                        activity_type = (int)defindicator.enumactivity_type.BLOCKACTIVITY;
                    }
                }
                return activity_type;
            }
            set 
            {
                // Changing the type first tears down the old type's child element and its
                // dependent data, then appends an empty element for the new type. If the value is
                // unknown, activitysettype returns "" and setxml skips it, so the old type is
                // removed and atype then reads 0.
                int int_previousvalue;
                string str_activityxml = "";
                if (ifexists)
                {
                    // The current type is captured before any deletion, because atype is derived
                    // from the very children that are about to be removed.
                    int_previousvalue = atype;
                    if (int_previousvalue != value)
                    {
                        if (int_previousvalue == (int)defindicator.enumactivity_type.TASK)
                        {
                            //delete participant, implementation details
                            int int_implementation = implementation;
                            if (int_implementation == (int)defindicator.enumactivity_implement_type.SUBFLOW)
                            {
                                deletesubflow();
                            }
                            if (int_implementation == (int)defindicator.enumactivity_implement_type.TASK)
                            {
                                // A plain TASK implementation keeps its participants in a
                                // Performer sibling of Implementation, so that element has to be
                                // removed separately.
                                deleteelements("Performer");
                            }
                            deleteelements("Implementation");
                        }
                        else if (int_previousvalue == (int)defindicator.enumactivity_type.ROUTE)
                        {
                            deleteelements("Route");
                        }
                        else if (int_previousvalue == (int)defindicator.enumactivity_type.BLOCKACTIVITY)
                        {
                            deleteelements("BlockActivity");
                        }
                        // activitysettype returns an empty marker element for the new type. setxml
                        // appends it as the last child of the Activity node.
                        str_activityxml = activitysettype(value);
                        setxml(str_activityxml);
                    }
                }
            }
        }

        /// <summary>	
        /// Get the incoming activity/activities ids
        /// </summary>
        public string dependson
        {
            get 
            {
                string str_value = "";
                if (ifexists)
                {
                    // Activity "1" never queries the helper and always reports no predecessors.
                    // Other activities get the value computed by deffunction.get_depends_on from
                    // the process rather than from the depends_on attribute.
                    if (activityid != "1")
                    {
                        str_value = obj_function.get_depends_on(processid, activityid);
                    }
                }
                return str_value;
            }
            set 
            {
                string str_value = value;
                if (ifexists)
                {
                    // The setter stores the value in the depends_on attribute, which the getter
                    // does not read.
                    xmlutil.setattribute(null, obj_activitynode, "depends_on", str_value);
                }
            }
        }


        /// <summary>	
        /// Get/ Set start mode - (Automatic/ Manual)
        /// </summary>
        public int startmode
        {
            get
            {
                int startmode = 0;
                if (ifexists)
                {
                    // getmode returns AUTOMATIC, MANUAL or 0 depending on what the StartMode child
                    // contains.
                    startmode = getmode("StartMode");
                }
                return startmode;
            }
            set 
            {
                if (ifexists)
                {
                    // setmode rewrites StartMode only when the requested mode differs from the
                    // current one.
                    setmode("StartMode", value);
                }
            }
        }

        /// <summary>	
        /// Get - is the activity milestone or not
        /// </summary>	
        public bool ismilestone
        {
            get
            {
                bool blnValue = false;
                XmlNodeList xml_nodeset = null;
                if (ifexists)
                {
                    // Any Milestone child counts, and an empty element is enough to make this
                    // true.
                    obj_function.getelementcol(ref obj_activitynode, "Milestone", out xml_nodeset);
                    if (xml_nodeset != null && xml_nodeset.Count > 0)
                    {
                        blnValue = true;
                    }
                    xml_nodeset = null;
                }
                return blnValue;
            }
            set 
            {
                if (ifexists)
                {
                    bool blnValue = value;
                    // Existing Milestone elements are always removed first, so setting true twice
                    // still leaves a single marker, and setting false leaves none.
                    deleteelements("Milestone");
                    if (blnValue == true)
                    {
                      setxml("<Milestone />");
                    }
                }
            }
        }

        /// <summary>	
        /// Get/ Set finish mode - (Automatic/ Manual)
        /// </summary>
        public int finishmode
        {
            get 
            {
                int finishmode = 0;
                if (ifexists)
                {
                    finishmode = getmode("FinishMode");
                }
                return finishmode;
            }
            set
            {
                if (ifexists)
                {
                    setmode("FinishMode", value);
                }
            }
        }

        /// <summary>	
        /// Get - the priority of the activity
        /// </summary>	
        public string priority
        {
            get 
            {
                string str_priority = "";
                if (ifexists)
                {
                    // This is the text content of the Priority child, or "" when it is absent. The
                    // property has no setter.
                    str_priority = elementvalue("Priority");
                }
                return str_priority;
            }
        }

        /// <summary>	
        /// Get/ Set description of the activity
        /// </summary>			
        public string description
        {
            get
            {
                string str_description = "";
                if (ifexists)
                {
                    str_description = elementvalue("Description");
                }
                return str_description;
            }
            set 
            {
                string str_xml = "";
                if (ifexists)
                {
                    // The old Description is removed before the new one is appended, so at most
                    // one remains. activitydescription always wraps the value, so even an empty
                    // value writes an empty Description element.
                    deleteelements("Description");
                    // The text is encoded through glbfunctions.encodexml so that markup characters
                    // in a description do not break the parsed XML.
                    str_xml = activitydescription(value);
                    if (str_xml != "" && str_xml != null)
                    {
                        setxml(str_xml);
                    }
                }
            }
        }

        /// <summary>	
        /// Get/ Set duration limit of the activity
        /// </summary>	
        public string limit
        {
            get
            {
                string str_limit = "";
                if (ifexists)
                {
                    str_limit = elementvalue("Limit");
                }
                return str_limit;
            }
            set 
            {
                string str_xml = "";
                string str_value = value;
                if (ifexists)
                {
                    // The existing Limit is removed first. int.TryParse turns any non-integer into
                    // 0, so "12" becomes <Limit>12</Limit> while "abc" or "1.5" become
                    // <Limit>0</Limit>.
                    deleteelements("Limit");
                    int int_limit = 0;
                    int.TryParse(str_value, out int_limit);
                    str_xml = durationlimit(int_limit);
                    if (str_xml != "" && str_xml != null)
                    {
                        setxml(str_xml);
                    }
                }
            }
        }

        /// <summary>	
        /// Get/ Set participants for the activity
        /// </summary>	
        public string participant
        {
            get 
            {
                string str_participantid = "";
                if (ifexists)
                {
                    // Returns the raw text of the Performer element, whatever list format it was
                    // stored in.
                    str_participantid = elementvalue("Performer");
                }
                return str_participantid;
            }
            set 
            {
                string str_value = value;
                string str_xml = "";
                // Activities "1" and "2" are skipped, and the Performer is rewritten only when the
                // implementation is TASK. The value goes into the markup as is, so it must already
                // be valid element text.
                if (ifexists && activityid != "1" && activityid != "2")
                {
                    int int_implementation = implementation;
                    if (int_implementation == (int)defindicator.enumactivity_implement_type.TASK)
                    {
                        deleteelements("Performer");
                        str_xml = "<Performer>" + str_value + "</Performer>";
                        if (str_xml != "" && str_xml != null)
                        {
                            setxml(str_xml);
                        }
                    }
                }
            }
        }

        /// <summary>	
        /// Get/ Set process owner
        /// </summary>	
        public string processowner
        {
            get
            {
                string str_processowner = "";
                if (ifexists)
                {
                    // Reads the same Performer element as participant. getprocessowner instead
                    // reads the Userid under the ProcessOwner extended attribute.
                    str_processowner = elementvalue("Performer");
                }
                return str_processowner;
            }
            set
            {
                // The markup is built before the guard but is used only when the activity is
                // loaded, is not "1" or "2", and has a TASK implementation.
                string str_xml = "<Performer>" + value + "</Performer>";
                if (ifexists && activityid != "1" && activityid != "2")
                {
                    int int_implementation = implementation;
                    if (int_implementation == (int)defindicator.enumactivity_implement_type.TASK)
                    {
                        deleteelements("Performer");
                        if (str_xml != "" && str_xml != null)
                        {
                            setxml(str_xml);
                        }
                    }
                }
            }
        }

        /// <summary>	
        /// Get/ Set activity implementation type
        /// </summary>	
        public int implementation
        {
            get
            {
                XmlNode implementation_xml = null;
                int int_implementation = 0;
                // Only TASK activities have an Implementation element, so every other activity
                // type returns 0.
                if (ifexists && atype == (int)defindicator.enumactivity_type.TASK)
                {
                    obj_function.getxmlnode(ref obj_activitynode, "Implementation", out implementation_xml);
                    if (implementation_xml != null)
                    {
                        // The marker children are tested in the order No, Tool, SubFlow, WorkFlow,
                        // ExcelUpload, and the first match wins. A <No/> marker means the TASK
                        // implementation, that is, work done by performers.
                        if (implementation_xml.SelectNodes("No").Count > 0)
                        {
                            int_implementation = (int)defindicator.enumactivity_implement_type.TASK;
                        }
                        else if (implementation_xml.SelectNodes("Tool").Count > 0)
                        {
                            int_implementation = (int)defindicator.enumactivity_implement_type.TOOL;
                        }
                        else if (implementation_xml.SelectNodes("SubFlow").Count > 0)
                        {
                            int_implementation = (int)defindicator.enumactivity_implement_type.SUBFLOW;
                        }
                        else if (implementation_xml.SelectNodes("WorkFlow").Count > 0)
                        {
                            int_implementation = (int)defindicator.enumactivity_implement_type.WORKFLOW;
                        }
                        else if (implementation_xml.SelectNodes("ExcelUpload").Count > 0)
                        {
                            int_implementation = (int)defindicator.enumactivity_implement_type.EXCELUPLOAD;
                        }
                    }
                    implementation_xml = null;
                }
                return int_implementation;
            }
            set 
            {
                string str_activityxml = null;
                XmlNode implementation_xml = null;
                XmlNode tempnode = null;
                // Applies only to TASK activities whose implementation actually changes. The old
                // marker and its dependent data are removed, then the new marker from
                // set_implementation is appended under Implementation.
                if (ifexists && atype == (int)defindicator.enumactivity_type.TASK)
                {
                    int int_existingimp = implementation;
                    if (int_existingimp != value)
                    {
                        obj_function.getxmlnode(ref obj_activitynode, "Implementation", out implementation_xml);
                        if (implementation_xml != null)
                        {
                            //delete existing elements
                            if (int_existingimp == (int)defindicator.enumactivity_implement_type.TOOL)
                            {
                                // For the remaining kinds, the old marker is deleted from inside
                                // Implementation. SUBFLOW and WORKFLOW go through deletesubflow or
                                // deleteworkflow so that the child definition's own delete runs.
                                obj_function.deletenode(ref implementation_xml, "Tool");
                            }
                            else if (int_existingimp == (int)defindicator.enumactivity_implement_type.SUBFLOW)
                            {
                                deletesubflow();
                            }
                            else if (int_existingimp == (int)defindicator.enumactivity_implement_type.TASK)
                            {
                                // Leaving the TASK implementation also drops the Performer
                                // sibling, so participants do not linger on a non-task
                                // implementation.
                                obj_function.deletenode(ref obj_activitynode, "Performer");
                                obj_function.deletenode(ref implementation_xml, "No");
                            }
                            else if (int_existingimp == (int)defindicator.enumactivity_implement_type.WORKFLOW)
                            {
                                deleteworkflow();
                            }
                            else if (int_existingimp == (int)defindicator.enumactivity_implement_type.EXCELUPLOAD)
                            {
                                obj_function.deletenode(ref implementation_xml, "ExcelUpload");
                            }
                        }
                        // set_implementation returns "" for an unknown value; the old marker has
                        // already been removed by then.
                        set_implementation(value, out str_activityxml);
                        obj_function.addelement(ref implementation_xml, str_activityxml, out tempnode);
                        tempnode = null;
                        implementation_xml = null;
                    }
                }
            }
        }

        /// <summary>	
        /// Get - is the implementation type subflow
        /// </summary>	
        public bool issubflow
        {
            get 
            {
                bool blnValue = false;
                // Equivalent to implementation == SUBFLOW, which already implies a loaded TASK
                // activity.
                if (ifexists && implementation == (int)defindicator.enumactivity_implement_type.SUBFLOW)
                {
                    blnValue = true;
                }
                return blnValue;
            }
        }

        /// <summary>	
        /// Get - is the implementation type workflow
        /// </summary>
        public bool isworkflow
        {
            get
            {
                bool blnValue = false;
                // Equivalent to implementation == WORKFLOW, which already implies a loaded TASK
                // activity.
                if (ifexists && implementation == (int)defindicator.enumactivity_implement_type.WORKFLOW)
                {
                    blnValue = true;
                }
                return blnValue;
            }
        }

        /// <summary>	
        /// Get/ Set shape size
        /// </summary>
        public string shape_size
        {
            get
            {
                string str_sizecoordinates = "";
                XmlNode shape_xml = null;
                if (ifexists)
                {
                    // Returns the OuterXml of the table element kept under the Coordinates
                    // extended attribute, or "" when none is stored.
                    obj_function.getxmlnode(ref obj_activitynode, "ExtendedAttributes/ExtendedAttribute[@Name='Coordinates']/table", out shape_xml);
                    if (shape_xml != null)
                    {
                        str_sizecoordinates = shape_xml.OuterXml;
                    }
                    shape_xml = null;
                }
                return str_sizecoordinates;
            }
            set
            {
                string str_sizecoordinates = value;
                string str_xml = "";
                XmlNode tempnode = null;
                XmlNode stat_xml = null;
                if (ifexists)
                {
                    // When ExtendedAttributes already exists, only the Coordinates entry is
                    // replaced, and its siblings such as Replicate, Activation or Forms are kept.
                    // Otherwise the wrapper is created holding just this entry.
                    obj_function.getxmlnode(ref obj_activitynode, "ExtendedAttributes", out stat_xml);
                    if (stat_xml != null)
                    {
                        obj_function.deletenode(ref stat_xml, "ExtendedAttribute[@Name='Coordinates']");
                        // The value is inserted as raw markup, not as encoded text, because the
                        // getter expects a table element inside this attribute.
                        str_xml = "<ExtendedAttribute Name=\"Coordinates\">" + str_sizecoordinates + "</ExtendedAttribute>";
                        //ExtendedAttributes - exists - hence only extendedattribute node to be added
                        obj_function.addelement(ref stat_xml, str_xml, out tempnode);
                    }
                    else
                    {
                        str_xml = "<ExtendedAttributes><ExtendedAttribute Name=\"Coordinates\">" + str_sizecoordinates + "</ExtendedAttribute></ExtendedAttributes>";
                        obj_function.addelement(ref obj_activitynode, str_xml, out tempnode);
                    }
                    tempnode = null;
                    stat_xml = null;
                }
            }
        }

        /// <summary>	
        /// Get - the incoming transition restriction of the activity
        /// </summary>	
        public int incoming_transition
        {
            get
            {
                XmlNode node_tmp = null;
                string str_type = "";
                int int_value = 0;
                if (ifexists)
                {
                    // Only the first TransitionRestriction's Join is consulted. Type "AND" gives
                    // AND_JOIN, "XOR" gives XOR_JOIN, and a missing Join or any other type gives
                    // 0.
                    obj_function.getxmlnode(ref obj_activitynode, "TransitionRestrictions/TransitionRestriction/Join", out node_tmp);
                    if (node_tmp != null)
                    {
                        xmlutil.getattribute(null, node_tmp, "Type", out str_type);
                    }
                    node_tmp = null;
                    if (str_type == "AND")
                    {
                        int_value = (int)defindicator.enumactivity_transition_type.AND_JOIN;
                    }
                    else if (str_type == "XOR")
                    {
                        int_value = (int)defindicator.enumactivity_transition_type.XOR_JOIN;
                        //other than and/ xor join no restriction is set
                    }
                }
                return int_value;
            }
            // - no setting as activity incoming transition is set in the transition node.
        }

        /// <summary>	
        /// Get - the outgoing transition restriction of the activity
        /// </summary>	
        public int outgoing_transition
        {
            get
            {
                XmlNode node_tmp = null;
                string str_type = "";
                int int_value = 0;
                if (ifexists)
                {
                    // Reads the Split element and reports it with the same AND_JOIN and XOR_JOIN
                    // constants that the incoming side uses.
                    obj_function.getxmlnode(ref obj_activitynode, "TransitionRestrictions/TransitionRestriction/Split", out node_tmp);
                    if (node_tmp != null)
                    {
                        xmlutil.getattribute(null, node_tmp, "Type", out str_type);
                    }
                    node_tmp = null;
                    if (str_type == "AND")
                    {
                        int_value = (int)defindicator.enumactivity_transition_type.AND_JOIN;
                    }
                    else if (str_type == "XOR")
                    {
                        int_value = (int)defindicator.enumactivity_transition_type.XOR_JOIN;
                        //other than and/ xor join no restriction is set
                    }
                }
                return int_value;
            }
            // - no setting as activity outgoing transition is set in the transition node.
        }

        /// <summary>	
        /// Get/ Set queue support
        /// </summary>	
        public int isqueue
        {
            get
            {
                XmlNode task_node = null;
                string str_value = "";
                int int_value = 0;
                if (ifexists)
                {
                    // The InQueue attribute lives on the Performer element, so an activity without
                    // a Performer reads 0.
                    obj_function.getxmlnode(ref obj_activitynode, "Performer", out task_node);
                    if (task_node != null)
                    {
                        xmlutil.getattribute(null, task_node, "InQueue", out str_value);
                    }
                    task_node = null;
                    if (str_value != "" && str_value != null)
                    {
                        // Convert.ToInt32 throws FormatException for non-numeric text. This getter
                        // has no try block, so such an exception reaches the caller.
                        int_value = Convert.ToInt32(str_value);
                    }
                }
                return int_value;
            }
            set
            {
                XmlNode task_node = null;
                // The value is written only for TASK implementations that already have a
                // Performer. Otherwise the assignment is silently ignored, so set participant
                // first.
                if (ifexists && implementation == (int)defindicator.enumactivity_implement_type.TASK)
                {
                    obj_function.getxmlnode(ref obj_activitynode, "Performer", out task_node);
                    if (task_node != null)
                    {
                        xmlutil.setattribute(null, task_node, "InQueue", value.ToString());
                    }
                    task_node = null;
                }
            }
        }

        /// <summary>	
        /// Get/ Set replicate activity
        /// </summary>
        public int replicate
        {
            get
            {
                int int_replicate = 0;
                XmlNode xml_attribute = null;
                if (ifexists)
                {
                    // Three states are possible: 0 when nothing is loaded, 1 when loaded without a
                    // Replicate element, and 2 when ExtendedAttribute Name="Replicate" contains a
                    // Replicate child.
                    int_replicate = 1;
                    obj_function.getxmlnode(ref obj_activitynode, "ExtendedAttributes/ExtendedAttribute[@Name='Replicate']/Replicate", out xml_attribute);
                    if (xml_attribute != null)
                    {
                        int_replicate = 2;
                    }
                    xml_attribute = null;
                }
                return int_replicate;
            }
            set
            {
                XmlNode xml_extended = null;
                xml_extended = null;
                XmlNode xml_attribute = null;
                if (ifexists)
                {
                    // Only 2 creates the marker, and addelement_ifnotexists keeps repeated calls
                    // from duplicating it. Any other value deletes just the Replicate child and
                    // leaves the ExtendedAttribute wrapper in place.
                    if (value == 2)//if yes
                    {
                        xml_extended = addextendedattribute("Replicate");
                        if (xml_extended != null)
                        {
                            obj_function.addelement_ifnotexists(ref xml_extended, "Replicate", "<Replicate />", out xml_attribute);
                        }
                        xml_attribute = null;
                        xml_extended = null;
                    }
                    else//if No
                    {
                        obj_function.deletenode(ref obj_activitynode, "ExtendedAttributes/ExtendedAttribute[@Name='Replicate']/Replicate");
                    }
                }
            }
        }

        /// <summary>	
        /// Get/ Set maximum limit
        /// </summary>
        public string replicatemax
        {
            get
            {
                string returnval = "";
                XmlNode xml_attribute = null;
                if (ifexists)
                {
                    // The Max attribute is read only while replicate is 2; otherwise "" is
                    // returned.
                    if (replicate == 2)//if yes
                    {
                        obj_function.getxmlnode(ref obj_activitynode, "ExtendedAttributes/ExtendedAttribute[@Name='Replicate']/Replicate", out xml_attribute);
                    }
                    if (xml_attribute != null)
                    {
                        xmlutil.getattribute(null, xml_attribute, "Max", out returnval);
                    }
                    xml_attribute = null;
                }
                return returnval;
            }
            set
            {
                XmlNode xml_attribute = null;
                // Nothing is written unless replicate is already 2, so replicate must be set
                // before replicatemax.
                if (ifexists && replicate == 2)//if yes
                {
                    obj_function.getxmlnode(ref obj_activitynode, "ExtendedAttributes/ExtendedAttribute[@Name='Replicate']/Replicate", out xml_attribute);
                    if (xml_attribute != null)
                    {
                        xmlutil.setattribute(null, xml_attribute, "Max", value);
                    }
                    xml_attribute = null;
                }
            }
        }

        /// <summary>	
        /// Get/ Set variable to which instance count is assigned
        /// </summary>
        public string replicatevariable
        {
            get
            {
                string returnval = "";
                XmlNode xml_attribute = null;
                if (ifexists)
                {
                    // The Parameter attribute is exposed only when replicate is 2 and
                    // replicatetype equals 1. Any other combination returns "".
                    if (replicate == 2 && replicatetype == 1)//if yes
                    {
                        obj_function.getxmlnode(ref obj_activitynode, "ExtendedAttributes/ExtendedAttribute[@Name='Replicate']/Replicate", out xml_attribute);
                    }
                    if (xml_attribute != null)
                    {
                        xmlutil.getattribute(null, xml_attribute, "Parameter", out returnval);
                    }
                    xml_attribute = null;
                }
                return returnval;
            }
            set
            {
                XmlNode xml_attribute = null;
                // This needs replicate set to 2 and then replicatetype set to 1 beforehand;
                // otherwise the assignment is dropped.
                if (ifexists && replicate == 2 && replicatetype == 1)//if yes
                {
                    obj_function.getxmlnode(ref obj_activitynode, "ExtendedAttributes/ExtendedAttribute[@Name='Replicate']/Replicate", out xml_attribute);
                    if (xml_attribute != null)
                    {
                        xmlutil.setattribute(null, xml_attribute, "Parameter", value);
                    }
                    xml_attribute = null;
                }
            }
        }

        /// <summary>	
        /// Get/ Set replication type
        /// </summary>
        public int replicatetype
        {
            get
            {
                string str_type = "";
                int int_type = 0;
                int returnval = 0;
                XmlNode xml_attribute = null;
                if (ifexists && replicate == 2)
                {
                    obj_function.getxmlnode(ref obj_activitynode, "ExtendedAttributes/ExtendedAttribute[@Name='Replicate']/Replicate", out xml_attribute);
                    if (xml_attribute != null)
                    {
                        xmlutil.getattribute(null, xml_attribute, "Type", out str_type);
                    }
                    xml_attribute = null;
                    if (str_type != "" && str_type != null)
                    {
                        // A non-numeric Type fails TryParse and stays 0. A number outside INPUT
                        // and SCRIPT also yields 0, so only those two values are ever reported.
                        int.TryParse(str_type, out int_type);
                        if (int_type == (int)defindicator.enumdocflow_replicate_type.INPUT
                            || int_type == (int)defindicator.enumdocflow_replicate_type.SCRIPT)
                        {
                            returnval = int_type;
                        }
                    }
                }
                return returnval;
            }
            set
            {
                XmlNode xml_attribute = null;
                if (ifexists && replicate == 2)
                {
                    obj_function.getxmlnode(ref obj_activitynode, "ExtendedAttributes/ExtendedAttribute[@Name='Replicate']/Replicate", out xml_attribute);
                    if (xml_attribute != null)
                    {
                        int type = value;
                        if (type == (int)defindicator.enumdocflow_replicate_type.INPUT
                            || type == (int)defindicator.enumdocflow_replicate_type.SCRIPT)
                        {
                            // Switching type discards the data of the other mode: INPUT deletes
                            // the Scripts child, and SCRIPT removes the Parameter attribute used
                            // by replicatevariable.
                            if (type == (int)defindicator.enumdocflow_replicate_type.INPUT)
                            {
                                obj_function.deletenode(ref obj_activitynode, "ExtendedAttributes/ExtendedAttribute[@Name='Replicate']/Replicate/Scripts");
                            }
                            else if (type == (int)defindicator.enumdocflow_replicate_type.SCRIPT)
                            {
                                xmlutil.removeattribute(null, xml_attribute, "Parameter");
                            }
                            xmlutil.setattribute(null, xml_attribute, "Type", type.ToString());
                        }
                        else
                        {
                            // Any value other than INPUT or SCRIPT clears the Type attribute,
                            // which makes the getter return 0.
                            xmlutil.removeattribute(null, xml_attribute, "Type");
                        }
                    }
                    xml_attribute = null;
                }
            }
        }


        /// <summary>	
        /// Get - maximum number of instances
        /// </summary>
        public int maxinstance
        {
            get
            {
                XmlNode xml_maxno = null;
                string str_maxno = "";
                // 99 is returned when no MaxNo element exists or its text is empty. Non-numeric
                // text makes TryParse set the result to 0, so "abc" reads 0 and "5" reads 5.
                int int_maxno = 99;
                if (ifexists)
                {
                    obj_function.getxmlnode(ref obj_activitynode, "ExtendedAttributes/ExtendedAttribute[@Name='Activation']/MaxNo", out xml_maxno);
                    if (xml_maxno != null)
                    {
                        str_maxno = xml_maxno.InnerText;
                        if (str_maxno != "" && str_maxno != null)
                        {
                            int.TryParse(str_maxno, out int_maxno);
                        }
                    }
                    xml_maxno = null;
                }
                return int_maxno;
            }
            set
            {
                XmlNode xml_extended = null;
                XmlNode xml_temp = null;
                if (ifexists)
                {
                    // addextendedattribute creates ExtendedAttributes and its Activation entry if
                    // needed. addelement_ifnotexists then ensures a single MaxNo child, whose text
                    // is overwritten.
                    xml_extended = addextendedattribute("Activation");
                    if (xml_extended != null)
                    {
                        obj_function.addelement_ifnotexists(ref xml_extended, "MaxNo", "<MaxNo />", out xml_temp);
                        if (xml_temp != null)
                        {
                            xml_temp.InnerText = value.ToString();
                        }
                    }
                    xml_temp = null;
                    xml_extended = null;
                }
            }
        }

        /// <summary>	
        /// Get/ Set activation type - distribution of instances
        /// </summary>
        public int dataupdate
        {
            get
            {
                string str_value = "";
                XmlNode xml_tmp = null;
                // The default is PROCESS, both for a missing element and for any text other than
                // exactly "Activity".
                int int_value = (int)defindicator.enumdocflow_dataupdate_type.PROCESS;
                if (ifexists)
                {
                    obj_function.getxmlnode(ref obj_activitynode, "ExtendedAttributes/ExtendedAttribute[@Name='Activation']/DataUpdate", out xml_tmp);
                    if (xml_tmp != null)
                    {
                        str_value = xml_tmp.InnerText;
                        if (str_value != "" && str_value != null)
                        {
                            if (str_value == "Activity")
                            {
                                int_value = (int)defindicator.enumdocflow_dataupdate_type.ACTIVITY;
                            }
                        }
                    }
                    xml_tmp = null;
                }
                return int_value;
            }
            set
            {
                XmlNode xml_extended = null;
                XmlNode xml_temp = null;
                string str_type = "";
                if (ifexists)
                {
                    xml_extended = addextendedattribute("Activation");
                    if (xml_extended != null)
                    {
                        // The DataUpdate element is created even for an unrecognised value. In
                        // that case its text is left as it was, which is empty for a new element
                        // and so reads back as PROCESS.
                        obj_function.addelement_ifnotexists(ref xml_extended, "DataUpdate", "<DataUpdate />", out xml_temp);
                        int int_type = value;
                        if (int_type ==  (int)defindicator.enumdocflow_dataupdate_type.PROCESS)
                        {
                            str_type = "Process";
                        }
                        else if (int_type == (int)defindicator.enumdocflow_dataupdate_type.ACTIVITY)
                        {
                            str_type = "Activity";
                        }
                        if (str_type != "")
                        {
                            xml_temp.InnerText = str_type;
                        }
                    }
                    xml_temp = null;
                    xml_extended = null;
                }
            }
        }

        /// <summary>	
        /// Get/ Set approval type
        /// </summary>
        public int approvaltype
        {
            get 
            {
                XmlNode action_node = null;
                string str_value = "";
                int int_returnval = 0;
                if (ifexists)
                {
                    // A loaded activity defaults to ANYONE, and only the exact text "All" switches
                    // it to ALL. An unloaded activity returns 0.
                    int_returnval = (int)defindicator.enumactivity_approval_type.ANYONE;
                    obj_function.getxmlnode(ref obj_activitynode, "Performer", out action_node);
                    if (action_node != null)
                    {
                        xmlutil.getattribute(null, action_node, "Approve", out str_value);
                        if (str_value != "" && str_value != null)
                        {
                            if (str_value == "All")
                            {
                                int_returnval = (int)defindicator.enumactivity_approval_type.ALL;
                            }
                            else if (str_value == "AnyOne")
                            {
                                int_returnval = (int)defindicator.enumactivity_approval_type.ANYONE;
                            }
                        }
                    }
                    action_node = null;
                }
                return int_returnval;
            }
            set
            {
                XmlNode action_node = null;
                // Approval applies only to TASK implementations other than activities "1" and "2",
                // and it is stored as the Approve attribute on an existing Performer. Unknown
                // values leave the attribute unchanged.
                if (ifexists && activityid != "1" && activityid != "2" && implementation == (int)defindicator.enumactivity_implement_type.TASK)
                {
                    obj_function.getxmlnode(ref obj_activitynode, "Performer", out action_node);
                    if (action_node != null)
                    {
                        int int_value = value;
                        if (int_value == (int)defindicator.enumactivity_approval_type.ALL)
                        {
                            xmlutil.setattribute(null, action_node, "Approve", "All");
                        }
                        else if (int_value == (int)defindicator.enumactivity_approval_type.ANYONE)
                        {
                            xmlutil.setattribute(null, action_node, "Approve", "AnyOne");
                        }
                    }
                    action_node = null;
                }
            }
        }

        /// <summary>	
        /// Get - returns subflow object
        /// </summary>	
        public defsubflow subflow
        {
            get 
            {
                defsubflow obj_subflow = null;
                // Each access builds and loads a new defsubflow bound to this activity's ids and
                // shared helper; null is returned unless the implementation is SUBFLOW.
                // deletesubflow disposes the instance it obtains this way.
                if (issubflow)
                {
                    obj_subflow = new defsubflow();
                    obj_subflow.db = obj_db;
                    obj_subflow.loggedinuser = obj_user;
                    obj_subflow.definitionid = definitionid;
                    obj_subflow.processid = processid;
                    obj_subflow.activityid = activityid;
                    obj_subflow.functions = obj_function;
                    obj_subflow.loadsubflow();
                }
                return obj_subflow;
            }
        }

        /// <summary>	
        /// Get - returns workflow object
        /// </summary>	
        public defworkflow workflow
        {
            get
            {
                defworkflow obj_workflow = null;
                // Works like subflow but for the WORKFLOW implementation. A fresh defworkflow is
                // loaded on each access.
                if (isworkflow)
                {
                    obj_workflow = new defworkflow();
                    obj_workflow.db = obj_db;
                    obj_workflow.loggedinuser = obj_user;
                    obj_workflow.definitionid = definitionid;
                    obj_workflow.processid = processid;
                    obj_workflow.activityid = activityid;
                    obj_workflow.functions = obj_function;
                    obj_workflow.loadworkflow();
                }
                return obj_workflow;
            }
        }

        /// <summary>	
        /// Get - returns tool object
        /// </summary>	
        public deftool tool
        {
            get
            {
                deftool obj_tool = null;
                // No ifexists test is needed here, because implementation already returns 0 for an
                // unloaded node, which leaves the result null.
                if (implementation == (int)defindicator.enumactivity_implement_type.TOOL)
                {
                    obj_tool = new deftool();
                    obj_tool.db = obj_db;
                    obj_tool.loggedinuser = obj_user;
                    obj_tool.definitionid = definitionid;
                    obj_tool.processid = processid;
                    obj_tool.activityid = activityid;
                    obj_tool.functions = obj_function;
                    obj_tool.loadtool();
                }
                return obj_tool;
            }
        }

        /// <summary>	
        /// Get - returns performer object
        /// </summary>	
        public defparticipantlist performer
        {
            get
            {
                defparticipantlist obj_performers = null;
                XmlNode performer_xml = null;
                string str_performerid = "";
                // The list is built whenever the activity is loaded, even without a Performer
                // element. In that case getperformers receives "".
                if (ifexists)
                {
                    obj_function.getxmlnode(ref obj_activitynode, "Performer", out performer_xml);
                    if (performer_xml != null)
                    {
                        str_performerid = performer_xml.InnerText;
                    }
                    performer_xml = null;
                    obj_performers = new defparticipantlist();
                    obj_performers.db = obj_db;
                    obj_performers.loggedinuser = obj_user;
                    obj_performers.definitionid = definitionid;
                    obj_performers.processid = processid;
                    obj_performers.functions = obj_function;
                    obj_performers.getperformers(str_performerid);
                }
                return obj_performers;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>	
        /// Load activity
        /// <param name="str_activityid">string:activity id</param>
        /// </summary>	
        public int load(string str_activityid)
        {
            // Returns -1 when processid is empty or when the lookup throws, which is then logged.
            // A result of 0 only means the search ran, so check ifexists to see whether an
            // Activity with that Id was found.
            int int_retval = -1;
            try
            {
                if (processid != "" && processid != null)
                {
                    // The absolute XPath walks Package, WorkflowProcesses, the WorkflowProcess
                    // with this Id, Activities and then the Activity with the given Id.
                    // obj_function must be set before this call.
                    obj_function.getxmlnode("/Package/WorkflowProcesses/WorkflowProcess[@Id='" + processid.Replace("'", "''") + "']/Activities/Activity[@Id='" + str_activityid + "']", out obj_activitynode);
                    int_retval = 0;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defactivity.load", "");
            }
            return int_retval;
        }

        #endregion

        #region Private Methods and sub routines

        #region Private Methods and Sub Routines - Get
        /// <summary>
        /// Reads the named mode element, StartMode or FinishMode. The mode counts only when exactly
        /// one Automatic child, or failing that exactly one Manual child, is present. For example
        /// &lt;StartMode&gt;&lt;Manual/&gt;&lt;/StartMode&gt; gives MANUAL, while an empty element
        /// gives 0.
        /// </summary>
        private int getmode(string str_element)
        {
            int int_activitymode = 0;
            XmlNode xml_tmp = null;
            try
            {
                if (ifexists)
                {
                    obj_function.getxmlnode(ref obj_activitynode, str_element, out xml_tmp);
                    if (xml_tmp != null)
                    {
                        if (xml_tmp.SelectNodes("Automatic").Count == 1)
                        {
                            int_activitymode = (int)defindicator.enumactivity_mode.AUTOMATIC;
                        }
                        else if (xml_tmp.SelectNodes("Manual").Count == 1)
                        {
                            int_activitymode = (int)defindicator.enumactivity_mode.MANUAL;
                        }
                    }
                    xml_tmp = null;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defactivity.getmode", "");
            }
            return int_activitymode;
        }

        /// <summary>
        /// Returns the InnerText of the node that getxmlnode finds at the relative path, or "" when
        /// it is missing, nothing is loaded, or an exception is logged.
        /// </summary>
        private string elementvalue(string str_element)
        {
            XmlNode node_tmp = null;
            string str_val = "";
            try
            {
                if (ifexists)
                {
                    obj_function.getxmlnode(ref obj_activitynode, str_element, out node_tmp);
                    if (node_tmp != null)
                    {
                        str_val = node_tmp.InnerText;
                    }
                    node_tmp = null;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defactivity.elementvalue", "");
            }
            return str_val;
        }

        /// <summary>
        /// Maps a type to the empty marker element that the atype getter recognises. Unknown types
        /// give "", which setxml ignores.
        /// </summary>
        private string activitysettype(int int_activitytype)
        {
            string str_xml = "";
            if (int_activitytype == (int)defindicator.enumactivity_type.BLOCKACTIVITY)
            {
                str_xml = "<BlockActivity/>";
            }
            else if (int_activitytype == (int)defindicator.enumactivity_type.ROUTE)
            {
                str_xml = "<Route/>";
            }
            else if (int_activitytype == (int)defindicator.enumactivity_type.TASK)
            {
                str_xml = "<Implementation/>";
            }
            return str_xml;
        }

        /// <summary>
        /// setmode("FinishMode", AUTOMATIC) produces
        /// &lt;FinishMode&gt;&lt;Automatic/&gt;&lt;/FinishMode&gt;. An unknown mode still yields
        /// &lt;FinishMode&gt;&lt;/FinishMode&gt;, which is written and then reads back as 0.
        /// </summary>
        private string activitysetmode(string str_element, int int_activitymode)
        {
            string str_xml = "";
            str_xml = "<" + str_element + ">";
            if (int_activitymode == (int)defindicator.enumactivity_mode.AUTOMATIC)
            {
                str_xml = str_xml + "<Automatic/>";
            }
            else if (int_activitymode == (int)defindicator.enumactivity_mode.MANUAL)
            {
                str_xml = str_xml + "<Manual/>";
            }
            str_xml = str_xml + "</" + str_element + ">";
            return str_xml;
        }

        /// <summary>
        /// Joins the non-empty participant ids with commas, so ids "a", "" and "b" give
        /// &lt;Performer&gt;a,b&lt;/Performer&gt;. A null or empty list gives
        /// &lt;Performer&gt;&lt;/Performer&gt;. Each participant is disposed as soon as it has been
        /// read.
        /// </summary>
        private string activityparticipant(ref defparticipantlist obj_performer)
        {
            string str_xml = "";
            string str_id = "";
            string str_ids = "";
            try
            {
                if (obj_performer != null && obj_performer.items.Count > 0)
                {
                    foreach (defparticipant obj_activityperformer in obj_performer)
                    {
                        str_id = "";
                        str_id = obj_activityperformer.participantid;
                        if (str_id != "" && str_id != null)
                        {
                            if (str_ids == "")
                            {
                                str_ids = str_id;
                            }
                            else
                            {
                                str_ids = str_ids + "," + str_id;
                            }
                        }
                        obj_activityperformer.Dispose();
                    }
                }
                str_xml = "<Performer>" + str_ids + "</Performer>";
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defactivity.activityparticipant", "");
            }
            return str_xml;
        }

        /// <summary>
        /// Inverse of the durationunit getter: HOURS becomes "h", DAYS "D", WEEKS "W" and MINUTES
        /// "m", and any other value becomes "".
        /// </summary>
        private string durationtype(int int_activityduration)
        {
            string str_returnval = "";
            if (int_activityduration == (int)defindicator.enumactivity_duration_type.HOURS)
            {
                str_returnval = "h";
            }
            else if (int_activityduration == (int)defindicator.enumactivity_duration_type.DAYS)
            {
                str_returnval = "D";
            }
            else if (int_activityduration == (int)defindicator.enumactivity_duration_type.WEEKS)
            {
                str_returnval = "W";
            }
            else if (int_activityduration == (int)defindicator.enumactivity_duration_type.MINUTES)
            {
                str_returnval = "m";
            }
            return str_returnval;
        }
        #endregion

        #region Private Methods and Sub Routines - Set
        private string activitydescription(string str_activitydesc)
        {
            // encodexml escapes the free text so that it cannot add elements. The result is never
            // empty.
            return "<Description>" + glbfunctions.encodexml(str_activitydesc) + "</Description>";
        }

        private string durationlimit(int int_activitylimit)
        {
            // An int always renders as plain digits, possibly with a leading minus, so no encoding
            // is needed.
            return "<Limit>" + int_activitylimit.ToString() + "</Limit>";
        }
        #endregion

        #region Private Methods and Sub Routines - Create
        private string exceptionxml(string str_exceptionname, string str_exceptionid, string str_exceptiondescription)
        {
            string str_returnval = "";
            // The name and description are encoded, while the id is inserted as is. New exceptions
            // start with an empty escalation Performer and an empty Mailid for later editing.
            str_returnval = "<Exception Name=\"" + glbfunctions.encodexml(str_exceptionname) + "\" " +
                            "Id=\"" + str_exceptionid + "\">" +
                            "<Description>" + glbfunctions.encodexml(str_exceptiondescription) + "</Description>" +
                            "<Escalate><Performer></Performer></Escalate>" +
                            "<Mailid></Mailid>" +
                            "</Exception>";
            return str_returnval;
        }
        #endregion
        #endregion

        #region Public Methods and Sub Routines
        /// <summary>	
        /// Get process ownerid
        /// </summary>	
        public string getprocessowner()
        {
            string str_ownerid = "";
            XmlNode xml_participant = null;
            if (ifexists)
            {                
                // This is the location that addprocessowner writes to; "" is returned when it is
                // absent or nothing is loaded.
                obj_function.getxmlnode(ref obj_activitynode, "ExtendedAttributes/ExtendedAttribute[@Name='ProcessOwner']/Userid", out xml_participant);
                if (xml_participant != null)
                {
                    str_ownerid = xml_participant.InnerText;
                }
                xml_participant = null;
            }
            return str_ownerid;
        }

        /// <summary>	
        /// Get activity type
        /// </summary>	
        public int getactivitytype()
        {
            // Translates the stored type and implementation into an enumpkgwindow_mode value.
            // ROUTE becomes XOR_ROUTE, each TASK implementation maps to its counterpart, and
            // BlockActivity, unknown implementations and unloaded nodes give 0. atype and
            // implementation are re-read from the XML on each comparison.
            int int_tmp = 0;            
            if (atype == (int)defindicator.enumactivity_type.ROUTE)
            {
                int_tmp = (int)defindicator.enumpkgwindow_mode.XOR_ROUTE;
            }
            else if (atype == (int)defindicator.enumactivity_type.TASK)
            {
                if (implementation == (int)defindicator.enumactivity_implement_type.TASK)
                {
                    int_tmp = (int)defindicator.enumpkgwindow_mode.TASK;
                }
                else if (implementation == (int)defindicator.enumactivity_implement_type.SUBFLOW)
                {
                    int_tmp = (int)defindicator.enumpkgwindow_mode.SUBFLOW;
                }
                else if (implementation == (int)defindicator.enumactivity_implement_type.TOOL)
                {
                    int_tmp = (int)defindicator.enumpkgwindow_mode.TOOL;
                }
                else if (implementation == (int)defindicator.enumactivity_implement_type.WORKFLOW)
                {
                    int_tmp = (int)defindicator.enumpkgwindow_mode.WORKFLOW;
                }
                else if (implementation == (int)defindicator.enumactivity_implement_type.EXCELUPLOAD)
                {
                    int_tmp = (int)defindicator.enumpkgwindow_mode.EXCELUPLOAD;
                }
            }
            return int_tmp;
        }

        /// <summary>	
        /// Delete child nodes with the specified element name
        /// <param name="str_elementname">string:element name</param>
        /// </summary>	
        private int deleteelements(string str_elementname)
        {
            int int_rtnval = -1;
            try
            {
                // deletenode receives the activity node and the child name given by the caller.
                // The method returns 0 once the call completes and -1 after a logged exception.
                obj_function.deletenode(ref obj_activitynode, str_elementname);
                int_rtnval = 0;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defactivity.deleteelements", "");
            }
            return int_rtnval;
        }

        /// <summary>	
        /// Delete Workflow under workflow
        /// </summary>	
        private int deleteworkflow()
        {
            int int_rtnval = -1;
            try
            {
                // Called only from the implementation setter in its WORKFLOW branch, so the
                // workflow property yields a loaded object here. That object is deleted if it
                // exists and is always disposed.
                defworkflow obj_workflow = workflow;
                if (obj_workflow.ifexists)
                {
                    obj_workflow.delete();
                }
                obj_workflow.Dispose();
                obj_workflow = null;
                int_rtnval = 0;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defactivity.deleteworkflow", "");
            }
            return int_rtnval;
        }

        /// <summary>	
        /// Delete subflow under task
        /// </summary>	
        private int deletesubflow()
        {
            int int_rtnval = -1;
            try
            {
                // Both callers run this only when the implementation is SUBFLOW, so the subflow
                // property returns an object rather than null.
                defsubflow obj_subflow = subflow;
                if (obj_subflow.ifexists)
                {
                    obj_subflow.delete();
                }
                obj_subflow.Dispose();
                obj_subflow = null;
                int_rtnval = 0;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defactivity.deletesubflow", "");
            }
            return int_rtnval;
        }

        /// <summary>	
        /// Get activity replicate scripts
        /// </summary>	
        public defscript replicate_scripts()
        {
            defscript obj_subflow = null;
            XmlNode xml_node = null;
            XmlNode xml_tmp = null;
            try
            {
                if (ifexists)
                {
                    // A defscript is returned only when replicate is 2 and replicatetype equals 2;
                    // otherwise the result is null.
                    if (replicate == 2)
                    {
                        if (replicatetype == 2)
                        {
                            obj_function.getelement(ref obj_activitynode, "ExtendedAttributes/ExtendedAttribute[@Name='Replicate']/Replicate", out xml_node);
                            if (xml_node != null)
                            {
                                // A Scripts child is created under Replicate if it is missing, so
                                // this getter-like call can change the document.
                                obj_function.addelement_ifnotexists(ref xml_node, "Scripts", "<Scripts/>", out xml_tmp);
                                if (xml_tmp != null)
                                {
                                    obj_subflow = new defscript();
                                    obj_subflow.db = obj_db;
                                    obj_subflow.loggedinuser = obj_user;
                                    obj_subflow.definitionid = definitionid;
                                    obj_subflow.processid = processid;
                                    obj_subflow.activityid = activityid;
                                    obj_subflow.xmlscript = xml_tmp;
                                    obj_subflow.functions = obj_function;
                                }
                                xml_tmp = null;
                            }
                        }
                    }
                    xml_node = null;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defactivity.replicatescripts", "");
            }
            return obj_subflow;
        }

        /// <summary>	
        /// Set workflow
        /// <param name="str_workflowid">string:workflow id</param>
        /// <param name="obj_workflow">defworkflow:definition workflow object</param>
        /// </summary>	
        public int setworkflow(string str_workflowid, out defworkflow obj_workflow)
        {
            int int_retval = -1;
            XmlNode xml_tmp = null;
            obj_workflow = null;
            try
            {
                // Requires a loaded activity other than "1" and "2" whose implementation has
                // already been set to WORKFLOW. The new defworkflow is bound to the existing
                // Implementation/WorkFlow node before workflowid is assigned.
                if (ifexists && activityid != "1" && activityid != "2" && implementation == (int)defindicator.enumactivity_implement_type.WORKFLOW)
                {
                    obj_function.getxmlnode(ref obj_activitynode, "Implementation/WorkFlow", out xml_tmp);
                    if (xml_tmp != null)
                    {
                        obj_workflow = new defworkflow();
                        obj_workflow.db = obj_db;
                        obj_workflow.loggedinuser = obj_user;
                        obj_workflow.definitionid = definitionid;
                        obj_workflow.processid = processid;
                        obj_workflow.activityid = activityid;
                        obj_workflow.functions = obj_function;
                        obj_workflow.xmlworkflow = xml_tmp;
                        obj_workflow.workflowid = str_workflowid ;
                        int_retval = 0;
                    }
                    xml_tmp = null;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defactivity.setworkflow()", "");
            }
            return int_retval;
        }

        /// <summary>	
        /// Set subflow
        /// <param name="int_executiontype">int:execution type (SYNCHR/ ASYNCHR)</param>
        /// <param name="str_subflowid">str_subflowid:subflow id</param>
        /// <param name="obj_subflow">defsubflow:definition subflow object</param>
        /// </summary>	
        public int setsubflow(int int_executiontype, string str_subflowid, out defsubflow obj_subflow)
        {
            int int_retval = -1;
            obj_subflow = null;
            try
            {
                // The implementation must already be SUBFLOW. loadsubflow runs before
                // executiontype and subflowid are assigned, so those assignments apply to the
                // loaded state.
                if (ifexists && activityid != "1" && activityid != "2" && implementation == (int)defindicator.enumactivity_implement_type.SUBFLOW)
                {
                    obj_subflow = new defsubflow();
                    obj_subflow.db = obj_db;
                    obj_subflow.loggedinuser = obj_user;
                    obj_subflow.definitionid = definitionid;
                    obj_subflow.processid = processid;
                    obj_subflow.activityid = activityid;
                    obj_subflow.functions = obj_function;
                    obj_subflow.loadsubflow();
                    obj_subflow.executiontype = int_executiontype;
                    obj_subflow.subflowid = str_subflowid;
                    int_retval = 0;    
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defactivity.setsubflow()", "");
            }
            return int_retval;
        }

        /// <summary>	
        /// Set the tool
        /// <param name="int_tooltype">int:tool type</param>
        /// <param name="str_toolid">string:tool id</param>
        /// <param name="obj_tool">deftool:definition tool object</param>
        /// </summary>	
        public int settool(int int_tooltype, string str_toolid, out deftool obj_tool)
        {
            int int_retval = -1;
            XmlNode xml_tmp = null;
            obj_tool = null;
            try
            {
                // The implementation must already be TOOL so that the Implementation/Tool node
                // exists. The node is attached before toolid and tooltype are set.
                if (ifexists && activityid != "1" && activityid != "2" && implementation == (int)defindicator.enumactivity_implement_type.TOOL)
                {
                    obj_function.getxmlnode(ref obj_activitynode, "Implementation/Tool", out xml_tmp);
		            if (xml_tmp != null)
		            {
		                obj_tool = new deftool();
                        obj_tool.db = obj_db;
                        obj_tool.loggedinuser = obj_user;
                        obj_tool.definitionid = definitionid;
                        obj_tool.processid = processid;
                        obj_tool.activityid = activityid;
                        obj_tool.functions = obj_function;
                        obj_tool.xmltool = xml_tmp;   
			            obj_tool.toolid = str_toolid;
			            obj_tool.tooltype = int_tooltype;
                        int_retval = 0;
		            }
                    xml_tmp = null;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defactivity.settool()", "");
            }
            return int_retval;
        }

        /// <summary>	
        /// Set transition restrictions of this activity
        /// </summary>
        /// <param name="int_transitincomingmode">int:incoming mode</param>
        /// <param name="int_transitoutgoingmode">int:outgoing mode</param>  
        public int settransition(int int_transitincomingmode, int int_transitoutgoingmode, string transitionref)
        {
            int int_retval = -1;
            string str_activitytransition = "";
            deftransition obj_transition = null;
            try
            {
                if (ifexists)
                {
                    // Any existing restrictions are removed first. If both modes are default,
                    // activitytransitions yields "" and the activity ends up with no
                    // TransitionRestrictions.
                    deleteelements("TransitionRestrictions");
                    activitytransitions(int_transitincomingmode, int_transitoutgoingmode, out str_activitytransition);
                    if (str_activitytransition != "" && str_activitytransition != null)
                    {
                        setxml(str_activitytransition);
                    }
                    if (obj_transition != null)
                    {
                        obj_transition.Dispose();
                    }
                    obj_transition = null;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defactivity.settransition()", "");
            }
            return int_retval;
        }

        /// <summary>	
        /// Set the activity definition
        /// <param name="str_xml">string:Activity definition xml</param>
        /// </summary>	
        private void setxml(string str_xml)
        {
            XmlNode xml_tmp = null;
            // All built fragments pass through here and are appended as children of the Activity
            // node. Empty strings are ignored, which lets the builders return "" to mean "add
            // nothing".
            if (str_xml != "" && str_xml != null)
            {
                obj_function.addelement(ref obj_activitynode, str_xml, out xml_tmp);
            }
            xml_tmp = null;
        }

        /// <summary>	
        /// Save definition
        /// </summary>
        public int savedefinition()
        {
            int int_retval = -1;
            try
            {
                // Persistence is delegated to deffunction.definition_savexml; changes made through
                // this class are otherwise only made to the XML node.
                if (obj_function != null)
                {
                    obj_function.definition_savexml();
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defactivity.savedefinition()", "");
            }
            return int_retval;
        }

        /// <summary>	
        /// Get transitions from/to this activity
        /// <param name="obj_transitionlist">deftransitionlist:transition object</param>
        /// </summary>
        public int gettransitionlist(out deftransitionlist obj_transitionlist)
        {
            obj_transitionlist = null;
            int int_retval = -1;
            try
            {
                if (ifexists)
                {
                    obj_transitionlist = new deftransitionlist();
                    obj_transitionlist.db = obj_db;
                    obj_transitionlist.loggedinuser = obj_user;
                    obj_transitionlist.definitionid = definitionid;
                    obj_transitionlist.processid = processid;
                    obj_transitionlist.functions = obj_function;
                    // The list is filled by getactivitytransition with this activity's Id.
                    obj_transitionlist.getactivitytransition(activityid);
                    int_retval = 0;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defactivity.getTransitionList()", "");
            }
            return int_retval;
        }

        /// <summary>	
        /// Add exception
        /// <param name="str_exceptionname">string:exception name</param>
        /// <param name="str_exceptionid">string:exception id</param>
        /// <param name="str_exceptiondescription">string:exception description</param>
        /// <param name="obj_exception">defexceptiom:definition exception object</param>
        /// </summary>
        public int addexception(string str_exceptionname, string str_exceptionid, string str_exceptiondescription, out defexception obj_exception)
        {
            int int_retval = -1;
            XmlNode xml_attribute = null;
            XmlNode xml_form = null;
            XmlNode xml_exception = null;
            obj_exception = null;
            string str_exception = "";
            try
            {
                // Activities "1" and "2" cannot get exceptions. The ExtendedAttributes wrapper and
                // the Exceptions entry are created only when missing.
                if (ifexists && activityid != "1" && activityid != "2")
                {
                    str_exception = exceptionxml(str_exceptionname, str_exceptionid, str_exceptiondescription);
                    obj_function.addelement_ifnotexists(ref obj_activitynode, "ExtendedAttributes", "<ExtendedAttributes></ExtendedAttributes>", out xml_attribute);
                    if (xml_attribute != null)
                    {
                        obj_function.addelement_ifnotexists(ref xml_attribute, "ExtendedAttribute[@Name='Exceptions']", "<ExtendedAttribute Name=\"Exceptions\"></ExtendedAttribute>", out xml_form);
                        if (xml_form != null)
                        { 
                            // addelement always appends, so calling this twice with the same id
                            // stores two Exception elements.
                            obj_function.addelement(ref xml_form, str_exception, out xml_exception);
                        }
                        xml_form = null;
                        if (xml_exception != null)
                        {
                            obj_exception = new defexception();
                            obj_exception.db = obj_db;
                            obj_exception.loggedinuser = obj_user;
                            obj_exception.definitionid = definitionid;
                            obj_exception.processid = processid;
                            obj_exception.functions = obj_function;
                            obj_exception.xmlparent = obj_activitynode;
                            obj_exception.xmlexception = xml_exception;
                            int_retval = 0;
                        }
                        xml_exception = null;
                    }
                    xml_attribute = null;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defactivity.addexception()", "");
            }
            return int_retval;
        }

        /// <summary>	
        /// Get exception
        /// <param name="str_exceptionid">string:exception id</param>
        /// <param name="obj_exception">defexceptiom:definition exception object</param>
        /// </summary>
        public int getexception(string str_exceptionid, out defexception obj_exception)
        {
            int int_retval = -1;
            obj_exception = null;
            try
            {
                if (ifexists)
                {
                    // A result of 0 only reflects ifexists; whether an exception with this id was
                    // actually found is left to loadexception.
                    obj_exception = new defexception();
                    obj_exception.db = obj_db;
                    obj_exception.loggedinuser = obj_user;
                    obj_exception.definitionid = definitionid;
                    obj_exception.processid = processid;
                    obj_exception.functions = obj_function;
                    obj_exception.xmlparent = obj_activitynode;
                    obj_exception.loadexception(str_exceptionid);
                    int_retval = 0;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defactivity.getexception()", "");
            }
            return int_retval;
        }

        /// <summary>	
        /// Delete exception
        /// <param name="str_exceptionid">string:exception id</param>
        /// </summary>	
        public int deleteexception(string str_exceptionid)
        {
            int int_retval = -1;
            try
            {
                if (ifexists && activityid != "1" && activityid != "2")
                {
                    // The exception is loaded under this activity node, deleted, and then
                    // disposed. Activities "1" and "2" are excluded just as in addexception.
                    defexception obj_exception = new defexception();
                    obj_exception.db = obj_db;
                    obj_exception.loggedinuser = obj_user;
                    obj_exception.definitionid = definitionid;
                    obj_exception.processid = processid;
                    obj_exception.functions = obj_function;
                    obj_exception.xmlparent = obj_activitynode;
                    obj_exception.loadexception(str_exceptionid);
                    obj_exception.delete();
                    obj_exception.Dispose();
                    int_retval = 0;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defactivity.deleteexception()", "");
            }
            return int_retval;
        }
        
        /// <summary>	
        /// Add extended attribute
        /// <param name="str_name">string:name of the extended attribute</param>
        /// </summary>
        private XmlNode addextendedattribute(string str_name)
        {
            XmlNode rtnnode = null;
            XmlNode xml_attribute = null;
            try
            {
                // Ensures that both ExtendedAttributes and the ExtendedAttribute with the given
                // Name exist, and returns the latter; null is returned on failure. The name is
                // used unencoded in both the XPath and the markup, and every call here passes a
                // fixed literal.
                obj_function.addelement_ifnotexists(ref obj_activitynode, "ExtendedAttributes", "<ExtendedAttributes></ExtendedAttributes>", out rtnnode);
                if (rtnnode != null)
                {
                    obj_function.addelement_ifnotexists(ref rtnnode, "ExtendedAttribute[@Name='" + str_name + "']", "<ExtendedAttribute Name=\"" + str_name + "\"></ExtendedAttribute>", out xml_attribute);
                }
                rtnnode = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defactivity.addextendedattribute()", "");
            }
            return xml_attribute;
        }

        /// <summary>	
        /// Add process owner
        /// <param name="str_userids">string:process owner id</param>
        /// </summary>
        public int addprocessowner(string str_userids)
        {
            int int_rtnvalue = -1;
            XmlNode xml_attribute = null;
            XmlNode xml_userid = null;
            try
            {
                if (ifexists)
                {
                    xml_attribute = addextendedattribute("ProcessOwner");
                    if (xml_attribute != null)
                    {
                        // Only one Userid is kept, and each call overwrites its text. 0 is
                        // returned only when that node was written.
                        obj_function.addelement_ifnotexists(ref xml_attribute, "Userid", "<Userid/>", out xml_userid);
                    }
                    xml_attribute = null;
                    if (xml_userid != null)
                    {
                        xml_userid.InnerText = str_userids;
                        int_rtnvalue = 0;
                    }
                    xml_userid = null;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defactivity.addprocessowner()", "");
            }
            return int_rtnvalue;
        }

        /// <summary>	
        /// Get process owner
        /// <param name="obj_participant">defparticipant:process owner</param>
        /// </summary>
        public int owner(out defparticipant obj_participant)
        {
            obj_participant = null;
            int int_rtnvalue = -1;
            try
            {
                if (ifexists)
                {
                    string str_participantid = getprocessowner();
                    defparticipantlist obj_participantlist = new defparticipantlist();
                    obj_participantlist.db = obj_db;
                    obj_participantlist.loggedinuser = obj_user;
                    obj_participantlist.definitionid = definitionid;
                    obj_participantlist.processid = processid;
                    obj_participantlist.functions = obj_function;
                    obj_participantlist.Dispose();
                    int_rtnvalue = 0;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defactivity.owner()", "");
            }
            return int_rtnvalue;
        }

        /// <summary>	
        /// Add invisible/ secret parameter
        /// <param name="str_parameterid">string:parameter id</param>
        /// <param name="obj_parameter">definvisibleparam:definition invisible param object</param>
        /// </summary>
        public int addinvisibleparameter(string str_parameterid, out definvisibleparam obj_parameter)
        {
            int int_retval = -1;
            XmlNode xml_attribute = null;
            XmlNode xml_parameter = null;
            obj_parameter = null;
            string str_param = "";
            try
            {
                if (ifexists)
                {
                    str_param = "<Parameter>" + str_parameterid + "</Parameter>";
                    xml_attribute = addextendedattribute("Invisible");
                    if (xml_attribute != null)
                    {
                        // The XPath predicate matches a Parameter whose text equals the id, so
                        // adding the same parameter twice reuses the existing element.
                        obj_function.addelement_ifnotexists(ref xml_attribute, "Parameter[.='" + str_parameterid + "']", str_param, out xml_parameter);
                    }
                    xml_attribute = null;
                    if (xml_parameter != null)
                    {
                        obj_parameter = new definvisibleparam();
                        obj_parameter.db = obj_db;
                        obj_parameter.loggedinuser = obj_user;
                        obj_parameter.functions = obj_function;
                        obj_parameter.loadparameter(str_parameterid);
                        obj_parameter.xmlparameter = xml_parameter;
                        obj_parameter.xmlparent = xml_attribute;
                        int_retval = 0;
                    }
                    xml_parameter = null;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defactivity.addinvisibleparameter()", "");
            }
            return int_retval;
        }

        /// <summary>	
        /// Get invisible parameter
        /// <param name="obj_invisibleparameters">definvisibleparamlist:definition invisible param list object</param>
        /// </summary>
        public int getinvisibleparameters(out definvisibleparamlist obj_invisibleparameters)
        {
            int int_retval = -1;
            XmlNode xml_attribute = null;
            obj_invisibleparameters = null;
            try
            {
                if (ifexists)
                {
                    // When no Invisible attribute exists, xml_attribute stays null and the list is
                    // still created with that null parent.
                    obj_function.getxmlnode(ref obj_activitynode, "ExtendedAttributes/ExtendedAttribute[@Name='Invisible']", out xml_attribute);
                    obj_invisibleparameters = new definvisibleparamlist();
                    obj_invisibleparameters.db = obj_db;
                    obj_invisibleparameters.loggedinuser = obj_user;
                    obj_invisibleparameters.functions = obj_function;
                    obj_invisibleparameters.xmlparent = xml_attribute;
                    obj_invisibleparameters.getparameters();
                    int_retval = 0;
                    xml_attribute = null;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defactivity.getinvisibleparameters()", "");
            }
            return int_retval;
        }

        /// <summary>	
        /// Add refresh on response parameter
        /// <param name="str_parameterid">string:parameter id</param>
        /// <param name="obj_parameter">defdbparam:definition db update param object</param>
        /// </summary>
        public int adddbupdateparameter(string str_parameterid, out defdbparam obj_parameter)
        {
            int int_retval = -1;
            XmlNode xml_attribute = null;
            XmlNode xml_parameter = null;
            obj_parameter = null;
            string str_param = "";
            try
            {
                if (ifexists)
                {
                    str_param = "<Parameter>" + str_parameterid + "</Parameter>";
                    xml_attribute = addextendedattribute("DBupdate");
                    if (xml_attribute != null)
                    {
                        // This mirrors addinvisibleparameter but stores the parameter under
                        // ExtendedAttribute Name="DBupdate", again one element per id.
                        obj_function.addelement_ifnotexists(ref xml_attribute, "Parameter[.='" + str_parameterid + "']", str_param, out xml_parameter);
                    }
                    xml_attribute = null;
                    if (xml_parameter != null)
                    {
                        obj_parameter = new defdbparam();
                        obj_parameter.db = obj_db;
                        obj_parameter.loggedinuser = obj_user;
                        obj_parameter.functions = obj_function;
                        obj_parameter.loadparameter(str_parameterid);
                        obj_parameter.xmlparameter = xml_parameter;
                        obj_parameter.xmlparent = xml_attribute;
                        int_retval = 0;
                    }
                    xml_parameter = null;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defactivity.adddbupdateparameter()", "");
            }
            return int_retval;
        }

        /// <summary>	
        /// Get refresh on post parameter
        /// <param name="obj_dbparameters">defdbparamlist:definition db update param list object</param>
        /// </summary>
        public int getdbupdateparameters(out defdbparamlist obj_dbparameters)
        {
            int int_retval = -1;
            XmlNode xml_attribute = null;
            obj_dbparameters = null;
            try
            {
                if (ifexists)
                {
                    // This mirrors getinvisibleparameters: a missing DBupdate attribute gives the
                    // list a null parent.
                    obj_function.getxmlnode(ref obj_activitynode, "ExtendedAttributes/ExtendedAttribute[@Name='DBupdate']", out xml_attribute);
                    obj_dbparameters = new defdbparamlist();
                    obj_dbparameters.db = obj_db;
                    obj_dbparameters.loggedinuser = obj_user;
                    obj_dbparameters.functions = obj_function;
                    obj_dbparameters.xmlparent = xml_attribute;
                    obj_dbparameters.getparameters();
                    int_retval = 0;
                    xml_attribute = null;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defactivity.getdbupdateparameters()", "");
            }
            return int_retval;
        }
        
        /// <summary>	
        /// Get exceptions
        /// <param name="obj_exceptionlist">defexceptionlist:defintion exception list</param>
        /// </summary>
        public int getexceptions(out defexceptionlist obj_exceptionlist)
        {
            obj_exceptionlist = null;
            int int_retval = -1;
            try
            {
                if (ifexists)
                {
                    obj_exceptionlist = new defexceptionlist();
                    obj_exceptionlist.db = obj_db;
                    obj_exceptionlist.loggedinuser = obj_user;
                    obj_exceptionlist.functions = obj_function;
                    obj_exceptionlist.definitionid = definitionid;
                    obj_exceptionlist.processid = processid;
                    obj_exceptionlist.activityid = activityid;
                    // The list locates its exceptions from the definition, process and activity
                    // ids rather than from a node passed in.
                    obj_exceptionlist.getexceptions();
                    int_retval = 0;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defactivity.getexceptions()", "");
            }
            return int_retval;
        }

        /// <summary>	
        /// Add deadline
        /// <param name="str_deadlinename">string:deadline name</param>
        /// <param name="str_deadlineid">string:deaddline id</param>
        /// <param name="obj_deadline">defdeadline:defintion deadline</param>
        /// </summary>
        public int adddeadline(string str_deadlinename, string str_deadlineid, out defdeadline obj_deadline)
        {
            obj_deadline = null;
            string str_deadline = "";
            XmlNode xml_extended = null;
            int int_retval = -1;
            try
            {
                if (ifexists)
                {
                    // Deadlines are appended directly under the Activity node, not under
                    // ExtendedAttributes. The name is encoded and the id is not, and repeated
                    // calls with the same id add another element.
                    str_deadline = "<Deadline Name=\"" + glbfunctions.encodexml(str_deadlinename) + "\" Id=\"" + str_deadlineid + "\"/>";
                    obj_function.addelement(ref obj_activitynode, str_deadline, out xml_extended);
                    if (xml_extended != null)
                    {
                        obj_deadline = new defdeadline();
                        obj_deadline.db = obj_db;
                        obj_deadline.loggedinuser = obj_user;
                        obj_deadline.definitionid = definitionid;
                        obj_deadline.processid = processid;
                        obj_deadline.activityid = activityid;
                        obj_deadline.functions = obj_function;
                        obj_deadline.xmldeadline = xml_extended;
                        int_retval = 0;
                    }
                    xml_extended = null;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defactivity.adddeadline()", "");
            }
            return int_retval;
        }

        /// <summary>	
        /// Get deadline
        /// <param name="str_deadlineid">string:deadline id</param>
        /// <param name="obj_deadline">defdeadline:defintion deadline</param>
        /// </summary>
        public int getdeadline(string str_deadlineid, out defdeadline obj_deadline)
        {
            obj_deadline = null;
            int int_retval = -1;
            try
            {
                if (ifexists)
                {
                    obj_deadline = new defdeadline();
                    obj_deadline.db = obj_db;
                    obj_deadline.loggedinuser = obj_user;
                    obj_deadline.definitionid = definitionid;
                    obj_deadline.processid = processid;
                    obj_deadline.activityid = activityid;
                    obj_deadline.functions = obj_function;
                    // 0 means the object was created; whether the id matched is decided inside
                    // load_byactivity.
                    obj_deadline.load_byactivity(str_deadlineid);
                    int_retval = 0;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defactivity.getdeadline()", "");
            }
            return int_retval;
        }

        /// <summary>	
        /// Delete deadline
        /// <param name="str_deadlineid">string:deadline id</param>
        /// </summary>
        public int deletedeadline(string str_deadlineid)
        {
            int int_retval = -1;
            defdeadline obj_deadline = null;
            try
            {
                if (ifexists)
                {
                    // getdeadline always supplies an object when the activity is loaded, and it is
                    // deleted only if load_byactivity found it.
                    getdeadline(str_deadlineid, out obj_deadline);
                    if (obj_deadline.ifexists)
                    {
                        obj_deadline.delete();
                    }
                    obj_deadline.Dispose();
                    obj_deadline = null;
                    int_retval = 0;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defactivity.deletedeadline()", "");
            }
            return int_retval;
        }

        /// <summary>	
        /// Get deadlines
        /// <param name="obj_deadlinelist">defdeadlinelist:defintion deadline list</param>
        /// </summary>
        public int getdeadlines(out defdeadlinelist obj_deadlinelist)
        {
            obj_deadlinelist = null;
            int int_retval = -1;
            try
            {
                if (ifexists)
                {
                    obj_deadlinelist = new defdeadlinelist();
                    obj_deadlinelist.db = obj_db;
                    obj_deadlinelist.loggedinuser = obj_user;
                    obj_deadlinelist.functions = obj_function;
                    obj_deadlinelist.definitionid = definitionid;
                    obj_deadlinelist.processid = processid;
                    obj_deadlinelist.activityid = activityid;
                    // The list is populated from the ids copied onto it.
                    obj_deadlinelist.getdeadlines();
                    int_retval = 0;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defactivity.getdeadlines()", "");
            }
            return int_retval;
        }

        /// <summary>	
        /// Delete all the transition attached to the activity
        /// </summary>	
        private int deleteactivitytransition()
        {
            XmlNodeList xml_nodeset = null;
            string str_transitionid = "";
            int int_retval = 0;
            try
            {
                // Selects every transition of this process whose From or To equals this activity's
                // Id, so both incoming and outgoing links are removed.
                obj_function.parsexml_collection("/Package/WorkflowProcesses/WorkflowProcess[@Id='" + processid + "']/Transitions/Transition[@From='" + activityid + "' or @To='" + activityid + "']", out xml_nodeset);
                if (xml_nodeset != null)
                {
                    //For each transition deletes the attached configuration
                    foreach (XmlNode transitionnode in xml_nodeset)
                    {
                        xmlutil.getattribute(null, transitionnode, "Id", out str_transitionid);
                        // Transitions without an Id attribute cannot be loaded and are skipped.
                        if (str_transitionid != "" && str_transitionid != null)
                        {
                            deftransition obj_transitiondefinition = new deftransition();
                            obj_transitiondefinition.db = obj_db;
                            obj_transitiondefinition.loggedinuser = obj_user;
                            obj_transitiondefinition.definitionid = definitionid;
                            obj_transitiondefinition.functions = obj_function;
                            obj_transitiondefinition.processid = processid;
                            obj_transitiondefinition.load(str_transitionid);
                            obj_transitiondefinition.delete();
                            obj_transitiondefinition.Dispose();
                            int_retval = 0;
                        }
                    }
                }
                xml_nodeset = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defactivity.deleteactivitytransition()", "");
            }
            return int_retval;
        }

        /// <summary>	
        /// Add SAP form
        /// <param name="str_formname">string:form name</param>
        /// <param name="str_formid">string:form id</param>
        /// <param name="obj_form">defform:defintion form</param>
        /// </summary>
        public int addform(string str_formname, string str_formid, out defform obj_form)
        {
            obj_form = null;
            string str_form = "";
            XmlNode xml_attribute = null;
            XmlNode xml_tmpform = null;
            XmlNode formcol_xml = null;
            int int_retval = -1;
            try
            {
                if (ifexists)
                {
                    // Forms are kept under ExtendedAttribute Name="Forms". The wrapper, the entry
                    // and a form with the same Id are each created only if missing, so repeating
                    // the call returns the existing Form.
                    obj_function.addelement_ifnotexists(ref obj_activitynode, "ExtendedAttributes", "<ExtendedAttributes></ExtendedAttributes>", out xml_attribute);
                    if (xml_attribute != null)
                    {
                        obj_function.addelement_ifnotexists(ref xml_attribute, "ExtendedAttribute[@Name='Forms']", "<ExtendedAttribute Name=\"Forms\"></ExtendedAttribute>", out formcol_xml);
                        if (formcol_xml != null)
                        {
                            // The form name is encoded, while the id is used unencoded in both the
                            // markup and the lookup XPath.
                            str_form = "<Form Name=\"" + glbfunctions.encodexml(str_formname) + "\" Id=\"" + str_formid + "\" />";
                            obj_function.addelement_ifnotexists(ref formcol_xml, "Form[@Id='" + str_formid + "']", str_form, out xml_tmpform);
                        }                        
                        formcol_xml = null;
                    }
                    xml_attribute = null;
                    if (xml_tmpform != null)
                    {
                        obj_form = new defform();
                        obj_form.db = obj_db;
                        obj_form.loggedinuser = obj_user;
                        obj_form.definitionid = definitionid;
                        obj_form.processid = processid;
                        obj_form.activityid = activityid;
                        obj_form.functions = obj_function;
                        obj_form.xmlparentform = obj_activitynode;
                        obj_form.xmlform = xml_tmpform;
                        int_retval = 0;
                    }
                    xml_tmpform = null;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defactivity.addform()", "");
            }
            return int_retval;
        }

        /// <summary>	
        /// Get forms
        /// <param name="obj_formlist">definitionform list:defintion form</param>
        /// </summary>
        public int getforms(out defformlist obj_formlist)
        {
            obj_formlist = null;
            int int_retval = -1;
            try
            {
                if (ifexists)
                {
                    obj_formlist = new defformlist();
                    obj_formlist.db = obj_db;
                    obj_formlist.loggedinuser = obj_user;
                    obj_formlist.functions = obj_function;
                    obj_formlist.definitionid = definitionid;
                    obj_formlist.processid = processid;
                    // The list receives the Activity node as its parent for locating forms.
                    obj_formlist.parent = obj_activitynode;
                    obj_formlist.activityid = activityid;
                    obj_formlist.getforms();
                    int_retval = 0;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defactivity.getforms()", "");
            }
            return int_retval;
        }

        /// <summary>	
        /// Get form by form id
        /// <param name="str_formid">string:form id</param>
        /// <param name="obj_form">defform:defintion form</param>
        /// </summary>
        public int getform(string str_formid, out defform obj_form)
        {
            obj_form = null;
            int int_retval = -1;
            try
            {
                if (ifexists)
                {
                    obj_form = new defform();
                    obj_form.db = obj_db;
                    obj_form.loggedinuser = obj_user;
                    obj_form.functions = obj_function;
                    obj_form.definitionid = definitionid;
                    obj_form.processid = processid;
                    obj_form.activityid = activityid;
                    obj_form.xmlparentform = obj_activitynode;
                    // The form is located under this Activity node by loadform; the result does
                    // not report whether it was found.
                    obj_form.loadform(str_formid);
                    int_retval = 0;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defactivity.getform()", "");
            }
            return int_retval;
        }

        /// <summary>
        /// Get script
        /// </summary>
        public int getscriptlist(out defscript obj_scriptlist)
        {
            obj_scriptlist = null;
            int int_retval = -1;
            try
            {
                if (ifexists)
                {
                    obj_scriptlist = new defscript();
                    obj_scriptlist.db = obj_db;
                    obj_scriptlist.loggedinuser = obj_user;
                    obj_scriptlist.definitionid = definitionid;
                    obj_scriptlist.processid = processid;
                    obj_scriptlist.activityid = activityid;
                    obj_scriptlist.functions = obj_function;
                    // Unlike the other getters, the return value here is whatever load_byactivity
                    // reports.
                    int_retval = obj_scriptlist.load_byactivity();
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defactivity.getscriptlist()", "");
            }
            return int_retval;
        }

        /// <summary>
        /// Add pre and post scripts
        /// </summary>
        /// <param name="str_prelanguage"></param>
        /// <param name="str_prescript"></param>
        /// <param name="str_postlanguage"></param>
        /// <param name="str_postscript"></param>
        /// <param name="obj_scripts"></param>
        public int addscripts(string str_prelanguage, string str_prescript, string str_postlanguage, string str_postscript, out defscript obj_scripts)
        {
            XmlNode xml_extended = null;
            XmlNode xml_scripts = null;
            obj_scripts = null;
            int int_retval = -1;
            try
            {
                if (ifexists)
                {
                    // Ensures an ExtendedAttribute Name="Scripts" exists. The four script
                    // properties are then assigned on a defscript bound to it, and how they are
                    // stored is up to defscript.
                    obj_function.addelement_ifnotexists(ref obj_activitynode, "ExtendedAttributes", "<ExtendedAttributes></ExtendedAttributes>", out xml_extended);
                    if (xml_extended != null)
                    {
                        obj_function.addelement_ifnotexists(ref xml_extended, "ExtendedAttribute[@Name='Scripts']", "<ExtendedAttribute Name=\"Scripts\"></ExtendedAttribute>", out xml_scripts);
                    }
                    if (xml_scripts != null)
                    {
                        obj_scripts = new defscript();
                        obj_scripts.db = obj_db;
                        obj_scripts.loggedinuser = obj_user;
                        obj_scripts.definitionid = definitionid;
                        obj_scripts.processid = processid;
                        obj_scripts.activityid = activityid;
                        obj_scripts.functions = obj_function;
                        obj_scripts.xmlscript = xml_scripts;
                        
                        obj_scripts.pre_language = str_prelanguage;
                        obj_scripts.pre_script = str_prescript;
                        
                        obj_scripts.post_language = str_postlanguage;
                        obj_scripts.post_script = str_postscript;
                        int_retval = 0;
                    }
                    xml_scripts = null;
                    xml_extended = null;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defactivity.addscripts()", "");
            }
            return int_retval;
        }

        /// <summary>	
        /// Delete activity
        /// </summary>
        public int delete()
        {
            int int_retval = -1;
            try
            {
                // Activities "1" and "2" cannot be deleted. Connected transitions are removed
                // first, and the node is detached only if that step returns 0.
                if (ifexists && activityid != "1" && activityid != "2")
                {
                    int_retval = deleteactivitytransition();
                    if (int_retval == 0)
                    {
                        obj_activitynode.ParentNode.RemoveChild(obj_activitynode);
                        // Clearing the node makes ifexists false, so every later accessor returns
                        // defaults until another load.
                        closeactivity();
                    }
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defactivity.delete()", "");
            }
            return int_retval;
        }

        /// <summary>	
        /// Reset activity
        /// </summary>
        public void closeactivity()
        {
            // Only the in-memory reference is cleared. The document itself is left unchanged
            // unless delete removed the node beforehand.
            obj_activitynode = null;
            int_loaded = 0;
        }

        /// <summary>	
        /// Parse the expression to determine the validity
        /// <param name="str_script">string:expression </param>
        /// </summary>
        public int parsescript(string str_script, string str_language)
        {
            int int_retval = -1;
            string str_definitiondoc = "";
            runscript obj_runscript = null;
            try
            {
                if (ifexists)
                {
                    // The whole process model XML is loaded through a temporary defprocess, which
                    // is disposed as soon as model_xml has been read.
                    defprocess obj_process = new defprocess();
                    obj_process.db = obj_db;
                    obj_process.loggedinuser = obj_user;
                    obj_process.functions = obj_function;
                    obj_process.definitionid = definitionid;
                    obj_process.load(processid);
                    str_definitiondoc = obj_process.model_xml;
                    obj_process.Dispose();
                    
                    XmlDocument xmlDoc = new XmlDocument();
                    // LoadXml throws on malformed XML, which lands in the catch and returns -1.
                    // OuterXml then re-serialises the parsed document.
                    xmlDoc.LoadXml(str_definitiondoc);
                    str_definitiondoc = xmlDoc.OuterXml;
                    obj_runscript = new runscript();
                    obj_runscript.db = obj_db;
                    obj_runscript.loggedinuser = obj_user;
                    obj_runscript.functions = obj_function;
                    // The model is given to runscript under the name "document" before the
                    // language and code are supplied.
                    obj_runscript.loadxml(str_definitiondoc, "document");
                    obj_runscript.language = str_language;
                    // int_retval is the result of addcode; when it is -1 the runscript message
                    // is copied into parsemessage.
                    int_retval = obj_runscript.addcode(str_script);
                    if (int_retval == -1)
                    {
                        str_parsemessage = obj_runscript.message;
                    }
                    obj_runscript.Dispose();
                    obj_runscript = null;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defactivity.parsescript()", "");
            }
            return int_retval;
        }
        #endregion

        #region Activity Transitions
        /// <summary>	
        /// Build the transition restrictions of this activity
        /// </summary>	
        private int activitytransitions(int transit_incoming_mode, int transit_outgoing_mode, out string str_transition)
        {
            str_transition = "";
            string str_transit_incoming_mode = "";
            string str_transit_outgoing_mode = "";
            int int_retval = -1;
            try
            {
                // A default mode produces no restriction, and unknown values also produce nothing.
                // For example an AND incoming mode with a default outgoing mode gives
                // <TransitionRestrictions><TransitionRestriction><Join Type="AND"
                // /></TransitionRestriction></TransitionRestrictions>.
                if (transit_incoming_mode != (int)defindicator.enumTransit_restriction_type.default_transition)
                {
                    if (transit_incoming_mode == (int)defindicator.enumTransit_restriction_type.AND_JOIN_transition)
                    {
                        str_transit_incoming_mode = "<TransitionRestriction><Join Type=\"AND\" /></TransitionRestriction>";
                    }
                    else if (transit_incoming_mode == (int)defindicator.enumTransit_restriction_type.XOR_JOIN_transition)
                    {
                        str_transit_incoming_mode = "<TransitionRestriction><Join Type=\"XOR\" /></TransitionRestriction>";
                    }
                }
                if (transit_outgoing_mode != (int)defindicator.enumTransit_restriction_type.default_transition)
                {
                    if (transit_outgoing_mode == (int)defindicator.enumTransit_restriction_type.AND_JOIN_transition)
                    {
                        str_transit_outgoing_mode = "<TransitionRestriction><Split Type=\"AND\">";
                    }
                    else if (transit_outgoing_mode == (int)defindicator.enumTransit_restriction_type.XOR_JOIN_transition)
                    {
                        str_transit_outgoing_mode = "<TransitionRestriction><Split Type=\"XOR\">";
                    }
                }
                if (str_transit_outgoing_mode != "")
                {
                    str_transit_outgoing_mode = str_transit_outgoing_mode + "</Split>";
                    str_transit_outgoing_mode = str_transit_outgoing_mode + "</TransitionRestriction>";
                }
                // The wrapper is emitted only when at least one side has a restriction; otherwise
                // str_transition stays "" and settransition adds nothing.
                if (str_transit_incoming_mode != "" || str_transit_outgoing_mode != "")
                {
                    str_transition = "<TransitionRestrictions>";
                    if (str_transit_incoming_mode != "")
                    {
                        str_transition = str_transition + str_transit_incoming_mode;
                    }
                    if (str_transit_outgoing_mode != "")
                    {
                        str_transition = str_transition + str_transit_outgoing_mode;
                    }
                    str_transition = str_transition + "</TransitionRestrictions>";
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defactivity.activitytransitions()", "");
            }
            return int_retval;
        }
        #endregion

        #region Private Methods to set activity implementations

        /// <summary>	
        /// Sets the activity actual definition xml
        /// </summary>
        private void set_implementation(int vnewvalue, out string str_activityxml)
        {
            // These are the same markers that the implementation getter tests for, so a value
            // written here reads back unchanged. Unknown values give "".
            str_activityxml = "";
            if (vnewvalue == (int)defindicator.enumactivity_implement_type.TASK)
            {
                str_activityxml = "<No/>";
            }
            else if (vnewvalue == (int)defindicator.enumactivity_implement_type.TOOL)
            {
                str_activityxml = "<Tool/>";
            }
            else if (vnewvalue == (int)defindicator.enumactivity_implement_type.SUBFLOW)
            {
                str_activityxml = "<SubFlow/>";
            }
            else if (vnewvalue == (int)defindicator.enumactivity_implement_type.WORKFLOW)
            {
                str_activityxml = "<WorkFlow/>";
            }
            else if (vnewvalue == (int)defindicator.enumactivity_implement_type.EXCELUPLOAD)
            {
                str_activityxml = "<ExcelUpload/>";
            }
        }
        #endregion

        #region Private Methods and Sub Routines for Startmode and Finishmode

        /// <summary>	
        /// Sets the start or finish mode of the activity
        /// <param name="str_elementname">string: element name.</param>
        /// <param name="activity_mode">int: activity mode.</param>
        /// <returns>int: errorcode</returns>
        /// </summary>
        private int setmode(string str_elementname, int activity_mode)
        {
            string str_xml = "";
            int int_rtnvalue = -1;
            try
            {
                // Nothing is done when the mode is already current. The method returns 0 only when
                // new markup was written, so an unchanged mode also returns -1.
                if (getmode(str_elementname) != activity_mode)
                {
                    // The old element is removed first so that only one StartMode or FinishMode
                    // remains.
                    deleteelements(str_elementname);
                    str_xml = activitysetmode(str_elementname, activity_mode);
                    if (str_xml != "" && str_xml != null)
                    {
                        setxml(str_xml);
                        int_rtnvalue = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defactivity.setmode()", "");
            }
            return int_rtnvalue;
        }
        #endregion

        #region Destructor and Dispose
        /// <summary>	
        /// Releases the resources held by the object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // The finalizer is suppressed because the managed cleanup has already run.
            GC.SuppressFinalize(this);
        }

        /// <summary>	
        /// This function will dispose all allocated resources.
        /// <param name="disposedStatus">bool:set true to dispose</param>
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            // Managed references are released only when called from Dispose(). The finalizer path
            // passes false and does nothing. The helper is disposed only if this instance created
            // it, and obj_activitynode is not cleared.
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    // Releasing managed resources
                    //Kill all class level object declared
                    if (initialisation)
                    {
                        if (obj_function != null)
                        {
                            obj_function.Dispose();
                        }
                    }
                    obj_function = null;
                    obj_user = null;
                    obj_db = null;

                    IsDisposed = true;
                }
            }
        }

        /// <summary>	
        /// When object is idle will close/dispose calling this function.
        /// </summary>
        ~defactivity()
        {
            // Passing false skips all cleanup, since only managed objects are held.
            Dispose(false);
        }
        #endregion
    }
}
