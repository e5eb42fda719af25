/*
 * Shapes a notification feed: two count fields and a list of GetNotificationDetails, whose fields
 * are all strings, including times and IDs.
 */
using System.Collections.Generic;
using System.Web;

namespace Fendetec.Artwork
{
    public class GetNotificationJson
    {
        public int AllnoticicationCount;
        public int GetUnreadNotificationCount;

        public GetNotificationJson()
        {
            // The list field has no initializer, so this test is always true and the list always
            // starts empty.
            if (getnotificationdetails == null)
                getnotificationdetails = new List<GetNotificationDetails>();
        }
        public List<GetNotificationDetails> getnotificationdetails;
        public class GetNotificationDetails
        {
            public string NotificationActionId;
            public string NotifiedBy;
            public string NotificationCreatedTime;
            public string NotificationActionDetails;
            public string ViewStatus;
            public string ViewDate;
            public string FileId;
            public string FileName;
            public string ViewedByID;
            public string UserUTC;

        }

    }
}
