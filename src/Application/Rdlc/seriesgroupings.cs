/*
 * Wraps the SeriesGroupings container and yields seriesgrouping wrappers under it. After setparent
 * and xmlnamespace are set, load stores the SeriesGroupings node. getsgrpng passes that node and
 * the namespace manager to a new seriesgrouping and calls its load. The chain SeriesGroupings,
 * SeriesGrouping, dynamicseries is built one level at a time this way.
 */
namespace Fendetec.Application.Rdlc
{
    using System;
    using System.Xml;
    using Fendetec.Util;

    public class seriesgroupings : IDisposable
    {
        private XmlNode obj_parent;
        /// <summary>
        /// Filled by load. getsgrpng parents every new seriesgrouping on this node, so it must be
        /// set first.
        /// </summary>
        private XmlNode obj_srgrpngs;
        private XmlNamespaceManager obj_ns;
        private bool IsDisposed = false;

        public seriesgroupings()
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
            xmlutil.appendnode(this.obj_ns, this.obj_parent, "<SeriesGroupings/>", "SeriesGroupings", true, out this.obj_srgrpngs);
        }

        public bool ifexists
        {
            get
            {
                if (this.obj_srgrpngs != null)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Reads are not cached: each access makes a new seriesgrouping and reruns its load. Errors
        /// from that load are logged and swallowed, and the wrapper is returned regardless.
        /// </summary>
        public seriesgrouping getsgrpng
        {
            get
            {
                seriesgrouping grouping = new seriesgrouping();
                try
                {
                    grouping.setparent = this.obj_srgrpngs;
                    grouping.xmlnamespace = this.obj_ns;
                    grouping.load();
                }
                catch (Exception exception)
                {
                    errorlogger.logerror(exception);
                }
                return grouping;
            }
        }

        /// <summary>
        /// No ifexists guard: the read reaches xmlutil even when load produced no node. The empty
        /// initial value is replaced by the out parameter.
        /// </summary>
        private string getvalue(string str_name)
        {
            string ret = "";
            xmlutil.getvalue(this.obj_ns, this.obj_srgrpngs, str_name, out ret);
            return ret;
        }

        private void setvalue(string str_name, string str_value)
        {
            xmlutil.setvalue(this.obj_ns, this.obj_srgrpngs, str_name, str_value);
        }

        /// <summary>
        /// References are dropped only on the Dispose() path; a second call does nothing because of
        /// IsDisposed.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed && disposedStatus)
            {
                this.obj_srgrpngs = null;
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

        ~seriesgroupings()
        {
            this.Dispose(false);
        }
    }
}
