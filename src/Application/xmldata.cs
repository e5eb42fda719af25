using System;
using System.Data;
using System.Text;
using Fendetec.Util;

namespace Fendetec.Application
{
    /// <summary>
    /// Export format 2 of clientview and clientsearch: the view rows as XML elements,
    /// &lt;xml id name&gt;&lt;totalItems&gt;n&lt;/totalItems&gt;&lt;row&gt;&lt;column&gt;value&lt;/column&gt;...&lt;/row&gt;&lt;/xml&gt;.
    /// Where lookupxml writes a row's values as attributes, this writes one child element per
    /// column, named by row j of the properties table for column j of the view row.
    /// </summary>
    public class xmldata : IDisposable
    {
        private DataSet obj_parameters;
        private DataSet obj_viewdata;

        public DataSet data
        {
            set { obj_viewdata = value; }
        }

        public DataSet properties
        {
            set { obj_parameters = value; }
        }

        public void getdata(string str_viewname, string str_viewid, out string str_xmldata)
        {
            StringBuilder obj_sb = new StringBuilder();
            int int_rowcount = 0;
            if (obj_viewdata != null && obj_viewdata.Tables.Count > 0)
            {
                int_rowcount = obj_viewdata.Tables[0].Rows.Count;
            }
            obj_sb.Append("<xml id='" + glbfunctions.encodexml(str_viewid) + "' name='" + glbfunctions.encodexml(str_viewname) + "'><totalItems>" + int_rowcount + "</totalItems>");
            for (int i = 0; i < int_rowcount; i++)
            {
                obj_sb.Append("<row>");
                for (int j = 0; j < obj_parameters.Tables[0].Rows.Count; j++)
                {
                    string str_property = obj_parameters.Tables[0].Rows[j][0].ToString();
                    obj_sb.Append("<" + str_property + ">" + glbfunctions.encodexml(obj_viewdata.Tables[0].Rows[i][j].ToString()) + "</" + str_property + ">");
                }
                obj_sb.Append("</row>");
            }
            str_xmldata = obj_sb.Append("</xml>").ToString();
        }

        /// <summary>
        /// Drops the references only; the caller disposes the DataSets it handed in. Safe to call
        /// more than once.
        /// </summary>
        public void Dispose()
        {
            obj_parameters = null;
            obj_viewdata = null;
        }
    }
}
