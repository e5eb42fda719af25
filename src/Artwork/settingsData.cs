/*
 * Collects settings data: users, display fields, departments, languages, time zones, and user
 * counts held as strings. The constructor creates four of the lists empty, but not timezones,
 * which stays null until set.
 */
using System.Collections.Generic;

namespace Fendetec.Artwork
{
    public class settingsData
    {
        public List<users> usersdata;
        /// <summary>
        /// Uses the namespace-level dispfields type from settingsmodel.cs, not the nested
        /// displayFields class declared below.
        /// </summary>
        public List<dispfields> displayFieldList;
        /// <summary>
        /// Inside settingsData, the name department resolves to the nested settingsData.department,
        /// because C# prefers a nested type over the namespace-level department in
        /// settingsmodel.cs; the two types have different fields.
        /// </summary>
        public List<department> department_list;
        public List<language> language_list;
        public string totalUserCount;
        public string activeUserCount;
        public string inactiveUserCount;

        public settingsData()
        {
            usersdata = new List<users>();
            displayFieldList = new List<dispfields>();
            department_list = new List<department>();
            language_list = new List<language>();
            
        }

        public List<timeZone> timezones;
        public class timeZone
        {
            public int geoIndex;
            public string geoTime;
            public string displayName;
        }

        public class department
        {
            public string Department_id;
            public string Department_name;

        }
        public class language
        {
            public string Language_id;
            public string Language_name;

        }
        /// <summary>
        /// Users carry password fields alongside profile data. userRoles and departments are not
        /// created, so both are null on a new user.
        /// </summary>
        public class users
        {
            public string userName;
            public string fullName;
            public string emailId;
            public string userKid;
            public string newPassword;
            public string oldPassword;
            public string confirmPassword;
            public string mobileNo;
            public string employeeNo;
            public string theme;
            public bool activedeactive;
            public string diplayField1;
            public string diplayField2;
            public bool isAdmin;
            public bool userStatus;
            public string users_department;
            public string department_index;
            public string languagename;
            public string language_id;

            public List<Roles> userRoles;
            public int timezone_index;
            public List<department> departments;
            public bool isUserLocked;
            public string pwdresetattempt;
            public int linkExpiry;
            public int linkValidity;
        }
        public class displayFields
        {
            public string label;
            public string value;
            public string mappingField;
            public bool isRequired;

        }
    }
}
