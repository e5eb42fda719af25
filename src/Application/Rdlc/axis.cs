/*
 * Wraps one Axis element of a report definition held in an XmlDocument and reads or writes its
 * child values by element name. A caller sets setparent and xmlnamespace, then calls load, which
 * obtains the Axis node through xmlutil.appendnode and keeps it in obj_axis. Each string or
 * boolean property passes a child element name to getvalue or setvalue, which route to xmlutil
 * against obj_axis. The gridline, title and style accessors build a fresh child wrapper on each
 * read, pointed at obj_axis, so load must run before them.
 */
using System;
using System.Xml;

namespace Fendetec.Application.Rdlc
{
    /// <summary>
    /// Keeps only node references and the namespace manager; Dispose just drops those references.
    /// </summary>
    public class axis: IDisposable
    {
        private XmlNode obj_parent;
        /// <summary>
        /// Null until load runs; ifexists reports exactly whether it is set.
        /// </summary>
        private XmlNode obj_axis;
        private XmlNamespaceManager obj_ns;

        public axis()
        {
        }
        /// <summary>
        /// Changing the parent after load does not move obj_axis, which keeps the node found at
        /// load time.
        /// </summary>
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
        /// <summary>
        /// Hands xmlutil.appendnode the parent, an empty Axis fragment, the tag name and a true
        /// flag, and stores the node it returns. Calling load again repeats the call and replaces
        /// obj_axis with whatever node comes back.
        /// </summary>
        public void load()
        {
            Fendetec.Util.xmlutil.appendnode(obj_ns, obj_parent, "<Axis/>", "Axis", true, out obj_axis);

        }

        /// <summary>
        /// checks if it is set.
        /// </summary>
        public bool ifexists
        {
            get
            {
                if (obj_axis != null)
                {
                    return true;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// Text is written and read back unchanged, with no parsing or validation here; Min, Max,
        /// Interlaced and LogScale follow the same pattern.
        /// </summary>
        public string MajorTickMarks
        {
            set {
                setvalue("MajorTickMarks", value);
            }
            get
            {
                return getvalue("MajorTickMarks");
            }
        }

        public string Min
        {
            set
            {
                setvalue("Min", value);
            }
            get
            {
                return getvalue("Min");
            }
        }
        public string Max
        {
            set
            {
                setvalue("Max", value);
            }
            get
            {
                return getvalue("Max");
            }
        }

        /// <summary>
        /// Stored as the literal strings "true" or "false". The getter compares with == against
        /// lower-case "true", so anything else, such as "True" or an empty string, reads as false.
        /// </summary>
        public bool visible
        {
            set
            {
                if (value)
                {
                    setvalue("Visible", "true");
                }
                else
                    setvalue("Visible", "false");
            }
            get
            {
                if (getvalue("Visible") == "true")
                {
                    return true;
                }
                return false;
            }
        }

        public bool Scalar
        {
            set
            {
                if (value)
                {
                    setvalue("Scalar", "true");
                }
                else
                    setvalue("Scalar", "false");
            }
            get
            {
                if (getvalue("Scalar") == "true")
                {
                    return true;
                }
                return false;
            }
        }
        public bool Margin
        {
            set
            {
                if (value)
                {
                    setvalue("Margin", "true");
                }
                else
                    setvalue("Margin", "false");
            }
            get
            {
                if (getvalue("Margin") == "true")
                {
                    return true;
                }
                return false;
            }
        }

        public string Interlaced
        {
            set
            {
                setvalue("Interlaced", value);
            }
            get
            {
                return getvalue("Interlaced");
            }
        }

        public string LogScale
        {
            set
            {
                setvalue("LogScale", value);
            }
            get
            {
                return getvalue("LogScale");
            }
        }
        #region majorgridlines

        /// <summary>
        /// Each read creates a new majorgridlines wrapper over obj_axis and calls its load, so two
        /// reads give two separate objects; each is IDisposable and left to the caller.
        /// </summary>
        public majorgridlines getmjrgridlines
        {
            get
            {
                majorgridlines obj_majorgridlines = new majorgridlines();
                // An exception from setup or load is logged and swallowed, and the wrapper is
                // returned either way.
                try
                {
                    obj_majorgridlines.setparent = obj_axis;
                    obj_majorgridlines.xmlnamespace = obj_ns;
                    obj_majorgridlines.load();

                }
                catch (Exception e)
                {
                    Fendetec.Util.errorlogger.logerror(e);
                }
                return obj_majorgridlines;
            }

        }
        #endregion
        #region minorgridlines

        public minorgridlines getmnrgridlines
        {
            get
            {
                minorgridlines obj_minorgridlines = new minorgridlines();
                try
                {
                    obj_minorgridlines.setparent = obj_axis;
                    obj_minorgridlines.xmlnamespace = obj_ns;
                    obj_minorgridlines.load();

                }
                catch (Exception e)
                {
                    Fendetec.Util.errorlogger.logerror(e);
                }
                return obj_minorgridlines;
            }

        }
        #endregion
        #region title

        public title gettitle
        {
            get
            {
                title obj_title = new title();
                try
                {
                    obj_title.setparent = obj_axis;
                    obj_title.xmlnamespace = obj_ns;
                    obj_title.load();

                }
                catch (Exception e)
                {
                    Fendetec.Util.errorlogger.logerror(e);
                }
                return obj_title;
            }

        }
        #endregion

        #region style

        public style getstyle
        {
            get
            {
                style obj_style = new style();
                try
                {
                    obj_style.setparent = obj_axis;
                    obj_style.xmlnamespace = obj_ns;
                    obj_style.load();

                }
                catch (Exception e)
                {
                    Fendetec.Util.errorlogger.logerror(e);
                }
                return obj_style;
            }

        }
        #endregion


        /// <summary>
        /// Starts from an empty string and lets xmlutil.getvalue fill it through the out parameter.
        /// obj_axis is passed even when load has not set it.
        /// </summary>
        private string getvalue(string str_name)
        {
            string str_value = "";
            Fendetec.Util.xmlutil.getvalue(obj_ns, obj_axis, str_name, out str_value);
            return str_value;
        }

        private void setvalue(string str_name, string str_value)
        {
            Fendetec.Util.xmlutil.setvalue(obj_ns, obj_axis, str_name, str_value);
        }
        #region IDisposable Members
        private bool IsDisposed = false;
        /// <summary>
        /// Only the disposing branch acts: it nulls the three references and sets IsDisposed, so
        /// later calls return at once. With false, as from the finalizer, nothing changes.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_axis = null;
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
        ~axis()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            Dispose(false);
        }

        #endregion
    }
}
