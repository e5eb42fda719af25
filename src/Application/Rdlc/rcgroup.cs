using System;
using System.Data.SqlClient;
using System.Linq;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    /// <summary>
    /// Wraps one grouping element whose name is built from type. Its type and groupname are carried
    /// down into the dynamic wrapper beneath it.
    /// </summary>
    public class rcgroup : IDisposable
    {
        XmlNode obj_parent;
        XmlNode obj_rcgroupnode;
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
                if (obj_rcgroupnode != null)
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

        public rcgroup()
        {



        }

        public void load()
        {
            // Because of this guard, a second load on the same instance does nothing and the first
            // node is kept.
            if (ifexists == false)
            {
                // The element name is type plus "Grouping", so type "Row" gives RowGrouping. A
                // null type concatenates as empty and produces a bare Grouping element, so set
                // type before load. This is the only wrapper here that passes false as the last
                // argument.
                xmlutil.appendnode(obj_ns, obj_parent, "<" + type + "Grouping/>", type + "Grouping", false, out obj_rcgroupnode); 
            }
        }

        /// <summary>
        /// Each read makes a new dynamic wrapper and copies type and groupname into it before load,
        /// so set both on this group first. Changing them later does not affect wrappers already
        /// handed out.
        /// </summary>
        public dynamic getdynamic
        {
            get
            {
                dynamic obj_dyn = new dynamic();
                try
                {
                    obj_dyn.setparent = obj_rcgroupnode;
                    obj_dyn.xmlnamespace = obj_ns;
                    obj_dyn.type = type;
                    obj_dyn.groupname = groupname;
                    obj_dyn.load();
                }
                catch (Exception ex)
                {
                    errorlogger.logerror(ex);
                }

                return obj_dyn;
            }
        }

        public string width
        {
            get
            {
                return getvalue("Width");
            }
            set
            {
                setvalue("Width", value);
            }
        }

        public string height
        {
            get
            {
                return getvalue("Height");
            }
            set
            {
                setvalue("Height", value);
            }
        }

        //=============generic methods===================
        public string getvalue(string str_name)
        {
            // Returns "" when load has not produced a node, instead of calling xmlutil with null.
            string str_value = "";
            if (ifexists)
            {
                xmlutil.getvalue(obj_ns, obj_rcgroupnode, str_name, out str_value);
            }
            return str_value;
        }

        void setvalue(string str_name, string str_value)
        {
            // Writes are silently dropped until load has produced a node.
            if (ifexists == false)
            {
                return;
            }
            xmlutil.setvalue(obj_ns, obj_rcgroupnode, str_name, str_value);
        }
        //=============generic methods===================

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
                    obj_rcgroupnode = null;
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

        ~rcgroup()
        {
            Dispose(false);
        }
        #endregion
    }
}
