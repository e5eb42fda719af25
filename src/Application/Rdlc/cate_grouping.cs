/*
 * Wraps one Grouping element under a parent node that the caller supplies, and exposes its Name
 * attribute and its grouping-expressions child. The caller must set setparent and xmlnamespace
 * before calling load, because load passes both to xmlutil.appendnode. Load keeps the node handed
 * back through out in obj_grpng. The name property, ifexists and getgrpngexprsns all work on that
 * stored node, so they need load to have run first. Each read of getgrpngexprsns builds a fresh
 * wrapper parented on the same node.
 */
using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    public class cate_grouping : IDisposable
    {
        #region Class level Declarations..
        /// <summary>
        /// Parent node set by the caller; only load reads it.
        /// </summary>
        XmlNode obj_parent = null;
        /// <summary>
        /// Node stored by load; stays null until load runs.
        /// </summary>
        XmlNode obj_grpng = null;
        private bool IsDisposed = false;
        XmlNamespaceManager obj_ns = null;
        #endregion

        #region constructor...
        public cate_grouping()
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
            xmlutil.appendnode(obj_ns, obj_parent, "<Grouping/>", "Grouping", true, out obj_grpng);
        }
        #endregion

        #region Public Properties..
        public string name
        {
            set { xmlutil.setattribute(obj_ns, obj_grpng, "Name", value); }
            get
            {
                string str_name;
                xmlutil.getattribute(obj_ns, obj_grpng, "Name", out str_name);

                return str_name;
            }
        }
        /// <summary>
        /// Tests the node stored by load, not the parent, so it stays false after setparent until
        /// load has stored a non-null node.
        /// </summary>
        public bool ifexists
        {
            get
            {
                if (obj_grpng != null)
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
        /// Returns a new groupingexprns on every read, parented on obj_grpng. An exception during
        /// its setup is logged and the partly set up wrapper is still returned, so callers never
        /// get null but may get an unloaded object. The caller owns the returned wrapper and
        /// disposes it.
        /// </summary>
        public groupingexprns getgrpngexprsns
        {
            get
            {
                groupingexprns obj_sample = new groupingexprns();
                try
                {
                    obj_sample.setparent = obj_grpng;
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
        /// Reads the text of the child element str_name under obj_grpng; load must have run first.
        /// </summary>
        private string getvalue(string str_name)
        {
            string str_value = "";
            xmlutil.getvalue(obj_ns, obj_grpng, str_name, out str_value);
            return str_value;
        }
        /// <summary>
        /// Writes str_value as the text of the child element str_name under obj_grpng through
        /// xmlutil.setvalue.
        /// </summary>
        private void setvalue(string str_name, string str_value)
        {
            xmlutil.setvalue(obj_ns, obj_grpng, str_name, str_value);
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Only the explicit Dispose path clears the references and sets IsDisposed; the finalizer
        /// passes false and so changes nothing. A second Dispose finds IsDisposed set and returns
        /// at once.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_grpng = null;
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

        ~cate_grouping()
        {
            Dispose(false);
        }
        #endregion
    }
}
