using System.Web;

namespace Fendetec.Artwork
{
    /// <summary>
    /// Identity and admin flag of the current user, with error state.
    /// </summary>
    public class UserData
    {
        public string userName;
        public string userKID;

        public bool isAdmin;

        public bool isError;
        public string errorMessage;


    }
}
