/*
 * Wraps a StaticSeries element and exposes a Label child value as a string. setparent and
 * xmlnamespace must be set before load, which stores the node that the Label getter and setter
 * work on.
 */
namespace Fendetec.Application.Rdlc
{
    using System;
    using System.Xml;
    using Fendetec.Util;

    public class staticseries : IDisposable
    {
        private XmlNode obj_parent;
        private XmlNode obj_sseries;
        private XmlNamespaceManager obj_ns;
        private bool IsDisposed = false;

        public staticseries()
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

        /// <summary>
        /// Label text is stored as given. Reads return whatever xmlutil.getvalue yields for the
        /// Label child.
        /// </summary>
        public string Label
        {
            get
            {
                return this.getvalue("Label");
            }
            set
            {
                this.setvalue("Label", value);
            }
        }

        public void load()
        {
            xmlutil.appendnode(this.obj_ns, this.obj_parent, "<StaticSeries/>", "StaticSeries", true, out this.obj_sseries);
        }

        /// <summary>
        /// True once load has produced a node. getvalue here does not consult it, so callers who
        /// need to know whether a read is meaningful must check this themselves.
        /// </summary>
        public bool ifexists
        {
            get
            {
                if (this.obj_sseries != null)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Unguarded read: the out parameter replaces the empty initial value whenever
        /// xmlutil.getvalue returns.
        /// </summary>
        private string getvalue(string str_name)
        {
            string ret = "";
            xmlutil.getvalue(this.obj_ns, this.obj_sseries, str_name, out ret);
            return ret;
        }

        private void setvalue(string str_name, string str_value)
        {
            xmlutil.setvalue(this.obj_ns, this.obj_sseries, str_name, str_value);
        }

        /// <summary>
        /// Drops references only when called with true, from Dispose().
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed && disposedStatus)
            {
                this.obj_sseries = null;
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

        ~staticseries()
        {
            this.Dispose(false);
        }
    }
}
