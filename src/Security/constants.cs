/*
 * Defines the integer status codes that callers pass around for login, user, tenant, password and
 * license outcomes, and turns a code into a localized message. A caller first calls loadlanguage
 * to create the language lookup for a culture, then calls getstatustext with a code. getstatustext
 * finds the matching branch and reads the text stored under that code's key, and gives an empty
 * string for codes with no branch. The language object is the one resource the class holds, and
 * Dispose releases it, so text lookups belong between loadlanguage and Dispose.
 */
using System;
namespace Fendetec.Security
{
    /// <summary>
    /// Implements IDisposable because loadlanguage creates a language object that must be released.
    /// The constants themselves need no instance, but the text lookup does.
    /// </summary>
    public class constants : IDisposable 
    {
        //
        // Public constants used
        // 
        private Fendetec.Util.language obj_lang;
        /// <summary>
        /// Set only by Dispose(true), after the language object is released, so a second Dispose
        /// call does nothing. The finalizer path never sets it.
        /// </summary>
        private bool IsDisposed;
        /// <summary>
        /// These are const, so the C# compiler copies each value into every calling assembly;
        /// changing a number here means rebuilding those callers, or they keep comparing against
        /// the old value. No two values in this list are equal, and getstatustext relies on that
        /// because it stops at the first matching branch. The numbers have gaps, such as 1, 8, 31
        /// to 47, 61, 74 and 84.
        /// </summary>
        public const int STATUS_ERROR                   =        -1;
        public const int STATUS_VALIDDATA               =        0;
        /// <summary>
        /// Sits at 14, out of order with its neighbours. Like STATUS_ERROR and STATUS_VALIDDATA, it
        /// has no branch in getstatustext, which returns an empty string for it.
        /// </summary>
        public const int STATUS_USERADDED               =        14;
        public const int STATUS_INVALIDUSERID           =        2;
        public const int STATUS_INVALIDEMAILID          =        3;
        public const int STATUS_INVALIDFIRSTNAME        =        4;
        public const int STATUS_INVALIDLASTNAME         =        5;
        public const int STATUS_DSNNOTFOUND             =        6;
        public const int STATUS_USEREXCEEDED            =        7;
        public const int STATUS_DATABASEERROR           =        9;
        public const int STATUS_LICENSEFILENOTFOUND     =        10;
        public const int STATUS_LICENSEKEYNOTFOUND      =        11;
        public const int STATUS_LICENSECORRUPT          =        12;
        public const int STATUS_PORTALNOTLICENSED       =        13;
        public const int STATUS_LICENSEVALID            =        15;
        public const int STATUS_LICENSEKEYFOUND         =        16;
        public const int STATUS_MODULENOTLICENSED       =        17;
        public const int STATUS_LICENSEEXPIRED          =        18;
        public const int STATUS_USERSEXCEEDED           =        19;
        public const int STATUS_USERDEACTIVATED         =        20;
        public const int STATUS_INVALIDPASSWORD         =        21;
        public const int STATUS_SESSIONSETTING          =        22;
        public const int STATUS_USEREXISTS              =        23;
        public const int STATUS_USERACTIVATED           =        24;
        public const int STATUS_USERALREADYACTIVATED    =        25;
        public const int STATUS_USERALREADYDEACTIVATED  =        26;
        public const int STATUS_USERNOTEXIST            =        27;
        public const int STATUS_NODOMAIN                =        28;
        public const int STATUS_NOTNTUSER               =        29;
        public const int STATUS_LOGON_NTUSER_INVALID    =        30;
        public const int STATUS_USERUNLOCKED            =        48;
        public const int STATUS_USERLOCKED              =        49;
        public const int STATUS_LICENSEACCESSDENIED     =        50;
        public const int STATUS_SESSIONMISSING          =        51;
        public const int STATUS_COOKIENOTSET            =        52;
        public const int STATUS_NOKAROMISESSION         =        53;
        public const int STATUS_ANONYMOUSSESSION        =        54;
        public const int STATUS_TENANTDEACTIVATED       =        55;
        public const int STATUS_WORDVERIFYINVALID       =        56;
        public const int STATUS_INVALIDTENANTID         =        57;
        public const int STATUS_PWDALPHANEED            =        58;
        public const int STATUS_PWDSPLCHARNEED          =        59;
        public const int STATUS_PWDUPPERNEED            =        60;
        public const int STATUS_PWDOLDREPEATED          =        62;
        public const int STATUS_INVALIDPWDHISTORY       =        63;
        public const int STATUS_VERIFYCODENOTEXIST      =        64;
        public const int STATUS_ALREADYACTIVATED        =        65;
        public const int STATUS_ALREADYDEACTIVATED      =        66;
        public const int STATUS_ALREADYLOCKED           =        67;
        public const int STATUS_INACTIVE                =        68;
        public const int STATUS_MOBILENOEXIST           =        69;
        public const int STATUS_EMAILIDEXIST            =        70;
        public const int STATUS_TENANTEXISTS            =        71;
        public const int STATUS_TENANTNOTEXISTS         =        72;
        public const int STATUS_TENANTNAMEINVALID       =        73;
        public const int STATUS_TENANTCAPTCHAIMGINVALID =        75;
        public const int STATUS_MOBILENOINVALID         =        76;
        public const int STATUS_NAMEINVALID             =        77;
        public const int STATUS_SECQUESTNOTEXISTS       =        78;
        public const int STATUS_SECANSNOTEXISTS         =        79;
        public const int STATUS_LOGINNAMEEXIST          = 80;
        public const int STATUS_PWDLENGTHNEED           = 81;
        public const int STATUS_INVALIDLOGINNAME        = 82;
        public const int STATUS_INVALIDADMINNAME        = 83;

        /// <summary>
        /// License type codes rather than outcome statuses. They share the integer space with the
        /// STATUS_ values and stay apart from them by value, at 85 and 86. getstatustext has no
        /// branch for either one.
        /// </summary>
        public const int LICENSE_NAMEDUSER              = 85;
        public const int LICENSE_CONCURENTUSER          = 86;

        /// <summary>
        /// Builds the lookup from the resource name login_lang, the folder str_installdir plus
        /// \\login\\language\\, and str_culture. This method adds the separator, so str_installdir
        /// is expected without a trailing backslash; for an install folder X the folder becomes
        /// X\\login\\language\\. Each call replaces obj_lang with a new object. It must run before
        /// any getstatustext call that reaches a branch.
        /// </summary>
        public void loadlanguage(string str_culture, string str_installdir)
        {
            obj_lang = new Util.language("login_lang", str_installdir + "\\login\\language\\", str_culture);
        }

        /// <summary>
        /// Compares int_status against each constant in turn. On a match it asks the language
        /// object for the string stored under a key equal to the constant's name. For example, 21
        /// matches STATUS_INVALIDPASSWORD and reads the key STATUS_INVALIDPASSWORD. What comes back
        /// for a key missing from the resource file is up to Util.language. Branch order does not
        /// change the result, because no two constants share a value.
        /// </summary>
        public string getstatustext(int int_status)
        {
            // Starts empty, so any code with no branch returns an empty string without touching
            // obj_lang. Such codes include -1, 0, 14, 85, 86 and any unknown number, and these
            // calls work even before loadlanguage.
            string str_status = string.Empty;
            // Every matching branch calls obj_lang.getvalue. obj_lang must therefore have been set
            // by loadlanguage and not cleared by Dispose; otherwise a matching code throws a
            // NullReferenceException.
            if (int_status == STATUS_INVALIDUSERID)
                str_status = obj_lang.getvalue("STATUS_INVALIDUSERID");
            else if (int_status == STATUS_INVALIDLOGINNAME)
                str_status = obj_lang.getvalue("STATUS_INVALIDLOGINNAME");
            else if (int_status == STATUS_INVALIDEMAILID)
                str_status = obj_lang.getvalue("STATUS_INVALIDEMAILID");
            else if (int_status == STATUS_INVALIDFIRSTNAME)
                str_status = obj_lang.getvalue("STATUS_INVALIDFIRSTNAME");
            else if (int_status == STATUS_INVALIDLASTNAME)
                str_status = obj_lang.getvalue("STATUS_INVALIDLASTNAME");
            else if (int_status == STATUS_DSNNOTFOUND)
                str_status = obj_lang.getvalue("STATUS_DSNNOTFOUND");
            else if (int_status == STATUS_USEREXCEEDED)
                str_status = obj_lang.getvalue("STATUS_USEREXCEEDED");
            else if (int_status == STATUS_DATABASEERROR)
                str_status = obj_lang.getvalue("STATUS_DATABASEERROR");
            else if (int_status == STATUS_LICENSEFILENOTFOUND)
                str_status = obj_lang.getvalue("STATUS_LICENSEFILENOTFOUND");
            else if (int_status == STATUS_LICENSEKEYNOTFOUND)
                str_status = obj_lang.getvalue("STATUS_LICENSEKEYNOTFOUND");
            else if (int_status == STATUS_LICENSECORRUPT)
                str_status = obj_lang.getvalue("STATUS_LICENSECORRUPT");
            else if (int_status == STATUS_PORTALNOTLICENSED)
                str_status = obj_lang.getvalue("STATUS_PORTALNOTLICENSED");
            else if (int_status == STATUS_LICENSEVALID)
                str_status = obj_lang.getvalue("STATUS_LICENSEVALID");
            else if (int_status == STATUS_LICENSEKEYFOUND )
                str_status = obj_lang.getvalue("STATUS_LICENSEKEYFOUND");
            else if (int_status == STATUS_MODULENOTLICENSED)
                str_status = obj_lang.getvalue("STATUS_MODULENOTLICENSED");
            else if (int_status == STATUS_LICENSEEXPIRED)
                str_status = obj_lang.getvalue("STATUS_LICENSEEXPIRED");
            else if (int_status == STATUS_USERSEXCEEDED)
                str_status = obj_lang.getvalue("STATUS_USERSEXCEEDED");
            else if (int_status == STATUS_USERDEACTIVATED)
                str_status = obj_lang.getvalue("STATUS_USERDEACTIVATED");
            else if (int_status == STATUS_INVALIDPASSWORD)
                str_status = obj_lang.getvalue("STATUS_INVALIDPASSWORD");
            else if (int_status == STATUS_SESSIONSETTING)
                str_status = obj_lang.getvalue("STATUS_SESSIONSETTING");
            else if (int_status == STATUS_USEREXISTS)
                str_status = obj_lang.getvalue("STATUS_USEREXISTS");
            else if (int_status == STATUS_USERACTIVATED)
                str_status = obj_lang.getvalue("STATUS_USERACTIVATED");
            else if (int_status == STATUS_USERALREADYACTIVATED)
                str_status = obj_lang.getvalue("STATUS_USERALREADYACTIVATED");
            else if (int_status == STATUS_USERALREADYDEACTIVATED)
                str_status = obj_lang.getvalue("STATUS_USERALREADYDEACTIVATED");
            else if (int_status == STATUS_USERNOTEXIST)
                str_status = obj_lang.getvalue("STATUS_USERNOTEXIST");
            else if (int_status == STATUS_NODOMAIN)
                str_status = obj_lang.getvalue("STATUS_NODOMAIN");
            else if (int_status == STATUS_NOTNTUSER)
                str_status = obj_lang.getvalue("STATUS_NOTNTUSER");
            else if (int_status == STATUS_LOGON_NTUSER_INVALID) 
                str_status = obj_lang.getvalue("STATUS_LOGON_NTUSER_INVALID");
            else if (int_status == STATUS_USERUNLOCKED)
                str_status = obj_lang.getvalue("STATUS_USERUNLOCKED");
            else if (int_status == STATUS_USERLOCKED)
                str_status = obj_lang.getvalue("STATUS_USERLOCKED");
            else if (int_status == STATUS_LICENSEACCESSDENIED)
                str_status = obj_lang.getvalue("STATUS_LICENSEACCESSDENIED");
            else if (int_status == STATUS_SESSIONMISSING)
                str_status = obj_lang.getvalue("STATUS_SESSIONMISSING");
            else if (int_status == STATUS_COOKIENOTSET)
                str_status = obj_lang.getvalue("STATUS_COOKIENOTSET");
            else if (int_status == STATUS_NOKAROMISESSION)
                str_status = obj_lang.getvalue("STATUS_NOKAROMISESSION");
            else if (int_status == STATUS_ANONYMOUSSESSION)
                str_status = obj_lang.getvalue("STATUS_ANONYMOUSSESSION");
            else if (int_status == STATUS_TENANTDEACTIVATED)
                str_status = obj_lang.getvalue("STATUS_TENANTDEACTIVATED");
            else if (int_status == STATUS_WORDVERIFYINVALID)
                str_status = obj_lang.getvalue("STATUS_WORDVERIFYINVALID");
            else if (int_status == STATUS_INVALIDTENANTID)
                str_status = obj_lang.getvalue("STATUS_INVALIDTENANTID");
            else if (int_status == STATUS_PWDALPHANEED)
                str_status = obj_lang.getvalue("STATUS_PWDALPHANEED");
            else if (int_status == STATUS_PWDSPLCHARNEED)
                str_status = obj_lang.getvalue("STATUS_PWDSPLCHARNEED");
            else if (int_status == STATUS_PWDUPPERNEED)
                str_status = obj_lang.getvalue("STATUS_PWDUPPERNEED");
            else if (int_status == STATUS_PWDOLDREPEATED)
                str_status = obj_lang.getvalue("STATUS_PWDOLDREPEATED");
            else if (int_status == STATUS_INVALIDPWDHISTORY)
                str_status = obj_lang.getvalue("STATUS_INVALIDPWDHISTORY");
            else if (int_status == STATUS_VERIFYCODENOTEXIST)
                str_status = obj_lang.getvalue("STATUS_VERIFYCODENOTEXIST");
            else if (int_status == STATUS_ALREADYACTIVATED)
                str_status = obj_lang.getvalue("STATUS_ALREADYACTIVATED");
            else if (int_status == STATUS_ALREADYDEACTIVATED)
                str_status = obj_lang.getvalue("STATUS_ALREADYDEACTIVATED");
            else if (int_status == STATUS_ALREADYLOCKED)
                str_status = obj_lang.getvalue("STATUS_ALREADYLOCKED");
            else if (int_status == STATUS_INACTIVE)
                str_status = obj_lang.getvalue("STATUS_INACTIVE");
            else if (int_status == STATUS_INVALIDADMINNAME)
                str_status = obj_lang.getvalue("STATUS_INVALIDADMINNAME");
            else if (int_status == STATUS_MOBILENOEXIST)
                str_status = obj_lang.getvalue("STATUS_MOBILENOEXIST");
            else if (int_status == STATUS_EMAILIDEXIST)
                str_status = obj_lang.getvalue("STATUS_EMAILIDEXIST");
            else if (int_status == STATUS_TENANTEXISTS)
                str_status = obj_lang.getvalue("STATUS_TENANTEXISTS");
            else if (int_status == STATUS_TENANTNOTEXISTS)
                str_status = obj_lang.getvalue("STATUS_TENANTNOTEXISTS");
            else if (int_status == STATUS_TENANTNAMEINVALID)
                str_status = obj_lang.getvalue("STATUS_TENANTNAMEINVALID");
            else if (int_status == STATUS_TENANTCAPTCHAIMGINVALID)
                str_status = obj_lang.getvalue("STATUS_TENANTCAPTCHAIMGINVALID");
            else if (int_status == STATUS_MOBILENOINVALID)
                str_status = obj_lang.getvalue("STATUS_MOBILENOINVALID");
            else if (int_status == STATUS_NAMEINVALID)
                str_status = obj_lang.getvalue("STATUS_NAMEINVALID");
            else if (int_status == STATUS_SECQUESTNOTEXISTS)
                str_status = obj_lang.getvalue("STATUS_SECQUESTNOTEXISTS");
            else if (int_status == STATUS_SECANSNOTEXISTS)
                str_status = obj_lang.getvalue("STATUS_SECANSWERNOTEXISTS");
            else if (int_status == STATUS_LOGINNAMEEXIST)
                str_status = obj_lang.getvalue("STATUS_LOGINNAMEEXIST");
            else if (int_status == STATUS_PWDLENGTHNEED)
                str_status = obj_lang.getvalue("STATUS_PWDLENGTHNEED");

            // A new code needs a constant above, a branch in this chain and a matching key in the
            // language file. The STATUS_SECANSNOTEXISTS branch reads the key
            // STATUS_SECANSWERNOTEXISTS, so that is the key the file must hold for code 79.
            return str_status;
        }

        /// <summary>
        /// The public dispose entry point. It releases the language object through Dispose(true),
        /// then tells the garbage collector to skip the finalizer, since nothing is left for the
        /// finalizer to do.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Called after Dispose(true) so the finalizer is suppressed only once the release step
            // has run without throwing.
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// disposedStatus is true when called from Dispose and false when called from the
        /// finalizer. Only the true path does any work: it disposes obj_lang, clears the reference
        /// and marks this object disposed. The false path leaves everything alone, because during
        /// finalization the referenced object may already have been finalized and should not be
        /// touched.
        /// </summary>
        protected virtual void Dispose(Boolean disposedStatus)
        {
            // Guards against repeat calls; once IsDisposed is set, later Dispose calls return
            // without touching obj_lang.
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    // obj_lang is null when loadlanguage was never called, so the null check lets
                    // Dispose work on an object that never loaded a language.
                    if (obj_lang != null)
                        obj_lang.Dispose();
                    // After this, any getstatustext call with a matching code fails with a
                    // NullReferenceException instead of reading from a disposed object, until
                    // loadlanguage sets a new one.
                    obj_lang = null;
                    // Set inside the true branch only, so a finalizer run never marks the object
                    // disposed.
                    IsDisposed = true;
                }
            }
        }
        /// <summary>
        /// Runs only if Dispose was never called, because Dispose suppresses finalization. It calls
        /// Dispose(false), which releases nothing in this class.
        /// </summary>
        ~constants()
        {
            Dispose(false);
        }
    }
}
