using System;
using System.Xml;

namespace Fendetec.Application.Rdlc
{
    /// <summary>
    /// Wraps the Action element under a parent node in report definition XML. Set setparent and
    /// xmlnamespace, then call load, before reading or writing values.
    /// </summary>
    public class action : IDisposable
    {

        private XmlNode obj_parent;
        private XmlNode obj_Action;
        private XmlNamespaceManager obj_ns;

        public action()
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

        public string hyperlink
        {
            get
            {
                return getvalue("Hyperlink");
            }

            set
            {
                setvalue("Hyperlink", value);
            }
        }

        public void load()
        {
            // Binds obj_Action through xmlutil.appendnode. While it stays null, ifexists is false
            // and hyperlink reads as an empty string.
            Fendetec.Util.xmlutil.appendnode(obj_ns, obj_parent, "<Action/>", "Action", true, out obj_Action);

        }

        /// <summary>
        /// checks if it is set.
        /// </summary>
        public bool ifexists
        {
            get
            {
                if (obj_Action != null)
                {
                    return true;
                }
                else
                    return false;
            }
        }

        private string getvalue(string str_name)
        {
            string str_value = "";
            if (ifexists)
            {
                Fendetec.Util.xmlutil.getvalue(obj_ns, obj_Action, str_name, out str_value);
            }
            return str_value;
        }

        /// <summary>
        /// Unlike getvalue, this has no ifexists check, so load must have bound obj_Action first.
        /// </summary>
        private void setvalue(string str_name, string str_value)
        {
            Fendetec.Util.xmlutil.setvalue(obj_ns, obj_Action, str_name, str_value);
        }
        #region drillthrough

        /// <summary>
        /// Each read builds a new drillthrough wrapper under this Action node. An exception during
        /// its load is logged and the wrapper is returned anyway, never null.
        /// </summary>
        public drillthrough drillthrough
        {
            get
            {
                drillthrough obj_drillthrough = new drillthrough();
                try
                {
                    obj_drillthrough.setparent = obj_Action;
                    obj_drillthrough.xmlnamespace = obj_ns;
                    obj_drillthrough.load();

                }
                catch (Exception e)
                {
                    Fendetec.Util.errorlogger.logerror(e);
                }
                return obj_drillthrough;
            }

        }
        #endregion
        #region IDisposable Members
        private bool IsDisposed = false;
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_Action = null;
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
        ~action()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            Dispose(false);
        }

        #endregion
    }
}
