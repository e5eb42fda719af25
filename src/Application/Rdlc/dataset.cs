/*
 * Wraps a named DataSet element of a report definition, with its Name attribute, its query and its
 * field list. A caller either calls loadbyname after setparent and xmlnamespace, or hands the
 * element in directly through setdatasource. Both paths fill obj_dataset, which every other member
 * uses. addfield adds Field entries under a Fields child of that element.
 */
using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    public class dataset : IDisposable
    {
        #region Class level Declarations..
        XmlNode obj_parent = null;
        XmlNode obj_dataset = null;
        private bool IsDisposed = false;
        XmlNamespaceManager obj_ns = null;
        #endregion

        #region constructor...
        public dataset()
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
        /// <summary>
        /// Sets the DataSet node directly, skipping the lookup by name. The parent is not needed on
        /// this path, but xmlnamespace still must be set for the other members.
        /// </summary>
        public XmlNode setdatasource
        {
            set
            {
                obj_dataset = value;
            }
        }
        #endregion

        #region Public Functions..
        /// <summary>
        /// Binds obj_dataset to the DataSet child of the parent whose Name is str_name, then makes sure its Query child is
        /// loaded. The query wrapper is disposed at once, but the XML it touched stays.
        /// </summary>
        public void loadbyname(string str_name)
        {
            // For loadbyname("Orders") the path is DataSet[@Name="Orders"]; the name goes in as
            // given and must not contain a double quote.
            xmlutil.getnode(obj_ns, obj_parent, "DataSet[@Name=\"" + str_name + "\"]", out obj_dataset);
            // getquery already loads the wrapper once, so the next line runs load a second time on
            // the same wrapper.
            query obj_qry = getquery;
            obj_qry.load();
            obj_qry.Dispose();
        }
        #endregion

        #region Public Properties..
        /// <summary>
        /// Reads and writes the Name attribute of obj_dataset, the attribute loadbyname matches on.
        /// </summary>
        public string name
        {
            set { xmlutil.setattribute(obj_ns, obj_dataset, "Name", value); }
            get
            {
                string str_name;
                xmlutil.getattribute(obj_ns, obj_dataset, "Name", out str_name);

                return str_name;
            }
        }
        /// <summary>
        /// Builds a new query on obj_dataset and loads it. Setup exceptions are logged and the
        /// wrapper is returned regardless; the caller owns it.
        /// </summary>
        public query getquery
        {
            get
            {
                query obj_sample = new query();
                try
                {
                    obj_sample.setparent = obj_dataset;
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


        public void addfield(string str_name, string str_field, string str_datatype)
        {
            XmlNode obj_fields = null;
            xmlutil.appendnode(obj_ns, obj_dataset, "<Fields/>", "Fields", true, out obj_fields);
            if (obj_fields != null)
            {
                XmlNode obj_field = null;
                string str_value = "<Field Name=\"" + str_name + "\"><DataField>" + str_field + "</DataField></Field>";
                xmlutil.appendnode(obj_ns, obj_fields, str_value, "Field[@Name=\"" + str_name + "\"]", true, out obj_field);
                obj_field = null;
            }
            obj_fields = null;
        }

        #region IDisposable Members

        /// <summary>
        /// Only the explicit Dispose path clears obj_dataset, obj_parent and obj_ns; the finalizer
        /// passes false and does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_dataset = null;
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

        ~dataset()
        {
            Dispose(false);
        }
        #endregion
    }
}
