using System;
using System.Data.SqlClient;
using System.Linq;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    /// <summary>
    /// Wraps one MatrixRow element under the node given through setparent. Set setparent and
    /// xmlnamespace before calling load. Call load before height or getmatrixcells, because
    /// obj_matrixrownode is only assigned there.
    /// </summary>
    public class matrixrow : IDisposable
    {
        XmlNode obj_parent;
        XmlNode obj_matrixrownode;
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
        public bool ifexists
        {
            get
            {
                if (obj_matrixrownode != null)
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

        public matrixrow()
        {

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

        public void load()
        {
            xmlutil.appendnode(obj_ns, obj_parent, "<MatrixRow/>", "MatrixRow", true, out obj_matrixrownode);
        }


        /// <summary>
        /// Each read builds a fresh matrixcells and loads it against this row's node. A failure is
        /// logged rather than thrown, and the wrapper is still returned, so callers should check
        /// its ifexists.
        /// </summary>
        public matrixcells getmatrixcells
        {
            get
            {
                matrixcells obj_matrixcells=new matrixcells();
                try
                {
                    obj_matrixcells.setparent = obj_matrixrownode;
                    obj_matrixcells.xmlnamespace = obj_ns;
                    obj_matrixcells.load();
                }
                catch (Exception ex)
                {
                    errorlogger.logerror(ex);
                }
                return obj_matrixcells;
            }
        }

        //=============generic methods===================
        string getvalue(string str_name)
        {
            string str_value="";
            xmlutil.getvalue(obj_ns, obj_matrixrownode, str_name, out str_value);
            return str_value;
        }

        void setvalue(string str_name, string str_value)
        {
            xmlutil.setvalue(obj_ns, obj_matrixrownode, str_name, str_value);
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
                    obj_matrixrownode = null;
                    // Only the wrapper's references are dropped. The MatrixRow element stays in
                    // the document and is still written by savetofile.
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

        ~matrixrow()
        {
            // With false nothing is cleared and IsDisposed stays unset. Only the Dispose() path
            // releases the references.
            Dispose(false);
        }
        #endregion
    }
}
