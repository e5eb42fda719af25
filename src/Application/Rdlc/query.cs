using System;
using System.Data.SqlClient;
using System.Linq;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    /// <summary>
    /// Wraps the Query element of a dataset. It declares no finalizer, so Dispose() is the only
    /// path that clears its fields.
    /// </summary>
    public class query : IDisposable
    {
        XmlNode obj_parent;
        XmlNode obj_query;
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

        public query()
        {

        }

        public string DataSourceName
        {
            get
            {
                return getvalue("DataSourceName");
            }
            set
            {
                setvalue("DataSourceName", value);
            }
        }

        /// <summary>
        /// The text is stored as given; nothing in this class parses or checks it.
        /// </summary>
        public string CommandText
        {
            get
            {
                return getvalue("CommandText");
            }
            set
            {
                setvalue("CommandText", value);
            }            
        }

        public void load()
        {
            string str_querystring = "";
            // The template carries empty DataSourceName and CommandText children, so the two
            // properties have elements to read and write from the start.
            str_querystring = "<Query><DataSourceName></DataSourceName><CommandText></CommandText></Query>";

            // If either the parent or the namespace manager is missing, nothing is added and
            // obj_query stays null. getvalue and setvalue then pass a null node to xmlutil.
            if (obj_parent != null && obj_ns != null)
            {
                xmlutil.appendnode(obj_ns, obj_parent, str_querystring, "Query", true, out obj_query);
            }
        }

        //=============generic methods===================
        string getvalue(string str_name)
        {
            string str_value="";
            xmlutil.getvalue(obj_ns, obj_query, str_name, out str_value);
            return str_value;
        }

        void setvalue(string str_name, string str_value)
        {
            xmlutil.setvalue(obj_ns, obj_query, str_name, str_value);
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
                    obj_query = null;
                    // Only references are cleared; the Query element stays in the report.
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
        #endregion
    }
}
