/*
 * Wraps a named Chart element of a report definition and exposes its settings and its nested
 * parts. The caller sets setparent and xmlnamespace, then calls loadbyname, which looks the chart
 * up by its Name attribute and stores the result in obj_chart; every other member reads or writes
 * through that node. The string properties map to child elements of the chart through setvalue and
 * getvalue, while name maps to the Name attribute. Each part getter, for style, title, legend,
 * groupings, 3D properties, axis, plot area and chart data, builds a new wrapper parented on the
 * chart and loads it. The axis getter also needs axistagname set first.
 */
using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    public class chart : IDisposable
    {
        #region Class level Declarations..
        /// <summary>
        /// Node under which loadbyname searches for the chart.
        /// </summary>
        XmlNode obj_parent = null;
        /// <summary>
        /// Chart node found by loadbyname; every property and part getter works on it.
        /// </summary>
        XmlNode obj_chart = null;
        private bool IsDisposed = false;
        XmlNamespaceManager obj_ns = null;
        /// <summary>
        /// Element name handed to the xyaxis wrapper. It stays null until axistagname is set, and
        /// Dispose does not clear it.
        /// </summary>
        private string str_axistagname = null;
        #endregion

        #region constructor...
        public chart()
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

        #region Public Functions..
        public void loadbyname(string str_name)
        {
            xmlutil.getnode(obj_ns, obj_parent, "Chart[@Name=\"" + str_name + "\"]", out obj_chart);
        }
        #endregion

        #region Public Properties..
        /// <summary>
        /// Each string property below stores its value as the text of a child element of the chart,
        /// for example DatasetName uses the element DataSetName, and reads it back through
        /// getvalue.
        /// </summary>
        public string DatasetName
        {
            set { setvalue("DataSetName", value); }
            get { return getvalue("DataSetName"); }
        }
        public string PointWidth
        {
            set { setvalue("PointWidth", value); }
            get { return getvalue("PointWidth"); }
        }
        public string Top
        {
            set { setvalue("Top", value); }
            get { return getvalue("Top"); }
        }
        public string Subtype
        {
            set { setvalue("Subtype", value); }
            get { return getvalue("Subtype"); }
        }
        public string Type
        {
            set { setvalue("Type", value); }
            get { return getvalue("Type"); }
        }
        public string Width
        {
            set { setvalue("Width", value); }
            get { return getvalue("Width"); }
        }
        public string Palette
        {
            set { setvalue("Palette", value); }
            get { return getvalue("Palette"); }
        }
        public string Height
        {
            set { setvalue("Height", value); }
            get { return getvalue("Height"); }
        }
        public string Left
        {
            set { setvalue("Left", value); }
            get { return getvalue("Left"); }
        }
        /// <summary>
        /// Every part getter below returns a new wrapper on each read, so reading one twice gives
        /// two objects over the same chart. Exceptions during setup are logged and the wrapper is
        /// still returned. The caller owns the returned wrapper and disposes it.
        /// </summary>
        public style getstyle
        {
            get
            {
                style obj_sample = new style();
                try
                {
                    obj_sample.setparent = obj_chart;
                    obj_sample.xmlnamespace = obj_ns;
                    obj_sample.load();
                }
                catch (Exception exp)
                {
                    errorlogger.logerror(exp);
                }
                return obj_sample;
            }
        }
        public title gettitle
        {
            get
            {
                title obj_sample = new title();
                try
                {
                    obj_sample.setparent = obj_chart;
                    obj_sample.xmlnamespace = obj_ns;
                    obj_sample.load();
                }
                catch (Exception exp)
                {
                    errorlogger.logerror(exp);
                }
                return obj_sample;
            }
        }
        #endregion

        #region Private Functions...

        /// <summary>
        /// Reads the text of the child element str_name under obj_chart; loadbyname must have run
        /// first.
        /// </summary>
        private string getvalue(string str_name)
        {
            string str_value = "";
            xmlutil.getvalue(obj_ns, obj_chart, str_name, out str_value);
            return str_value;
        }
        /// <summary>
        /// Writes str_value as the text of the child element str_name under obj_chart through
        /// xmlutil.setvalue.
        /// </summary>
        private void setvalue(string str_name, string str_value)
        {
            xmlutil.setvalue(obj_ns, obj_chart, str_name, str_value);
        }
        #endregion

        /// <summary>
        /// Unlike the string properties above, this uses the Name attribute of the chart element
        /// itself. That is the attribute loadbyname matches on, so after a rename a later
        /// loadbyname must be given the new name.
        /// </summary>
        public string name
        {
            set { xmlutil.setattribute(obj_ns, obj_chart, "Name", value); }
            get
            {
                string str_name;
                xmlutil.getattribute(obj_ns, obj_chart, "Name", out str_name);

                return str_name;
            }
        }
        public legend legend
        {
            get
            {
                legend obj_sample = new legend();
                try
                {
                    obj_sample.setparent = obj_chart;
                    obj_sample.xmlnamespace = obj_ns;
                    obj_sample.load();
                }
                catch (Exception exp)
                {
                    errorlogger.logerror(exp);
                }
                return obj_sample;
            }
        }
        public seriesgroupings seriesgrouping
        {
            get
            {
                seriesgroupings obj_sample = new seriesgroupings();
                try
                {
                    obj_sample.setparent = obj_chart;
                    obj_sample.xmlnamespace = obj_ns;
                    obj_sample.load();
                }
                catch (Exception exp)
                {
                    errorlogger.logerror(exp);
                }
                return obj_sample;
            }
        }
        public categorygroupings categorygrouping
        {
            get
            {
                categorygroupings obj_sample = new categorygroupings();
                try
                {
                    obj_sample.setparent = obj_chart;
                    obj_sample.xmlnamespace = obj_ns;
                    obj_sample.load();
                }
                catch (Exception exp)
                {
                    errorlogger.logerror(exp);
                }
                return obj_sample;
            }
        }
        public threedproperties threedproperties
        {
            get
            {
                threedproperties obj_sample = new threedproperties();
                try
                {
                    obj_sample.setparent = obj_chart;
                    obj_sample.xmlnamespace = obj_ns;
                    obj_sample.load();
                }
                catch (Exception exp)
                {
                    errorlogger.logerror(exp);
                }
                return obj_sample;
            }
        }
        /// <summary>
        /// Must be set before XYAxis is read, because XYAxis passes it to the axis wrapper as its
        /// tagname.
        /// </summary>
        public string axistagname
        {
            set { str_axistagname = value; }
            get { return str_axistagname; }
        }
        /// <summary>
        /// The tagname is assigned before load so that load sees it; if axistagname was never set,
        /// the wrapper gets null as its tagname.
        /// </summary>
        public xyaxis XYAxis
        {
            get
            {
                xyaxis obj_sample = new xyaxis();
                try
                {
                    obj_sample.setparent = obj_chart;
                    
                    obj_sample.xmlnamespace = obj_ns;
                    obj_sample.tagname = str_axistagname;
                    obj_sample.load();
                }
                catch (Exception exp)
                {
                    errorlogger.logerror(exp);
                }
                return obj_sample;
            }
        }
        public plotarea plotarea
        {
            get
            {
                plotarea obj_sample = new plotarea();
                try
                {
                    obj_sample.setparent = obj_chart;
                    obj_sample.xmlnamespace = obj_ns;
                    obj_sample.load();
                }
                catch (Exception exp)
                {
                    errorlogger.logerror(exp);
                }
                return obj_sample;
            }
        }
        public chartdata chartdata
        {
            get
            {
                chartdata obj_sample = new chartdata();
                try
                {
                    obj_sample.setparent = obj_chart;
                    obj_sample.xmlnamespace = obj_ns;
                    obj_sample.load();
                }
                catch (Exception exp)
                {
                    errorlogger.logerror(exp);
                }
                return obj_sample;
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Clears the node references only on the explicit Dispose path; the finalizer path leaves
        /// all state as it is.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_chart = null;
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

        ~chart()
        {
            Dispose(false);
        }
        #endregion
    }
}
