using System;
using System.Xml;

namespace Fendetec.Application.Rdlc
{
    /// <summary>
    /// Wraps the CategoryGrouping element. categorygroupings passes its own node as the parent. Set
    /// setparent and xmlnamespace, then call load.
    /// </summary>
    public class categorygrouping: IDisposable
    {
        private XmlNode obj_parent;
        private XmlNode obj_categrpng;
        private XmlNamespaceManager obj_ns;

        public categorygrouping()
        {
        }
        public XmlNode setparent
        {
            set
            {
                obj_parent = value;
            }
        }
        public XmlNamespaceManager xmlnamespace
        {
            set
            {
                obj_ns = value;
            }
        }
        public void load()
        {
            Fendetec.Util.xmlutil.appendnode(obj_ns, obj_parent, "<CategoryGrouping/>", "CategoryGrouping", true, out obj_categrpng);

        }

        #region dynamiccategories

        /// <summary>
        /// Each read builds and loads a new dynamiccategories wrapper under this node. An exception
        /// in load is logged and the wrapper is still returned, never null.
        /// </summary>
        public dynamiccategories getdcategory
        {
            get
            {
                dynamiccategories obj_dynamiccategories = new dynamiccategories();
                try
                {
                    obj_dynamiccategories.setparent = obj_categrpng;
                    obj_dynamiccategories.xmlnamespace = obj_ns;
                    obj_dynamiccategories.load();

                }
                catch (Exception e)
                {
                    Fendetec.Util.errorlogger.logerror(e);
                }
                return obj_dynamiccategories;
            }

        }
        #endregion

        /// <summary>
        /// checks if it is set.
        /// </summary>
        public bool ifexists
        {
            get
            {
                if (obj_categrpng != null)
                {
                    return true;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// getvalue and setvalue have no ifexists check, so load must have bound obj_categrpng
        /// first.
        /// </summary>
        private string getvalue(string str_name)
        {
            string str_value = "";
            Fendetec.Util.xmlutil.getvalue(obj_ns, obj_categrpng, str_name, out str_value);
            return str_value;
        }

        private void setvalue(string str_name, string str_value)
        {
            Fendetec.Util.xmlutil.setvalue(obj_ns, obj_categrpng, str_name, str_value);
        }
        #region IDisposable Members
        private bool IsDisposed = false;
        /// <summary>
        /// State is released only on the disposing path. The finalizer call does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_categrpng = null;
                    obj_parent = null;
                    obj_ns = null;


                    IsDisposed = true;
                }

            }
        }
        public void Dispose()
        {


            Dispose(true);
            GC.SuppressFinalize(this);

        }
        // Use C# destructor syntax for finalization code.
        // This destructor will run only if the Dispose method 
        // does not get called.
        // It gives your base class the opportunity to finalize.
        // Do not provide destructors in types derived from this class.
        ~categorygrouping()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            Dispose(false);
        }

        #endregion
    }
}
