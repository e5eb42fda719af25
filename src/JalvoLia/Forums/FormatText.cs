/*
 * Turns plain text into HTML: ConvertToHTML escapes each '<' and links http addresses, and
 * FormatToTable also keeps spacing and line breaks visible inside a one-cell table.
 */
using System;
using System.Text.RegularExpressions;
using System.Web.UI;
using JalvoLia;
using System.Web.UI.WebControls;
using System.Net.Mail;
using System.Data .OleDb;
using System.Xml.Serialization;

namespace JalvoLia.Forums{
public class FormatText
{
	public FormatText()
	{
	}
	public string ConvertToHTML( string sVal )
	{
    
    sVal = sVal.Trim();
    if(sVal.Length<1 ) return sVal;
    
		sVal=sVal.Replace("<%","&lt;%");
		sVal=sVal.Replace("<","&lt;");

        string pattern = @"(\bhttp://[^\s""]+\b)";
        string replace = "<a href=\"$0\" class=BodyLinkNoUL8 target=_blank>$0</a>";
        string result = Regex.Replace(sVal, pattern, replace);
        return result;
  }
	public string FormatToTable( string sVal , string sTableWidth, string sCSS )
	{
		string sData="";
    sVal = sVal.Trim();
		sVal=ConvertToHTML(sVal);
   //Remove the border and align the table to left
		sData="<table border=0 cellspacing=1 cellpadding=1 width=" + sTableWidth + " align=left>";

		sVal=sVal.Replace(". ",".&nbsp;&nbsp;");
		sVal=sVal.Replace("  ","&nbsp;&nbsp;");

    //Replace of new line is required in cells
   sVal = sVal.Replace("\n", "<br>\n");
   
    return sData + "<tr><td class=" + sCSS + ">" + sVal + "</td></tr></table>";
  }


}

}
