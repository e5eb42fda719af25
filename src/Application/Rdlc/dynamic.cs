using System;
using System.Data.SqlClient;
using System.Linq;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    /// <summary>
    /// Wraps the Dynamic element under a grouping. type picks the element name, and groupname
    /// becomes the Name of the Grouping created beneath it.
    /// </summary>
    public class dynamic : IDisposable
    {
        XmlNode obj_parent;
        XmlNode obj_dynamicnode;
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
                if (obj_dynamicnode != null)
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

        public dynamic()
        {
        }

        public void load()
        {
            // As in rcgroup, a repeated load on one instance keeps the first node.
            if (ifexists == false)
            {
                // The name is "Dynamic" + type + "s": type "Row" gives DynamicRows and "Column"
                // gives DynamicColumns. With type null the element becomes just Dynamics.
                xmlutil.appendnode(obj_ns, obj_parent, "<Dynamic" + type + "s/>", "Dynamic" + type + "s", true, out obj_dynamicnode);
            }
        }
        
        /// <summary>
        /// The Grouping's Name comes from groupname: "g1" yields &lt;Grouping Name="g1"/&gt;, and a
        /// null groupname gives Name="". The name goes into the markup and the lookup path
        /// unescaped, so it must not contain a double quote, angle bracket or ampersand.
        /// </summary>
        public rc_grouping getgroupings
        {
            get
            {
                rc_grouping obj_rcgrouping = new rc_grouping();
                try
                {
                    obj_rcgrouping.setparent = obj_dynamicnode;
                    obj_rcgrouping.xmlnamespace = obj_ns;
                    obj_rcgrouping.load(groupname);
                }
                catch (Exception ex)
                {
                    errorlogger.logerror(ex);
                }

                return obj_rcgrouping;
            }
        }

        /// <summary>
        /// The sorting, subtotal and reportitems getters all parent to this same Dynamic node. Each
        /// read creates and loads a fresh wrapper, and a failure is logged rather than thrown.
        /// </summary>
        public sorting getsorting
        {
            get
            {
                sorting obj_sorting = new sorting();
                try
                {
                    obj_sorting.setparent = obj_dynamicnode;
                    obj_sorting.xmlnamespace = obj_ns;
                    obj_sorting.load();
                }
                catch (Exception ex)
                {
                    errorlogger.logerror(ex);
                }
                return obj_sorting;
            }
        }

        public subtotal getsubtotal
        {
            get
            {

                subtotal obj_subtotal = new subtotal();
                try
                {
                    obj_subtotal.setparent = obj_dynamicnode;
                    obj_subtotal.xmlnamespace = obj_ns;
                    obj_subtotal.load();
                }
                catch (Exception ex)
                {
                    errorlogger.logerror(ex);
                }
                return obj_subtotal;
            }
        }

        public reportitems getreportitems
        {
            get
            {
                reportitems obj_reportitems = new reportitems();
                try
                {
                    obj_reportitems.setparent = obj_dynamicnode;
                    obj_reportitems.xmlnamespace = obj_ns;
                    obj_reportitems.load();
                }
                catch (Exception ex)
                {
                    errorlogger.logerror(ex);
                }
                return obj_reportitems;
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
                    obj_dynamicnode = null;
                    // Clearing references does not remove the Dynamic element from the document.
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

        ~dynamic()
        {
            Dispose(false);
        }
        #endregion
    }
}
