using System;
using System.Data.SqlClient;
using System.Linq;
using System.Xml;
using Fendetec.Util;


namespace Fendetec.Application.Rdlc
{
    /// <summary>
    /// Wraps the GroupExpressions element of a Grouping. Its node is assigned only in load, so set
    /// the parent and namespace manager and call load before using groupexpression.
    /// </summary>
    public class groupexp : IDisposable
    {
        XmlNode obj_parent;
        XmlNode obj_grpexpnode;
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
        /// <summary>
        /// Reads and writes a child named GroupExpression under GroupExpressions. This class keeps
        /// no list, so it exposes a single value.
        /// </summary>
        public string groupexpression
        {
            get
            {
                return getvalue("GroupExpression");
            }
            set
            {
                setvalue("GroupExpression", value);
            }
        }
        #endregion

        public groupexp()
        {
            
            
            
        }

        public void load()
        {
            xmlutil.appendnode(obj_ns, obj_parent, "<GroupExpressions/>", "GroupExpressions", true, out obj_grpexpnode);
        }

        //=============generic methods===================
        string getvalue(string str_name)
        {
            string str_value="";
            xmlutil.getvalue(obj_ns, obj_grpexpnode, str_name, out str_value);
            return str_value;
        }

        void setvalue(string str_name, string str_value)
        {
            xmlutil.setvalue(obj_ns, obj_grpexpnode, str_name, str_value);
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
                    obj_grpexpnode = null;
                    // Only references go; the GroupExpressions element stays in the report.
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

        ~groupexp()
        {
            Dispose(false);
        }
        #endregion
    }
}
