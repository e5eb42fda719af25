/*
 * Wraps a Subtotal element and gives access to a ReportItems container beneath it, where
 * textboxes, tables and other items can then be added. setparent and xmlnamespace are set first.
 * Then load stores the Subtotal node, which getreportitems uses as the parent.
 */
namespace Fendetec.Application.Rdlc
{
    using System;
    using System.Xml;
    using Fendetec.Util;

    public class subtotal
    {
        private XmlNode obj_parent;
        /// <summary>
        /// Null until load runs. getreportitems passes whatever is here to the new reportitems.
        /// </summary>
        private XmlNode obj_subnode;
        private XmlNamespaceManager obj_ns;
        private bool IsDisposed = false;

        public subtotal()
        {
        }

        public XmlNode setparent
        {
            set
            {
                this.obj_parent = value;
            }
        }

        public XmlNamespaceManager xmlnamespace
        {
            set
            {
                this.obj_ns = value;
            }
        }

        /// <summary>
        /// Clears references only for the Dispose() call; the finalizer's false leaves them.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed && disposedStatus)
            {
                this.obj_subnode = null;
                this.obj_parent = null;
                this.obj_ns = null;
                this.IsDisposed = true;
            }
        }

        public void load()
        {
            xmlutil.appendnode(this.obj_ns, this.obj_parent, "<Subtotal/>", "Subtotal", true, out this.obj_subnode);
        }

        /// <summary>
        /// Each read builds and loads a new reportitems. Errors are logged and swallowed, and the
        /// wrapper is returned even if its load failed. In that case its add methods may have no
        /// ReportItems node to work under.
        /// </summary>
        public reportitems getreportitems
        {
            get
            {
                reportitems items = new reportitems();
                try
                {
                    items.setparent = this.obj_subnode;
                    items.xmlnamespace = this.obj_ns;
                    items.load();
                }
                catch (Exception exception)
                {
                    errorlogger.logerror(exception);
                }
                return items;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~subtotal()
        {
            this.Dispose(false);
        }
    }
}
