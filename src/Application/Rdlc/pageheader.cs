using System;
using System.Data.SqlClient;
using System.Linq;
using System.Xml;

using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    /// <summary>
    /// Wraps the report's PageHeader. It has no ifexists, so callers cannot tell from this class
    /// whether load found the element. The setters below skip their write when no node comes back.
    /// </summary>
    public class pageheader : IDisposable
    {
        XmlNode obj_parent;
        XmlNode obj_pageheader;
        XmlNamespaceManager obj_ns;

        #region "properties"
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
        #endregion

        public pageheader()
        {

        }

        public void load()
        {
            // Unlike the other wrappers this calls getnode with no markup template. It therefore
            // relies on a PageHeader already under the report, such as the empty one
            // rdlcreport.add writes.
            xmlutil.getnode(obj_ns, obj_parent, "PageHeader", out obj_pageheader);
        }

        public style getstyle
        {
            get
            {
                style obj_style = new style();
                try
                {
                    obj_style.setparent = obj_pageheader;
                    obj_style.xmlnamespace = obj_ns;
                    obj_style.load();
                }
                catch(Exception ex)
                {
                    errorlogger.logerror(ex);
                }

                return obj_style;
            }
        }

        /// <summary>
        /// Built fresh on every read and parented to the PageHeader node. Errors are logged and the
        /// wrapper is still returned.
        /// </summary>
        public reportitems reportitems
        {
            get
            {
                reportitems obj_reportitems = new reportitems();
                try
                {
                    obj_reportitems.setparent = obj_pageheader;
                    obj_reportitems.xmlnamespace = obj_ns;
                    obj_reportitems.load();
                }
                catch(Exception ex)
                {
                    errorlogger.logerror(ex);
                }

                return obj_reportitems;
            }
        }

        /// <summary>
        /// Write-only. The value replaces the element's whole text, and InnerText escapes markup
        /// characters, so a value containing tags is stored as text, not as child elements.
        /// </summary>
        public string Height
        {
            set
            {
                XmlNode obj_height;
                xmlutil.appendnode(obj_ns, obj_pageheader, "<Height></Height>", "Height", true, out obj_height);
                if (obj_height != null)
                {
                    obj_height.InnerText = value;
                }
                obj_height = null;
            }
        }

        /// <summary>
        /// Write-only, like Height. The string is stored as given; nothing here checks that it is
        /// "true" or "false".
        /// </summary>
        public string PrintOnFirstPage
        {
            set
            {
                XmlNode obj_print;
                xmlutil.appendnode(obj_ns, obj_pageheader, "<PrintOnFirstPage></PrintOnFirstPage>", "PrintOnFirstPage", true, out obj_print);
                if (obj_print != null)
                {
                    obj_print.InnerText = value;
                }
                obj_print = null;
            }
        }

        public string PrintOnLastPage
        {
            set
            {
                XmlNode obj_print;
                xmlutil.appendnode(obj_ns, obj_pageheader, "<PrintOnLastPage></PrintOnLastPage>", "PrintOnLastPage", true, out obj_print);
                if (obj_print != null)
                {
                    obj_print.InnerText = value;
                }
                obj_print = null;
            }
        }

        #region "Dispose"
        bool IsDisposed;
        // Dispose(bool disposing) executes in two distinct scenarios.
        // If disposing equals true, the method has been called directly
        // or indirectly by a user's code. Managed and unmanaged resources
        // can be disposed.
        // If disposing equals false, the method has been called by the
        // runtime from inside the finalizer and you should not reference
        // other objects. Only unmanaged resources can be disposed.
        protected virtual void Dispose(bool disposedStatus)
        {
            // Check to see if Dispose has already been called.
            if (!this.IsDisposed)
            {
                // If disposing equals true, dispose all managed
                // and unmanaged resources.
                if (disposedStatus)
                {
                    // Dispose managed resources.
                    obj_pageheader = null;
                    // Only references are released; the PageHeader element stays in the document.
                    obj_parent = null;
                    obj_ns = null;
                    IsDisposed = true;
                }
            }
        }

        // This Dispose method is needed to implement the IDisposable
        // interface.
        public void Dispose()
        {

            Dispose(true);
            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        ~pageheader()
        {
            Dispose(false);
        }
        #endregion
    }
}
