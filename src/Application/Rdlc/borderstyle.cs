/*
 * Wraps one XML element whose tag name the caller chooses and exposes its Default, Left, Right,
 * Top and Bottom child values as strings. The caller sets tagname, setparent and xmlnamespace,
 * then calls load, which builds a fragment from tagname and obtains the node through
 * xmlutil.appendnode. Getters return an empty string while no node is held; setters pass the node
 * to xmlutil as it is.
 */
using System;
using System.Xml;
using Fendetec.Util;
namespace Fendetec.Application.Rdlc
{
    public class borderstyle : IDisposable
    {
        private XmlNode obj_parent;
        private XmlNode obj_borderstyle;
        private XmlNamespaceManager obj_ns;
        /// <summary>
        /// Must be set before load, which uses it both to build the fragment and as the lookup
        /// name: tagname "Edge" makes load pass "&lt;Edge/&gt;" and "Edge".
        /// </summary>
        private string str_tagname = "";

        public borderstyle()
        {

        }

        public XmlNode setparent
        {
            set
            {
                obj_parent = value;
            }
        }

        public XmlNamespaceManager xmlnamespace
        {
            set
            {
                obj_ns = value;
            }
        }

        public void load()
        {
            xmlutil.appendnode(obj_ns, obj_parent, "<" + str_tagname + "/>", str_tagname, true, out obj_borderstyle);
        }

        /// <summary>
        /// checks if it is set.
        /// </summary>
        public bool ifexists
        {
            get
            {
                if (obj_borderstyle != null)
                {
                    return true;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// Changing it after load does not affect obj_borderstyle; load has to run again to switch
        /// elements.
        /// </summary>
        public string tagname
        {
            get
            {
                return str_tagname;
            }
            set
            {
                str_tagname = value;
            }
        }

        /// <summary>
        /// Property names are lower case apart from Default, but the element names passed on are
        /// capitalised, e.g. left reads and writes the child "Left".
        /// </summary>
        public string Default
        {
            get
            {
                return getvalue("Default");
            }
            set
            {
                setvalue("Default", value);
            }
        }
        public string left
        {
            get
            {
                return getvalue("Left");
            }
            set
            {
                setvalue("Left", value);
            }
        }

        public string right
        {
            get
            {
                return getvalue("Right");
            }
            set
            {
                setvalue("Right", value);
            }
        }

        public string top
        {
            get
            {
                return getvalue("Top");
            }
            set
            {
                setvalue("Top", value);
            }
        }

        public string bottom
        {
            get
            {
                return getvalue("Bottom");
            }
            set
            {
                setvalue("Bottom", value);
            }
        }

        /// <summary>
        /// Guarded by ifexists: before load, or if load got no node, it returns the empty string
        /// without calling xmlutil.
        /// </summary>
        private string getvalue(string str_name)
        {
            string str_value = "";
            if (ifexists)
            {
                xmlutil.getvalue(obj_ns, obj_borderstyle, str_name, out str_value);
            }
            return str_value;
        }

        /// <summary>
        /// Has no such guard, so a write before load reaches xmlutil with a null node.
        /// </summary>
        private void setvalue(string str_name, string str_value)
        {
            xmlutil.setvalue(obj_ns, obj_borderstyle, str_name, str_value);
        }

        #region IDisposable Members
        private bool IsDisposed = false;
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_borderstyle = null;
                    obj_parent = null;
                    obj_ns = null;


                    IsDisposed = true;
                }

            }
        }

        public void Dispose()
        {


            Dispose(true);
            GC.SuppressFinalize(this);

        }
        // Use C# destructor syntax for finalization code.
        // This destructor will run only if the Dispose method 
        // does not get called.
        // It gives your base class the opportunity to finalize.
        // Do not provide destructors in types derived from this class.
        ~borderstyle()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            Dispose(false);
        }

        #endregion
    }
}
