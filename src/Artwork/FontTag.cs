/*
 * Pairs a file id with a list of font names.
 */
using System.Collections.Generic;
using System.Web;

namespace Fendetec.Artwork
{
    public class FontTag
	{
        public string FileId;
        public List<FontInformation> FontInfo;

        public FontTag()
        {
            // FontInfo has no initializer, so this check always passes and each new tag starts
            // with an empty list.
            if (FontInfo == null)
            {
                FontInfo = new List<FontInformation>();
            }
        }

        public class FontInformation
        {
            public string FontName;
        }
    }
}
