/*
 * Pairs a file id with a list of color name and hex entries.
 */
using System.Collections.Generic;
using System.Web;

namespace Fendetec.Artwork
{
	public class ColorTag
	{
		public string FileId;
		public List<ColorInformation> ColorInfo;

		public ColorTag()
		{
			// ColorInfo has no initializer, so this check passes on every construction and each
			// new tag starts with an empty list.
			if (ColorInfo == null)
			{
				ColorInfo = new List<ColorInformation>();
			}
		}

		public class ColorInformation
		{
			public string ColorName;
			public string ColorHex;
		}
	}
}
