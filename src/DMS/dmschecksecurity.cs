/*
 * Answers permission questions from a security table that the caller supplies through
 * obj_rightsecurity. Each permission property passes its column name to checksecurity. That method
 * keeps rows of table 0 whose sec_value is at least that column's value, puts rows with sec_deny 1
 * first, and grants the permission only when the first row's second column is 0. hasaccess maps a
 * number from 1 to 34 onto those properties, and usertype picks a first-column value by walking
 * the rows in sec_value order. No query runs in this class; every answer is recomputed from the
 * held DataSet, and a null dataset yields false or 0.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Fendetec.Util;
using Fendetec.Security;
using Fendetec.Global;

namespace Fendetec.DMS
{
    public class dmschecksecurity : IDisposable
    {
        karomidb obj_db;
        user obj_user;
        /// <summary>
        /// The security rows under evaluation, set from outside through obj_rightsecurity. Only
        /// table 0 is read, and only by position for the first two columns plus the sec_value and
        /// sec_deny names.
        /// </summary>
        DataSet obj_dataset;
        pageconfig obj_pageconfig;
        private bool IsDisposed = false;

        /// <summary>
        /// Column names of the security table, one per permission. Each is placed unquoted into a
        /// DataTable filter expression, so it must name a column that exists there. Otherwise
        /// Select throws, and because checksecurity catches nothing, the exception passes out of
        /// the property getter.
        /// </summary>
        private string DMS_SECURITY_READPROP_COl = "readprop";
        private string DMS_SECURITY_WRITE_COl = "writeprop";
        private string DMS_SECURITY_READCONTENT_COl = "readcontent";
        private string DMS_SECURITY_CREATECONTENT_COl = "createcontent";
        private string DMS_SECURITY_UPDATECONTENT_COl = "updatecontent";
        private string DMS_SECURITY_DELETECONTENT_COl = "deletecontent";
        private string DMS_SECURITY_COPYCONTENT_COl = "copycontent";
        private string DMS_SECURITY_MOVECONTENT_COl = "movecontent";
        private string DMS_SECURITY_RENAMECONTENT_COl = "renamecontent";
        private string DMS_SECURITY_ARCHCONTENT_COl = "arccontent";
        private string DMS_SECURITY_VIEWOWNER_COl = "viewowner";
        private string DMS_SECURITY_SETOWNER_COl = "setowner";
        private string DMS_SECURITY_ADDFOLDER_COl = "addfolder";
        private string DMS_SECURITY_DELETEFOLDER_COl = "deletefolder";
        private string DMS_SECURITY_DELETECHILD_COl = "deletechild";
        private string DMS_SECURITY_VIEWCHILD_COl = "viewchild";
        private string DMS_SECURITY_VIEWSECURITY_COl = "viewsecurity";
        private string DMS_SECURITY_CHANGESECURITY_COl = "chgsecurity";
        private string DMS_SECURITY_UNDOCHECKOUT_COl = "undocheckout";
        private string DMS_SECURITY_UNLOCK_COl = "unlock";
        private string DMS_SECURITY_PUBLISHCHECKOUT_COl = "pubcheckout";
        private string DMS_SECURITY_ALLOWPRINT_COl = "allowprint";
        private string DMS_SECURITY_ALLOWDOWNLOAD_COl = "allowdown";
        private string DMS_SECURITY_ALLOWCOPYTEXT_COl = "allowcopytext";
        private string DMS_SECURITY_ALLOWSEARCH_COl = "allowsearch";
        private string DMS_SECURITY_RECYCLEBIN_COl = "recyclebin";
        private string DMS_SECURITY_FOLDERCONTENTTYPE_COl = "folder_contenttype";
        private string DMS_SECURITY_FOLDERUPDATEMETA_COl = "folder_updatemata";
        private string DMS_SECURITY_FOLDERSUBSCRIBE_COl = "folder_subscribe";
        private string DMS_SECURITY_FOLDERDISTR_COl = "folder_distribution";
        private string DMS_SECURITY_FOLDERAPPROVAL_COl = "folder_approval";
        private string DMS_SECURITY_FILEVERSIONHISTORY_COl = "file_versionhistory";
        private string DMS_SECURITY_APPROVALHISTORY_COl = "approvalhistory";
        private string DMS_SECURITY_AUDITHISTORY_COl = "audithistory";

        public dmschecksecurity()
        {

        }

        public karomidb db
        {
            set
            {
                obj_db = value;
            }
            get
            {
                return obj_db;
            }
        }

        public user loggedinuser
        {
            set
            {
                obj_user = value;
            }
            get
            {
                return obj_user;
            }
        }


        /// <summary>
        /// Must be set before any check is made. The properties filter this dataset again on every
        /// access, so replacing it changes all later answers.
        /// </summary>
        public DataSet obj_rightsecurity
        {
            set
            {
                obj_dataset = value;
            }
            get
            {
                return obj_dataset;
            }
        }

        public pageconfig pageconfig
        {
            set
            {
                obj_pageconfig = value;
            }
            get
            {
                return obj_pageconfig;
            }
        }

        /// <summary>
        /// Returns a first-column value chosen by a walk over rows ordered by sec_value, then
        /// sec_deny, both descending. The second column acts as a flag. For rows read as (5,1),
        /// (5,0), (3,0): the first sets int_ispreferdeny to 5, the second is skipped because its
        /// value equals 5, and 3 is returned. With no dataset, no rows or no qualifying row, the
        /// result is 0.
        /// </summary>
        public int usertype()
        {
            int int_user = 0;
            int int_conf = 0;
            int int_ispreferdeny = 0;
            int int_return = 0;
            DataRow[] obj_rowset;
            string str_userconfig = string.Empty;

            if (obj_dataset != null)
            {
                // An empty filter keeps every row, so this only sorts. The descending order makes
                // higher sec_value rows, and flag rows within each value, win.
                obj_rowset = obj_dataset.Tables[0].Select("", "sec_value desc,sec_deny desc");
                if (obj_rowset.Length != 0)
                {
                    for (int int_index = 0; int_index < obj_rowset.Length; int_index++)
                    {
                        // Text that does not parse as an integer counts as 0, for both the value
                        // and the flag.
                        str_userconfig = obj_rowset[int_index][0].ToString();
                        if (int.TryParse(str_userconfig, out int_user) == false)
                        {
                            int_user = 0;
                        }
                        str_userconfig = obj_rowset[int_index][1].ToString();
                        if (int.TryParse(str_userconfig, out int_conf) == false)
                        {
                            int_conf = 0;
                        }
                        // int_ispreferdeny starts at 0, so a flag-0 row whose value is also 0
                        // never returns early; the method then falls through to return 0 anyway.
                        if (int_conf == 0 && int_ispreferdeny != int_user)
                        {
                            int_return = int_user;
                            return int_return;
                        }

                        // Only the most recent flag-1 value is remembered, so a later flag-1 row
                        // replaces an earlier one. Flag values other than 0 and 1 take neither
                        // branch.
                        if (int_conf == 1)
                        {
                            int_ispreferdeny = int_user;
                        }
                    }
                }
                obj_rowset = null;
            }
            return int_return;
        }

        /// <summary>
        /// Sets bool_value to true only when the first matching row's second column parses as 0. It
        /// stays false when that value is non-numeric or nonzero, when nothing matches, or when no
        /// dataset is set. The method returns 0 in every case, so callers read only bool_value.
        /// </summary>
        public int checksecurity(string str_columnname, out bool bool_value)
        {
            bool_value = false;
            int int_value;
            string str_userconfig = string.Empty;
            string str_filter = "";
            DataRow[] obj_rowset;

            if (obj_dataset != null)
            {

                // str_columnname goes in as a column reference, not a quoted literal, so each
                // row's sec_value is compared with that same row's value in the named column. The
                // two bracketed halves differ only in sec_deny, so rows with sec_deny 0 or 1 pass
                // and any other sec_deny value is excluded.
                str_filter = "((sec_value>=" + str_columnname + " and sec_deny=0) or (sec_value>=" + str_columnname + " and sec_deny=1))";
                // Sorting by sec_deny descending puts any matching sec_deny 1 row first. For
                // example, with matching rows (sec_deny 1, second column 1) and (sec_deny 0,
                // second column 0), the first decides and the answer is false.
                obj_rowset = obj_dataset.Tables[0].Select(str_filter, "sec_deny desc");
                if (obj_rowset.Length != 0)
                {
                    str_userconfig = obj_rowset[0][1].ToString();
                    // The empty-string and null tests come before TryParse, so a blank or missing
                    // value in the row simply leaves the permission denied.
                    if (str_userconfig != "" && str_userconfig != null && int.TryParse(str_userconfig, out int_value))
                    {
                        if (int_value == 0)
                        {
                            bool_value = true;
                        }
                    }
                }
                obj_rowset = null;
            }
            return 0;
        }

        #region Security Properties
        /// <summary>
        /// Each permission property below runs a fresh checksecurity with its own column name and
        /// returns only the granted flag. None of them caches a result.
        /// </summary>
        public bool readprop
        {
            get
            {
                bool bool_value;
                checksecurity(DMS_SECURITY_READPROP_COl, out bool_value);
                return bool_value;
            }
        }

        public bool writeprop
        {
            get
            {
                bool bool_value;
                checksecurity(DMS_SECURITY_WRITE_COl, out bool_value);
                return bool_value;
            }
        }

        public bool readcontent
        {
            get
            {
                bool bool_value;
                checksecurity(DMS_SECURITY_READCONTENT_COl, out bool_value);
                return bool_value;
            }
        }

        public bool createcontent
        {
            get
            {
                bool bool_value;
                checksecurity(DMS_SECURITY_CREATECONTENT_COl, out bool_value);
                return bool_value;
            }
        }

        public bool updatecontent
        {
            get
            {
                bool bool_value;
                checksecurity(DMS_SECURITY_UPDATECONTENT_COl, out bool_value);
                return bool_value;
            }
        }

        public bool deletecontent
        {
            get
            {
                bool bool_value;
                checksecurity(DMS_SECURITY_DELETECONTENT_COl, out bool_value);
                return bool_value;
            }
        }

        public bool copycontent
        {
            get
            {
                bool bool_value;
                checksecurity(DMS_SECURITY_COPYCONTENT_COl, out bool_value);
                return bool_value;
            }
        }

        public bool movecontent
        {
            get
            {
                bool bool_value;
                checksecurity(DMS_SECURITY_MOVECONTENT_COl, out bool_value);
                return bool_value;
            }
        }

        public bool renamecontent
        {
            get
            {
                bool bool_value;
                checksecurity(DMS_SECURITY_RENAMECONTENT_COl, out bool_value);
                return bool_value;
            }
        }

        /// <summary>
        /// Reads the arccontent column; hasaccess reaches it through code 10.
        /// </summary>
        public bool archievecontent
        {
            get
            {
                bool bool_value;
                checksecurity(DMS_SECURITY_ARCHCONTENT_COl, out bool_value);
                return bool_value;
            }
        }
        public bool viewowner
        {
            get
            {
                bool bool_value;
                checksecurity(DMS_SECURITY_VIEWOWNER_COl, out bool_value);
                return bool_value;
            }
        }
        public bool setowner
        {
            get
            {
                bool bool_value;
                checksecurity(DMS_SECURITY_SETOWNER_COl, out bool_value);
                return bool_value;
            }
        }
        public bool addfolder
        {
            get
            {
                bool bool_value;
                checksecurity(DMS_SECURITY_ADDFOLDER_COl, out bool_value);
                return bool_value;
            }
        }
        public bool deletefolder
        {
            get
            {
                bool bool_value;
                checksecurity(DMS_SECURITY_DELETEFOLDER_COl, out bool_value);
                return bool_value;
            }
        }
        public bool deletechild
        {
            get
            {
                bool bool_value;
                checksecurity(DMS_SECURITY_DELETECHILD_COl, out bool_value);
                return bool_value;
            }
        }
        public bool viewchild
        {
            get
            {
                bool bool_value;
                checksecurity(DMS_SECURITY_VIEWCHILD_COl, out bool_value);
                return bool_value;
            }
        }
        public bool viewsecurity
        {
            get
            {
                bool bool_value;
                checksecurity(DMS_SECURITY_VIEWSECURITY_COl, out bool_value);
                return bool_value;
            }
        }
        public bool changesecurity
        {
            get
            {
                bool bool_value;
                checksecurity(DMS_SECURITY_CHANGESECURITY_COl, out bool_value);
                return bool_value;
            }
        }
        public bool undocheckout
        {
            get
            {
                bool bool_value;
                checksecurity(DMS_SECURITY_UNDOCHECKOUT_COl, out bool_value);
                return bool_value;
            }
        }
        /// <summary>
        /// hasaccess reaches this check through code 26, not through the position it holds among
        /// the properties.
        /// </summary>
        public bool unlock
        {
            get
            {
                bool bool_value;
                checksecurity(DMS_SECURITY_UNLOCK_COl, out bool_value);
                return bool_value;
            }
        }
        /// <summary>
        /// Backed by the pubcheckout column and reached through hasaccess code 20.
        /// </summary>
        public bool publishcontent
        {
            get
            {
                bool bool_value;
                checksecurity(DMS_SECURITY_PUBLISHCHECKOUT_COl, out bool_value);
                return bool_value;
            }
        }
        public bool allowprint
        {
            get
            {
                bool bool_value;
                checksecurity(DMS_SECURITY_ALLOWPRINT_COl, out bool_value);
                return bool_value;
            }
        }
        public bool allowdownload
        {
            get
            {
                bool bool_value;
                checksecurity(DMS_SECURITY_ALLOWDOWNLOAD_COl, out bool_value);
                return bool_value;
            }
        }
        public bool allowcopytext
        {
            get
            {
                bool bool_value;
                checksecurity(DMS_SECURITY_ALLOWCOPYTEXT_COl, out bool_value);
                return bool_value;
            }
        }
        public bool allowsearch
        {
            get
            {
                bool bool_value;
                checksecurity(DMS_SECURITY_ALLOWSEARCH_COl, out bool_value);
                return bool_value;
            }
        }
        public bool recyclebin
        {
            get
            {
                bool bool_value;
                checksecurity(DMS_SECURITY_RECYCLEBIN_COl, out bool_value);
                return bool_value;
            }
        }
        /// <summary>
        /// The folder and history checks below are reached through hasaccess codes 27 to 34. The
        /// folder_updatemeta property reads the column named folder_updatemata, exactly as its
        /// field holds it.
        /// </summary>
        public bool folder_contenttype
        {
            get
            {
                bool bool_value;
                checksecurity(DMS_SECURITY_FOLDERCONTENTTYPE_COl, out bool_value);
                return bool_value;
            }
        }
        public bool folder_updatemeta
        {
            get
            {
                bool bool_value;
                checksecurity(DMS_SECURITY_FOLDERUPDATEMETA_COl, out bool_value);
                return bool_value;
            }
        }
        public bool folder_subscribe
        {
            get
            {
                bool bool_value;
                checksecurity(DMS_SECURITY_FOLDERSUBSCRIBE_COl, out bool_value);
                return bool_value;
            }
        }
        public bool folder_distribution
        {
            get
            {
                bool bool_value;
                checksecurity(DMS_SECURITY_FOLDERDISTR_COl, out bool_value);
                return bool_value;
            }
        }
        public bool folder_approval
        {
            get
            {
                bool bool_value;
                checksecurity(DMS_SECURITY_FOLDERAPPROVAL_COl, out bool_value);
                return bool_value;
            }
        }
        public bool file_versionhistory
        {
            get
            {
                bool bool_value;
                checksecurity(DMS_SECURITY_FILEVERSIONHISTORY_COl, out bool_value);
                return bool_value;
            }
        }
        public bool approvalhistory
        {
            get
            {
                bool bool_value;
                checksecurity(DMS_SECURITY_APPROVALHISTORY_COl, out bool_value);
                return bool_value;
            }
        }
        public bool audithistory
        {
            get
            {
                bool bool_value;
                checksecurity(DMS_SECURITY_AUDITHISTORY_COl, out bool_value);
                return bool_value;
            }
        }

        /// <summary>
        /// Maps a numeric code to one permission property. The numbering does not follow the
        /// property order: for example, 19 is undocheckout, 20 is publishcontent and 26 is unlock.
        /// Any number outside 1 to 34 returns false without reading the dataset.
        /// </summary>
        public bool hasaccess(int int_variable)
        {
            bool bool_value = false;

            if (int_variable == 1)
            {
                bool_value = readprop;
            }
            else if (int_variable == 2)
            {
                bool_value = writeprop;
            }
            else if (int_variable == 3)
            {
                bool_value = readcontent;
            }
            else if (int_variable == 4)
            {
                bool_value = createcontent;
            }
            else if (int_variable == 5)
            {
                bool_value = updatecontent;
            }
            else if (int_variable == 6)
            {
                bool_value = deletecontent;
            }
            else if (int_variable == 7)
            {
                bool_value = copycontent;
            }
            else if (int_variable == 8)
            {
                bool_value = movecontent;
            }
            else if (int_variable == 9)
            {
                bool_value = renamecontent;
            }
            else if (int_variable == 10)
            {
                bool_value = archievecontent;
            }
            else if (int_variable == 11)
            {
                bool_value = viewowner;
            }
            else if (int_variable == 12)
            {
                bool_value = setowner;
            }
            else if (int_variable == 13)
            {
                bool_value = addfolder;
            }
            else if (int_variable == 14)
            {
                bool_value = deletefolder;
            }
            else if (int_variable == 15)
            {
                bool_value = deletechild;
            }
            else if (int_variable == 16)
            {
                bool_value = viewchild;
            }
            else if (int_variable == 17)
            {
                bool_value = viewsecurity;
            }
            else if (int_variable == 18)
            {
                bool_value = changesecurity;
            }
            else if (int_variable == 19)
            {
                bool_value = undocheckout;
            }
            else if (int_variable == 20)
            {
                bool_value = publishcontent;
            }
            else if (int_variable == 21)
            {
                bool_value = allowprint;
            }
            else if (int_variable == 22)
            {
                bool_value = allowdownload;
            }
            else if (int_variable == 23)
            {
                bool_value = allowcopytext;
            }
            else if (int_variable == 24)
            {
                bool_value = allowsearch;
            }
            else if (int_variable == 25)
            {
                bool_value = recyclebin;
            }
            else if (int_variable == 26)
            {
                bool_value = unlock;
            }
            else if (int_variable == 27)
            {
                bool_value = folder_contenttype;
            }
            else if (int_variable == 28)
            {
                bool_value = folder_updatemeta;
            }
            else if (int_variable == 29)
            {
                bool_value = folder_subscribe;
            }
            else if (int_variable == 30)
            {
                bool_value = folder_distribution;
            }
            else if (int_variable == 31)
            {
                bool_value = folder_approval;
            }
            else if (int_variable == 32)
            {
                bool_value = file_versionhistory;
            }
            else if (int_variable == 33)
            {
                bool_value = approvalhistory;
            }
            else if (int_variable == 34)
            {
                bool_value = audithistory;
            }
            return bool_value;
        }
        #endregion

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Returns the same fixed literal on every call; it is not read from the security data.
        /// </summary>
        public string configid
        {
            get
            {
                return "0010U8XP2FFF151Y";
            }
        }

        /// <summary>
        /// Disposes the held DataSet even when the caller supplied it through obj_rightsecurity,
        /// then clears the page config, database and user references. This happens once, guarded by
        /// IsDisposed. The finalizer's false call does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    if (this.obj_dataset != null)
                    {
                        obj_dataset.Dispose();
                    }
                    this.obj_dataset = null;
                    this.obj_pageconfig = null;
                    this.obj_db = null;
                    this.obj_user = null;

                    IsDisposed = true;
                }
            }
        }
        ~dmschecksecurity()
        {
            this.Dispose(false);
        }
    }
}
