/*
 * Checks whether this installation holds a valid license by reading a license file whose path
 * comes from the server configuration of the karomidb connection that init opens. verifylicense
 * takes the key of the first module tag that matches. It decrypts that key with TripleDES, using
 * an MD5 hash of the first usable network adapter's MAC address as the key, and then reads the
 * expiry date and licensed user count at fixed offsets of the decrypted text. The user count is
 * compared with the tenant's activated users in the session database: either all of them, or only
 * those holding a session, depending on a license type field. Results are numeric codes, so init
 * must run before verifylicense, and tenantid scopes the user-count queries.
 */
using System;
using System.Text;
using System.Management;
using System.Data;
using Fendetec.Util;
using System.Security.Cryptography;
using System.IO;

namespace Fendetec.Security
{
    /// <summary>
    /// Owns the karomidb connection created by init, which close or Dispose release. Keeps the MAC
    /// address, user count and expiry text found by the last verification for the read-only
    /// properties.
    /// </summary>
    public class license:IDisposable
    {
        /// <summary>
        /// Set only when a module key was found; it holds the adapter MAC with colons removed.
        /// </summary>
        private string str_ethernetaddress = "";
        /// <summary>
        /// Filled by IsModuleLicensed once the user field has been read; 0 means no user limit.
        /// </summary>
        private int int_licusers;
        /// <summary>
        /// Built by checkexpirydate before the date is compared, so it is filled even for an
        /// expired license.
        /// </summary>
        private string str_expirydate = "";
        private string str_tenantid = "";
        /// <summary>
        /// When false, a concurrent-user license passes without counting sessions; named-user
        /// licenses are counted either way.
        /// </summary>
        private bool bool_verifysession = true;
        /// <summary>
        /// Null until init runs; every file and database access goes through it.
        /// </summary>
        private karomidb obj_db;
        public bool verifysession
        {
            set { bool_verifysession = value; }
        }
        public string tenantid
        {
            set { str_tenantid = value; }
        }
        #region "constructor"
        /// <summary>
        /// Does nothing, so init has to be called before any member that touches obj_db.
        /// </summary>
        public license()
        {
        }
        #endregion//end construct
        /// <summary>
        /// function to verify the license
        /// </summary>
        /// <returns></returns>
        public int verifylicense()
        {
            // strlicense receives the still-encrypted key text of module 0 from getModuleLicense.
            string strlicense = "";
            string str_licensehost = "";
            int int_errorcode = 0;
            try
            {
                // An existing but zero-length file returns 11 at once. For a missing file, 11 is
                // set here but replaced by getModuleLicense's result, which is 10 when getfromfile
                // cannot find the file.
                if (System.IO.File.Exists(obj_db.serverconfig.licensefilepath))
                {
                    System.IO.FileInfo FI=new FileInfo(obj_db.serverconfig.licensefilepath);
                    if (FI.Length == 0)
                    {
                        //the license file is empty.
                        int_errorcode = 11;
                    }
                    if (int_errorcode != 0)
                    {
                        return int_errorcode;
                    }
                }
                else
                {
                    //license file not exits.
                    int_errorcode = 11;
                }

                //now we are supporting single product so it taking the approach of passing as a parameter 
                int_errorcode = getModuleLicense(0, out strlicense);
                // Code 16 means a module key was extracted. Only then is the MAC looked up and the
                // key decrypted and checked; every other code is passed back unchanged.
                if (int_errorcode == 16)
                {
                    // The same MAC string serves as the decryption key source and is kept for the
                    // ethernetaddress property.
                    str_licensehost = FindMACAddress();
                    str_ethernetaddress = str_licensehost;
                    int_errorcode = IsModuleLicensed(strlicense, 0, str_licensehost);
                }
            }
            catch (System.Exception e)
            {
                // A thrown exception is logged, and whatever code was last assigned is returned.
                errorlogger.logerror(e, "Fendetec.Security.license.verifylicense");
            }
            return int_errorcode;
        }
        /// <summary>
        /// function to initilization 
        /// </summary>
        /// <param name="str_companyid"></param>
        /// <param name="str_karomienterprisedir"></param>
        public void init(string str_companyid, string str_karomienterprisedir)
        {
            // Creates the connection from the company id and directory and opens its session
            // connection. The license file path, session database prefix and lock hints used later
            // all come from this object.
            obj_db = new karomidb(str_companyid, str_karomienterprisedir);
            obj_db.open(obj_db.sessionconn, obj_db.dbtype);
        }

        /// <summary>
        /// Full month name for 1 to 12; any other value makes the DateTime constructor in
        /// GetMonthName throw.
        /// </summary>
        string getformatmonth(int int_month)
        {
            return GetMonthName(int_month, false);
        }

        #region"getlicensehost"
        /// <summary>
        /// Reads the whole file and takes the text starting 7 characters after "HostID" up to the
        /// next "&gt;". For example, "HostID=ABC&gt;" gives "ABC" with length 3. Returns 16 on
        /// success and 11 when "HostID" is absent or sits at position 0. A missing file leaves 10
        /// as the result: the search on the null text throws, the exception is logged, and 10 is
        /// returned.
        /// </summary>
        private int getlicensehost(out string str_licensehost)
        {
            str_licensehost = "";
            string str_text = null;
            int int_erorcode = -1;
            try
            {
                if (File.Exists(obj_db.serverconfig.licensefilepath))
                {
                    StreamReader obj_strReader = new StreamReader(obj_db.serverconfig.licensefilepath);
                    str_text = obj_strReader.ReadToEnd();
                    obj_strReader.Close();
                    obj_strReader.Dispose();
                }
                else
                {
                    int_erorcode = 10;
                }

                int int_key = str_text.IndexOf("HostID", 0);

                if (int_key != 0 && int_key != -1)
                {
                    int int_l = str_text.IndexOf(">", int_key);
                    int int_length = int_l - (int_key + 7);

                    if (int_l != 0)
                    {
                        str_licensehost = (str_text.Substring(int_key + 7, int_length));
                        int_erorcode = 16;
                    }
                    else
                    {
                        int_erorcode = 11;
                    }

                }
                else
                {
                    int_erorcode = 11;
                }
            }
            catch (System.Exception E)
            {
                errorlogger.logerror(E);
            }
            return int_erorcode;
        }
        #endregion//end getlicensehost

        /// <summary>
        /// Returns everything from the first "&lt;module" to the end of the file with code 0.
        /// Returns 11 when that tag is at position 0 and 10 when the file is missing. If the tag is
        /// absent, Substring(-1) throws, the exception is logged and -1 is returned.
        /// </summary>
        private int getfromfile(out string str_license)
        {
            string str_text = null;
            int int_start = 0;
            int int_errcode = -1;
            str_license = "";
            try
            {
                if (File.Exists(obj_db.serverconfig.licensefilepath))
                {
                    StreamReader obj_strReader = new StreamReader(obj_db.serverconfig.licensefilepath);
                    str_text = obj_strReader.ReadToEnd();
                    obj_strReader.Close();
                    obj_strReader.Dispose();
                    int_start = str_text.IndexOf("<module", 0);

                    if (int_start != 0)
                    {
                        str_license = str_text.Substring(int_start);
                        int_errcode = 0;
                    }
                    else
                    {
                        int_errcode = 11;
                    }
                }
                else
                {
                    int_errcode = 10;
                }
            }
            catch (System.Exception e)
            {
                errorlogger.logerror(e);
            }
            return int_errcode;
        }
 
        #region "getModuleLicense"
        /// <summary>
        /// Walks the module tags in order. The five characters 7 past "module" (skipping "module ")
        /// are read as a number and compared with 2 to the power of iModuleID, so module 0 needs
        /// the value 1. For a match, the text between "key=" and " &gt;" is returned with code 16;
        /// for example, "&lt;module 00001 key=XYZ &gt;" yields "XYZ". Text that is not a number
        /// parses to 0 and never matches.
        /// </summary>
        public int getModuleLicense(int iModuleID, out string str_ModLicense)
        {
            str_ModLicense = "";
            int intRetCode = 0;
            int int_start = 0, int_end = 0, int_keylen = 0;
            string strTemp = "";
            try
            {
                str_ModLicense = "";
                intRetCode = getfromfile(out strTemp);
                if (intRetCode == 0)
                {
                    while (strTemp != "")
                    {
                        // Returns 11 when "module" begins the remaining text, because position 0
                        // is treated as not found.
                        int_start = strTemp.IndexOf("module", 0);

                        if (int_start != 0)
                        {
                            int iCurrModuleID, iApp;
                            int.TryParse(strTemp.Substring(int_start + 7, 5), out iCurrModuleID);
                            iApp = int.Parse(iCurrModuleID.ToString("X"), System.Globalization.NumberStyles.HexNumber);
                            if (iCurrModuleID == Math.Pow(2, iModuleID))
                            {
                                // "key=" is searched from the start of the remaining text, not
                                // from the matched module tag, so the first key after the latest
                                // cut is the one used.
                                int_start = strTemp.IndexOf("key=", 0);
                                if (int_start != 0)
                                {
                                    int_end = strTemp.IndexOf(" >", int_start);
                                    if (int_end != 0)
                                    {
                                        int_keylen = 4;
                                        // Starting 4 characters after "key=" skips the marker
                                        // itself; the length stops just before " >".
                                        str_ModLicense = strTemp.Substring(int_start + int_keylen, (int_end - int_start) - int_keylen);
                                        intRetCode = 16;
                                        break;
                                    }
                                    else
                                    {
                                        intRetCode = 12;
                                        break;
                                    }
                                }
                                else
                                {
                                    intRetCode = 12;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            intRetCode = 11;
                            break;
                        }
                        // For a non-matching module, the text is cut to start right after its " >"
                        // (position plus 2), so the next pass sees the following tag. When no text
                        // remains, the loop ends with the code from getfromfile, which is 0.
                        int_start = strTemp.IndexOf(" >", 0);
                        if (int_start != 0)
                        {
                            strTemp = strTemp.Substring(int_start + 3 - 1);
                        }
                        else
                        {
                            strTemp = "";
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                // Errors are logged and the last code is returned; str_ModLicense stays as far as
                // it was filled.
                errorlogger.logerror(e, "Fendetec.Security.License.getModuleLicense");
            }
            return intRetCode;
        }
        #endregion//end getModuleLicense

        #region"checkexpirydate"
        /// <summary>
        /// Reads 8 characters at offset 27 of the decrypted text as MMDDYYYY; for example,
        /// "12312030" is month 12, day 31, year 2030. A later year or a later month in the current
        /// year passes. In the current month, the license passes unless the day is already past, so
        /// it is still valid on the expiry day itself. Non-numeric fields parse to 0, so the year
        /// is earlier than now and the check fails. Text shorter than 35 characters throws; the
        /// exception is logged and false is returned.
        /// </summary>
        private bool checkexpirydate(string str_decstring)
        {

            bool bool_verify = false;
            try
            {
                System.DateTime dt_now;
                int int_month, int_day, int_year;
                dt_now = System.DateTime.Now;
                bool_verify = false;


                string str_date = str_decstring.Substring(27, 8);
                string str_datemonth = str_date.Substring(0, 2);
                int.TryParse(str_datemonth, out int_month);
                string str_dateday = str_date.Substring(2, 2);
                int.TryParse(str_dateday, out int_day);
                string str_dateyear = str_date.Substring(4, 4);
                int.TryParse(str_dateyear, out int_year);
                this.str_expirydate = "Month :" + str_datemonth + " Day :" + str_dateday + " Year :" + str_dateyear;

                int curryear, currmonth, currday;
                // The current year, month and day are parsed from formatted strings of the same
                // local time reading, so all three come from one instant.
                int.TryParse(string.Format("{0:yyyy}", dt_now), out curryear);
                if (int_year < curryear)
                {
                    bool_verify = false;
                    return bool_verify;
                }
                else if (int_year == curryear)
                {
                    int.TryParse(string.Format("{0:MM}", dt_now), out currmonth);
                    if (int_month < currmonth)
                    {
                        bool_verify = false;
                        return bool_verify;
                    }
                    else if (int_month == currmonth)
                    {
                        bool_verify = true;
                        int.TryParse(string.Format("{0:dd}", dt_now), out currday);
                        if (int_day < currday)
                        {
                            bool_verify = false;
                            return bool_verify;
                        }
                    }
                    else if (int_month > currmonth)
                    {
                        bool_verify = true;
                        return bool_verify;
                    }
                }
                else if (int_year > curryear)
                {
                    bool_verify = true;
                    return bool_verify;
                }
            }
            catch (System.Exception e)
            {
                errorlogger.logerror(e, "Fendetec.Security.License.checkexpirydate");
            }
            return bool_verify;
        }
        #endregion//end checkexpirydate
        #region"getconcurrentusers"
        private void getconcurrentusers(int iModuleID,out int int_conusers)
        {
            int_conusers = 0;
            string str_conusers = "";            
            string str_query = "";
                        
            try 
	        {
                // count(*) counts joined rows, so each session of an activated user of this tenant
                // adds one. A user with two sessions counts twice. The tenant id has its quotes
                // doubled before it goes into the SQL text.
                str_query = "select count(*) from " + obj_db.sessiondb + "portal_session portal_session " + obj_db.nolock +
                    " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock +
                    " on portal_session.user_kid=portal_user.user_kid and portal_user.user_isactivated=1 and portal_user.tenant_id='" + str_tenantid.Replace("'","''") + "'";
                obj_db.GetSingleValue(str_query, 0, out str_conusers);
                // A failed query or a non-numeric result leaves the count at 0.
                int.TryParse(str_conusers, out int_conusers);
	        }
	        catch (System.Exception e)
	        {   
                errorlogger.logerror(e, "Fendetec.Security.License.getconcurrentusers");
	        }
        }
        #endregion//end getconcurrentusers
        #region"getnamedusers"
        private void getnamedusers(int iModuleID, out int int_conusers)
        {
            int_conusers = 0;
            string str_conusers = "";
            string str_query = "";

            try
            {
                // Counts every activated user of the tenant, with or without a session.
                str_query = "select count(*) from " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " where user_isactivated=1 and tenant_id='" + str_tenantid.Replace("'", "''") + "'";
                obj_db.GetSingleValue(str_query, 0, out str_conusers);
                int.TryParse(str_conusers, out int_conusers);
            }
            catch (System.Exception e)
            {
                errorlogger.logerror(e, "Fendetec.Security.License.getnamedusers");
            }
        }
        #endregion//end getnamedusers
        #region"getusers"
        private int getusers(string str_decstring,out int int_users)
        {
            string strusers = "";
            int intretcode = 0;
            int_users = 0;
            try
            {
                // Reads five characters at offset 35 of the trimmed decrypted text; for example,
                // "00025" gives 25 users.
                strusers = str_decstring.Trim().Substring(35, 5);
                if (strusers == "")
                {
                    intretcode = 12;
                }
                if (strusers != null && strusers != "")
                {
                    int.TryParse(strusers, out int_users);
                }
                return intretcode;
            }
            catch (System.Exception e)
            {
                errorlogger.logerror(e, "Fendetec.Security.License.getusers");
            }
            return intretcode;
        }
        #endregion//end getusers
        #region"getlicensetype"
        /// <summary>
        /// Reads two characters at offset 40 of the trimmed text. A value parsing to 2, such as
        /// "02", gives 86 (concurrent users). Any other value, non-numeric text, or text of 40
        /// characters or fewer gives 85 (named users).
        /// </summary>
        private int getlicensetype(string str_decstring)
        {
            string strsessiontype = "";
            int intsessiontype = 0;
            int retcode = 85; //named user license
            try
            {
                if (str_decstring.Length > 40)
                {

                    strsessiontype = str_decstring.Trim().Substring(40, 2);
                    if (strsessiontype != null && strsessiontype != "")
                    {

                        if (!int.TryParse(strsessiontype, out intsessiontype))
                        {
                            intsessiontype = 1; //named user
                        }

                    }
                }

                if (intsessiontype == 2)
                {
                    retcode = 86; //concurrent user license
                }
            }
            catch (System.Exception e)
            {
                errorlogger.logerror(e, "Fendetec.Security.License.getlicensetype");
            }
            return retcode;
        }
        #endregion//end getlicensetype

        #region "IsModuleLicensed"
        /// <summary>
        /// Applies the checks in a fixed order and returns at the first failure. An empty key gives
        /// 17. An empty decryption gives 12, and so does any thrown exception, such as bad Base64
        /// or a key that fails to decrypt because it was made for a different MAC. An expired date
        /// gives 18, a user count over the limit gives 19, and 15 means licensed.
        /// </summary>
        public int IsModuleLicensed(string str_encoded, int iModuleID, string str_licensehost)
        {
            string strdecstring;
            int intException = -1;
            int int_conusers = 0;
            // Local copy; the field of the same name is assigned only after the user field has
            // been read.
            int int_licusers;
            try
            {
                if (str_encoded == "")
                {
                    return 17;
                }
                strdecstring = getDecryptString(str_encoded, str_licensehost);

                if (strdecstring == "")
                {
                    return 12;
                }

                if (!checkexpirydate(strdecstring))
                {
                    return 18;
                }
                int intretrscode = getusers(strdecstring, out int_licusers);

                if (intretrscode == 0)
                {
                    this.int_licusers = int_licusers;
                    if (getlicensetype(strdecstring) == 86)
                    {
                        if(bool_verifysession)
                        {
                            getconcurrentusers(iModuleID, out int_conusers);
                            // The session about to open is added, so a limit of 10 with 10
                            // existing sessions gives 10 < 11, which is code 19, while 9 sessions
                            // pass.
                            if (int_licusers != 0 && int_licusers < int_conusers + 1)
                            {
                                return 19;
                            }
                            else
                            {
                                return 15; //if no of user = 0,this is unlimited.Suppose if you cant veriy the no of concurrent users then load is erro.
                            }
                        }
                        else
                        {
                            return 15;
                        }

                    }
                    else
                    {
                        getnamedusers(iModuleID, out int_conusers);
                        // No extra user is added here, so a limit of 10 passes with 10 activated
                        // users and fails with 11.
                        if (int_licusers != 0 && int_licusers < int_conusers)
                        {

                            return 19;
                        }
                        else
                        {
                            return 15; //if no of user = 0,this is unlimited.Suppose if you cant veriy the no of concurrent users then load is erro.
                        }
                    }
                }
                else
                {
                    return intretrscode;
                }
            }
            catch (System.Exception e)
            {
                errorlogger.logerror(e, "Fendetec.Security.License.IsModuleLicensed");
                intException = 12;
            }
            return intException;
        }
        #endregion//IsModuleLicensed
        #region" public variable "
        /// <summary>
        /// public property get to get no of users
        /// </summary>
        /// <returns></returns>
        public int getnoofusers
        {
            // Stays 0 until a verification reaches the user field of the license.
            get { return int_licusers; }
        }
        /// <summary>
        /// public property get to get expirydate
        /// </summary>
        /// <returns></returns>
        public string expirydate
        {
            get { return this.str_expirydate; }
        }
        /// <summary>
        /// public property get to get ethernetaddress
        /// </summary>
        /// <returns></returns>
        public string ethernetaddress
        {
            // Empty unless verifylicense found a module key and looked up the MAC.
            get { return this.str_ethernetaddress; }
        }
        #endregion  //public variable

        #region "Private Functions"

        #region "GetMonthName"
        /// <summary>
        /// function to get month name
        /// </summary>
        /// <param name="month"></param>
        /// <param name="abbrev"></param>
        /// <returns></returns>
        string GetMonthName(int month, bool abbrev)
        {
            // The year is only a placeholder needed to build a date. The name follows the current
            // culture, and a month outside 1 to 12 throws.
            DateTime dt = new DateTime(1900, month, 1);
            if (abbrev)
                return dt.ToString("MMM");
            else
                return dt.ToString("MMMM");
        }
        #endregion //end GetMonthName

        #region "FindMACAddress"
        /// <summary>
        /// function to get MAC Address
        /// </summary>
        /// <returns></returns>
        private string FindMACAddress()
        {
            // Stays empty when no adapter qualifies or the WMI query fails, and an empty host then
            // produces a different decryption key.
            string strMac = "";
            try
            {
                //Create the ManagementClass instance.
                ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                // Takes the MAC of the first IP-enabled adapter from the WMI
                // Win32_NetworkAdapterConfiguration class, skipping an all-zero address and
                // addresses with the excluded prefix. The loop keeps running after a match only so
                // that each object is disposed.
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    if (strMac == "")
                    {
                        if ((bool)mo["IPEnabled"] == true)
                        {
                            strMac = mo["MacAddress"].ToString();
                        }

                        if (strMac == "00:00:00:00:00:00" || strMac.StartsWith("44:45:53:54:00"))
                        {
                            strMac = "";
                        }
                    }
                    mo.Dispose();
                }
                if (moc != null)
                {
                    moc.Dispose();
                }
                moc = null;
                if (mc != null)
                {
                    mc.Dispose();
                }
                mc = null;
            }
            catch (System.Exception e)
            {
                errorlogger.logerror(e);
            }
            // Colons are removed, so "00:1A:2B:3C:4D:5E" becomes "001A2B3C4D5E"; getlicensehost
            // and the key hash must use this same form.
            strMac = strMac.Replace(":", "");
            return strMac;
        }
        #endregion//end FindMACAddress

        #region encrpty and decrpty functions

        /// <summary>
        /// We are doing the Encryption and Decryption usiing TripleDES using C#.
        /// TripleDES encryption & decryption in C#
        /// </summary>
        /// <param name="licensestring">The text that you want to encriypt</param>
        /// <returns></returns>
        public  string getEncryptString(string str_licensestring,string licensehost)
        {
            Byte[] Results;
            UTF8Encoding UTF8 = new UTF8Encoding();
            MD5CryptoServiceProvider HashProvider = new MD5CryptoServiceProvider();
            // MD5 of the UTF-8 host gives a 16-byte key, which TripleDES uses as a two-key triple
            // DES key. ECB mode and PKCS7 padding must match getDecryptString, or a string
            // encrypted here will not decrypt there.
            byte[] TDESKey = HashProvider.ComputeHash(UTF8.GetBytes(licensehost));
            TripleDESCryptoServiceProvider TDESAlgorithm = new TripleDESCryptoServiceProvider();
            TDESAlgorithm.Key = TDESKey;
            TDESAlgorithm.Mode = CipherMode.ECB;
            TDESAlgorithm.Padding = PaddingMode.PKCS7;
            Byte[] EncryptArray = UTF8.GetBytes(str_licensestring);
            try
            {
                Results = TDESAlgorithm.CreateEncryptor().TransformFinalBlock(EncryptArray, 0, EncryptArray.Length);
            }
            finally
            {
                // Runs in finally so key material is cleared even when the transform throws.
                TDESAlgorithm.Clear();
                HashProvider.Clear();
            }
            return Convert.ToBase64String(Results);
        }

        /// <summary>
        /// We are doing the Encryption and Decryption usiing TripleDES using C#.
        /// TripleDES encryption & decryption in C#
        /// </summary>
        /// <param name="str_encodedstring">The text that you want to Decrypt.</param>
        /// <returns></returns>
        public string getDecryptString(string str_encodedstring,string licensehost)
        {
            Byte[] Results;
            UTF8Encoding UTF8 = new UTF8Encoding();
            MD5CryptoServiceProvider HashProvider = new MD5CryptoServiceProvider();
            byte[] TDESKey = HashProvider.ComputeHash(UTF8.GetBytes(licensehost));
            TripleDESCryptoServiceProvider TDESAlgorithm = new TripleDESCryptoServiceProvider();
            TDESAlgorithm.Key = TDESKey;
            TDESAlgorithm.Mode = CipherMode.ECB;
            TDESAlgorithm.Padding = PaddingMode.PKCS7;
            // Invalid Base64 throws FormatException here, before the try. IsModuleLicensed catches
            // it and returns 12.
            Byte[] DecryptArray = Convert.FromBase64String(str_encodedstring);
            try
            {
                // With a key from a different host, the PKCS7 padding check normally fails and a
                // CryptographicException reaches the caller.
                Results = TDESAlgorithm.CreateDecryptor().TransformFinalBlock(DecryptArray, 0, DecryptArray.Length);
            }
            finally
            {

                // Clear the TripleDES and Hashprovider services of any sensitive information
                TDESAlgorithm.Clear();
                HashProvider.Clear();

            }

            return UTF8.GetString(Results);

        }
        

        #endregion//end functions
        #endregion//end functions
        #region"dispose"

        #region IDisposable Members

        public void Dispose()
        {
            // SuppressFinalize keeps the finalizer from running Dispose(false) again after a full
            // dispose.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// Closes and disposes the connection and clears the reference; init can create a fresh one
        /// afterwards.
        /// </summary>
        public void close()
        {
            try
            {
                if (obj_db != null)
                {
                    obj_db.close();
                    obj_db.Dispose();
                }
                obj_db = null;
            }
            catch (Exception e)
            {

                errorlogger.logerror(e);
            }
        }
        private bool IsDisposed;
        /// <summary>
        /// The connection is closed on every call while the reference is set, including from the
        /// finalizer. Disposing and clearing it, and setting IsDisposed, happen only on the
        /// explicit dispose path.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {

            if (obj_db != null)
            {
                obj_db.close();
            }

            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    if (obj_db != null)
                    {
                        obj_db.Dispose();
                    }
                    obj_db = null;
                    IsDisposed = true;
                }
            }
        }

        ~license()
        {
            Dispose(false);
        }
        #endregion

    }
}
