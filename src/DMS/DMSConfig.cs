/*
 * Wraps an XmlDocument that holds a small configuration tree and exposes six integer settings as
 * properties, each of which reads or writes the text of one fixed element path. loadxml must run
 * first, because it creates the document that every property uses. It parses the given string, or
 * falls back to a skeleton in which every element is empty. Getters turn a missing or empty
 * element into 0, and setters change text only where the element already exists. The xml property
 * serializes the current tree, so changes made through setters show up there.
 */
using System;
using System.Xml;
using System.Web;
using System.Web.Configuration;
using Fendetec.DMS;
namespace Fendetec.DMS
{
	public class dmsconfig
	{
	    /// <summary>
	    /// Stays null until loadxml runs, so reading or setting any property before that throws
	    /// NullReferenceException.
	    /// </summary>
	    private XmlDocument obj_xml;
	    
	    /// <summary>
	    /// A non-empty string that is not well-formed makes LoadXml throw XmlException, and the
	    /// skeleton is not loaded. obj_xml is still left as the new, empty document.
	    /// </summary>
	    public void loadxml (string str_xml)
	    {
 	        string  strdefconfig;
	        int blnload;

	        blnload = 0 ;
	        obj_xml = new XmlDocument () ;
	        // A null or empty string goes straight to the skeleton below.
	        if (str_xml != null && str_xml != "")
	        {
		        obj_xml.LoadXml (str_xml) ;
		        if (obj_xml.HasChildNodes ) 
		        {
			        blnload = 1 ;
		        }
	        }
	        if ((blnload== 0))
	        {
		        // The skeleton holds every path the properties query, so after this fallback each
		        // getter returns 0 and each setter takes effect.
		        strdefconfig = "<Config><Version><Type></Type><Major></Major><Minor></Minor></Version><Checkout></Checkout><Draft></Draft><Versionformat></Versionformat></Config>" ;
        		obj_xml.LoadXml (strdefconfig) ;
	        }
	    }
	    
	    public int versiontype
	    {
	        get
	        {
 	            string val;
	            XmlNodeList xmlnodelist ;
	            val = "" ;
	            // Only the first match is used. If the loaded XML holds two Type elements under
	            // Version, the second is ignored by both the getter and the setter.
	            xmlnodelist = obj_xml.SelectNodes ("/Config/Version/Type") ;
	            if (xmlnodelist.Count >0)
	            {
		            val= xmlnodelist.Item(0).InnerText ;
	            }
	            xmlnodelist=null ;
	            // Empty or absent text gives 0. Non-numeric text such as "x" is not mapped to 0;
	            // Convert.ToInt32 throws FormatException instead.
	            if (val!="")
	            {
	                return  Convert.ToInt32(val) ;
	            }
	            else
	            {
		            return 0 ;
	            }
	        }
	        set
	        {
	            XmlNodeList xmlnodelist ;

	            xmlnodelist = obj_xml.SelectNodes ("/Config/Version/Type") ;
	            // When the element is absent the assignment does nothing. For example, after
	            // loading "<Config/>", setting versiontype to 2 leaves xml unchanged, and the
	            // getter still returns 0.
	            if (xmlnodelist.Count >0)
	            {
		            xmlnodelist.Item(0).InnerText= value.ToString() ;
	            }
	            xmlnodelist=null ;

	        }
	    }
	    
	    public int major
	    {
	        get
	        {
 	            string val;
	            XmlNodeList xmlnodelist ;
	            val= "" ;
	            xmlnodelist=obj_xml.SelectNodes ("/Config/Version/Major") ;
	            if (xmlnodelist.Count >0)
	            {
		            val= xmlnodelist.Item(0).InnerText ;
	            }
	            xmlnodelist=null ;
	            if (val!="")
	            {
		            return Convert.ToInt32(val) ;
	            }
	            else
	            {
		            return 0 ;
	            }        
	        }
	        set
	        {
	            XmlNodeList xmlnodelist ;

	            // Writes value.ToString(), so a negative number is stored as "-1" and reads back
	            // through Convert.ToInt32 unchanged.
	            xmlnodelist = obj_xml.SelectNodes ("/Config/Version/Major") ;
	            if (xmlnodelist.Count >0)
	            {
		            xmlnodelist.Item(0).InnerText= value.ToString() ;
	            }
	            xmlnodelist=null ;

	        }
	    }
	    
	    public int minor
	    {
	        get
	        {
 	            string val;
	            XmlNodeList xmlnodelist ;
	            val= "" ;
	            xmlnodelist = obj_xml.SelectNodes ("/Config/Version/Minor") ;
	            if (xmlnodelist.Count >0)
	            {
		            val= xmlnodelist.Item(0).InnerText ;
	            }
	            xmlnodelist=null ;
	            if (val!="")
	            {
		            return Convert.ToInt32(val) ;
	            }
	            else
	            {
		            return 0 ;
	            }        
	        }
	        set
	        {
	            XmlNodeList xmlnodelist ;

	            xmlnodelist = obj_xml.SelectNodes ("/Config/Version/Minor") ;
	            if (xmlnodelist.Count >0)
	            {
		            xmlnodelist.Item(0).InnerText= value.ToString() ;
	            }
	            xmlnodelist=null ;
	        }
	    }
	    
	    public int checkout
	    {
	        get
	        {
 	            string val;
	            XmlNodeList xmlnodelist ;
	            val= "" ;

	            // Checkout sits directly under Config, not under Version like Type, Major and
	            // Minor.
	            xmlnodelist =obj_xml.SelectNodes ("/Config/Checkout") ;
	            if (xmlnodelist.Count >0)
	            {
		            val=xmlnodelist.Item(0).InnerText ;
	            }
	            xmlnodelist=null ;
	            if (val!="")
	            {
		            return Convert.ToInt32(val) ;
	            }
	            else
	            {
		            return 0 ;
	            }
	        }
	        set
	        {
	            XmlNodeList xmlnodelist ;

	            xmlnodelist = obj_xml.SelectNodes ("/Config/Checkout") ;
	            if (xmlnodelist.Count >0)
	            {
		            xmlnodelist.Item(0).InnerText = value.ToString() ;
	            }
	            xmlnodelist=null ;

	        }
	    }
	    
	    public int versionhistory
	    {
	        get 
	        {
	            string val;
	            XmlNodeList xmlnodelist ;

	            val="" ;
	            // This property reads and writes the Versionformat element; no element matches its
	            // own name.
	            xmlnodelist=obj_xml.SelectNodes ("/Config/Versionformat") ;
	            if (xmlnodelist.Count >0)
	            {
		            val=xmlnodelist.Item(0).InnerText ;
	            }
	            xmlnodelist=null ;
	            if (val!="")
	            {
		            return Convert.ToInt32(val) ;
	            }
	            else
	            {
		            return 0 ;
	            }
	        }
	        set
	        {
	            XmlNodeList xmlnodelist ;

	            xmlnodelist = obj_xml.SelectNodes ("/Config/Versionformat") ;
	            if (xmlnodelist.Count >0)
	            {
		            xmlnodelist.Item(0).InnerText= value.ToString() ;
	            }
	            xmlnodelist=null ;
	        }
	    }
	    
	    public int draft
	    {
	        get 
	        { 
	            string val;
	            XmlNodeList xmlnodelist ;
	            val="" ;
	            // Draft also sits directly under Config, and it follows the same 0-on-empty rule
	            // as the other getters.
	            xmlnodelist=obj_xml.SelectNodes ("/Config/Draft") ;
	            if (xmlnodelist.Count >0)
	            {
		            val= xmlnodelist.Item(0).InnerText ;
	            }
	            xmlnodelist=null ;
	            if (val!="")
	            {
		            return Convert.ToInt32(val) ;
	            }
	            else
	            {
		            return 0 ;
	            }
	        }
	        set
	        {
	            XmlNodeList xmlnodelist ;
        	    
	            xmlnodelist = obj_xml.SelectNodes ("/Config/Draft") ;
	            if (xmlnodelist.Count >0)
	            {
		            xmlnodelist.Item(0).InnerText= value.ToString();
	            }
	            xmlnodelist=null ;
	        }
	    }

	    public string xml
	    {
	        get 
	        {
		        // Returns the live tree, so after the fallback and setting major to 3, the Major
		        // element here contains "3".
		        return obj_xml.OuterXml ;
	        }
	    }

	}
}
