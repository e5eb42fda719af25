/*
 * Plain data holders for language keys: a wrapper carries a list of entries, and each entry is a
 * set of string fields.
 */
using System.Collections.Generic;
using System.Web;

namespace Fendetec.Artwork
{
    public class Alllangugekeys
    {
        public List<languageinfo> data
        {
            get;
            set;
        }
        public Alllangugekeys()
        {
            // The list starts empty, and every entry field starts as an empty string rather than
            // null.
            data = new List<languageinfo>();
        }
    }

    public class languageinfo
    {
        public string Languageid = "";
        public string KeyName = "";
        public string KeyValue = "";
        public string ObjectType = "";
        public string ObjectName = "";
        public string IsDisplay = "";
    }
}
