/*
 * Wraps the ReportParameters element and produces reportparameter wrappers under it. After
 * setparent and xmlnamespace are set, load stores the ReportParameters node. addreportparameter
 * and the ReportParameter property both pass that node and the namespace manager to a new
 * reportparameter and call its load. They differ only in that the property catches and logs
 * exceptions, while addreportparameter lets them reach the caller.
 */
namespace Fendetec.Application.Rdlc
{
    using System;
    using System.Xml;
    using Fendetec.Util;

    public class reportparameters
    {
        private XmlNode obj_parent;
        private XmlNode obj_reportparameters;
        private XmlNamespaceManager obj_ns;
        private bool IsDisposed = false;

        public reportparameters()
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
            xmlutil.appendnode(this.obj_ns, this.obj_parent, "<ReportParameters/>", "ReportParameters", true, out this.obj_reportparameters);
        }

        public bool ifexists
        {
            get
            {
                if (this.obj_reportparameters != null)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Must follow load; otherwise the new parameter gets a null parent.
        /// </summary>
        public void addreportparameter(out reportparameter obj_outreportparameter)
        {
            reportparameter parameter = new reportparameter();
            parameter.setparent = this.obj_reportparameters;
            parameter.xmlnamespace = this.obj_ns;
            parameter.load();
            obj_outreportparameter = parameter;
        }

        /// <summary>
        /// Each read builds a new wrapper and repeats its load, so two reads return two distinct
        /// objects. If loading throws, the error is logged and the wrapper is still returned in
        /// whatever state it reached. If it holds no node, its getters return empty strings.
        /// </summary>
        public reportparameter ReportParameter
        {
            get
            {
                reportparameter parameter = new reportparameter();
                try
                {
                    parameter.setparent = this.obj_reportparameters;
                    parameter.xmlnamespace = this.obj_ns;
                    parameter.load();
                }
                catch (Exception exception)
                {
                    errorlogger.logerror(exception);
                }
                return parameter;
            }
        }

        /// <summary>
        /// Clears references only for the Dispose() call. The finalizer path passes false and
        /// leaves them.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed && disposedStatus)
            {
                this.obj_reportparameters = null;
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

        ~reportparameters()
        {
            this.Dispose(false);
        }
    }
}
