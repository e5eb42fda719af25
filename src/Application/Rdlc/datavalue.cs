/*
 * Wraps one DataValue element and exposes the text of its Value child. After setparent and
 * xmlnamespace, load keeps the node from xmlutil.appendnode in obj_dvnode. getvalue and setvalue
 * work on that node, both guarded by ifexists, which checks only that a parent was set.
 */
using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    public class datavalue : IDisposable
    {
        #region Class level Declarations..
        XmlNode obj_parent = null;
        XmlNode obj_dvnode = null;
        private bool IsDisposed = false;
        XmlNamespaceManager obj_ns = null;
        #endregion

        #region constructor...
        public datavalue()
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
        public void load()
        {
            xmlutil.appendnode(obj_ns, obj_parent, "<DataValue/>", "DataValue", true, out obj_dvnode);
        }
        #endregion

        #region Public Properties..
        /// <summary>
        /// True whenever a parent is set, whether or not load has run.
        /// </summary>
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

        /// <summary>
        /// Returns an empty string and ignores writes when no parent is set.
        /// </summary>
        public string Value
        {
            set { setvalue("Value", value); }
            get { return getvalue("Value"); }
        }
        /// <summary>
        /// Without a parent this returns an empty string and never calls xmlutil; otherwise it
        /// returns the text of child str_name under obj_dvnode.
        /// </summary>
        public string getvalue(string str_name)
        {
            string str_value = "";
            if (ifexists)
            {
                xmlutil.getvalue(obj_ns, obj_dvnode, str_name, out str_value);
            }
            return str_value;
        }
        #endregion

        #region Private Functions...
        /// <summary>
        /// Returns silently when no parent is set, so a write then has no effect and raises
        /// nothing.
        /// </summary>
        private void setvalue(string str_name, string str_value)
        {
            if (!ifexists)
            {
                return;
            }
            xmlutil.setvalue(obj_ns, obj_dvnode, str_name, str_value);
        }


        #endregion

        #region IDisposable Members

        /// <summary>
        /// Only the explicit Dispose path clears the references and sets IsDisposed; the finalizer
        /// passes false and does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_dvnode = null;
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

        ~datavalue()
        {
            Dispose(false);
        }
        #endregion
    }
}
