/*
 * Result envelope with separate success and error flags, an untyped payload and an error message.
 */
namespace Fendetec.Artwork
{
    public class GetStatus
    {
        public bool isSuccess;
        public bool isError;
        public object obj_viewJson;
        public string errorMessage;
    }
}
