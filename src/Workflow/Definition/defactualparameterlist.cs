/*
 * Wraps the ActualParameter elements under an ActualParameters element of a definition's XML, one
 * defactualparameter per element, with defactualparameterlist building the set. The list takes a
 * parent node through xmlparent and a deffunction through functions, and it collects the parent's
 * ActualParameters/ActualParameter elements on the first getparameters call. Each wrapper gets its
 * element, that element's text as parameterid, and the same parent. A defactualparameter reads the
 * element's Id attribute as formalparameterid and its text as parameterid, and it can remove the
 * element from the document. The deffunction is only borrowed: neither class disposes it, and both
 * just drop the reference.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Fendetec.Security;
using Fendetec.Util;


namespace Fendetec.Workflow.Definition
{
    public class defactualparameter: IDisposable
    {
        private deffunction obj_function;
        private XmlNode obj_xmlparameter;
        private XmlNode obj_xmlparent;
        private karomidb obj_db;
        private user obj_user;
        private String str_parameterid = "";
        /// <summary>
        /// While this is 0, ifexists calls initialise_parameter. Setting parameter to a non-null
        /// node, or completing the lookup in initialise_parameter, sets it to 1, and closeparam
        /// resets it to 0.
        /// </summary>
        private int int_loaded = 0;
        private int int_versionno;
        private bool IsDisposed = false;

        public defactualparameter()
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

        public XmlNode xmlparent
        {
            set { obj_xmlparent = value; }
        }

        public XmlNode parameter
        {
            set
            {
                // Assigning null leaves int_loaded as it was, while assigning a node marks it
                // loaded so that no lookup is made later.
                obj_xmlparameter = value;
                if (obj_xmlparameter != null)
                {
                    int_loaded = 1;
                }
            }
        }

        public String formalparameterid
        {
            get
            {
               String str_id = "";
               
               if (this.ifexists == true)
               {
                   // Returns the element's Id attribute. With no element held it returns an empty
                   // string rather than null, and the setter writes only while an element is held.
                   xmlutil.getattribute(null, obj_xmlparameter, "Id", out str_id);
               }
               return (str_id);
             }
             set
             {
                 if (this.ifexists == true)
                 {
                     xmlutil.setattribute(null, obj_xmlparameter, "Id", value);
                 }
             }
        }

        public String parameterid
        {
            get
            {
               String str_id = "";
               
               if (this.ifexists == true)
               {
                   // Reads the element's text on every call; it never reads str_parameterid, which
                   // only the setter fills.
                   str_id = obj_xmlparameter.InnerText;
               }
               return (str_id);
            }
            set
            {
                str_parameterid = value;
            }
        }

        public bool ifexists
        {
            get
            {
                bool good = false;
                // The lookup in initialise_parameter runs only when an element is already held, so
                // with no element this stays false, including after closeparam until parameter is
                // set again.
                if (int_loaded == 0)
                {
                    initialise_parameter();
                }
                if (obj_xmlparameter != null)
                {
                    good = true;
                }
                return (good);
            }
        }

        private int initialise_parameter()
        {
            int int_success = -1;
            try
            {
                if ((obj_function != null) && (obj_xmlparameter != null))
                {
                    // Re-finds the element under obj_xmlparent whose text equals parameterid and
                    // replaces obj_xmlparameter with the result. For text Amount the path is
                    // ActualParameters/ActualParameter[.='Amount'], with the text placed between
                    // single quotes.
                    this.obj_function.getelement(ref obj_xmlparent, "ActualParameters/ActualParameter[.='" + this.parameterid + "']", out obj_xmlparameter);
                    int_loaded = 1;
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Workflow.Definition.defactualparameter.initialise_parameter", "");
            }
            return (int_success);
        }

        public void delete()
        {
            // Removes the element from its parent in the document, then closeparam clears the
            // reference and the loaded flag, so afterwards ifexists is false and both id getters
            // return an empty string.
            if (this.ifexists == true)
            {
                this.obj_xmlparameter.ParentNode.RemoveChild(obj_xmlparameter);
            }
            closeparam();
        }

        public void closeparam()
        {
            // Drops only this wrapper's reference; the element itself stays in the document.
            this.obj_xmlparameter = null;
            int_loaded = 0;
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
                    obj_user = null;
                    obj_db = null;
                    obj_xmlparameter = null;
                    obj_xmlparent = null;
                    obj_function = null;
                    IsDisposed = true;
                }
            }
        }
        ~defactualparameter()
        {
            Dispose(false);
        }
    }

    public class defactualparameterlist : System.Collections.CollectionBase, IDisposable
    {
        private deffunction obj_function;
        private XmlNodeList obj_xmlparamcol;
        private XmlNode obj_xmlparent;
        private karomidb obj_db;
        private user obj_loggedinuser;
        private bool IsDisposed = false;

        public defactualparameterlist()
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

        public XmlNode xmlparent
        {
            set { obj_xmlparent = value; }
        }

        public int Add(defactualparameter item)
        {
            return (List.Add(item));
        }

        public void Remove(defactualparameter item)
        {
            List.Remove(item);
        }

        public bool Contains(defactualparameter item)
        {
            return List.Contains(item);
        }

        public int IndexOf(defactualparameter item)
        {
            return List.IndexOf(item);
        }

        public void CopyTo(defactualparameter[] array, int index)
        {
            List.CopyTo(array, index);
        }

        public defactualparameter this[int index]
        { 
            get { return (defactualparameter)List[index]; }
            set { List[index] = value; }
        }

        public System.Collections.ICollection items
        {
            get { return this.List; }
        }

        public deffunction functions
        {
            get { return obj_function; }
            set { obj_function = value; }
        }

        private int initialise_parameters()
        {
            int int_success = -1;
            try
            {
                // Needs both functions and xmlparent; otherwise obj_xmlparamcol stays null and
                // getparameters adds nothing.
                if ((obj_function != null) && (obj_xmlparent != null))
                {
                    this.obj_function.getelementcol(ref obj_xmlparent, "ActualParameters/ActualParameter", out obj_xmlparamcol);
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Workflow.Definition.defactualparameterlist.initialise_parameters", "");
            }
            return (int_success);
        }

        private void add_collection(XmlNode obj_xmlparameter, String str_parameterid)
        {
            defactualparameter obj_param = null;

            try
            {
                obj_param = new defactualparameter();
                obj_param.functions = this.obj_function;
                // parameter is assigned first with a non-null node, so the wrapper is already
                // marked loaded and its ifexists never triggers a lookup of its own.
                obj_param.parameter = obj_xmlparameter;
                obj_param.parameterid = str_parameterid;
                obj_param.xmlparent = this.obj_xmlparent;
                this.Add(obj_param);
                obj_param = null;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Workflow.Definition.defactualparameterlist.add_collection", "");
            }
        }
        
        public int getparameters()
        {
            int int_success = -1;

            try
            {
                // The node list is fetched once and cached. Later calls reuse it and append
                // another wrapper for every element, since existing items are not cleared, until
                // closeparam empties the cache so the next call queries again.
                if (obj_xmlparamcol == null)
                {
                    initialise_parameters();
                }

                if (obj_xmlparamcol != null)
                {
                    foreach (XmlNode obj_xmlparameter in obj_xmlparamcol)
                    {

                        // An element with no text gives an empty parameterid.
                        add_collection(obj_xmlparameter, obj_xmlparameter.InnerText.ToString());
                    }
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Workflow.Definition.defactualparameterlist.getparameters", "");
            }
            return (int_success);
        }

        public void closeparam()
        {
            // Clears only the cached node list; wrappers already in the collection stay.
            obj_xmlparamcol = null;
        }

        public void Dispose()
        {
            Dispose (true);
            GC.SuppressFinalize(this);
        }

        private void disposechilds()
        {
            int index = 0;
            if (List.Count > 0)
            {
                // Walks from the last index down so removals never shift positions still to be
                // visited; each wrapper is disposed before it is removed.
                for (index = List.Count - 1; index >= 0; index--)
                {
                    if (this[index] != null)
                    {
                        this[index].Dispose();
                    }
                    this.List.Remove(this.List[index]);
                }
            }
        }

        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    // Disposing a wrapper only drops its references, so the XML elements stay in
                    // the document.
                    disposechilds();
                    obj_loggedinuser = null;
                    obj_db = null;
                    obj_xmlparamcol = null;
                    obj_xmlparent = null;
                    obj_function = null;
                    IsDisposed = true;
                }
            }
        }
        ~defactualparameterlist()
        {
            Dispose(false);
        }
    }
}
