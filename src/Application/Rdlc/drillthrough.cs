/*
 * Wraps a Drillthrough element under a given parent and exposes its ReportName child and a way to
 * add named parameters. After setparent and xmlnamespace, load keeps the node from
 * xmlutil.appendnode in obj_drillthroughnode. Every other member works on that node. Reads are
 * guarded by ifexists on that node, while writes and adddrilldownparameter are not.
 */
using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    public class drillthrough : IDisposable
    {
        #region Class level Declarations..
        XmlNode obj_parent = null;
        XmlNode obj_drillthroughnode = null;
        private bool IsDisposed = false;
        XmlNamespaceManager obj_ns = null;
        #endregion

        #region constructor...
        public drillthrough()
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
            xmlutil.appendnode(obj_ns, obj_parent, "<Drillthrough/>", "Drillthrough", true, out obj_drillthroughnode);
        }
        #endregion

        #region Public Properties..
        /// <summary>
        /// Checks the node that load stored, so it is false until load has run.
        /// </summary>
        public bool ifexists
        {
            get
            {
                if (obj_drillthroughnode != null)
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
        /// Text of the ReportName child; reads return an empty string before load.
        /// </summary>
        public string reportname
        {
            set { setvalue("ReportName", value); }
            get { return getvalue("ReportName"); }
        }
        #endregion

        #region Private Functions...
        /// <summary>
        /// Returns an empty string until load has set obj_drillthroughnode.
        /// </summary>
        private string getvalue(string str_name)
        {
            string str_value = "";
            if (ifexists)
            {
                xmlutil.getvalue(obj_ns, obj_drillthroughnode, str_name, out str_value);
            }
            return str_value;
        }
        /// <summary>
        /// Writes without the ifexists guard that getvalue uses.
        /// </summary>
        private void setvalue(string str_name, string str_value)
        {
            xmlutil.setvalue(obj_ns, obj_drillthroughnode, str_name, str_value);
        }
        #endregion

        #region public function
        public void adddrilldownparameter(string str_name, string str_value)
        {
            XmlNode obj_parameter = null;
            xmlutil.appendnode(obj_ns, obj_drillthroughnode, "<Parameters/>", "Parameters", true, out obj_parameter);
            if (obj_parameter != null)
            {
                XmlNode obj_parameter_node = null;
                string str_new_val = "<Parameter Name=\"" + str_name + "\"><Value>" + System.Security.SecurityElement.Escape(str_value) + "</Value></Parameter>";
                xmlutil.appendnode(obj_ns, obj_parameter, str_new_val, "Parameter[@Name=\"" + str_name + "\"]", true, out obj_parameter_node);
                obj_parameter_node = null;
            }
            obj_parameter = null;
        }
        #endregion
        #region IDisposable Members

        /// <summary>
        /// Only the explicit Dispose path clears the references and sets IsDisposed; the finalizer
        /// passes false and changes nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_drillthroughnode = null;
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

        ~drillthrough()
        {
            Dispose(false);
        }
        #endregion
    }
}
