/*
 * Wraps a named DataSource element of a report definition and exposes its Name attribute. The
 * caller sets setparent and xmlnamespace, then calls loadbyname. That call looks the element up by
 * name and keeps it in obj_datasource for the name property.
 */
using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    public class datasource : IDisposable
    {
        #region Class level Declarations..
        XmlNode obj_parent = null;
        XmlNode obj_datasource = null;
        private bool IsDisposed = false;
        XmlNamespaceManager obj_ns = null;
        #endregion

        #region constructor...
        public datasource()
        {
        }
        #endregion

        #region PublicProperties..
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

        #region Public Functions..
        public void loadbyname(string str_name)
        {
            xmlutil.getnode(obj_ns, obj_parent, "DataSource[@Name=\"" + str_name + "\"]", out obj_datasource);
        }
        #endregion

        #region Public Properties..
        /// <summary>
        /// Changing the Name attribute here changes what a later loadbyname must be given to find
        /// this element.
        /// </summary>
        public string name
        {
            set { xmlutil.setattribute(obj_ns, obj_datasource, "Name", value); }
            get
            {
                string str_name;
                xmlutil.getattribute(obj_ns, obj_datasource, "Name", out str_name);

                return str_name;
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Clears the references only when called from Dispose(); the finalizer passes false and
        /// leaves them.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_datasource = null;
                    obj_parent = null;
                    obj_ns = null;
                    IsDisposed = true;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~datasource()
        {
            Dispose(false);
        }
        #endregion
    }
}
