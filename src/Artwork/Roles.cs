/*
 * Describes one role: ID, name, user, a RoleType value, a key-role flag and error details.
 */
using System;
using System.Web;

namespace Fendetec.Artwork
{
    public class Roles
    {
        public string ID;
        public string Name;

        public string User;

        public RoleType Type;
        public bool KeyRole;

        public bool isError;
        public string errorMessage;
    }
}
