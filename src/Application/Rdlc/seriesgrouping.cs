/*
 * Wraps a SeriesGrouping element and gives access to a dynamicseries child. setparent and
 * xmlnamespace must be set before load, which stores the node. getdseries hands that node to each
 * new dynamicseries as its parent, and the private getvalue and setvalue helpers target the same
 * node.
 */
namespace Fendetec.Application.Rdlc
{
    using System;
    using System.Xml;
    using Fendetec.Util;

    public class seriesgrouping : IDisposable
    {
        private XmlNode obj_parent;
        /// <summary>
        /// Set by load; ifexists reports whether it is non-null.
        /// </summary>
        private XmlNode obj_srgrpng;
        private XmlNamespaceManager obj_ns;
        private bool IsDisposed = false;

        public seriesgrouping()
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
            xmlutil.appendnode(this.obj_ns, this.obj_parent, "<SeriesGrouping/>", "SeriesGrouping", true, out this.obj_srgrpng);
        }

        public bool ifexists
        {
            get
            {
                if (this.obj_srgrpng != null)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Each read creates and loads a new dynamicseries under obj_srgrpng. Exceptions are logged
        /// rather than thrown, and the wrapper is returned either way, so a failed load shows up
        /// only in the log.
        /// </summary>
        public dynamicseries getdseries
        {
            get
            {
                dynamicseries series = new dynamicseries();
                try
                {
                    series.setparent = this.obj_srgrpng;
                    series.xmlnamespace = this.obj_ns;
                    series.load();
                }
                catch (Exception exception)
                {
                    errorlogger.logerror(exception);
                }
                return series;
            }
        }

        /// <summary>
        /// Calls xmlutil.getvalue without checking ifexists. The initial empty string is
        /// overwritten through the out parameter whenever the call returns.
        /// </summary>
        private string getvalue(string str_name)
        {
            string ret = "";
            xmlutil.getvalue(this.obj_ns, this.obj_srgrpng, str_name, out ret);
            return ret;
        }

        private void setvalue(string str_name, string str_value)
        {
            xmlutil.setvalue(this.obj_ns, this.obj_srgrpng, str_name, str_value);
        }

        /// <summary>
        /// IsDisposed guards against clearing twice. The finalizer's false argument skips the
        /// clearing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed && disposedStatus)
            {
                this.obj_srgrpng = null;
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

        ~seriesgrouping()
        {
            this.Dispose(false);
        }
    }
}
