/*
 * Wraps one Application element of a workflow process inside a loaded XML definition and edits
 * that element in place. A deffunction supplies the document. Either initialise_function creates
 * and loads one from definitionid, or a caller hands one in through functions. loadapplication
 * then finds the node by process and application id, or xmlapplication binds a node directly. The
 * accessors check ifexists first, so with no node bound the getters return empty values and the
 * setters do nothing. addparameters rebuilds the FormalParameters list from comma-separated ids,
 * and savedefinition hands the document back to the deffunction to save.
 */
using System;

namespace Fendetec.Workflow.Definition
{
    public class defapplication : IDisposable
    {
        #region "Declaration"

        private deffunction obj_function;
        private System.Xml.XmlNode obj_applicationnode;
        private Util.karomidb obj_db;
        private Security.user obj_loggedinuser;
        private bool IsDisposed;
        /// <summary>
        /// Set only by initialise_function. Dispose reads it so that a deffunction created here is
        /// disposed, while one assigned through functions is not disposed by this object.
        /// </summary>
        private bool initialisation;
        private string str_definitionid = "";
        private string str_processid = "";
        private int int_versionno;

        #endregion

        #region "Constructor / Destructor"

        public defapplication()
        {
        }

        #endregion

        #region "Public Property"

        public Util.karomidb db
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

        public Security.user loggedinuser
        {
            get
            {
                return obj_loggedinuser;
            }
            set
            {
                obj_loggedinuser = value;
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


        /// <summary>
        /// Creates a private deffunction and loads the definition. db, loggedinuser and
        /// definitionid are copied into it at this moment and are not read again later, so set them
        /// before calling.
        /// </summary>
        public void initialise_function()
        {
            obj_function = new deffunction();
            obj_function.db = obj_db;
            obj_function.loggedinuser = obj_loggedinuser;
            obj_function.definitionid = definitionid;

            obj_function.loaddefinition();

            initialisation = true;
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

        public System.Xml.XmlNode xmlapplication
        {
            get
            {
                return obj_applicationnode;
            }
            set
            {
                obj_applicationnode = value;
            }
        }

        /// <summary>
        /// Reports whether an application node is bound. Nearly every member below uses it to turn
        /// its work into a no-op, returning empty values, when nothing is loaded.
        /// </summary>
        public bool ifexists
        {
            get
            {
                if (obj_applicationnode != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Read from the node's Id attribute; empty string when no node is bound.
        /// </summary>
        public string applicationid
        {
            get
            {
                string str_id = "";
                if (ifexists == true)
                    Util.xmlutil.getattribute(null, obj_applicationnode, "Id", out str_id);
                return str_id;
            }
        }

        #endregion

        #region "Public Function"

        public void loadapplication(string str_applicationid)
        {
            if (obj_function != null)
                obj_function.getxmlnode("/Package/WorkflowProcesses/WorkflowProcess[@Id='" + processid + "']/Applications/Application[@Id='" + str_applicationid + "']", out obj_applicationnode);
        }

        public string name
        {
            get
            {
                string str_name = "";
                if (ifexists == true)
                    Util.xmlutil.getattribute(null, obj_applicationnode, "Name", out str_name);
                return str_name;
            }
            // Writes the Name attribute on the bound node; with no node the value is dropped
            // without any error.
            set
            {
                if (ifexists == true)
                {
                    string str_name = "";
                    str_name = value;

                    Util.xmlutil.setattribute(null, obj_applicationnode, "Name", str_name);
                }
            }
        }

        public string description
        {
            get
            {
                string str_desc = "";

                System.Xml.XmlNode obj_node = null;

                if (ifexists == true)
                {
                    obj_function.getelement(ref obj_applicationnode, "Description", out obj_node);
                    if (obj_node != null)
                        str_desc = obj_node.InnerText;
                }

                return str_desc;
            }
            // An existing Description element is updated through InnerText, which the XML library
            // escapes itself. A missing one is added from a markup string, so the value goes
            // through encodexml first; otherwise characters such as < would break the fragment.
            set
            {
                System.Xml.XmlNode obj_node = null;

                if (ifexists == true)
                {
                    obj_function.getelement(ref obj_applicationnode, "Description", out obj_node);
                    if (obj_node != null)
                        obj_node.InnerText = value;
                    else
                        obj_function.addelement(ref obj_applicationnode, "<Description>" + Util.glbfunctions.encodexml(value) + "</Description>", out obj_node);
                }
            }
        }

        /// <summary>
        /// Same get-or-create pattern as description, applied to a WebserviceID child element.
        /// </summary>
        public string webservice_id
        {
            get
            {
                string str_wbsid = "";

                System.Xml.XmlNode obj_node = null;

                if (ifexists == true)
                {
                    obj_function.getelement(ref obj_applicationnode, "WebserviceID", out obj_node);
                    if (obj_node != null)
                        str_wbsid = obj_node.InnerText;
                }

                return str_wbsid;
            }
            set
            {
                System.Xml.XmlNode obj_node = null;

                if (ifexists == true)
                {
                    obj_function.getelement(ref obj_applicationnode, "WebserviceID", out obj_node);
                    if (obj_node != null)
                        obj_node.InnerText = value;
                    else
                        obj_function.addelement(ref obj_applicationnode, "<WebserviceID>" + Util.glbfunctions.encodexml(value) + "</WebserviceID>", out obj_node);
                }
            }
        }

        /// <summary>
        /// Builds a new defexternal on every read, bound to this application node and sharing this
        /// object's db, user and deffunction. Returns null when no node is bound.
        /// </summary>
        public defexternal external
        {
            get
            {
                if (ifexists == true)
                {
                    return new defexternal() { db = obj_db, loggedinuser = obj_loggedinuser, functions = obj_function, xmlparent = obj_applicationnode };
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// Only the first FormalParameters child is wrapped. The out list stays null when no node
        /// is bound, when there is no FormalParameters element, or when an exception is logged
        /// before the list is built.
        /// </summary>
        public void getparameters(out defparameterlist obj_parameterlist)
        {
            obj_parameterlist = null;

            System.Xml.XmlNodeList obj_nodelist = null;

            try
            {
                if (ifexists == true)
                {
                    obj_nodelist = obj_applicationnode.SelectNodes("FormalParameters");

                    if (obj_nodelist.Count > 0)
                    {
                        obj_parameterlist = new defparameterlist();
                        obj_parameterlist.db = obj_db;
                        obj_parameterlist.loggedinuser = obj_loggedinuser;
                        obj_parameterlist.definitionid = definitionid;
                        obj_parameterlist.processid = processid;

                        obj_parameterlist.functions = obj_function;
                        obj_parameterlist.xmlparameter = obj_nodelist.Item(0);

                        obj_parameterlist.getparameter();
                    }

                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defapplication.getparameters", "");
            }
        }

        /// <summary>
        /// Returns the Index of the last FormalParameter in document order, not the largest one. An
        /// unparsable last value gives 0, because TryParse writes 0 on failure. With Index values
        /// 1, 2 and 3 it returns 3, and addparameter then uses 4.
        /// </summary>
        private int getparamindex()
        {
            int int_index = 0;

            try
            {
                foreach (System.Xml.XmlNode obj_node in obj_applicationnode.SelectNodes("FormalParameters/FormalParameter/@Index"))
                {
                    int.TryParse(obj_node.InnerText, out int_index);
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defapplication.getparamindex", "");
            }

            return int_index;
        }

        /// <summary>
        /// Loads the process-level parameter with the given id. Its data type is what addparameter
        /// copies onto the application's FormalParameter.
        /// </summary>
        private defparameter process_parameter(string str_parameterid)
        {
            defparameter obj_parameter = null;

            try
            {
                obj_parameter = new defparameter();
                obj_parameter.definitionid = definitionid;
                obj_parameter.processid = processid;
                obj_parameter.functions = obj_function;
                obj_parameter.loadby_id(str_parameterid);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defapplication.process_parameter", "");
            }

            return obj_parameter;
        }

        /// <summary>
        /// Applies only the non-empty arguments, through a temporary defexternal bound to the
        /// application node. Passing null or an empty string for a value leaves that property
        /// unset, and the defexternal is disposed straight after.
        /// </summary>
        public void update_reference(string str_externallocation, string str_externalnamespace, string str_externalxref)
        {
            defexternal obj_external = null;

            try
            {
                if (ifexists == true)
                {
                    obj_external = new defexternal();
                    obj_external.db = obj_db;
                    obj_external.loggedinuser = obj_loggedinuser;
                    obj_external.functions = obj_function;
                    obj_external.xmlparent = obj_applicationnode;
                    if (str_externallocation != "" && str_externallocation != null)
                        obj_external.location = str_externallocation;
                    if (str_externalxref != "" && str_externalxref != null)
                        obj_external.xref = str_externalxref;
                    if (str_externalnamespace != "" && str_externalnamespace != null)
                        obj_external.externalnamespace = str_externalnamespace;

                    obj_external.Dispose();
                    obj_external = null;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defapplication.update_reference", "");
            }
        }

        /// <summary>
        /// Adds one FormalParameter per comma-separated id in str_parameters: int_mode 2 for input,
        /// 3 for output. Empty segments, as in "a,,b", are skipped. ismultiple is taken from the
        /// process-level parameter of the same id in obj_processparam. An id already present under
        /// obj_xmlparameters is not added a second time; the mode rule below merges it instead.
        /// </summary>
        private void addparameters_io(ref defparameterlist obj_processparam, System.Xml.XmlNode obj_xmlparameters, string str_parameters, int int_mode)
        {
            defparameter obj_parameter = null;
            bool isfound;
            defparameterlist obj_parameterlist = null;
            defparameter obj_param = null;

            bool ismultiple = false;

            try
            {
                if (str_parameters != "" && str_parameters != null)
                {
                    obj_parameterlist = new defparameterlist();
                    obj_parameterlist.db = obj_db;
                    obj_parameterlist.loggedinuser = obj_loggedinuser;
                    obj_parameterlist.definitionid = definitionid;
                    obj_parameterlist.processid = processid;
                    obj_parameterlist.xmlparameter = obj_xmlparameters;
                    foreach (string str_id in str_parameters.Split(new char[] { ',' }))
                    {
                        if (str_id != "" && str_id != null)
                        {
                            isfound = false;

                            obj_param = obj_processparam.getparameter(str_id);
                            if (obj_param != null)
                            {
                                ismultiple = obj_param.ismultiple;
                                obj_param.Dispose();
                            }
                            obj_param = null;

                            obj_parameter = obj_parameterlist.getparameter(str_id);
                            if (obj_parameter != null)
                            {
                                isfound = obj_parameter.ifexists;

                                if (isfound == true)
                                {
                                    if (int_mode == 3 && obj_parameter.mode == 2)   //For out and if parameter exists as in, change to inout
                                        obj_parameter.mode = 1; //inout
                                }

                                obj_parameter.Dispose();
                            }
                            obj_parameter = null;

                            // Only ids missing from the application's list reach addparameter,
                            // which keeps one FormalParameter per id.
                            if (isfound == false)
                            {
                                addparameter(obj_xmlparameters, str_id, int_mode, ismultiple);
                            }
                        }
                    }

                    obj_parameterlist.Dispose();
                    obj_parameterlist = null;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defapplication.addparameters_io", "");
            }
        }


        /// <summary>
        /// Replaces the application's formal parameters. Existing FormalParameter children are
        /// deleted, or an empty FormalParameters element is created; then inputs are added before
        /// outputs. That order makes an id in both lists end as inout. Inputs "a,b" with outputs
        /// "b,c" give a as mode 2, b added as 2 and then changed to 1, and c as mode 3.
        /// </summary>
        public void addparameters(string str_inputparameters, string str_outputparameters)
        {
            defparameterlist obj_processparam = null;
            System.Xml.XmlNode obj_xmlparameters = null;

            try
            {
                if (ifexists == true)
                {
                    // Process-level parameters are loaded once here and reused for every id in
                    // both passes.
                    obj_processparam = new defparameterlist();
                    obj_processparam.db = obj_db;
                    obj_processparam.loggedinuser = obj_loggedinuser;
                    obj_processparam.definitionid = definitionid;
                    obj_processparam.processid = processid;
                    obj_processparam.functions = obj_function;
                    obj_processparam.initialise_parameters();

                    obj_function.getelement(ref obj_applicationnode, "FormalParameters", out obj_xmlparameters);

                    if (obj_xmlparameters != null)
                    {
                        obj_function.deletenode(ref obj_xmlparameters, "FormalParameter");
                    }
                    else
                    {
                        obj_function.addelement(ref obj_applicationnode, "<FormalParameters />", out obj_xmlparameters);
                    }

                    if (obj_xmlparameters != null)
                    {
                        addparameters_io(ref obj_processparam, obj_xmlparameters, str_inputparameters, 2);
                        addparameters_io(ref obj_processparam, obj_xmlparameters, str_outputparameters, 3);
                    }
                }
                obj_xmlparameters = null;

                obj_processparam.Dispose();
                obj_processparam = null;

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defapplication.addparameters", "");
            }
        }

        /// <summary>
        /// Indexes follow on from getparamindex, so after addparameters has cleared the list the
        /// first added parameter gets Index 1, the next 2, and so on. The Mode and BasicType Type
        /// attributes start empty. The defparameter that follows, bound to the new node, is then
        /// given the process parameter's datatype, the requested mode and ismultiple. Nothing is
        /// added when the process parameter object can't be created.
        /// </summary>
        private void addparameter(System.Xml.XmlNode obj_parameters, string str_parameterid, int int_mode, bool ismultiple)
        {
            string str_xml = "";
            defparameter obj_processparameter = null;
            System.Xml.XmlNode obj_node = null;

            try
            {
                obj_processparameter = process_parameter(str_parameterid);
                if (obj_processparameter != null)
                {
                    int int_index = getparamindex() + 1;

                    // Only the id is escaped with encodexml, because it is the only
                    // caller-supplied text in this fragment.
                    str_xml = "<FormalParameter Id=\"" + Util.glbfunctions.encodexml(str_parameterid) + "\" Index=\"" + int_index + "\" Mode=\"\"><DataType><BasicType Type=\"\"/></DataType></FormalParameter>";

                    obj_function.addelement(ref obj_parameters, str_xml, out obj_node);
                    if (obj_node != null)
                    {
                        defparameter obj_param_update = new defparameter();

                        obj_param_update.db = obj_db;
                        obj_param_update.loggedinuser = obj_loggedinuser;
                        obj_param_update.functions = obj_function;
                        obj_param_update.processid = processid;
                        obj_param_update.definitionid = definitionid;
                        obj_param_update.xmlparameter = obj_node;
                        obj_param_update.datatype = obj_processparameter.datatype;
                        obj_param_update.mode = int_mode;
                        obj_param_update.ismultiple = ismultiple;

                        obj_param_update.Dispose();
                    }
                    obj_node = null;

                    obj_processparameter.Dispose();
                }
                obj_processparameter = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defapplication.addparameter", "");
            }
        }

        /// <summary>
        /// The setters, addparameters and delete change the in-memory XML node. This call passes
        /// the document on to deffunction.definition_savexml.
        /// </summary>
        public void savedefinition()
        {
            if (obj_function != null)
                obj_function.definition_savexml();
        }

        /// <summary>
        /// Detaches the node from its parent. The field still references the detached node, so
        /// ifexists stays true afterwards.
        /// </summary>
        public void delete()
        {
            if (ifexists == true)
                obj_applicationnode.ParentNode.RemoveChild(obj_applicationnode);
        }

        #endregion

        #region "IDisposable Support"

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Does its work only once. The finalizer path (false) does nothing. The managed path
        /// disposes the deffunction only when initialisation shows that this object created it.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (this.IsDisposed == false)
            {
                if (disposedStatus == true)
                {
                    if (initialisation == true)
                    {
                        if (obj_function != null)
                            obj_function.Dispose();
                    }
                    obj_function = null;
                    obj_applicationnode = null;

                    obj_loggedinuser = null;
                    obj_db = null;

                    IsDisposed = true;
                }
            }
        }
        ~defapplication()
        {
            Dispose(false);
        }

        #endregion

    }
}
