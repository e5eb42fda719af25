/*
 * Serialises one DataRow into an XML fragment of the form <instance id="module">, with one child
 * element per column that is named after the column and holds the cell text; a null row yields "".
 */
using System;
using System.Data;
using System.Security.Cryptography;
using System.Net.Mail;
using System.Data.SqlClient;
using System.Xml.Xsl;
using System.Web;
using System.Web.Caching;
///<summary>Contains basic xml subroutines
///Error Code: XTIL
/// </summary>
 namespace Fendetec.Util{
    public class xform
    {
        public xform()
        {
        }
        public static void converttoxform(DataRow obj_row, string str_module, out string str_xml)
        {
            str_xml = "";
            if ((obj_row != null))
            {
                string str_tag = "";
                str_xml = "<instance id=\"" + str_module + "\">";
                for (int i = 0; (i < obj_row.Table.Columns.Count); i++)
                {
                    str_tag = obj_row.Table.Columns[i].ColumnName;
                    // Only cell values pass through glbfunctions.encodexml; column names and
                    // str_module are inserted as given, and a DBNull cell becomes an empty
                    // element.
                    str_xml = (str_xml 
                                + (("<" + str_tag + ">" 
                                + (glbfunctions.encodexml(obj_row[i].ToString()) + "</") 
                                        + (str_tag + ">"))));
                }
                str_xml = (str_xml + "</instance>");
            }
        }
    }
}
