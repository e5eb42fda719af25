/*
 * Wraps the DataLabel element of a data point and exposes its Value, Position and Visible child
 * elements. After setparent and xmlnamespace, load stores the node from xmlutil.appendnode in
 * obj_dlnode. All reads and writes go through getvalue and setvalue on that node. Both are guarded
 * by ifexists, which only checks that a parent was set.
 */
using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    public class datalabel : IDisposable
    {
        #region Class level Declarations..
        XmlNode obj_parent = null;
        XmlNode obj_dlnode = null;
        private bool IsDisposed = false;
        XmlNamespaceManager obj_ns = null;
        #endregion

        #region constructor...
        public datalabel()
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
        public string value
        {
            set { setvalue("Value", value); }
            get { return getvalue("Value"); }
        }
        public string position
        {
            set { setvalue("Position", value); }
            get { return getvalue("Position"); }
        }
        /// <summary>
        /// Stored as the text "true" or "false". The getter compares exactly with "true", so stored
        /// text such as "True" or "1" reads as false, and so does an unparented label, whose
        /// getvalue returns an empty string.
        /// </summary>
        public bool visible
        {
            set
            {
                if (value)
                {
                    setvalue("Visible", "true");
                }
                else
                {
                    setvalue("Visible", "false");
                }
            }
            get
            {
                if (getvalue("Visible") == "true")
                {
                    return true;
                }
                return false;
            }
        }
        #endregion

        #region Public Functions..
        public void load()
        {
            xmlutil.appendnode(obj_ns, obj_parent, "<DataLabel/>", "DataLabel", true, out obj_dlnode);
        }
        /// <summary>
        /// Returns an empty string without touching the XML when no parent is set; otherwise
        /// returns the text xmlutil.getvalue gives for the child str_name of obj_dlnode.
        /// </summary>
        public string getvalue(string str_name)
        {
            string str_value = "";
            if (ifexists)
            {
                xmlutil.getvalue(obj_ns, obj_dlnode, str_name, out str_value);
            }
            return str_value;
        }
        #endregion

        #region Private Functions...
        /// <summary>
        /// Drops the write and raises nothing when no parent is set, so setters on an unparented
        /// label have no effect.
        /// </summary>
        private void setvalue(string str_name, string str_value)
        {
            if (!ifexists)
            {
                return;
            }
            xmlutil.setvalue(obj_ns, obj_dlnode, str_name, str_value);
        }


        #endregion
        #region IDisposable Members

        /// <summary>
        /// Only the explicit Dispose path clears the references and sets IsDisposed; a call from
        /// the finalizer passes false and does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_dlnode = null;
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

        ~datalabel()
        {
            Dispose(false);
        }
        #endregion
    }
}
