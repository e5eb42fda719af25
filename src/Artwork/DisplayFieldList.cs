/*
 * Holds which fields show in list, tile and viewer layouts, each entry tying a field ID and
 * position to a set of doc type IDs. doctypesmarttag bundles doc types, smart tags and a chosen
 * layout set, and response<T> is a generic result envelope.
 */
using System.Collections.Generic;
namespace Fendetec.Artwork
{


    public class DisplayFieldList
    {

        public List<DisplayField> listView;
        public List<DisplayField> tileView;
        public List<DisplayField> viewerView;

        public DisplayFieldList()
        {
            listView = new List<DisplayField>();
            tileView = new List<DisplayField>();
            viewerView = new List<DisplayField>();
        }
    }

    public class DisplayField
    {

        public List<string> docTypeId;
        public string position;
        public string fieldId;

        public DisplayField()
        {
            docTypeId = new List<string>();
        }
    }

    public class doctypesmarttag
    {
        public List<DocType> docType;
        public List<SmartTag> smartTag;
        /// <summary>
        /// Not created by the constructor, so it stays null until assigned.
        /// </summary>
        public DisplayFieldList selectedDisplayField;

        public doctypesmarttag()
        {
            docType = new List<DocType>();
            smartTag = new List<SmartTag>();
        }


        public class DocType
        {
            public string languageTagName;
            public string tagID;
            public string tagName;
        }

    }
    public class DisplayFieldViolation
    {
        public bool isConditionViolated = false;
        public string violatedType = null;
    }
    public class response<T>{
        public T data;
       
        public status requeststatus;
        /// <summary>
        /// Defaults to 0; errormessage has no default and stays null until set.
        /// </summary>
        public int errorcode = 0;
        public string errormessage;
    }
}
