/*
 * Carries a link string, an availability flag and error details.
 */
namespace Fendetec.Artwork
{
    public class GVDetails
    {
        public string GVLink;
        public bool isGVAvailable;
        public bool isError;
        public string errormessage;
    }
}
