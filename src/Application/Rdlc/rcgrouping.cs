using System;
using System.Data.SqlClient;
using System.Linq;
using System.Xml;
using Fendetec.Util;


namespace Fendetec.Application.Rdlc
{
    /// <summary>
    /// Wraps the Groupings container and hands out rcgroup wrappers beneath it. The type and
    /// groupname set here are copied into every group that addgroup creates.
    /// </summary>
    public class rcgrouping : IDisposable
    {
        XmlNode obj_parent;
        XmlNode obj_rcgroupingnode;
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

        string str_type;
        public string type
        {
            set
            {
                str_type = value;
            }
            get
            {
                return str_type;
            }
        }

        string str_groupname;
        public string groupname
        {
            get
            {
                return str_groupname;
            }
            set
            {
                str_groupname = value;
            }
        }

        public bool ifexists
        {
            get
            {
                if (obj_parent != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        #endregion

        public rcgrouping()
        {



        }

        #region "general methods"
        public void load()
        {
            // The name is type + "Groupings", so type "Row" gives RowGroupings. A null type yields
            // plain Groupings.
            xmlutil.appendnode(obj_ns, obj_parent, "<" + type + "Groupings/>", type + "Groupings", true, out obj_rcgroupingnode);
        }

        /// <summary>
        /// Call load first: obj_rcgroupingnode becomes the new group's parent and is null until
        /// then. The group receives the type and groupname current at the time of the call. Nothing
        /// is caught here, so an exception from rcgroup.load reaches the caller.
        /// </summary>
        public void addgroup(out rcgroup obj_rg)
        {
            obj_rg = new rcgroup();
            obj_rg.setparent = obj_rcgroupingnode;
            obj_rg.xmlnamespace = obj_ns;
            obj_rg.type = type;
            obj_rg.groupname = groupname;
            obj_rg.load();
        }
        #endregion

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
                    obj_rcgroupingnode = null;
                    // Only references are released; the Groupings element and the groups added
                    // under it stay in the document.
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

        ~rcgrouping()
        {
            Dispose(false);
        }
        #endregion
    }
}
