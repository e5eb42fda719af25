using System;
using System.Xml;


namespace Fendetec.Application.Rdlc
{
    /// <summary>
    /// Wraps the CategoryGroupings element. Set setparent and xmlnamespace, then call load before
    /// reading getcatgrpng.
    /// </summary>
    public class categorygroupings : IDisposable
    {
        private XmlNode obj_parent;
        private XmlNode obj_categrpngs;
        private XmlNamespaceManager obj_ns;

        public categorygroupings()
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
            Fendetec.Util.xmlutil.appendnode(obj_ns, obj_parent, "<CategoryGroupings/>", "CategoryGroupings", true, out obj_categrpngs);

        }

        /// <summary>
        /// checks if it is set.
        /// </summary>
        public bool ifexists
        {
            get
            {
                if (obj_categrpngs != null)
                {
                    return true;
                }
                else
                    return false;
            }
        }

        #region categorygrouping

        /// <summary>
        /// Each read makes a new categorygrouping wrapper and runs its load under this node. An
        /// exception there is logged and the wrapper is still returned, never null.
        /// </summary>
        public categorygrouping getcatgrpng
        {
            get
            {
                categorygrouping obj_categorygrouping = new categorygrouping();
                try
                {
                    obj_categorygrouping.setparent = obj_categrpngs;
                    obj_categorygrouping.xmlnamespace = obj_ns;
                    obj_categorygrouping.load();

                }
                catch (Exception e)
                {
                    Fendetec.Util.errorlogger.logerror(e);
                }
                return obj_categorygrouping;
            }

        }
        #endregion

        /// <summary>
        /// getvalue and setvalue have no ifexists check, so load must have bound obj_categrpngs
        /// first.
        /// </summary>
        private string getvalue(string str_name)
        {
            string str_value = "";
            Fendetec.Util.xmlutil.getvalue(obj_ns, obj_categrpngs, str_name, out str_value);
            return str_value;
        }

        private void setvalue(string str_name, string str_value)
        {
            Fendetec.Util.xmlutil.setvalue(obj_ns, obj_categrpngs, str_name, str_value);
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
                    obj_categrpngs = null;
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
        ~categorygroupings()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            Dispose(false);
        }

        #endregion
    }
}
