/*
 * Holds plain data for settings and sign-up: smart tag field definitions, field names,
 * departments, password-change and workflow email link data, and a sign-up request with its
 * response.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace Fendetec.Artwork
{
    public class tagfields
    {
        public List<smarttagfield> smarttag_list;

        /// <summary>
        /// The constructor creates smarttag_list empty, so a new instance can be filled directly.
        /// </summary>
        public tagfields()
        {
            smarttag_list = new List<smarttagfield>();

        }
        public class smarttagfield
        {
            public string master_field_id;
            public string str_group_id;
            public string userID;
            public string displayfield_name;
            public string smtag_field_id;
            public string smtag_field_type;
            /// <summary>
            /// The mandatory and display flags are strings, so readers compare text rather than
            /// bools.
            /// </summary>
            public string smtag_field_ismandatory;
            public string smtag_field_isdisplay;
        }
    }

    public class dispfields
    {
        public string FieldName;
        public string FieldId;
    }

    /// <summary>
    /// This namespace-level department differs from settingsData.department; code inside
    /// settingsData gets the nested type unless it writes Fendetec.Artwork.department.
    /// </summary>
    public class department
    {
        public string str_deptid;
        public string str_group_id;
        public string userID;
        public string str_departmentname;
        public string added_date;
    }

    public class UserPasswordChange
    {

        public string user_kid;
        public string user_emailID;
        public string tenantID;
        /// <summary>
        /// A DateTime that reads as DateTime.MinValue if left unset.
        /// </summary>
        public DateTime link_date;
        public string id;
    }

    public class WorkflowEmailLink
    {
        public string uid;
        public string workitemid;
        public string packageid;
        public string viewtype;
        public string requestnumber;
        public string selectedinbox;

    }

    /// <summary>
    /// isError and isSuccess are independent fields; a new response has both false.
    /// </summary>
    public class signupResponse
    {
        public bool isError;
        public bool isSuccess;
        public string errorMessage;
    }

    public class signUpDetails
    {
        public string CompanyName;
        public string FirstName;
        public string LastName;
        public string EmailID;
        public string JobTitle;
        public string UserKid;
        public string ContactNumber;
        public string FendetecCompanyID;
        public string Country;
        public string Website;


    }
}
