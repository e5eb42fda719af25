/*
 * A tag name and value pair; on a new instance both start as empty strings, not null.
 */
namespace Fendetec.Artwork
{
	public class Displayfields
	{
		public string tagName = string.Empty;
		public string value = string.Empty;
	}
}
