/*
 * Wraps a Marker element and exposes its Type and Size child values as raw text. A caller sets the
 * parent and namespace manager, then load stores the node from xmlutil.appendnode in obj_marknode.
 * Both reads and writes are gated by ifexists. Here ifexists checks the parent reference, not the
 * marker node.
 */
using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    public class marker : IDisposable
    {
        private XmlNode obj_parent;
        /// <summary>
        /// The wrapped Marker node; filled by load, cleared by Dispose(true).
        /// </summary>
        private XmlNode obj_marknode;
        private XmlNamespaceManager obj_ns;
        #region for disposing

        bool IsDisposed = false;

        #endregion

        public marker() { }

        /// <summary>
        /// Indicates if the node exists.
        /// </summary>
        public bool ifexists
        {
            get
            {
                // Tests obj_parent, not obj_marknode, so getvalue and setvalue go ahead as soon as
                // setparent has run, even before load.
                if (this.obj_parent != null)
                {
                    return true;
                }
                return false;
            }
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




        #region net availble properties

        public string Type
        {
            // Raw text of the Type child; there is no check on the value.
            get { return this.getvalue("Type"); }
            set { this.setvalue("Type", value); }

        }

        public string Size
        {
            get { return this.getvalue("Size"); }

            set { this.setvalue("Size", value); }
        }
        #endregion

        #region methods


        public void load()
        {

            // The namespace manager must already be set; the returned node overwrites
            // obj_marknode.
            xmlutil.appendnode(this.obj_ns, this.obj_parent, "<Marker/>", "Marker", true, out this.obj_marknode);

        }

        /// <summary>
        /// Returns the value for single element by name.
        /// </summary>
        /// <param name="str_name">Name of node</param>
        /// <returns>Requested node value</returns>
        public string getvalue(string str_name)
        {
            string s = "";
            // Returns "" without calling xmlutil only when no parent has been set.
            if (ifexists)
            {
                xmlutil.getvalue(this.obj_ns, this.obj_marknode, str_name, out s);
            }
            return s;
        }

        /// <summary>
        /// Saves the specified node to memory.
        /// </summary>
        /// <param name="str_name">Name of the node.</param>
        /// <param name="str_value">The value.</param>
        private void setvalue(string str_name, string str_value)
        {
            if (!(ifexists))
            {
                // Without a parent the write is dropped silently; the caller gets no signal.
                return;
            }
            xmlutil.setvalue(this.obj_ns, this.obj_marknode, str_name, str_value);
        }





        #endregion

        #region Destructor


        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                // Clears all three references only on the explicit path; the finalizer passes
                // false and nothing changes.
                if (disposedStatus)
                {
                    this.obj_marknode = null;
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

        ~marker()
        {
            Dispose(false);
        }


        #endregion
    }
}
