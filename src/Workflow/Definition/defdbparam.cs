/*
 * Represents one Parameter element whose text is its id, held under a parent node supplied by the
 * owning list. The node arrives either through xmlparameter, as defdbparamlist does, or through
 * loadparameter, which searches the parent for a Parameter whose text equals the id. delete
 * removes it from the in-memory document and clears the reference. Nothing here writes the
 * document out.
 */
using System;
using System.Xml;

using System.Web;
using System.Web.UI.WebControls;
using Fendetec.Util;
using Fendetec.Security;

using System.Media;


namespace Fendetec.Workflow.Definition
{
    public class defdbparam : IDisposable
    {
        deffunction obj_function;
        XmlNode obj_parameternode;
        XmlNode obj_xmlparent;
        
        karomidb obj_db;
        user obj_user;

        /// <summary>
        /// Set to 1 when a node is assigned or a lookup runs, and reset to 0 by closeparam.
        /// </summary>
        int int_loaded;
        bool IsDisposed;
        
         public defdbparam()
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

       /// <summary>
       /// The id is the element's inner text, not an attribute; an empty string is returned when no
       /// node is held.
       /// </summary>
       public string parameterid
        {
            get
            {
                string str_id = "";
                if (ifexists)
                {
                    str_id = obj_parameternode.InnerText;
                }
                return str_id;
            }
        }

        public XmlNode xmlparent
        {
            set
            {
                obj_xmlparent = value;
            }
        }

        public XmlNode xmlparameter
        {

            set {   
                    obj_parameternode = value;
                    if (obj_parameternode != null)
                    {
                        int_loaded = 1;
                    }
                }
        }

        public bool ifexists
        {
            get
            {
                bool b_exists = false;
                if (obj_parameternode != null)
                {
                    b_exists = true;                    
                }
                return b_exists;
            }
        }
    
        /// <summary>
        /// Matches on the text of a Parameter element inside xmlparent, which must be set first. It
        /// returns -1 in every path, so callers test ifexists to learn whether a node was found;
        /// int_loaded becomes 1 even when nothing matched.
        /// </summary>
        public int loadparameter(string str_parameterid)
        {
            int returnvalue = -1;
            try
            {
                if (obj_function != null)
                {
                   obj_function.getxmlnode(ref obj_xmlparent, "Parameter[.='" + str_parameterid + "']", out obj_parameternode);
                   int_loaded = 1;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defdbparam.loadparameter"  , "");
            }
            return returnvalue;
        }

        /// <summary>
        /// Removes the node from its parent in memory and then clears the reference through
        /// closeparam, so ifexists is false afterwards.
        /// </summary>
        public void delete()
        {
            if (ifexists)
            {
                obj_parameternode.ParentNode.RemoveChild(obj_parameternode);
            }
            closeparam();

        }
       
        public void closeparam()
        {
            obj_parameternode = null;
            int_loaded = 0;
        }
     
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Clears only the user and db references; the helper and the nodes belong to the list and
        /// the document and are left alone.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_user = null;
                    obj_db = null;

                    IsDisposed = true;
                }
            }
        }

        ~defdbparam()
        {
            Dispose(false);
        }


    }

}
