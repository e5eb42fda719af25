/*
 * Keeps four private name lists, one per FieldType (display, mandatory, unique, hidden), and lets
 * callers add, remove, test and clear names in them. Every public method picks its list through
 * the same if/else chain on the enum value, and all of them but ClearAll catch exceptions and
 * report failure as false. Names are compared case-insensitively through ToUpper, with the stored
 * name trimmed on both ends and the argument trimmed only at its end. AddField always stores the
 * Field ID as 0.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace Fendetec.Artwork
{
    public class FieldTypeSettings
    {
        /// <summary>
        /// Appends a new Field without checking for an existing entry, so adding the same name
        /// twice leaves two entries. A null, empty or whitespace-only name returns false; a Type
        /// outside the four members adds nothing but still returns true.
        /// </summary>
        public bool AddField(FieldType Type, string FieldName)
        {
            try
            {
                if (FieldName == null || FieldName.Trim() == "")
                {
                    return false;
                }
                if (Type == FieldType.Display)
                {
                    DisplayFields.Add(new Field(FieldName, 0));
                }
                else if (Type == FieldType.Hidden)
                {
                    HiddenFields.Add(new Field(FieldName, 0));
                }
                else if (Type == FieldType.Mandatory)
                {
                    MandatoryFields.Add(new Field(FieldName, 0));
                }
                else if (Type == FieldType.Unique)
                {
                    UniqueFields.Add(new Field(FieldName, 0));
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool DeleteField(FieldType Type, string FieldName)
        {
            try
            {
                if (FieldName == null || FieldName.Trim() == "")
                {
                    return false;
                }
                if (Type == FieldType.Display)
                {
                    foreach (Field f in DisplayFields)
                    {
                        // Example: stored " Color " becomes "COLOR" and argument "color  " becomes
                        // "COLOR", so they match; argument " color" keeps its leading space and
                        // does not match.
                        if (f.FieldName.ToUpper().Trim() == FieldName.ToUpper().TrimEnd())
                        {
                            // Returning right after Remove ends the foreach before it would move
                            // on over the changed list; only the first matching entry is removed.
                            DisplayFields.Remove(f);
                            return true;
                        }
                    }
                }
                else if (Type == FieldType.Hidden)
                {
                    foreach (Field f in HiddenFields)
                    {
                        if (f.FieldName.ToUpper().Trim() == FieldName.ToUpper().TrimEnd())
                        {
                            HiddenFields.Remove(f);
                            return true;
                        }
                    }
                }
                else if (Type == FieldType.Mandatory)
                {
                    foreach (Field f in MandatoryFields)
                    {
                        if (f.FieldName.ToUpper().Trim() == FieldName.ToUpper().TrimEnd())
                        {
                            MandatoryFields.Remove(f);
                            return true;
                        }
                    }
                }
                else if (Type == FieldType.Unique)
                {
                    foreach (Field f in UniqueFields)
                    {
                        if (f.FieldName.ToUpper().Trim() == FieldName.ToUpper().TrimEnd())
                        {
                            UniqueFields.Remove(f);
                            return true;
                        }
                    }
                }
                // Reached when no entry matched or when Type is outside the four members.
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Empties the list chosen by Type; an unknown Type changes nothing and still returns true.
        /// </summary>
        public bool DeleteAllFields(FieldType Type)
        {
            try
            {
                if (Type == FieldType.Display)
                {
                    DisplayFields.Clear();
                }
                else if (Type == FieldType.Hidden)
                {
                    HiddenFields.Clear();
                }
                else if (Type == FieldType.Mandatory)
                {
                    MandatoryFields.Clear();
                }
                else if (Type == FieldType.Unique)
                {
                    UniqueFields.Clear();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool IsField(FieldType Type, string FieldName)
        {
            try
            {
                // Stays null for a Type outside the four members; the foreach below then throws,
                // and the catch turns that into false.
                List<Field> Fields = null;
                if (FieldName == null || FieldName.Trim() == "")
                {
                    return false;
                }
                if (Type == FieldType.Display)
                {
                    Fields = DisplayFields;
                }
                else if (Type == FieldType.Hidden)
                {
                    Fields = HiddenFields;
                }
                else if (Type == FieldType.Mandatory)
                {
                    Fields = MandatoryFields;
                }
                else if (Type == FieldType.Unique)
                {
                    Fields = UniqueFields;
                }

                // Same match rule as DeleteField: case-insensitive, stored name trimmed on both
                // ends, argument trimmed only at its end.
                foreach (Field f in Fields)
                {
                    if (f.FieldName.ToUpper().Trim() == FieldName.ToUpper().TrimEnd())
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Empties all four lists: display, mandatory, unique and hidden.
        /// </summary>
        public bool ClearAll()
        {

            DisplayFields.Clear();
            MandatoryFields.Clear();
            UniqueFields.Clear();
            HiddenFields.Clear();
            return true;
        }

        /// <summary>
        /// All four lists are created here, and no method reassigns them.
        /// </summary>
        public FieldTypeSettings()
        {
            DisplayFields = new List<Field>();
            MandatoryFields = new List<Field>();
            UniqueFields = new List<Field>();
            HiddenFields = new List<Field>();
        }


        /// <summary>
        /// Explicit numbers fix each member's integer value regardless of declaration order.
        /// </summary>
        public enum FieldType
        {
            Display = 0,
            Mandatory = 1,
            Unique = 2,
            Hidden = 3
        }

        List<Field> DisplayFields;
        List<Field> MandatoryFields;
        List<Field> UniqueFields;
        List<Field> HiddenFields;
        /// <summary>
        /// Protected nested pair of a name and an integer ID; the lists hold these rather than bare
        /// strings.
        /// </summary>
        protected class Field
        {
            public Field(string FieldName, int ID)
            {
                this.FieldName = FieldName;
                this.FieldID = ID;
            }

            public string FieldName;
            public int FieldID;
        }
    }
}
