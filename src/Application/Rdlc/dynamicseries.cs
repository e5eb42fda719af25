/*
 * Wraps one DynamicSeries element: it exposes the element's Label child value and builds grouping
 * and sorting wrappers parented on it. The caller sets the parent node and the namespace manager,
 * then calls load, which asks xmlutil.appendnode for the DynamicSeries node and stores it in
 * obj_dynamicsrs. Label, the child wrappers and ifexists all depend on that stored node, and every
 * child wrapper receives the same namespace manager. Dispose(true) clears the three references;
 * the XML itself is left in place.
 */
using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    public class dynamicseries : IDisposable
    {
        private XmlNode obj_parent;
        /// <summary>
        /// Filled only by load through an out argument; Dispose(true) sets it back to null.
        /// </summary>
        private XmlNode obj_dynamicsrs;

        private XmlNamespaceManager obj_ns;

        #region for disposing

        /// <summary>
        /// Guards Dispose(true) so that it clears the references only once; Dispose(false) never
        /// sets it.
        /// </summary>
        bool IsDisposed = false;

        #endregion

        public dynamicseries() { }


        #region properties

        public XmlNode setparent
        {
            set
            {
                this.obj_parent = value;
            }
        }



        public string Label
        {
            // No local copy: each get and set reads or writes the Label child of obj_dynamicsrs in
            // the XML.
            get { return this.getvalue("Label"); }
            set { this.setvalue("Label", value); }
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

            // The namespace manager must already be set, since it is passed straight into
            // xmlutil.appendnode together with the parent.
            xmlutil.appendnode(this.obj_ns, this.obj_parent, "<DynamicSeries/>", "DynamicSeries", true, out this.obj_dynamicsrs);

        }

        /// <summary>
        /// Indicates if the node exists.
        /// </summary>
        public bool ifexists
        {
            get
            {
                // Reports only whether load stored a node; it does not re-check the XML.
                if (this.obj_dynamicsrs != null)
                {
                    return true;
                }
                return false;
            }
        }


        public grouping getgrouping
        {
            get
            {
                // A new grouping is created and loaded on every read of this property, never
                // reused.
                grouping obj = new grouping();
                try
                {                    
                    obj.setparent = this.obj_dynamicsrs;
                    obj.xmlnamespace = this.obj_ns;
                    obj.load();
                }
                catch (Exception ex)
                {
                    // On failure the exception is logged and swallowed, so the caller always
                    // receives a wrapper and must test its ifexists.
                    errorlogger.logerror(ex);
                }
                return obj;
            }

        }


        public sorting getsorting
        {

            get
            {
                // Follows the same create, wire and load sequence as getgrouping, with sorting as
                // the child type.
                sorting obj = new sorting();
                try
                {                    
                    obj.setparent = this.obj_dynamicsrs;
                    obj.xmlnamespace = this.obj_ns;
                    obj.load();
                }
                catch (Exception ex)
                {
                    errorlogger.logerror(ex);
                }
                return obj;
            }


        }



        #endregion

        #region reused

        /// <summary>
        /// Returns the value for single element by name.
        /// </summary>
        /// <param name="str_name">Name of node</param>
        /// <returns>Requested node value</returns>
        private string getvalue(string str_name)
        {
            string s = "";

            // No ifexists check, so this runs with a null obj_dynamicsrs when load has not run.
            xmlutil.getvalue(this.obj_ns, this.obj_dynamicsrs, str_name, out s);

            return s;
        }

        /// <summary>
        /// Saves the specified node to memory.
        /// </summary>
        /// <param name="str_name">Name of the node.</param>
        /// <param name="str_value">The value.</param>
        private void setvalue(string str_name, string str_value)
        {

            xmlutil.setvalue(this.obj_ns, this.obj_dynamicsrs, str_name, str_value);

        }



        #endregion



        #region Destructor


        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                // Only the explicit Dispose path clears state; the finalizer reaches here with
                // false and returns without doing anything.
                if (disposedStatus)
                {
                    this.obj_dynamicsrs = null;
                    this.obj_parent = null;
                    this.obj_ns = null;
                    IsDisposed = true;
                }

            }
        }



        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~dynamicseries()
        {
            Dispose(false);
        }


        #endregion
    }
}
