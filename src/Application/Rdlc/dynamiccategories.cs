/*
 * Wraps one DynamicCategories element of an XML report definition: it reads and writes the
 * element's Label and GroupExpression child values through xmlutil and hands out grouping and
 * sorting wrappers anchored on it. A caller assigns the parent node and the namespace manager,
 * then calls load, which passes both to xmlutil.appendnode and keeps the returned node in
 * obj_dcategory. Every later property access and child wrapper works on that node with the same
 * namespace manager, so load has to run first. Dispose only drops these references and leaves the
 * XML document untouched.
 */
using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    public class dynamiccategories : IDisposable
    {
        private XmlNode obj_parent;
        /// <summary>
        /// The wrapped element, assigned only through load's out argument; null before load and
        /// again after Dispose(true).
        /// </summary>
        private XmlNode obj_dcategory;
        private XmlNamespaceManager obj_ns;
        #region for disposing

        /// <summary>
        /// Becomes true only inside Dispose(true), so a second Dispose call skips the clearing.
        /// </summary>
        bool IsDisposed = false;

        #endregion

        public dynamiccategories() { }

        #region properties

        public XmlNode setparent
        {
            set
            {
                // Only stored here; the new parent takes effect at the next load and does not
                // replace an obj_dcategory that is already loaded.
                this.obj_parent = value;
            }
        }

        

        public string Label
        {
            get { return this.getvalue("Label"); }
            set { this.setvalue("Label", value); } 
        }

        public XmlNamespaceManager xmlnamespace
        {
            set
            {
                this.obj_ns = value;
            }
        }



        /// <summary>
        /// Indicates if the node exists.
        /// </summary>
        public bool ifexists
        {
            get
            {
                // False before load, after a load that yields no node, and after Dispose(true)
                // nulls the field.
                if (this.obj_dcategory != null)
                {
                    return true;
                }
                return false;
            }
        }
                
        public string GroupExpression
        {
            get { return this.getvalue("GroupExpression"); }
            set { this.setvalue("GroupExpression", value); }
        }


       

      

        public void load()
        {

            // Whatever xmlutil hands back through the out argument overwrites any node already
            // held in obj_dcategory.
            xmlutil.appendnode(this.obj_ns, this.obj_parent, "<DynamicCategories/>", "DynamicCategories", true, out this.obj_dcategory);

        }

        public grouping getgrouping
        {
            get
            {
                // Each read builds a new grouping and runs its load again, so two reads give two
                // wrapper objects; whether both point at one XML node is up to xmlutil.appendnode.
                grouping obj = new grouping();
                try
                {                    
                    obj.setparent = this.obj_dcategory;
                    obj.xmlnamespace = this.obj_ns;
                    obj.load();
                }
                catch (Exception ex)
                {
                    // The error is logged, not rethrown; the caller still gets the wrapper and can
                    // check its ifexists.
                    errorlogger.logerror(ex);
                }
                return obj;
            }

        }


        public sorting getsorting
        {

            get
            {
                sorting obj = new sorting();
                try
                {                    
                    obj.setparent = this.obj_dcategory;
                    obj.xmlnamespace = this.obj_ns;
                    obj.load();
                }
                catch (Exception ex)
                {
                    errorlogger.logerror(ex);
                }
                return obj;
            }
      

        }
       

        
        
        #endregion


        #region reused

        /// <summary>
        /// Returns the value for single element by name.
        /// </summary>
        /// <param name="str_name">Name of node</param>
        /// <returns>Requested node value</returns>
        private string getvalue(string str_name)
        {
            string s = "";

            // There is no ifexists check here, so the call runs even while obj_dcategory is still
            // null.
            xmlutil.getvalue(this.obj_ns, this.obj_dcategory, str_name, out s);

            return s;
        }

        /// <summary>
        /// Saves the specified node to memory.
        /// </summary>
        /// <param name="str_name">Name of the node.</param>
        /// <param name="str_value">The value.</param>
        private void setvalue(string str_name, string str_value)
        {

            xmlutil.setvalue(this.obj_ns, this.obj_dcategory, str_name, str_value);

        }



        #endregion

        #region Destructor


        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                // The finalizer passes false, which skips all clearing; the object holds only
                // managed references, so that path has nothing to release.
                if (disposedStatus)
                {
                    this.obj_dcategory = null;
                    this.obj_parent = null;
                    this.obj_ns = null;
                    IsDisposed = true;
                }

            }
        }



        public void Dispose()
        {
            Dispose(true);
            // Without this, the finalizer would still run later, only to call Dispose(false),
            // which does nothing.
            GC.SuppressFinalize(this);
        }

        ~dynamiccategories()
        {
            Dispose(false);
        }


        #endregion
    }
}
