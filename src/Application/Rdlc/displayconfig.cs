/*
 * Reads and writes layout settings, namely margins, width, height and interactive size, as child
 * elements directly under a node that the caller supplies. There is no load step and no node of
 * its own. After setparent and xmlnamespace, every property passes obj_parent and an element name
 * to xmlutil.getvalue or xmlutil.setvalue. Values are plain strings, so any units or formats are
 * whatever the caller writes.
 */
using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    public class displayconfig : IDisposable
    {
        #region Class level Declarations..
        /// <summary>
        /// The only node this class uses; every setting is a child of it.
        /// </summary>
        XmlNode obj_parent = null;
        private bool IsDisposed = false;
        XmlNamespaceManager obj_ns = null;
        #endregion

        #region constructor...
        public displayconfig()
        {
        }
        #endregion

        #region PublicProperties..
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
        #endregion

        #region Public Properties..

        /// <summary>
        /// Each property maps to a child element of the parent with the same name in Pascal case,
        /// for example rightmargin to RightMargin.
        /// </summary>
        public string rightmargin
        {
            set { setvalue("RightMargin", value); }
            get { return getvalue("RightMargin"); }
        }
        public string leftmargin
        {
            set { setvalue("LeftMargin", value); }
            get { return getvalue("LeftMargin"); }
        }
        public string bottommargin
        {
            set { setvalue("BottomMargin", value); }
            get { return getvalue("BottomMargin"); }
        }
        public string topmargin
        {
            set { setvalue("TopMargin", value); }
            get { return getvalue("TopMargin"); }
        }
        public string width
        {
            set { setvalue("Width", value); }
            get { return getvalue("Width"); }
        }
        public string height
        {
            set { setvalue("Height", value); }
            get { return getvalue("Height"); }
        }
        public string interactiveheight
        {
            set { setvalue("InteractiveHeight", value); }
            get { return getvalue("InteractiveHeight"); }
        }
        public string interactivewidth
        {
            set { setvalue("InteractiveWidth", value); }
            get { return getvalue("InteractiveWidth"); }
        }

        #endregion

        #region Private Functions...

        /// <summary>
        /// Reads from obj_parent directly, so setparent must have been called; there is no ifexists
        /// guard here.
        /// </summary>
        private string getvalue(string str_name)
        {
            string str_value = "";
            xmlutil.getvalue(obj_ns, obj_parent, str_name, out str_value);
            return str_value;
        }
        /// <summary>
        /// Writes the text of the child element str_name under obj_parent through xmlutil.setvalue.
        /// </summary>
        private void setvalue(string str_name, string str_value)
        {
            xmlutil.setvalue(obj_ns, obj_parent, str_name, str_value);
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Only the explicit Dispose path clears obj_parent and obj_ns; there is no node of its own
        /// to clear.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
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

        ~displayconfig()
        {
            Dispose(false);
        }
        #endregion
    }
}
