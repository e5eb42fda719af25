/*
 * Exposes DataSetName, Width, Height, Top and Left as raw text values stored directly under a
 * parent node, without wrapping an element of its own. matrix.getmatrixproperties passes in the
 * matrix node, so these values are that node's direct children. There is no load step; setting the
 * parent and namespace manager is enough.
 */
using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    public class matrixproperties : IDisposable
    {
        /// <summary>
        /// The node whose children hold the values; this class keeps no other node.
        /// </summary>
        private XmlNode obj_parent;
        private XmlNamespaceManager obj_ns;

        #region for disposing

        bool IsDisposed = false;

        #endregion

        public matrixproperties() { }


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



        #region properties

        public string datasetname
        {
            // Text of the DataSetName child of the parent node, read or written on each access.
            get { return this.getvalue("DataSetName"); }

            set { this.setvalue("DataSetName", value); }
        }

        public string width
        {
            get { return this.getvalue("Width"); }
            set { this.setvalue("Width", value); }

        }
        public string height
        {
            get { return this.getvalue("Height"); }

            set { this.setvalue("Height", value); }

        }
        public string top
        {
            get { return this.getvalue("Top"); }

            set { this.setvalue("Top", value); }
        }
        public string left
        {
            get { return this.getvalue("Left"); }

            set { this.setvalue("Left", value); }
        }
        #endregion

        #region methods

        /// <summary>
        /// Returns the value for single element by name.
        /// </summary>
        /// <param name="str_name">Name of node</param>
        /// <returns>Requested node value</returns>
        public string getvalue(string str_name)
        {
            string s = "";
            // Reads from obj_parent itself because this class has no element of its own; there is
            // no null check, so an unset parent reaches xmlutil as null.
            xmlutil.getvalue(this.obj_ns, this.obj_parent, str_name, out s);
            return s;
        }

        /// <summary>
        /// Saves the specified node to memory.
        /// </summary>
        /// <param name="str_name">Name of the node.</param>
        /// <param name="str_value">The value.</param>
        private void setvalue(string str_name, string str_value)
        {
            // Writes go straight under obj_parent as well, with no guard.
            xmlutil.setvalue(this.obj_ns, this.obj_parent, str_name, str_value);
        }

        #endregion


        #region Destructor


        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                // Only a true argument clears the two references and sets IsDisposed.
                if (disposedStatus)
                {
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

        ~matrixproperties()
        {
            Dispose(false);
        }


        #endregion
    }
}
