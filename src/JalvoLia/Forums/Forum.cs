/*
 * Formatting helpers for forum pages: HTML indentation by level, and date and time text taken from
 * a date-time string, padded to a two-digit month, day and hour with a four-digit year.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Xml.Serialization;
using Fendetec.Security;
using Fendetec.Util;
 
namespace JalvoLia.Forums
{
	public class forum
	{
		private karomidb obj_db;
    private user obj_loggedinuser;
    private DataSet obj_dataset;
    private bool IsDisposed;
    public forum()
		{
		}
    /// <summary>
    /// Gives three '&amp;nbsp;' per level, so 2 gives six. For zero or less the loop never runs and
    /// the result is null, not an empty string.
    /// </summary>
    public string Spaces( int int_count)
    {
      string sSpaces=null;
      int_count=int_count*3;
    
      for(int i=0; i<int_count; i++)
      {
        sSpaces=sSpaces + "&nbsp;";
      }
      return sSpaces;
    }
    /// <summary>
    /// Expects month/day/year text. For example, '9/5/04' becomes '09/5/04'; position 5 is not '/',
    /// so the day is padded to '05', the two-digit year gets '20' and the result is '09/05/2004'.
    /// </summary>
    public string ConvertDate( string sDate )
    {
      int iSpaceFind=0;
      int iDateLen=0;
      string sMonth="";
      string sDay="";
      string sYear="";
      string sTemp="";
      
      //just need to add a leading zero if its only 3 or 4 chars
      //possible 20/2/04 or 9/22/04
      
      sDate=sDate.Trim();
      
      if(sDate.Length==0) return "";
      
      if(sDate.Substring(1,1)=="/")
      {
        sDate="0" + sDate;
        
      }
      if(sDate.Substring(5,1)!="/")
      {
        //figure out which character we need to add a zero to
        sTemp=sDate.Substring(3,1);
        sDay="0" + sTemp;
        
        
      }
      else
      {
        sDay=sDate.Substring(3,2);
      }
      sMonth=sDate.Substring(0,2);
      
      iDateLen=sDate.LastIndexOf("/");
      
      sYear=sDate.Substring(iDateLen+1,sDate.Length-(iDateLen+1));
      
      if(sYear.Length<4)
      {
        sYear="20" + sYear;
      }
      
      sDate=sMonth + "/" + sDay + "/" + sYear;
      
      // A time after the date, as in '10/15/2004 3:00 PM', stays inside the year part until it is
      // cut off here at the first space.
      iSpaceFind=sDate.IndexOf(" ");
      if(iSpaceFind>=0)
      {
        sDate=sDate.Substring(0,iSpaceFind);
      }
      return sDate;
    }

    /// <summary>
    /// '1/2/2004 9:05 AM' gives '09:05 AM': the text after the first space, with a one-digit hour
    /// padded. Without a space iPos is -1 and Substring throws.
    /// </summary>
    public string ConvertTime(string sDateTime )
    {
      int iPos=0;
      string sTime="";
      
      sDateTime=sDateTime.Trim();
      
      if(sDateTime.Length==0) return sTime;
      
      iPos=sDateTime.IndexOf(" ",0,sDateTime.Length);
      sTime=sDateTime.Substring(iPos,sDateTime.Length-iPos).Trim();
      if(sTime.Substring(1,1)==":")
      {
        sTime="0" + sTime;
      }
      return sTime;
      
    }
    
    protected virtual void Dispose(bool disposedStatus)
    {
        if (!IsDisposed)
        {

            if (disposedStatus)
            {
                
                obj_loggedinuser = null;
                obj_db = null;
                IsDisposed = true;
            }

        }
    }
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
    ~forum()
    {
        Dispose(false);
    }
	}
}
