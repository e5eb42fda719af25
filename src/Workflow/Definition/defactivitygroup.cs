/*
 * Wraps one activity-group element of a workflow definition's XML and reads and writes its
 * group_id, group_name, group_desc, limit and durationunit attributes through xmlutil. The group
 * node comes either from the xmlgroup setter or from loadgroup, which asks a deffunction for the
 * Activities element with a matching group_id under the process's Activitygroup extended
 * attribute. Each attribute accessor first checks ifexists, so while no node is held the getters
 * return null or 0 and the setters do nothing. A deffunction must be supplied through functions or
 * built by initialise_function before loadgroup or savedefinition can do anything, and setter
 * edits change the XML node in place until savedefinition is called.
 */
using System;
using System.Xml;
using Fendetec.Security;
using Fendetec.Util;

namespace Fendetec.Workflow.Definition
{
    public class defactivitygroup:IDisposable
    {
        private karomidb obj_db;
        private user obj_loggedinuser;
        private deffunction obj_function;
        private XmlNode obj_xmlgroup;
        /// <summary>
        /// Set only by initialise_function; it marks that this object built obj_function itself and
        /// so must dispose it, while a deffunction handed in through functions is left to whoever
        /// created it.
        /// </summary>
        private bool initialisation;
        private bool IsDisposed = false;
        private String str_definitionid = "";
        private String str_processid = "";
        
        public defactivitygroup()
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

        public String definitionid
        {
            get { return str_definitionid; }
            set { str_definitionid = value; }
        }

        public String processid
        {
            get { return str_processid; }
            set { str_processid = value; }
        }

        public XmlNode xmlgroup
        {
            set { obj_xmlgroup = value; }
        }

        public deffunction functions
        {
            get { return obj_function; }
            set { obj_function = value; }
        }

        public void initialise_function()
        {
            // db, loggedinuser and definitionid must already be set, because they are copied into
            // the new deffunction before loaddefinition runs on it.
            obj_function = new deffunction();
            obj_function.db = obj_db;
            obj_function.loggedinuser = obj_loggedinuser;
            obj_function.definitionid = definitionid;
            obj_function.loaddefinition();
            initialisation = true;
        }

        public bool ifexists
        {
            get
            {
                bool good = false;
                // True only once a group node is held, whether assigned through xmlgroup or found
                // by loadgroup; it makes no lookup of its own.
                if (obj_xmlgroup != null)
                {
                    good = true;
                }
                return (good);
            }
        }

        public string transitionid
        {
            get
            {
                // Returns the group_id attribute; with no node held the result is null rather than
                // an empty string.
                if (this.ifexists == true)
                {
                    String str_activity_group_id = "";
                    xmlutil.getattribute(null, obj_xmlgroup, "group_id", out str_activity_group_id);
                    return (str_activity_group_id);
                }
                return (null);
            }
        }

        public string name
        {
            get
            {
                if (this.ifexists == true)
                {
                    String str_group_name = "";
                    xmlutil.getattribute(null, obj_xmlgroup, "group_name", out str_group_name);
                    return (str_group_name);
                }
                return (null);
            }
            set
            {
                if (this.ifexists == true)
                {
                    xmlutil.setattribute(null, obj_xmlgroup, "group_name", value);
                }
            }
        }

        public String description
        {
            get
            {
                if (this.ifexists == true)
                {
                    String str_group_desc = "";
                    xmlutil.getattribute(null, obj_xmlgroup, "group_desc", out str_group_desc);
                    return (str_group_desc);
                }
                return (null);
            }
            set
            {
                if (this.ifexists == true)
                {
                    xmlutil.setattribute(null, obj_xmlgroup, "group_desc", value);
                }
            }
        }

        public int limit
        {
            get
            {
                // Starts at 0 so a missing node yields 0; int.TryParse also writes 0 when parsing
                // fails, so an attribute of "12" gives 12 while "" or "abc" gives 0.
                int int_limit = 0;
                if (this.ifexists == true)
                {
                    String str_limit = "";
                    xmlutil.getattribute(null, obj_xmlgroup, "limit", out str_limit);
                    int.TryParse(str_limit, out int_limit);
                    return (int_limit);
                }
                return (int_limit);
            }
            set
            {
                if (this.ifexists == true)
                {
                    // Stores the number as decimal text, for example 5 becomes "5", which the
                    // getter parses back.
                    xmlutil.setattribute(null, obj_xmlgroup, "limit", value.ToString());
                }
            }
        }
        
        public int durationunit
        {
            get
            {
                int int_durationunit = 0;
                if (this.ifexists == true)
                {
                    String str_duration = "";
                    xmlutil.getattribute(null, obj_xmlgroup, "durationunit", out str_duration);
                    // Maps the letter code to a number: "h" gives 1, "D" 2, "W" 3 and "m" 4. The
                    // comparison is case-sensitive, so "d", "M" or any other text leaves 0.
                    if (str_duration == "h")
                        int_durationunit = 1;
                    else if (str_duration == "D")
                        int_durationunit = 2;
                    else if (str_duration == "W")
                        int_durationunit = 3;
                    else if (str_duration == "m")
                        int_durationunit = 4;
                    return (int_durationunit);
                }
                return (int_durationunit);
            }
            set
            {
                if (this.ifexists == true)
                {
                    // Converts the number back to its letter through duration_type, so 2 writes
                    // "D"; a value outside 1 to 4 writes an empty string.
                    xmlutil.setattribute(null, obj_xmlgroup, "durationunit", this.duration_type(value));
                }
            }
        }

        /// <summary>
        /// Inverse of the durationunit getter's mapping: 1, 2, 3 and 4 become "h", "D", "W" and
        /// "m", and every other value becomes an empty string.
        /// </summary>
        private String duration_type(int int_activityduration)
        {
            String str_xmondurationtypeattrib = "";
            try
            {
                if (int_activityduration == 1)
                    str_xmondurationtypeattrib = "h";
                else if (int_activityduration == 2)
                    str_xmondurationtypeattrib = "D";
                else if (int_activityduration == 3)
                    str_xmondurationtypeattrib = "W";
                else if (int_activityduration == 4)
                    str_xmondurationtypeattrib = "m";
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Workflow.Definition.defactivitygroup.duration_type", "");
            }

            return (str_xmondurationtypeattrib);
        }

        public int loadgroup(String str_groupid)
        {
            // Returns 0 when a node was found. It returns -1 when processid or str_groupid is null
            // or empty, when nothing matched, or when the lookup threw, in which case the
            // exception is logged through db.
            int int_success = -1;
            try
            {
                if ((processid == "") || (processid == null))
                {
                    return (int_success);
                }

                if ((str_groupid == "") || (str_groupid == null))
                {
                    return (int_success);
                }

                // On a normal return this replaces obj_xmlgroup with the lookup result,
                // overwriting any node set earlier through xmlgroup. For processid "P1" and group
                // "G2" the path ends in
                // WorkflowProcess[@Id='P1']/ExtendedAttributes/ExtendedAttribute[@Name='Activitygroup']/Activities[@group_id='G2'],
                // with both values placed between single quotes.
                this.obj_function.getxmlnode("/Package/WorkflowProcesses/WorkflowProcess[@Id='" + processid + "']/ExtendedAttributes/ExtendedAttribute[@Name='Activitygroup']/Activities[@group_id='" + str_groupid + "']", out obj_xmlgroup);
                if (obj_xmlgroup != null)
                    int_success = 0;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Workflow.Definition.defactivitygroup.loadgroup", "");
            }
            return (int_success);
        }

        public void set_group()
        {
            XmlNode obj_xmldataext = null;
            try
            {
                if (this.ifexists == true)
                {
                    // The node fetched into obj_xmldataext is dropped at once; obj_xmlgroup is
                    // passed by ref, so this call may also reassign the held group node.
                    this.obj_function.getxmlnode(ref obj_xmlgroup, "ExtendedAttributes/ExtendedAttribute[@name='Activitygroups']", out obj_xmldataext);
                    obj_xmldataext = null;
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Workflow.Definition.defactivitygroup.set_group", "");
            }
        }

        public int savedefinition()
        {
            // Returns -1 when no deffunction is set or the save throws; otherwise it passes on
            // definition_savexml's result unchanged.
            int int_success = -1;
            try
            {
                if (obj_function != null)
                {
                    int_success = obj_function.definition_savexml();
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Workflow.Definition.defactivitygroup.savedefinition", "");
            }
            return (int_success);
        }

        public void delete()
        {
            try
            {
                if (this.ifexists == true)
                {
                    // Detaches the group element from its parent in the document. obj_xmlgroup
                    // still refers to the detached node, so ifexists stays true afterwards, and
                    // nothing is persisted until savedefinition runs.
                    obj_xmlgroup.ParentNode.RemoveChild(obj_xmlgroup);
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Workflow.Definition.deftransition.delete", "");
            }
        }

        public void Dispose()
        {
            Dispose (true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    // Only a deffunction created by initialise_function is disposed. One received
                    // through functions, as defactivitygrouplist hands out its own, is merely
                    // released so its owner can keep using it.
                    if (initialisation)
                    {
                        if (obj_function != null)
                        {
                            obj_function.Dispose();
                        }
                    }
                    obj_function = null;
                    obj_xmlgroup = null;
                    obj_loggedinuser = null;
                    obj_db = null;
                    IsDisposed = true;
                }
            }
        }
        /// <summary>
        /// Dispose(false) does no work because every release step sits under disposedStatus, so
        /// only an explicit Dispose clears the references.
        /// </summary>
        ~defactivitygroup()
        {
            Dispose(false);
        }
    }
}
