/*
 * Lists file types as ID/name pairs together with a separate key type ID; the list starts empty.
 */
using System.Collections.Generic;

namespace Fendetec.Artwork
{
    public class FileTypesCollection
    {
        public List<Types> FileTypes;
        public int keyFileTypeID;

        public FileTypesCollection()
        {
            FileTypes = new List<Types>();
        }

        public class Types
        {
            public int Typeid;
            public string Typename;
        }
    }
}
