/*
 * Holds a typed collection of defdatafield objects for one DataFields container, either at package
 * level or inside one WorkflowProcess. A caller sets db, loggedinuser, definitionid and, as
 * needed, versionno and processid. It then calls initialise_function or assigns functions, and
 * calls loadbydefinition or loadbyprocess to find the container. Finally getparameters wraps each
 * DataField child. Every child shares this list's deffunction, so their edits land in the same
 * document; disposing the list disposes each child and, when this list created it, the helper.
 */
using System;
using System.Collections;
using System.Xml;
using Fendetec.Util;
using Fendetec.Security;

using System.Web.UI;
using System.Web.UI.WebControls;


namespace Fendetec.Workflow.Definition
{
    public class defdatafieldlist : CollectionBase, IDisposable
    {
        karomidb obj_db;
        user obj_loggedinuser;
        deffunction obj_function;
        /// <summary>
        /// The DataFields container being listed; set by the load methods or by the xmlparameters
        /// setter, and walked by getparameters and getformparameters.
        /// </summary>
        XmlNode obj_xmlparameters;
        string str_definitionid = "";
        string str_processid = "";

      
        /// <summary>
        /// Set by initialise_function; Dispose disposes the helper only when it is true.
        /// </summary>
        bool initialisation;
        bool IsDisposed;
        int int_versionno;
        
         public defdatafieldlist()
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

        public deffunction functions
        {
            get { return obj_function; }
            set { obj_function = value; }
        }

        public string definitionid
        {
            get { return str_definitionid; }
            set { str_definitionid = value; }
        }

        public int versionno
        {
            set {int_versionno= value;}
        }

        public string processid
        {
            get { return str_processid; }
            set { str_processid = value; }
        }

        public XmlNode xmlparameters
        {
            set { obj_xmlparameters = value; }
        }

        /// <summary>
        /// Copies db, user, definition id and versionno into a new helper before loaddefinition, so
        /// those must be set first; marks the helper as owned so Dispose will release it.
        /// </summary>
        public void initialise_function()
        {
            obj_function = new deffunction();
            obj_function.db = obj_db;
            obj_function.loggedinuser = obj_loggedinuser;
            obj_function.definitionid = this.definitionid;
            obj_function.versionno = int_versionno;
            obj_function.loaddefinition();
            this.initialisation = true;
        }

        #region collection implementation
        public int Add(defdatafield item)
        {
            return List.Add(item);
        }
        public void Remove(defdatafield item)
        {
            List.Remove(item);
        }
        public bool Contains(defdatafield item)
        {
            return List.Contains(item);
        }
        public int IndexOf(defdatafield item)
        {
            return List.IndexOf(item);
        }
        public void CopyTo(defdatafield[] array, int index)
        {
            List.CopyTo(array, index);
        }

        public defdatafield this[int index]
        {
            get { return (defdatafield)List[index]; }
            set { List[index] = value; }
        }

        /// <summary>
        /// Returns CollectionBase's List, which is this collection itself rather than a copy, so
        /// changes made through it show in this object.
        /// </summary>
        public System.Collections.ICollection items
        {
            get { return List; }
        }

        #endregion collection

        public bool ifexists
        {
            get
            {
                bool b_exists = false;
                if (obj_xmlparameters != null)
                {
                    b_exists = true;
                }
                return b_exists;
            }
        }

        #region load_collection
        /// <summary>
        /// Returns 0 only when the package-level DataFields element was found, so unlike
        /// defdatafield.loadbyid a 0 here means a node is held.
        /// </summary>
        public int loadbydefinition()
        {
            int returnvalue = -1;
            try
            {
                if (obj_function != null)
                {
                    obj_function.getxmlnode("/Package/DataFields", out obj_xmlparameters);
                    if (obj_xmlparameters != null)
                    {
                        returnvalue = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Workflow.Definition.defdatafieldlist.loadbydefinition", "");
            }
            return returnvalue;
        }

        /// <summary>
        /// Needs processid set; returns -1 when processid is empty, when there is no helper, or
        /// when that process has no DataFields element.
        /// </summary>
        public int loadbyprocess()
        {
            int returnvalue = -1;
            try
            {
                if (obj_function != null)
                {
                    if (!string.IsNullOrEmpty(this.processid))
                    {
                        obj_function.getxmlnode("/Package/WorkflowProcesses/WorkflowProcess[@Id='" + this.processid + "']/DataFields", out obj_xmlparameters);
                        if (obj_xmlparameters != null)
                        {
                            returnvalue = 0;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Workflow.Definition.defdatafieldlist.loadbyprocess", "");
            }
            return returnvalue;
        }

        /// <summary>
        /// Each new field receives this list's helper instead of its own, so its initialisation
        /// flag stays false and disposing it leaves the shared helper alone. The node is assigned
        /// first, then loadbyid(true, id) repeats the lookup by process and id. With an empty
        /// processid that call returns -1 without touching the node, so the assigned node stays.
        /// Otherwise the lookup result replaces it. After a logged exception the field is not
        /// added.
        /// </summary>
        private void add_collection(string str_parameterid, XmlNode obj_xmlparameter)
        {
            defdatafield obj_parameter = null;
            try
            {
                obj_parameter = new defdatafield();
                obj_parameter.db = this.obj_db;
                obj_parameter.loggedinuser = this.obj_loggedinuser;
                obj_parameter.functions = this.obj_function;
                obj_parameter.definitionid = this.definitionid;
                obj_parameter.processid = this.processid;
                obj_parameter.parameterid = str_parameterid;
                obj_parameter.xmlparameter = obj_xmlparameter;
                obj_parameter.loadbyid(true, str_parameterid);
                this.Add(obj_parameter);
                obj_parameter = null;
                }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defdatafieldlist.add_collection", "");
            }
        }
        /// <summary>
        /// Appends without clearing, so calling it twice adds every field twice; for example two
        /// DataField children and two calls give four entries.
        /// </summary>
        public void getparameters()
        {
            if (ifexists)
            {
                string str_id;
                str_id = "";
                foreach (XmlNode obj_xmlparameter in obj_xmlparameters.SelectNodes("DataField"))
                {
                    xmlutil.getattribute(null, obj_xmlparameter, "Id", out str_id);
                    add_collection(str_id, obj_xmlparameter);
                }
            }
        }

        /// <summary>
        /// Returns a defparameter only when exactly one DataField has the given id; zero or several
        /// matches, or no container, give null.
        /// </summary>
        private defparameter getparameter(string str_parameterid)
        {
            defparameter obj_parameter = null;
            try
            {
                if (ifexists)
                {
                    XmlNode obj_xmlparameter = null;
                    XmlNodeList obj_xmlcol = obj_xmlparameters.SelectNodes("DataField[@Id='" + str_parameterid + "']");
                    if (obj_xmlcol.Count == 1)
                    {
                        obj_xmlparameter = obj_xmlcol.Item(0);
                        obj_parameter = new defparameter();
                        obj_parameter.definitionid = this.definitionid;
                        obj_parameter.processid = this.processid;
                        obj_parameter.xmlparameter = obj_xmlparameter;
                        obj_parameter.loadby_id(str_parameterid);
                    }
                    obj_xmlcol = null;
                    obj_xmlparameter = null;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defdatafieldlist.getparameter", "");
            }
            return obj_parameter;
        }

        /// <summary>
        /// Adds only fields whose ExtendedAttributes/ExtendedAttribute/Form element has an Id equal
        /// to str_formid; fields without a Form element are skipped. It does not test ifexists, so
        /// the container must be loaded before calling.
        /// </summary>
        private void getformparameters(string str_formid)
        {
            string str_id;
            string str_formid_parameter;
            str_id = "";
            str_formid_parameter = "";
            XmlNodeList obj_xmlnodecol = obj_xmlparameters.SelectNodes("DataField");
            XmlNode obj_xmlnode = null;
            try
            {
                foreach (XmlNode obj_xmlparameter in obj_xmlparameters.SelectNodes("DataField"))
                {
                    xmlutil.getattribute(null, obj_xmlparameter, "Id", out str_id);

                    // A foreach variable cannot be passed by ref, so a local copy is handed to
                    // getxmlnode.
                    XmlNode obj_xmlnodepara = obj_xmlparameter;
                    obj_function.getxmlnode(ref obj_xmlnodepara, "ExtendedAttributes/ExtendedAttribute/Form", out obj_xmlnode);
                    if (obj_xmlnode != null)
                    {
                        xmlutil.getattribute(null, obj_xmlnode, "Id", out str_formid_parameter);
                        if (str_formid_parameter == str_formid)
                        {
                            add_collection(str_id, obj_xmlparameter);
                        }
                    }
                    obj_xmlnodepara = null;
                }
                obj_xmlnode = null;

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defdatafieldlist.getformparameters", "");
            }
        }
        #endregion load_collection 

        #region Dispose
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Walks from the last index down so removals do not shift indexes still to be visited;
        /// each child is disposed and then removed, leaving the collection empty.
        /// </summary>
        private void disposechilds()
        {
            int i;
            if (List.Count > 0)
            {
                for (i = List.Count - 1; i >= 0; i--)
                {
                    if (this[i] != null)
                    {
                        this[i].Dispose();
                    }
                    List.Remove(List[i]);
                }
            }
        }

        /// <summary>
        /// Children are disposed before the helper they share, and the helper only when this list
        /// created it; the finalizer path releases nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    this.disposechilds();
                    if (initialisation)
                    {
                        if (obj_function != null)
                        {
                            this.obj_function.Dispose();
                        }
                    }

                    obj_function = null;
                    obj_loggedinuser = null;
                    obj_db = null;

                    IsDisposed = true;
                }
            }
        }

        ~defdatafieldlist()
        {
            Dispose(false);
        }
        #endregion Dispose

    }
}
