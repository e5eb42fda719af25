using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    /// <summary>
    /// Wraps the Body element of a report definition. Set setparent and xmlnamespace, then call
    /// load, before using style, reportitems or Height.
    /// </summary>
    public class body : IDisposable
    {

        private XmlNode obj_parent;
        private XmlNode obj_body;
        private XmlNamespaceManager obj_ns;

        public body()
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
            // Uses xmlutil.getnode rather than appendnode, which the other wrappers use. obj_body
            // is whatever getnode yields for "Body".
            xmlutil.getnode(obj_ns, obj_parent, "Body", out obj_body);

        }

        #region style

        /// <summary>
        /// Each read builds and loads a new style wrapper under Body. An exception in load is
        /// logged and the wrapper is still returned. reportitems below behaves the same way.
        /// </summary>
        public style getstyle
        {
            get
            {
                style obj_style = new style();
                try
                {
                    obj_style.setparent = obj_body;
                    obj_style.xmlnamespace = obj_ns;
                    obj_style.load();

                }
                catch (Exception e)
                {
                    Fendetec.Util.errorlogger.logerror(e);
                }
                return obj_style;
            }

        }
        #endregion

        #region reportitems

        public reportitems reportitems
        {
            get
            {
                reportitems obj_reportitems = new reportitems();
                try
                {
                    obj_reportitems.setparent = obj_body;
                    obj_reportitems.xmlnamespace = obj_ns;
                    obj_reportitems.load();

                }
                catch (Exception e)
                {
                    Fendetec.Util.errorlogger.logerror(e);
                }
                return obj_reportitems;
            }

        }
        #endregion

        /// <summary>
        /// Height of the report.
        /// </summary>
        public string Height
        {
            // Write-only. The value goes into the Height child bound by appendnode, and if no node
            // comes back the value is dropped without notice.
            set
            {
                XmlNode obj_node;
                xmlutil.appendnode(obj_ns, obj_body, "<Height></Height>", "Height", true, out obj_node);
                if (obj_node != null)
                {
                    obj_node.InnerText = value;
                }
                obj_node = null;
            }
        }

        #region IDisposable Members
        private bool IsDisposed = false;
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_body = null;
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
        ~body()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            Dispose(false);
        }

        #endregion
    }
}
