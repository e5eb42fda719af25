/*
 * Holds one parsed xml document and one selected node. loadxml must come before loadparameter,
 * which turns a dotted parameter id into an XPath query; valueexists and value then report on the
 * node found. A failure in either step is logged through errorlogger and leaves nothing selected.
 */
using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Global
{
    /// <summary>
    /// Reads the value of a parameter from model instance xml. A parameter id is
    /// "instance.node" (/model/instance[@id='instance']/node) or "instance.repeat.node" (the
    /// node of the first row of a repeat), as in mergetemplate.
    /// </summary>
    public class resolveparameter : IDisposable
    {
        private XmlDocument obj_document;
        private XmlNode obj_node;
        private bool IsDisposed;

        public resolveparameter()
        {
        }

        public void loadxml(string str_xml)
        {
            try
            {
                obj_document = new XmlDocument();
                // With no resolver, LoadXml does not fetch external DTDs or entities that the
                // document refers to.
                obj_document.XmlResolver = null;
                obj_document.LoadXml(str_xml);
            }
            catch (Exception e)
            {
                // A document that fails to parse is dropped, so every later loadparameter finds no
                // node.
                obj_document = null;
                errorlogger.logerror(e, "Fendetec.Global.resolveparameter.loadxml");
            }
        }

        public void loadparameter(string str_parameterid)
        {
            // Cleared first so that a failed or rejected lookup never leaves the previous
            // parameter's node in place.
            obj_node = null;
            string[] arr_param = (str_parameterid ?? "").Split('.');
            try
            {
                if (obj_document != null && (arr_param.Length == 2 || arr_param.Length == 3))
                {
                    // "inst.name" becomes /model/instance[@id='inst']/name and "inst.rep.name"
                    // becomes /model/instance[@id='inst']/rep/row/name. SelectSingleNode returns
                    // the first match, hence the first row; ids with any other number of parts
                    // select nothing.
                    obj_node = obj_document.SelectSingleNode("/model/instance[@id='" + arr_param[0] + "']/" + (arr_param.Length == 3 ? arr_param[1] + "/row/" + arr_param[2] : arr_param[1]));
                }
            }
            catch (Exception e)
            {
                errorlogger.logerror(e, "Fendetec.Global.resolveparameter.loadparameter " + str_parameterid);
            }
        }

        public bool valueexists
        {
            get { return obj_node != null; }
        }

        public string value
        {
            // Empty both for a missing node and for an empty one; valueexists tells the two apart.
            get { return obj_node == null ? "" : obj_node.InnerText; }
        }

        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_node = null;
                    obj_document = null;
                    IsDisposed = true;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~resolveparameter()
        {
            Dispose(false);
        }
    }
}
