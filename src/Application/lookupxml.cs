/*
 * Turns the rows of one DataSet into an XML string, naming each row's attributes from the first
 * column of a second DataSet. Callers assign properties and data, and optionally formatparameters,
 * before calling getdata, which passes them to printdata. Dispose clears and disposes both
 * assigned DataSets, so the caller's own DataSet objects are emptied too.
 */
using System;
using System.Data;

using Fendetec.Util;

namespace Fendetec.Application
{
    public class lookupxml : IDisposable
    {
        private DataSet obj_parameters;
        private DataSet obj_viewdata;
        /// <summary>
        /// When true, dots in attribute names become underscores. For example, property "a.b" is
        /// written as attribute a_b.
        /// </summary>
        private bool bool_formatparameter;

        private bool IsDisposed;


        public lookupxml()
        {
        }

        public DataSet data
        {
            set { obj_viewdata = value; }
        }

        public bool formatparameters
        {
            set { bool_formatparameter = value; }
        }

        public DataSet properties
        {
            set { obj_parameters = value; }
        }

        public void getdata(string str_viewname, string str_viewid, out string str_xmldata)
        {
            int rec;

            string str_data;
            // The row count printdata returns is not used here. Only the XML string is passed
            // back.
            printdata(ref obj_parameters, ref obj_viewdata, out str_data, out rec, str_viewname, str_viewid);
            str_xmldata = str_data;

        }
        private void printdata(ref DataSet obj_properties, ref DataSet obj_viewdata, out string str_data, out int int_rowcount, string str_viewname, string str_viewid)
        {
            int_rowcount = 0;

            str_data = "<xml id='" + str_viewid + "' name = '" + glbfunctions.encodexml(str_viewname) + "'>";
            if (obj_viewdata != null)
            {
                if (obj_viewdata.Tables.Count > 0)
                {
                    int_rowcount = obj_viewdata.Tables[0].Rows.Count;

                    if (int_rowcount > 0)
                    {
                        str_data = str_data + "<totalItems>" + int_rowcount + "</totalItems>";

                        for (int i = 0; i < int_rowcount; i++)
                        {
                            DataRow row;
                            row = obj_viewdata.Tables[0].Rows[i];
                            str_data = str_data + "<row ";

                            // Attributes are paired by position: property row j names the
                            // attribute whose value comes from column j of the data row.
                            // Reordering the properties rows therefore changes which value each
                            // name gets.
                            for (int j = 0; j < obj_properties.Tables[0].Rows.Count; j++)
                            {
                                string str_property = obj_properties.Tables[0].Rows[j][0].ToString();
                                if (bool_formatparameter == true)
                                {
                                    str_property = str_property.Replace(".", "_");
                                }

                                str_data = str_data + " " + str_property + " = \"" + glbfunctions.encodexml(row[j].ToString()) + "\"";
                            }

                            str_data = str_data + "></row>";
                            row = null;

                        }
                    }


                }
            }
            // Covers a null DataSet, one with no tables and an empty first table. Each of these
            // still yields a totalItems of 0, so every result holds a totalItems element. With
            // rows, it is written before the first row instead.
            if (int_rowcount == 0)
            {
                str_data = str_data + "<totalItems>" + int_rowcount + "</totalItems>";
            }

            str_data = str_data + "</xml>";

        }

        /// <summary>
        /// Only the true path releases anything. The finalizer passes false, which leaves both
        /// DataSets untouched and IsDisposed unset.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    if (this.obj_parameters != null)
                    {
                        this.obj_parameters.Clear();
                        this.obj_parameters.Dispose();
                    }
                    this.obj_parameters = null;

                    if (this.obj_viewdata != null)
                    {
                        this.obj_viewdata.Clear();
                        this.obj_viewdata.Dispose();
                    }
                    this.obj_viewdata = null;

                    this.IsDisposed = true;
                }
            }
        }
        public void Dispose()
        {
            this.Dispose(true);
            // The finalizer would do nothing after a full dispose, so it is suppressed.
            GC.SuppressFinalize(this);
        }
        ~lookupxml()
        {
            this.Dispose(false);
        }
    }
}
