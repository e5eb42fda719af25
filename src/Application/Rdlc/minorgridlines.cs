using System;
using System.Data.SqlClient;
using System.Linq;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    /// <summary>
    /// Wraps the MinorGridLines element. Set setparent and xmlnamespace and call load before using
    /// getstyle or Showgridlines, because obj_mnrgridlines is only assigned by load.
    /// </summary>
    public class minorgridlines : IDisposable
    {
        XmlNode obj_parent;
        XmlNode obj_mnrgridlines;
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
                if (obj_mnrgridlines != null)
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

        public minorgridlines()
        {



        }

        public void load()
        {
            xmlutil.appendnode(obj_ns, obj_parent, "<MinorGridLines/>", "MinorGridLines", true, out obj_mnrgridlines);
        }

        /// <summary>
        /// Each read yields a new style wrapper loaded under MinorGridLines. A failure is logged
        /// and the wrapper is still returned.
        /// </summary>
        public style getstyle
        {
            get
            {
                style obj_style = new style();
                try
                {
                    obj_style.setparent = obj_mnrgridlines;
                    obj_style.xmlnamespace = obj_ns;
                    obj_style.load();
                }
                catch (Exception ex)
                {
                    errorlogger.logerror(ex);
                }

                return obj_style;
            }

        }

        /// <summary>
        /// Reading is an exact, case-sensitive match on "true", so "True", "1" or an empty value
        /// all read as false. Writing always stores the lowercase words "true" or "false", so a
        /// value set here reads back unchanged.
        /// </summary>
        public bool Showgridlines
        {
            get
            {
                if (getvalue("ShowGridLines") == "true")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                if (value)
                {
                    setvalue("ShowGridLines", "true");
                }
                else
                {
                    setvalue("ShowGridLines", "false");
                }
            }
        }

        

        //=============generic methods===================
        string getvalue(string str_name)
        {
            string str_value="";
            xmlutil.getvalue(obj_ns, obj_mnrgridlines, str_name, out str_value);
            return str_value;
        }

        void setvalue(string str_name, string str_value)
        {
            xmlutil.setvalue(obj_ns, obj_mnrgridlines, str_name, str_value);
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
                    obj_mnrgridlines = null;
                    // Clearing references leaves the MinorGridLines element in the document.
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

        ~minorgridlines()
        {
            Dispose(false);
        }
        #endregion
    }
}
