/*
 * Wraps a Details element and exposes its Visibility flag and its table rows, sorting and grouping
 * parts. After setparent and xmlnamespace, load keeps the node from xmlutil.appendnode in
 * obj_details. Every other member works on that node, and each part getter builds a new wrapper
 * parented on it. Reads are guarded by ifexists on that node, while writes are not.
 */
using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    public class details : IDisposable
    {
        #region Class level Declarations..
        XmlNode obj_parent = null;
        XmlNode obj_details = null;
        private bool IsDisposed = false;
        XmlNamespaceManager obj_ns = null;
        #endregion

        #region constructor...
        public details()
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
        /// <summary>
        /// Written as the text "true" or "false" in the Visibility child. The getter returns true
        /// only for exact "true", and returns false before load, because getvalue then gives an
        /// empty string.
        /// </summary>
        public bool visibility
        {
            set
            {
                if (value)
                {
                    setvalue("Visibility", "true");
                }
                else
                {
                    setvalue("Visibility", "false");
                }
            }
            get
            {
                if (getvalue("Visibility") == "true")
                {
                    return true;
                }
                return false;
            }
        }

        public void load()
        {
            xmlutil.appendnode(obj_ns, obj_parent, "<Details/>", "Details", true, out obj_details);
        }
        #endregion

        #region Public Properties..

        /// <summary>
        /// Unlike the chart-data wrappers, this checks the node that load stored, so it is false
        /// until load has run.
        /// </summary>
        public bool ifexists
        {
            get
            {
                if (obj_details != null)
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
        /// Returns a new tablerows on each read, parented on obj_details and loaded. Setup
        /// exceptions are logged and the wrapper is returned anyway; the caller owns it.
        /// </summary>
        public tablerows gettablerows
        {
            get
            {
                tablerows obj_sample = new tablerows();
                try
                {
                    obj_sample.setparent = obj_details;
                    obj_sample.xmlnamespace = obj_ns;
                    obj_sample.load();
                }
                catch (Exception exp)
                {
                    errorlogger.logerror(exp);
                }
                return obj_sample;
            }
        }

        /// <summary>
        /// Same pattern as gettablerows, for sorting: new wrapper each read, and errors logged
        /// rather than thrown.
        /// </summary>
        public sorting getsorting
        {
            get
            {
                sorting obj_sample = new sorting();
                try
                {
                    obj_sample.setparent = obj_details;
                    obj_sample.xmlnamespace = obj_ns;
                    obj_sample.load();
                }
                catch (Exception exp)
                {
                    errorlogger.logerror(exp);
                }
                return obj_sample;
            }
        }

        /// <summary>
        /// Same pattern for grouping: each read gives a new wrapper over obj_details, and
        /// exceptions are logged.
        /// </summary>
        public grouping getgrouping
        {
            get
            {
                grouping obj_sample = new grouping();
                try
                {
                    obj_sample.setparent = obj_details;
                    obj_sample.xmlnamespace = obj_ns;
                    obj_sample.load();
                }
                catch (Exception exp)
                {
                    errorlogger.logerror(exp);
                }
                return obj_sample;
            }
        }

        #endregion

        #region Private Functions...

        /// <summary>
        /// Returns an empty string until load has set obj_details.
        /// </summary>
        private string getvalue(string str_name)
        {
            string str_value = "";
            if (ifexists)
            {
                xmlutil.getvalue(obj_ns, obj_details, str_name, out str_value);
            }
            return str_value;
        }
        /// <summary>
        /// Unlike getvalue, this has no ifexists guard, so a write before load passes a null node
        /// to xmlutil.setvalue.
        /// </summary>
        private void setvalue(string str_name, string str_value)
        {
            xmlutil.setvalue(obj_ns, obj_details, str_name, str_value);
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
                    obj_details = null;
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

        ~details()
        {
            Dispose(false);
        }
        #endregion
    }
}
