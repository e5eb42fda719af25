/*
 * Wraps one Tool element of a workflow definition's XML, reached through a deffunction that holds
 * the loaded definition. A caller sets db, loggedinuser, definitionid and versionno, then either
 * calls initialise_function or assigns functions, sets processid and activityid, and calls
 * loadtool to find the node (or assigns it directly through xmltool). After that, the properties
 * read and write attributes on that node in place. application and actualparameters build new
 * helper objects that share the same deffunction. Dispose disposes the deffunction only when this
 * instance created it.
 */
using System;
using Fendetec.Util;
using System.Xml;
using Fendetec.Security;
namespace Fendetec.Workflow.Definition
{
    public class deftool : IDisposable
    {
        #region "Private Declarations"

        /// <summary>
        /// Source of the definition's XML for every lookup and edit. It is either created by
        /// initialise_function or assigned from outside through functions.
        /// </summary>
        deffunction obj_function;
        /// <summary>
        /// Stays null until loadtool finds a match or xmltool assigns a node; every accessor checks
        /// it through ifexists before using it.
        /// </summary>
        XmlNode obj_toolnode;
        karomidb obj_db;
        user obj_user;
        int int_versionno;

        bool IsDisposed = false;
        /// <summary>
        /// Set only by initialise_function, so Dispose disposes a deffunction this instance built
        /// and leaves one handed in through functions to its owner.
        /// </summary>
        bool initialisation = false;
        string str_definitionid = "";
        string str_processid = "";
        string str_activityid = "";
        #endregion "Private Declarations"

        #region "Public Properties"

        public deftool()
        {
        }

        public karomidb db
        {
            get
            {
                return obj_db;
            }
            set
            {
                obj_db = value;
            }
        }
        public user loggedinuser
        {
            get
            {
                return obj_user;
            }
            set
            {
                obj_user = value;
            }
        }
        public deffunction functions
        {
            get
            {
                return obj_function;
            }
            set
            {
                obj_function = value;
            }
        }
        public int versionno
        {
            get
            {
                return int_versionno;
            }
            set
            {
                int_versionno = value;
            }
        }
        public string definitionid
        {
            get
            {
                return str_definitionid;
            }
            set
            {
                str_definitionid = value;
            }
        }
        public string processid
        {
            get
            {
                return str_processid;
            }
            set
            {
                str_processid = value;
            }
        }
        public string activityid
        {
            get
            {
                return str_activityid;
            }
            set
            {
                str_activityid = value;
            }
        }
        /// <summary>
        /// Write-only, so a caller that already holds the Tool node can attach it without the XPath
        /// lookup in loadtool.
        /// </summary>
        public XmlNode xmltool
        {
            set
            {
                obj_toolnode = value;
            }
        }
        /// <summary>
        /// To get and set Tool Id
        /// </summary>
        public string toolid
        {
            get
            {
                // Returns an empty string when no node is attached; the setter likewise does
                // nothing in that case.
                string str_toolid="";
                if (ifexists == true)
                {
                    xmlutil.getattribute(null, obj_toolnode, "Id", out str_toolid);                    
                }
                return str_toolid;
            }
            set
            {
                if (ifexists == true)
                {
                    xmlutil.setattribute(null, obj_toolnode, "Id", value);                    
                }
            }
        }


        /// <summary>
        /// To check Tool exists in Xml
        /// </summary>
        public bool ifexists
        {
            get
            {
                bool ifexists = false;
                if (obj_toolnode != null)
                {
                    ifexists = true;
                }
                return ifexists;
            }
        }

        public int tooltype
        {
            get
            {
                // Maps the type attribute to a number: "APPLICATION" gives 1, "PROCEDURE" gives 2,
                // and any other text or a missing node gives 0.
                string str_tooltype = "";
                int int_tooltype = 0;
                if (ifexists == true)
                {
                    xmlutil.getattribute(null, obj_toolnode, "type", out str_tooltype);
                    if (str_tooltype == "APPLICATION")
                    {
                        int_tooltype = 1;
                    }
                    else if (str_tooltype == "PROCEDURE")
                    {
                        int_tooltype = 2;
                    }
                }
                return int_tooltype;
            }
            set
            {
                int int_tooltype = value;
                // Writes only when the value differs from the current type. Values other than 1
                // and 2 write nothing, so setting 0 on an APPLICATION tool leaves it APPLICATION.
                if (ifexists == true && int_tooltype != tooltype)
                {
                    if (int_tooltype == 1)
                    {
                        xmlutil.setattribute(null, obj_toolnode, "type", "APPLICATION");
                    }
                    else if (int_tooltype == 2)
                    {
                        xmlutil.setattribute(null, obj_toolnode, "type", "PROCEDURE");
                    }
                }
            }
        }
        public defapplication application
        {
            get
            {
                // Returns null unless a node is attached, its type is 1 and its Id is non-empty.
                // Each read builds and loads a fresh defapplication from the tool's Id, passing on
                // db, user, definitionid, processid and the shared deffunction.
                defapplication obj_application = null;
                string str_toolid = "";
                if (ifexists == true)
                {
                    str_toolid = toolid;
                    if (tooltype == 1 && str_toolid != "" && str_toolid != null)
                    {
                        obj_application = new defapplication();
                        obj_application.db = obj_db;
                        obj_application.loggedinuser = obj_user;
                        obj_application.definitionid = definitionid;
                        obj_application.processid = processid;
                        obj_application.functions = obj_function;
                        obj_application.loadapplication(str_toolid);

                    }
                }
                return obj_application;
            }
        }
        public defactualparameterlist actualparameters
        {
            get
            {
                // Each read builds a new list over the parameters under the tool node, so edits
                // made through one list are seen only by reading the XML again. Returns null when
                // no node is attached.
                defactualparameterlist obj_actualparameterlist = null;
                if (ifexists == true)
                {
                    obj_actualparameterlist = new defactualparameterlist();
                    obj_actualparameterlist.functions = obj_function;
                    obj_actualparameterlist.xmlparent = obj_toolnode;
                    obj_actualparameterlist.getparameters();
                }
                return obj_actualparameterlist;
            }
        }
        public string xml
        {
            get
            {
                // Returns the node's OuterXml, including the Tool element itself, or an empty
                // string when no node is attached.
                string str_xml = "";
                if (ifexists == true)
                {
                    str_xml = obj_toolnode.OuterXml;
                }
                return str_xml;
            }
        }
        #endregion "Public Properties"



        #region "Public Methods"
        public int loadtool()
        {
            // Returns 0 when the node is found, and -1 when no deffunction is set, the path
            // matches nothing, or an exception is caught and logged.
            int retvalue = -1;
            try
            {
                if (obj_function != null)
                {
                    // processid and activityid are inserted as they are. For example, "P1" and
                    // "A3" give
                    // /Package/WorkflowProcesses/WorkflowProcess[@Id='P1']/Activities/Activity[@Id='A3']/Implementation/Tool.
                    obj_function.getxmlnode(@"/Package/WorkflowProcesses/WorkflowProcess[@Id='" + processid + "']/Activities/Activity[@Id='" + activityid + "']/Implementation/Tool", out obj_toolnode);
                    if (obj_toolnode != null)
                    {
                        retvalue = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.deftool.initialise_tool", "");
            }
            return retvalue;
        }
        public int addactualparameter(string str_parameterid, string str_formalparamid, out defactualparameter obj_actualparameter)
        {
            // Returns 0 and a wrapper for the new element, or -1 with obj_actualparameter left
            // null when no node is attached, either element could not be obtained, or an exception
            // is caught.
            int retvalue = -1;
            XmlNode obj_parametersnode = null;
            XmlNode obj_parameternode = null;
            obj_actualparameter = null;
            try
            {
                if (ifexists == true)
                {
                    //Add Actual Parameters Element If not Exists
                    obj_function.addelement_ifnotexists(ref obj_toolnode, "ActualParameters", "<ActualParameters />", out obj_parametersnode);
                    if (obj_parametersnode != null)
                    {
                        // The formal parameter id becomes the Id attribute and the actual
                        // parameter id becomes the text, both XML-encoded. No existing entry is
                        // checked, so two calls with the same ids append two elements.
                        obj_function.addelement(ref obj_parametersnode, "<ActualParameter Id=\"" + glbfunctions.encodexml(str_formalparamid) + "\">" + glbfunctions.encodexml(str_parameterid) + "</ActualParameter>", out obj_parameternode);
                    }
                    if (obj_parametersnode != null && obj_parameternode != null)
                    {
                        // The wrapper gets both the new element and its container so it can act on
                        // its own entry within the list.
                        obj_actualparameter = new defactualparameter();
                        obj_actualparameter.functions = obj_function;
                        obj_actualparameter.parameter = obj_parameternode;
                        obj_actualparameter.xmlparent = obj_parametersnode;
                        retvalue = 0;
                    }
                    obj_parameternode = null;
                    obj_parametersnode = null;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.deftool.addactualparameter", "");
            }
            return retvalue;
        }

        /// <summary>
        /// Initialise The Definition Function
        /// </summary>
        public void initialise_function()
        {

            // Builds a new deffunction from db, loggedinuser, definitionid and versionno, so those
            // must be set first. It replaces any deffunction assigned earlier through functions.
            obj_function = new deffunction();
            obj_function.db = obj_db;
            obj_function.loggedinuser = obj_user;
            obj_function.definitionid = definitionid;
            obj_function.versionno = versionno;
            obj_function.loaddefinition();
            // Marks the deffunction as owned here so Dispose will release it.
            initialisation = true;
        }
        public void delete()
        {
            try
            {
                // Removes the node from its parent in the loaded document. obj_toolnode still
                // refers to the detached node afterwards, so ifexists stays true.
                if (ifexists == true)
                {
                    obj_toolnode.ParentNode.RemoveChild(obj_toolnode);
                }
            }
            catch (Exception ex)
            {
                // A node with no parent, such as a detached one given through xmltool, throws here
                // and is only logged.
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.deftool.delete", "");
            }
        }
        #endregion "Public Methods"

        #region "Private/Protected"
        public void Dispose()
        {
            // Runs managed cleanup, then skips the finalizer because nothing remains for it to do.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposedStatus)
        {
            // Repeat calls after a successful dispose do nothing.
            if (!IsDisposed)
            {
                // Only the explicit path releases anything; the finalizer path (false) changes
                // nothing and leaves IsDisposed false.
                if (disposedStatus)
                {
                    if (initialisation == true)
                    {
                        if (obj_function != null)
                        {
                            obj_function.Dispose();
                        }
                    }
                    obj_function = null;
                    obj_toolnode = null;
                    obj_function = null;
                    obj_user = null;
                    obj_db = null;
                    IsDisposed = true;
                }
            }



        }
        ~deftool()
        {
            // Finalizer path; Dispose(false) releases nothing in this class.
            Dispose(false);
        }
        #endregion "Private/Protected"
    }
}
