/*
 * Builds defdbparam objects for the Parameter children of a parent node. A caller sets functions
 * and xmlparent. getparameters then fetches the Parameter elements through
 * deffunction.getelementcol on first use and wraps each node. The fetched node list is cached
 * until closeparam clears it. Each child receives the same helper and parent, so deleting one
 * changes the shared document.
 */
using System;
using System.Collections;
using System.Xml;
using Fendetec.Util;
using Fendetec.Security;

using System.Web.UI;
using System.Web.UI.WebControls;


namespace Fendetec.Workflow.Definition
{
    public class defdbparamlist : CollectionBase, IDisposable
    {
        deffunction obj_function;
        XmlNode obj_xmlparent;
        /// <summary>
        /// Cached Parameter node list; getparameters reuses it, and closeparam forces a fresh
        /// lookup on the next call.
        /// </summary>
        XmlNodeList obj_xmlparamcol;

        karomidb obj_db;
        user obj_user;

        bool IsDisposed;
      
         public defdbparamlist()
		{
		}

        public karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }

        public user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }

        public deffunction functions
        {
            get { return obj_function; }
            set { obj_function = value; }
        }

        public XmlNode xmlparent
        {
            set
            {
                obj_xmlparent = value;
            }
        }

        #region collection implementation
        public int Add(defdbparam item)
        {
            return List.Add(item);
        }
        public void Remove(defdbparam item)
        {
            List.Remove(item);
        }
        public bool Contains(defdbparam item)
        {
            return List.Contains(item);
        }
        public int IndexOf(defdbparam item)
        {
            return List.IndexOf(item);
        }
        public void CopyTo(defdbparam[] array, int index)
        {
            List.CopyTo(array, index);
        }

        public defdbparam this[int index]
        {
            get { return (defdbparam)List[index]; }
            set { List[index] = value; }
        }

        public System.Collections.ICollection items
        {
            get { return List; }
        }

        #endregion collection


        /// <summary>
        /// Runs the lookup only when both the helper and the parent are set; otherwise the cache
        /// stays null and getparameters adds nothing.
        /// </summary>
        private void  initialise_parameters()
        {
            if (obj_function != null && obj_xmlparent != null)
            {
                obj_function.getelementcol(ref obj_xmlparent, "Parameter", out obj_xmlparamcol);
            }
        }

        public void closeparam()
        {
            obj_xmlparamcol = null;
        }

        #region load collection
        /// <summary>
        /// Appends without clearing the collection, and the cached list is reused, so three
        /// Parameter nodes and two calls give six entries.
        /// </summary>
        public void getparameters()
        {
            if (obj_xmlparamcol == null)
            {
                this.initialise_parameters();
            }

            if (obj_xmlparamcol != null)
            {
                for (int i = 0; i < obj_xmlparamcol.Count; i++)
                {
                    XmlNode obj_xmlparameter = obj_xmlparamcol[i];
                    this.add_collection(obj_xmlparameter.InnerText, ref obj_xmlparameter);
                    obj_xmlparameter = null;
                }
            }
        }
        
        /// <summary>
        /// Hands the node straight to the child through xmlparameter, so no second lookup runs;
        /// returns -1 in every path, and exceptions are logged.
        /// </summary>
        private int add_collection(string str_parameterid, ref XmlNode obj_xmlparameter)
        {
            int returnvalue = -1;
            defdbparam obj_parameter = null;

            try
            {
                    obj_parameter = new defdbparam();
                    obj_parameter.db = this.obj_db;
                    obj_parameter.loggedinuser = this.obj_user;
                    obj_parameter.functions = this.obj_function;
                    obj_parameter.xmlparameter = obj_xmlparameter;
                    obj_parameter.xmlparent = obj_xmlparent;
                    this.Add(obj_parameter);
                    obj_parameter = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defdbparamlist.add_collection", "");
            }
            return returnvalue;
        }

        #endregion load colection;

        #region Dispose
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Walks backwards, disposing each child and then removing it, so the collection ends
        /// empty.
        /// </summary>
        private void disposechilds()
        {
            int i;
            if (List.Count > 0)
            {
                for (i = List.Count - 1; i >= 0; i--)
                {
                    if (this[i] != null)
                    {
                        this[i].Dispose();
                    }
                    List.Remove(List[i]);
                }
            }
        }

        /// <summary>
        /// Disposes and removes the children, then clears user and db; the cached node list and the
        /// shared helper are not touched.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    this.disposechilds();
                    obj_user = null;
                    obj_db = null;

                    IsDisposed = true;
                }
            }
        }

        ~defdbparamlist()
        {
            Dispose(false);
        }
        #endregion Dispose

    }
}
