/*
 * Wraps a Matrix element that is located by name rather than loaded. loadbyname queries under the
 * parent with xmlutil.getnode and keeps the match in obj_matrixnode. From that node it hands out
 * matrixproperties, which works directly on the matrix node, and matrixcolumns, and through out
 * parameters rcgrouping, corner and matrixrows wrappers; every one of them shares this object's
 * namespace manager. The parent and namespace manager must be set before loadbyname, and
 * loadbyname must run before any child is requested.
 */
using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    public class matrix : IDisposable
    {
        private XmlNode obj_parent;
        /// <summary>
        /// The matched Matrix node, set only by loadbyname and cleared by Dispose(true); the other
        /// members work relative to it.
        /// </summary>
        private XmlNode obj_matrixnode;
        private XmlNamespaceManager obj_ns;
        #region for disposing

        bool IsDisposed = false;

        #endregion

        public matrix() { }

        /// <summary>
        /// Indicates if the node exists.
        /// </summary>
        public bool ifexists
        {
            get
            {
                // True only while loadbyname has stored a node; getvalue and setvalue check this
                // before they touch the XML.
                if (this.obj_matrixnode != null)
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


        #region properties

        public matrixproperties getmatrixproperties
        {
            get
            {
                // No load call here: matrixproperties uses the matrix node itself as its parent
                // and reads and writes values directly beneath it.
                matrixproperties obj = new matrixproperties();
                try
                {                    
                    obj.setparent = this.obj_matrixnode;
                    obj.xmlnamespace = this.obj_ns;
                }
                catch (Exception ex)
                {
                    // Logged and swallowed, so a wrapper that is only partly wired can still be
                    // returned.
                    errorlogger.logerror(ex);
                }
                return obj;
            }

        }

        public matrixcolumns getmatrixcolumns
        {
            get
            {
                // A fresh matrixcolumns is created and loaded on every read, nested under
                // obj_matrixnode.
                matrixcolumns obj = new matrixcolumns();
                try
                {                    
                    obj.setparent = this.obj_matrixnode;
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

        #region methods

        /// <summary>
        /// Adds node Group In List.
        /// </summary>
        /// <param name="obj_rcg"> Group</param>     
        public void addrcgrouping(out rcgrouping obj_rcg)
        {
            // Unlike addcorner and addmatrixrows, no load is called on this wrapper, so any
            // further setup is up to the caller.
            obj_rcg = new rcgrouping();
            obj_rcg.setparent = this.obj_matrixnode;
            obj_rcg.xmlnamespace = this.obj_ns;
        }

        /// <summary>
        /// Adds node corner.
        /// </summary>
        /// <param name="obj_corn"> Corner</param>  
        public void addcorner(out corner obj_corn)
        {
            // Hands the new corner back through out after wiring it to obj_matrixnode and loading
            // it; exceptions are not caught here.
            obj_corn = new corner();
            obj_corn.setparent = this.obj_matrixnode;
            // NOTE: The order is important so 
            // 1. Set the XMLNameSpace
            // 2. load the subnode
            obj_corn.xmlnamespace = this.obj_ns;
            obj_corn.load();
        }

        /// <summary>
        /// Adds nodeMatrix Rows.
        /// </summary>
        /// <param name="obj_mrows">Matrix Rows</param>   
        public void addmatrixrows(out matrixrows obj_mrows)
        {
            // Same sequence as addcorner, producing a loaded matrixrows under the matrix node.
            obj_mrows = new matrixrows();
            obj_mrows.setparent = this.obj_matrixnode;
            // NOTE: The order is important so 
            // 1. Set the XMLNameSpace
            // 2. load the subnode
            obj_mrows.xmlnamespace = this.obj_ns;
            obj_mrows.load();
        }

        public void loadbyname(string str_name)
        {           
            // For loadbyname("matrix1") the query is Matrix[@Name="matrix1"], run relative to
            // obj_parent with obj_ns; the name is concatenated into the expression as is.
            xmlutil.getnode(obj_ns, obj_parent, "Matrix[@Name=\"" + str_name + "\"]", out obj_matrixnode);
        }

        /// <summary>
        /// Returns the value for single element by name.
        /// </summary>
        /// <param name="str_name">Name of node</param>
        /// <returns>Requested node value</returns>
        public string getvalue(string str_name)
        {
            string s = "";
            // Returns "" without calling xmlutil while no matrix node is held.
            if (ifexists)
            {
                xmlutil.getvalue(this.obj_ns, this.obj_matrixnode, str_name, out s);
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
            // Writes made before loadbyname are dropped without notice.
            if (!(ifexists))
            {
                return;
            }
            xmlutil.setvalue(this.obj_ns, this.obj_matrixnode, str_name, str_value);
        }




        #endregion

        #region Destructor


        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                // Clears all three references only on the explicit path.
                if (disposedStatus)
                {
                    this.obj_matrixnode = null;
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

        ~matrix()
        {
            Dispose(false);
        }


        #endregion
    }
}
