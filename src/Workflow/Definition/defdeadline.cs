/*
 * Edits one Deadline element of an Activity inside a WorkflowProcess of the definition document.
 * The node is either assigned through xmldeadline or looked up lazily: the first ifexists call
 * with nothing loaded runs load_byactivity using processid and activityid. The loaded flag then
 * stops further lookups until closedeadline resets it. Properties convert between attribute text
 * and integer codes and replace child elements through deffunction. savedefinition writes the
 * document out.
 */
using System;
using System.Xml;

using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Workflow.Definition
{
    public class defdeadline : IDisposable
    {

        #region variables
        deffunction obj_function;
        XmlNode obj_deadlinenode;
        karomidb obj_db;
        user obj_user;
        /// <summary>
        /// 0 means no lookup has been tried; 1 means a node was assigned or a lookup ran, whether
        /// or not it found anything.
        /// </summary>
        int int_loaded;
        string str_definitionid = "";
        string str_processid = "";
        string str_activityid = "";
        int int_versionno;
        bool IsDisposed;
        bool initialisation;
        #endregion variables

        #region public_properties
        public defdeadline()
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

        public deffunction functions
        {
            get { return obj_function; }
            set { obj_function = value; }
        }
        
        public int versionno
        {
            get { return int_versionno; }
            set { int_versionno = value; }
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
        
        public string activityid
        {
            get { return str_activityid; }
            set { str_activityid = value; }
        }

        /// <summary>
        /// Read from the held node's Id attribute and empty when none is held; it does not call
        /// ifexists, so reading it never triggers a lookup.
        /// </summary>
        public string deadlineid
        {
            get
            {
                string str_id = "";
                if (obj_deadlinenode != null)
                {
                    xmlutil.getattribute(null, obj_deadlinenode, "Id", out str_id);
                }
                return str_id;
            }
        }

        public XmlNode xmldeadline
        {
            set
            {
                obj_deadlinenode = value;
                if (obj_deadlinenode != null)
                {
                    int_loaded = 1;
                }
            }
        }

        /// <summary>
        /// While int_loaded is 0, load_byactivity runs with deadlineid, which is read from the node
        /// currently held. After that one attempt int_loaded is 1, so ifexists does not search
        /// again until closedeadline resets it, even when nothing was found.
        /// </summary>
        public bool ifexists
        {
            get
            {
                bool b_exists = false;
                if (int_loaded == 0)
                {
                    load_byactivity(deadlineid);
                }

                if (obj_deadlinenode != null)
                {
                    b_exists = true;
                }
                return b_exists;
            }
        }

        public string name
        {
            get
            {
                string str_name = "";
                if (ifexists)
                {

                    xmlutil.getattribute(null, obj_deadlinenode, "Name", out str_name);
                }
                return str_name;
            }
            // Nothing is written when no node is held or found, so setting the name of a missing
            // deadline is dropped.
            set
            {
                if (ifexists)
                {
                    xmlutil.setattribute(null, obj_deadlinenode, "Name", value);
                }
            }
        }

        /// <summary>
        /// Execution SYNCHR maps to 2 and ASYNCHR to 1; any other text, or no node, gives 0. The
        /// setter ignores codes other than 1 and 2.
        /// </summary>
        public int executiontype
        {
            get
            {
                string str_exec = "";
                int int_exec = 0;
                if (ifexists)
                {
                    xmlutil.getattribute(null, obj_deadlinenode, "Execution", out str_exec);
                    if (str_exec == "SYNCHR")
                    {
                        int_exec = 2;
                    }
                    else if (str_exec == "ASYNCHR")
                    {
                        int_exec = 1;
                    }
                }
                return int_exec;
            }
            set
            {
                int int_exec = value;
                string str_exec = "";

                if (ifexists)
                {
                    if (int_exec == 2)
                    {
                        str_exec = "SYNCHR";
                    }
                    else if (int_exec == 1)
                    {
                        str_exec = "ASYNCHR";
                    }

                    if (str_exec != "")
                    {
                        xmlutil.setattribute(null, obj_deadlinenode, "Execution", str_exec);
                    }
                }
            }
        }

        /// <summary>
        /// Type DURATION maps to 1 and RELATIVE to 2, otherwise 0. The setter writes only when the
        /// new value is 1 or 2 and differs from the current one. conditionlimit and activityevent
        /// check this value, so set it before them.
        /// </summary>
        public int deadlinetype
        {
            get
            {
                string str_type = "";
                int int_type = 0;
                if (ifexists)
                {
                    xmlutil.getattribute(null, obj_deadlinenode, "Type", out str_type);
                    if (str_type == "DURATION")
                    {
                        int_type = 1;
                    }
                    else if (str_type == "RELATIVE")
                    {
                        int_type = 2;
                    }
                }
                return int_type;
            }
            set
            {
                if ((ifexists) && (this.deadlinetype != value))
                {
                    if (value == 1)
                    {
                        xmlutil.setattribute(null, obj_deadlinenode, "Type", "DURATION");
                    }
                    else if (value == 2)
                    {
                        xmlutil.setattribute(null, obj_deadlinenode, "Type", "RELATIVE");
                    }
                }
            }
        }

        /// <summary>
        /// Text of the ExceptionName child, empty when it is absent. The setter deletes the old
        /// element before appending a new one whose markup is built from the value as given.
        /// </summary>
        public string exceptionid
        {
            get
            {
                string str_exceptionid = "";
                XmlNode obj_xmlnode = null;
                if (ifexists)
                {
                    obj_function.getelement(ref obj_deadlinenode, "ExceptionName", out obj_xmlnode);
                    if (obj_xmlnode != null)
                    {
                        str_exceptionid = obj_xmlnode.InnerText;
                    }
                    obj_xmlnode = null;
                }
                return str_exceptionid;
            }
            set
            {
                XmlNode obj_xmlnode = null;
                string str_nodetext = "";

                if (ifexists) {
                    obj_function.deletenode(ref obj_deadlinenode, "ExceptionName");
                    str_nodetext = "<ExceptionName>" + value + "</ExceptionName>";
                    obj_function.addelement(ref obj_deadlinenode, str_nodetext, out obj_xmlnode);
                }
                obj_xmlnode = null;
            }
        }

        /// <summary>
        /// DurationUnit letters map case-sensitively: h to 1, D to 2, W to 3, m to 4, anything else
        /// to 0. In the setter, an unknown code still writes, setting DurationUnit to an empty
        /// string; for example value 5 gives DurationUnit="".
        /// </summary>
        public int conditionunit
        {
            get
            {
                string str_unit = "";
                int int_unit = 0;
                if (ifexists)
                {
                    xmlutil.getattribute(null, obj_deadlinenode, "DurationUnit", out str_unit);
                    if (str_unit == "h")
                    {
                        int_unit = 1;
                    }
                    else if (str_unit == "D")
                    {
                        int_unit = 2;
                    }
                    else if (str_unit == "W")
                    {
                        int_unit = 3;
                    }
                    else if (str_unit == "m")
                    {
                        int_unit = 4;
                    }
                }
                return int_unit;
            }
            set
            {
                int int_unit = value;
                string str_unit = "";

                if (ifexists)
                {
                    if (int_unit == 1)
                    {
                        str_unit = "h";
                    }
                    else if (int_unit == 2)
                    {
                        str_unit = "D";
                    }
                    else if (int_unit == 3)
                    {
                        str_unit = "W";
                    }
                    else if (int_unit == 4)
                    {
                        str_unit = "m";
                    }

                    xmlutil.setattribute(null, obj_deadlinenode, "DurationUnit", str_unit);
                }
            }
        }

        /// <summary>
        /// Only used for DURATION deadlines (deadlinetype 1); for other types the getter returns an
        /// empty string and the setter does nothing. It shares the DeadlineCondition element with
        /// activityevent, which uses it for RELATIVE deadlines.
        /// </summary>
        public string conditionlimit
        {
            get
            {
                XmlNode obj_xmlnode = null;
                string str_condition = "";
                if ((ifexists) && (deadlinetype == 1))
                {
                    obj_function.getelement(ref obj_deadlinenode, "DeadlineCondition", out obj_xmlnode);
                    if (obj_xmlnode != null)
                    {
                        str_condition = obj_xmlnode.InnerText;
                    }
                    obj_xmlnode = null;
                }
                return str_condition;
            }
            set
            {
                XmlNode obj_xmlnode = null;
                string str_nodetext = "";

                if ((ifexists) && (deadlinetype == 1))
                {
                    obj_function.deletenode(ref obj_deadlinenode, "DeadlineCondition");
                    str_nodetext = "<DeadlineCondition>" + value + "</DeadlineCondition>";
                    obj_function.addelement(ref obj_deadlinenode, str_nodetext, out obj_xmlnode);
                }
                obj_xmlnode = null;
            }
        }

        public string activityevent
        {
            get
            {
                string str_event = "";
                XmlNode obj_xmlnode = null;
                if (ifexists)
                {
                    if (deadlinetype == 2)
                    {
                        obj_function.getelement(ref obj_deadlinenode, "DeadlineCondition", out obj_xmlnode);
                        if (obj_xmlnode != null)
                        {
                            str_event = obj_xmlnode.InnerText;
                        }
                        obj_xmlnode = null;
                    }
                    else if (deadlinetype == 1)
                    {
                        // A DURATION deadline stores no event, so this fixed code is returned
                        // instead of reading DeadlineCondition.
                        str_event = "09007";
                    }
                }
                return str_event;
            }
            // Writes only for RELATIVE deadlines; a deadline still typed DURATION ignores the
            // value, so deadlinetype must be set to 2 first.
            set
            {
                XmlNode obj_xmlnode = null;
                string str_nodetext = "";

                if ((ifexists) && (deadlinetype == 2))
                {
                    obj_function.deletenode(ref obj_deadlinenode, "DeadlineCondition");
                    str_nodetext = "<DeadlineCondition>" + value + "</DeadlineCondition>";
                    obj_function.addelement(ref obj_deadlinenode, str_nodetext, out obj_xmlnode);
                }
                obj_xmlnode = null;
            }
        }

        /// <summary>
        /// Builds a new defexception on each read, sharing this object's helper, and loads it by
        /// the current exceptionid; returns null when no deadline node is held or found.
        /// </summary>
        public defexception exception
        {
            get
            {
                defexception obj_exception = null;
                if (ifexists)
                {
                    obj_exception = new defexception();
                    obj_exception.db = this.obj_db;
                    obj_exception.loggedinuser = this.obj_user;
                    obj_exception.functions = this.obj_function;
                    obj_exception.definitionid = this.definitionid;
                    obj_exception.processid = this.processid;
                    obj_exception.loadexception(this.exceptionid);
                }
                return obj_exception;
            }
        }
        #endregion public_properties
  
        #region load_functions
        /// <summary>
        /// Requires processid and activityid to be set. It returns -1 in every path, so ifexists is
        /// how callers learn whether a node was found. int_loaded is set even without a helper, but
        /// not when the lookup throws.
        /// </summary>
        public int load_byactivity(string str_deadlineid)
        {
            int returnvalue = -1;
            try
            {
                if (obj_function != null)
                {
                    obj_function.getxmlnode("/Package/WorkflowProcesses/WorkflowProcess[@Id='" + processid + "']/Activities/Activity[@Id='" + this.activityid + "']/Deadline[@Id='" + str_deadlineid + "']", out obj_deadlinenode);
                }
                this.int_loaded = 1;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defdeadline.load_byactivity()", "");
            }
            return returnvalue;
        }
        #endregion load_functions

        /// <summary>
        /// Copies db, user, definition id and versionno into a new helper before loaddefinition, so
        /// those must be set first; marks it as owned so Dispose releases it.
        /// </summary>
        public void initialise_function()
        {
            obj_function = new deffunction();
            obj_function.db = obj_db;
            obj_function.loggedinuser = obj_user;
            obj_function.definitionid = this.definitionid;
            obj_function.versionno = this.versionno;
            obj_function.loaddefinition();
            this.initialisation = true;
        }

        /// <summary>
        /// Writes the document held by the helper, which includes every in-memory edit made through
        /// it; failures are logged rather than thrown, and the helper's result is not passed back.
        /// </summary>
        public int savedefinition()
        {
            int returnvalue = -1;
            try
            {
                if (obj_function != null)
                {
                    //Save
                    obj_function.definition_savexml();
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defdeadline.savedefinition()", "");
            }
            return returnvalue;
        }

        #region delete
        /// <summary>
        /// Removes the node from the in-memory document, then closedeadline clears it and resets
        /// int_loaded, so the next ifexists call runs a fresh lookup.
        /// </summary>
        public void delete()
        {
            if (ifexists)
            {
                obj_deadlinenode.ParentNode.RemoveChild(obj_deadlinenode);
            }
            closedeadline();
        }

        public void closedeadline()
        {
            obj_deadlinenode = null;
            int_loaded = 0;
        }
        #endregion delete

        #region Dispose
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the helper only when initialise_function created it, so one shared with a
        /// parent stays usable; the finalizer path releases nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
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

                    obj_deadlinenode = null;
                    obj_function = null;

                    IsDisposed = true;
                }
            }
        }

        ~defdeadline()
        {
            Dispose(false);
        }
        #endregion Dispose
    }
}
