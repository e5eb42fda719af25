/*
 * Notification shapes: Notify keeps its date and time as separate strings, while SortedNotify
 * holds a DateTime, which compares chronologically, and EmailList pairs a user name with an email
 * ID.
 */
using System;
using System.Web;

namespace Fendetec.Artwork
{
    public class Notify
    {
        public string NotificationActionId;
        public string NotificationId;
        public string NotificationName;
        public string NotifyDate;
        public string NotifyTime;
        public string FileId;
        public string FileName;
        public string NotifiedBY;
        public string ViewStatus;
        
    }

    public class SortedNotify
    {
        public string FileId;
        public string ActionId;
        public DateTime ActionDate;
        public string ActionTitle;
        public string ActionUser;
    }

    public class EmailList
    {
        public string UserName;
        public string EmailId;
    }
}
