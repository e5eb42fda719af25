using System;
using System.Data.SqlClient;
using System.Linq;
using System.Xml;
using Fendetec.Util;


namespace Fendetec.Application.Rdlc
{
    /// <summary>
    /// Wraps a named Grouping element. The name is passed to load rather than held in a property,
    /// so it is fixed per load call.
    /// </summary>
    public class rc_grouping : IDisposable
    {
        XmlNode obj_parent;
        XmlNode obj_grpnode;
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

        public rc_grouping()
        {



        }

        public void load(string str_name)
        {
            // str_name is spliced unescaped into both the markup and the Name predicate, so it
            // must not contain a double quote. For example, "g1" gives <Grouping Name="g1"/> and
            // the path Grouping[@Name="g1"].
            xmlutil.appendnode(obj_ns, obj_parent, "<Grouping Name=\"" + str_name + "\"/>", "Grouping[@Name=\"" + str_name + "\"]", true, out obj_grpnode); 
        }
          
        /// <summary>
        /// A new groupexp wrapper is loaded under this Grouping on every read. Errors are logged
        /// and the wrapper is returned.
        /// </summary>
        public groupexp getgroupexpressions
        {
            get
            {
                groupexp obj_groupexp = new groupexp();
                try
                {
                    obj_groupexp.setparent = obj_grpnode;
                    obj_groupexp.xmlnamespace = obj_ns;
                    obj_groupexp.load();
                }
                catch (Exception ex)
                {
                    errorlogger.logerror(ex);
                }

                return obj_groupexp;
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
                    obj_grpnode = null;
                    obj_parent = null;
                    // Only the wrapper's references are cleared; the Grouping element stays in the
                    // report.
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

        ~rc_grouping()
        {
            Dispose(false);
        }
        #endregion
    }
}
