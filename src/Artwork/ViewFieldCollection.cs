/*
 * Builds a tag-field-to-view-ID table from the "views" server setting and looks up view IDs by
 * field name.
 */
using Fendetec.Util;
using System;
using System.Collections.Generic;

namespace Fendetec.Artwork
{
    public class ViewFieldCollection
    {
        public List<ViewField> Fields;

        public int KeyFileTypeID;

        public ViewFieldCollection(karomidb obj_db, bool isworkflow)
        {
            Fields = new List<ViewField>();
            // The setting is read as comma-separated name=id entries; every entry must contain
            // '=', or the [1] index below throws out of the constructor.
            string node = obj_db.serverconfig.getnodevalue("views");

            if (node.Trim() == "")
            {
                return;
            }

            string[] tempFields = node.Split(new char[] { ',' });
            foreach (string field in tempFields)
            {
                ViewField temp = new ViewField();
                // No trimming happens, so "smtag1 = 7" stores name "smtag1 " and ID " 7";
                // getViewID trims names when comparing, but it returns the ID as stored.
                temp.TagFieldName = field.Split(new char[] { '=' })[0];
                if (isworkflow)
                {
                    temp.TagFieldName = temp.TagFieldName.Replace("smtag", "wftag");
                }

                temp.ViewID = field.Split(new char[] { '=' })[1];
                Fields.Add(temp);
            }
        }


        public string getViewID(string TagFieldName)
        {
            if (TagFieldName.Trim() == "")
            {
                return null;
            }
            foreach (ViewField field in Fields)
            {
                // Compares trimmed, upper-cased names and returns the first match's ID, or null
                // when nothing matches.
                if (field.TagFieldName.Trim().ToUpper() == TagFieldName.Trim().ToUpper())
                {
                    return field.ViewID;
                }
            }
            return null;
        }


        public class ViewField
        {
            public string TagFieldName;
            public string ViewID;
        }
    }
}
