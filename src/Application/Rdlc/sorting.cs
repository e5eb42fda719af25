/*
 * Wraps a Sorting element and serves two kinds of child wrapper, sortexp and sortby, both parented
 * on the Sorting node. The caller sets setparent and xmlnamespace and calls load before reading
 * getsortexpressions or getsortby, since both hand obj_sorting to the new wrapper. Each of those
 * properties builds a fresh wrapper, runs its load, logs any exception and returns the wrapper
 * anyway.
 */
namespace Fendetec.Application.Rdlc
{
    using System;
    using System.Xml;
    using Fendetec.Util;

    public class sorting : IDisposable
    {
        private XmlNode obj_parent;
        private XmlNode obj_sorting;
        private XmlNamespaceManager obj_ns;
        private bool IsDisposed = false;

        public sorting()
        {
        }

        public XmlNode setparent
        {
            set
            {
                this.obj_parent = value;
            }
        }

        public XmlNamespaceManager xmlnamespace
        {
            set
            {
                this.obj_ns = value;
            }
        }

        public void load()
        {
            xmlutil.appendnode(this.obj_ns, this.obj_parent, "<Sorting/>", "Sorting", true, out this.obj_sorting);
        }

        public bool ifexists
        {
            get
            {
                if (this.obj_sorting != null)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Returns a new sortexp on every read. Repeated reads repeat its load against the same
        /// Sorting node.
        /// </summary>
        public sortexp getsortexpressions
        {
            get
            {
                sortexp exp = new sortexp();
                try
                {
                    exp.setparent = this.obj_sorting;
                    exp.xmlnamespace = this.obj_ns;
                    exp.load();
                }
                catch (Exception exception)
                {
                    errorlogger.logerror(exception);
                }
                return exp;
            }
        }

        /// <summary>
        /// Same pattern as getsortexpressions, but for a SortBy child.
        /// </summary>
        public sortby getsortby
        {
            get
            {
                sortby by = new sortby();
                try
                {
                    by.setparent = this.obj_sorting;
                    by.xmlnamespace = this.obj_ns;
                    by.load();
                }
                catch (Exception exception)
                {
                    errorlogger.logerror(exception);
                }
                return by;
            }
        }

        /// <summary>
        /// Guarded like sortby: returns "" when load produced no Sorting node.
        /// </summary>
        private string getvalue(string str_name)
        {
            string ret = "";
            if (this.ifexists)
            {
                xmlutil.getvalue(this.obj_ns, this.obj_sorting, str_name, out ret);
            }
            return ret;
        }

        private void setvalue(string str_name, string str_value)
        {
            xmlutil.setvalue(this.obj_ns, this.obj_sorting, str_name, str_value);
        }

        /// <summary>
        /// Only the Dispose() path clears references; the finalizer passes false.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed && disposedStatus)
            {
                this.obj_sorting = null;
                this.obj_parent = null;
                this.obj_ns = null;
                this.IsDisposed = true;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~sorting()
        {
            this.Dispose(false);
        }
    }
}
