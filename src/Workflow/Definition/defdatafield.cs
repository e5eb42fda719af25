/*
 * Edits one DataField element of a workflow definition's XML, taken either from the package-level
 * DataFields list or from one WorkflowProcess. A caller first sets db, loggedinuser and
 * definitionid. It then either calls initialise_function so this object creates and loads its own
 * deffunction, or hands in a shared one through functions. Next it calls loadbyid or loadbyindex
 * to locate the node. The properties then read and change that node's attributes and children in
 * memory through deffunction and xmlutil, and savedefinition asks deffunction to write the
 * definition out. Dispose releases the deffunction only when this object created it.
 */
using System;
using System.Xml;

using System.Web;
using System.Web.UI.WebControls;
using Fendetec.Util;
using Fendetec.Security;



namespace Fendetec.Workflow.Definition
{
    public class defdatafield : IDisposable
    {
        /// <summary>
        /// Helper that holds the loaded definition document and performs lookups, inserts and
        /// deletes; either shared with the list that built this object or created by
        /// initialise_function.
        /// </summary>
        deffunction obj_function;
        /// <summary>
        /// The DataField element being edited; null until a load finds a node or one is assigned
        /// through xmlparameter, and the properties test it through ifexists before touching it.
        /// </summary>
        XmlNode obj_xmlparameter;
        karomidb obj_db;
        user obj_user;
        string str_definitionid = "";
        string str_processid= "";
        string str_parameterid = "";
        
        bool IsDisposed;
        /// <summary>
        /// Set only by initialise_function; Dispose checks it so that a deffunction passed in from
        /// outside is left for its owner to dispose.
        /// </summary>
        bool initialisation;
        int int_versionno;
        
         public defdatafield()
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
            set {int_versionno= value;}
        }

        public deffunction functions
        {
            get { return obj_function; }
            set { obj_function = value; }
        }

        public XmlNode xmlparameter
        {
            get { return obj_xmlparameter; }
            set { obj_xmlparameter = value; }
        }

        /// <summary>
        /// True whenever a node reference is held; it does not check that the node is still
        /// attached to a document, so it stays true after delete.
        /// </summary>
        public bool ifexists
        {
            get
            {
                bool b_exists = false;
                if (obj_xmlparameter != null)
                {
                    b_exists = true;
                }
                return b_exists;
            }
        }

        /// <summary>
        /// Must run after db, loggedinuser and definitionid are set, because those values are
        /// copied into the new helper before loaddefinition reads the definition; it also marks the
        /// helper as owned for Dispose.
        /// </summary>
        public void initialise_function()
        {
            obj_function = new deffunction();
            obj_function.db = obj_db;
            obj_function.loggedinuser = obj_user;
            obj_function.definitionid = this.definitionid;
            obj_function.loaddefinition();
            this.initialisation = true;
        }

        public string parameterid
        {
            // The getter reads the Id attribute of the held node, or returns null when none is
            // held; the value stored by the setter is not consulted here.
            get
            {
                string str_id = "";
                if (ifexists)
                {
                    xmlutil.getattribute(null, obj_xmlparameter, "Id", out str_id);
                    return str_id;
                }
                return null;
            }
            set { str_parameterid = value; }
        }

        public string name
        {
            get
            {
                if (ifexists)
                {

                }
                return null;
            }
        }
        public string initialvalue
        {
            // Returns the InitialValue text only when exactly one such child exists; with none or
            // several it returns an empty string, and null when no node is held.
            get
            {
                if (ifexists)
                {
                    string str_value = "";
                    XmlNodeList obj_xmlcol = obj_xmlparameter.SelectNodes("InitialValue");
                    if (obj_xmlcol.Count == 1)
                    {
                        str_value = obj_xmlcol.Item(0).InnerText;
                    }
                    obj_xmlcol = null;
                    return str_value;
                }
                return null;
            }
            // Replaces the element rather than editing its text: existing InitialValue children
            // are deleted first, then a new element is built around the value after
            // glbfunctions.encodexml and appended through addelement.
            set
            {
                if (ifexists)
                {
                    XmlNode obj_xmlnode = null;
                    string str_nodetext = "";
                    obj_function.deletenode(ref obj_xmlparameter, "InitialValue");
                    str_nodetext = "<InitialValue>" + glbfunctions.encodexml(value) + "</InitialValue>";
                    obj_function.addelement(ref obj_xmlparameter, str_nodetext, out obj_xmlnode);
                    obj_xmlnode = null;
                }
            }
        }

        public int index
        {
            // TryParse leaves 0 when the Index attribute is missing or not numeric, so a result of
            // 0 cannot be told apart from no node being held; for example Index="7" gives 7 and
            // Index="x" gives 0.
            get
            {
                int int_value = 0;
                if (ifexists)
                {
                    string str_value = "";
                    xmlutil.getattribute(null, obj_xmlparameter, "Index", out str_value);
                    int.TryParse(str_value, out int_value);
                    return int_value;
                }
                return int_value;
            }
        }

        public int datatype
        {
            // Maps the Type attribute of DataType/BasicType to a code: STRING 2, INTEGER 1,
            // BOOLEAN 3, DATETIME 4, CURRENCY 30; any other text, no match or more than one match
            // gives 0.
            get
            {
                if (ifexists)
                {
                    string str_datatype = "";
                    int int_datatype = 0;
                    XmlNodeList obj_xmlcol = obj_xmlparameter.SelectNodes("DataType/BasicType/@Type");
                    if (obj_xmlcol != null)
                    {
                        if (obj_xmlcol.Count == 1)
                        {
                            str_datatype = obj_xmlcol.Item(0).Value;
                            if (str_datatype == "STRING")
                            {
                                int_datatype = 2;
                            }
                            else if (str_datatype == "INTEGER")
                            {
                                int_datatype = 1;
                            }
                            else if (str_datatype == "DATETIME")
                            {
                                int_datatype = 4;
                            }
                            else if (str_datatype == "BOOLEAN")
                            {
                                int_datatype = 3;
                            }
                            else if (str_datatype == "CURRENCY")
                            {
                                int_datatype = 30;
                            }
                        }
                    }
                    obj_xmlcol = null;
                    return int_datatype;
                }
                return 0;
                
            }

            // Inverse of the getter's mapping, so value 30 writes CURRENCY and value 1 writes
            // INTEGER; any other code leaves str_datatype empty and the document is not touched.
            set
            {
                string str_datatype = "";
                if (value == 2)
                {
                    str_datatype = "STRING";
                }
                else if (value == 1)
                {
                    str_datatype = "INTEGER";
                }
                else if (value == 4)
                {
                    str_datatype = "DATETIME";
                }
                else if (value == 3)
                {
                    str_datatype = "BOOLEAN";
                }
                else if (value == 30)
                {
                    str_datatype = "CURRENCY";
                }


                if (!string.IsNullOrEmpty(str_datatype))
                {
                    // Only rewrites a Type attribute that already exists exactly once;
                    // DataType/BasicType is never created here, so on a field without it the set
                    // has no effect.
                    XmlNodeList obj_xmlcol = obj_xmlparameter.SelectNodes("DataType/BasicType/@Type");
                    if (obj_xmlcol.Count == 1)
                    {
                        obj_xmlcol.Item(0).Value = str_datatype;
                    }
                    obj_xmlcol = null;
                }
            }
        }

        public bool ifcustom
        {
            // The lookup path does not filter on the ExtendedAttribute Name, whereas the setter
            // works only under the one named CustomParam.
            get
            {
                if (ifexists)
                {
                    XmlNode obj_xmlnode = null;
                    obj_function.getxmlnode(ref obj_xmlparameter, "ExtendedAttributes/ExtendedAttribute/Custom", out obj_xmlnode);
                    if (obj_xmlnode != null)
                    {
                        obj_xmlnode = null;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                return false;
            }
            // Builds ExtendedAttributes and then ExtendedAttribute Name="CustomParam" on demand
            // through addelement_ifnotexists, then adds or deletes the empty Custom marker beneath
            // it; the container elements remain when value is false.
            set
            {
                XmlNode obj_xmlnodeea = null;
                XmlNode obj_xmlnode = null;

                obj_function.addelement_ifnotexists(ref obj_xmlparameter, "ExtendedAttributes", "<ExtendedAttributes></ExtendedAttributes>", out obj_xmlnodeea);
                if (obj_xmlnodeea != null)
                {
                    obj_function.addelement_ifnotexists(ref obj_xmlnodeea, "ExtendedAttribute[@Name='CustomParam']", "<ExtendedAttribute Name=\"CustomParam\"></ExtendedAttribute>", out obj_xmlnode);
                    if (obj_xmlnode != null)
                    {
                        if (value)
                        {
                            XmlNode obj_xmlnodecustom = null;
                            obj_function.addelement_ifnotexists(ref obj_xmlnode, "Custom", "<Custom />", out obj_xmlnodecustom);
                            obj_xmlnodecustom = null;
                        }
                        else
                        {
                            obj_function.deletenode(ref obj_xmlnode, "Custom");
                        }
                    }

                }
                obj_xmlnodeea = null;
                obj_xmlnode = null;

            }
        }

        /// <summary>
        /// Reads the Name attribute of the first Module element under ExtendedAttributes. Returns an
        /// empty string when there is none, and null when no node is loaded.
        /// </summary>
        public string module_name
        {
            get
            {
                if (ifexists)
                {
                    XmlNode obj_xmlnode = null;
                    string str_modulename = "";
                    // Searches any ExtendedAttribute for a Module child; set_module writes its
                    // Module element under the ExtendedAttribute named Module.
                    obj_function.getxmlnode(ref obj_xmlparameter, "ExtendedAttributes/ExtendedAttribute/Module", out obj_xmlnode);
                    if (obj_xmlnode != null)
                    {
                        xmlutil.getattribute(null, obj_xmlnode, "Name", out str_modulename);
                    }
                    return str_modulename;
                }
                return null;
            }
        }

        public bool ismultiple
        {
            // The flag is only the presence of a Multiple child element; its content is never
            // read.
            get
            {
                if (ifexists)
                {
                    if (obj_xmlparameter.SelectNodes("Multiple").Count > 0)
                    {
                        return true;
                    }
                    return false;
                }
                return false;
            }

            set
            {
                if (ifexists)
                {
                    XmlNode obj_xmlnode = null;
                    // Compares with the current state first, so setting the value it already has
                    // leaves the document unchanged.
                    if (ismultiple != value)
                    {
                        if (value)
                        {
                            obj_function.addelement_ifnotexists(ref obj_xmlparameter, "Multiple", "<Multiple />", out obj_xmlnode);
                       }
                        else
                        {
                            obj_function.deletenode(ref obj_xmlparameter, "Multiple");
                        }
                    }
                    obj_xmlnode = null;
                }
            }
        }
    
        /// <summary>
        /// With isloadbyprocess true the search is scoped to the WorkflowProcess whose Id is
        /// processid, otherwise to the package-level DataFields. It returns 0 once a lookup ran,
        /// even if nothing matched, so callers must test ifexists afterwards. It returns -1 when
        /// there is no helper, when a process load has an empty processid (the held node is then
        /// left as it was), or after a logged exception.
        /// </summary>
        public int loadbyid(bool isloadbyprocess, string str_parameterid)
        {
            int returnvalue = -1;

            try
            {
                if (obj_function != null)
                {

                    string xpath = "";
                    if (isloadbyprocess)
                    {
                        if (!string.IsNullOrEmpty(this.processid))
                        {
                            //Load directly (no by index)
                            xpath = "/Package/WorkflowProcesses/WorkflowProcess[@Id='" + this.processid.Replace("'", "''") + "']/DataFields/DataField[@Id='" + str_parameterid.Replace("'", "''") + "']";
                            obj_function.getxmlnode(xpath, out obj_xmlparameter);
                            returnvalue = 0;
                        }
                    }
                    else
                    {
                        //Load directly (no by index)
                        xpath = "/Package/DataFields/DataField[@Id='" + str_parameterid.Replace("'", "''") + "']";
                        obj_function.getxmlnode(xpath, out obj_xmlparameter);
                        returnvalue = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Workflow.definition.datafield.loadbyid", "");
            }
            return returnvalue;
        }

        public int loadbyindex(bool isloadbyprocess, int int_parameterindex)
        {
            int returnvalue = -1;

            try
            {
                if (obj_function != null)
                {

                    string xpath = "";
                    if (isloadbyprocess)
                    {
                        if (!string.IsNullOrEmpty(this.processid))
                        {
                            xpath = "/Package/WorkflowProcesses/WorkflowProcess[@Id='" + this.processid.Replace("'", "''") + "']/DataFields/DataField[@Index=" + int_parameterindex + "]";
                            obj_function.getxmlnode(xpath, out obj_xmlparameter);
                            returnvalue = 0;
                        }
                    }
                    else
                    {
                        xpath = "/Package/DataFields/DataField[@Index=" + int_parameterindex + "]";
                        obj_function.getxmlnode(xpath, out obj_xmlparameter);
                        returnvalue = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Workflow.definition.datafield.loadbyid", "");
            }
            return returnvalue;

        }

        /// <summary>
        /// Builds ExtendedAttributes, then ExtendedAttribute Name="Module", then a Module element
        /// carrying the encoded name, each step going through addelement_ifnotexists; any exception
        /// is logged rather than thrown.
        /// </summary>
        public void set_module(string str_modulename)
        {
            try
            {
                XmlNode obj_xmlnode = null;
                XmlNode obj_xmlnodeea = null;
                XmlNode obj_xmlnodemodule = null;

                obj_function.addelement_ifnotexists(ref obj_xmlparameter, "ExtendedAttributes", "<ExtendedAttributes></ExtendedAttributes>", out obj_xmlnode);
                if (obj_xmlnode != null)
                {
                    obj_function.addelement_ifnotexists(ref obj_xmlnode, "ExtendedAttribute[@Name='Module']", "<ExtendedAttribute Name=\"Module\"></ExtendedAttribute>", out obj_xmlnodeea);
                    if (obj_xmlnodeea != null)
                    {
                        string str_element = "<Module Name=\"" + glbfunctions.encodexml(str_modulename) + "\"/>";
                        obj_function.addelement_ifnotexists(ref obj_xmlnodeea, "Module", str_element, out obj_xmlnodemodule);
                    }
                }

                obj_xmlnode = null;
                obj_xmlnodeea = null;
                obj_xmlnodemodule = null;
            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Workflow.definition.datafield.set_module", "");
            }
        }

        /// <summary>
        /// Writes the definition held by the helper, so in-memory edits made through any object
        /// sharing it are included; returns the helper's result, or -1 without a helper or after a
        /// logged exception.
        /// </summary>
        public int savedefinition()
        {
            int returnvalue = -1;
            try
            {
                if (obj_function != null)
                {
                    //Save
                    returnvalue = this.obj_function.definition_savexml();
                }
            } 
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defdatafield.savedefinition", "");
            }
            return returnvalue;
        }

        /// <summary>
        /// Detaches the node from its parent in memory only, so savedefinition must follow for the
        /// removal to be written; obj_xmlparameter still refers to the detached node afterwards.
        /// </summary>
        public void delete()
        {
            try
            {
                if (ifexists)
                {
                    obj_xmlparameter.ParentNode.RemoveChild(obj_xmlparameter);
               }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defdatafield.delete", "");
            }
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the explicit Dispose path releases anything, since the finalizer passes false; the
        /// helper is disposed only when initialise_function created it, so one shared by a list
        /// survives this field's disposal.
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
                            this.obj_function.Dispose();
                        }
                    }
                    obj_function = null;
                    obj_xmlparameter = null;

                    obj_user = null;
                    obj_db = null;

                    IsDisposed = true;
                }
            }
        }

        ~defdatafield()
        {
            Dispose(false);
        }


    }
}
