/*
 * A user record; ActiveInActive and TotalCount are strings, and IsAdmin is a bool.
 */
using System.Web;

namespace Fendetec.Artwork
{
	public class User
	{

		public string UserName;
		public string UserKid;
		public string EmailId;
		public string ActiveInActive;
        public string TotalCount;
        public bool IsAdmin;

	}
}
