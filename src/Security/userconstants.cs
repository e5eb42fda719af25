using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Fendetec.Util;

namespace Fendetec.Security
{
    	/// <summary>
	/// Summary description for usersconstants.
	/// </summary>
    public class userconstants:IDisposable
    {
        /// <summary>
        /// Stays null until loadlanguage runs, and getstatustext reads it for any of the four known
        /// codes, so loadlanguage must be called first.
        /// </summary>
        private language obj_language;
        public userconstants()
        {
            
        }
        //new error messages

        public const int US_ROLENOTEXIST = 1001;
        /// <summary>
        /// Each code must be distinct, because getstatustext compares them in order and takes the
        /// first match.
        /// </summary>
        public const int US_USERNOTEXIST = 2001;
        public const int USER_GROUPNOTEXIST = 3001;
        public const int USER_GROUPNAMEEXIST = 3002;

        
        public void loadlanguage(string str_culture, string str_installdir)
        {
            obj_language = new language("user_lang", str_installdir + @"\user\language\", str_culture);
        }

        /// <summary>
        /// The lookup keys are the constant names. A code that is none of the four returns ""
        /// without touching obj_language.
        /// </summary>
        public string getstatustext(int int_status)
        {
            string str_message = "";
            if (int_status == US_ROLENOTEXIST)
            {
                str_message = obj_language.getvalue("US_ROLENOTEXIST");
            }
            else if (int_status == US_USERNOTEXIST)
            {
                str_message = obj_language.getvalue("US_USERNOTEXIST");
            }
            else if (int_status == USER_GROUPNOTEXIST)
            {
                str_message = obj_language.getvalue("USER_GROUPNOTEXIST");
            }
            else if (int_status == USER_GROUPNAMEEXIST)
            {
                str_message = obj_language.getvalue("USER_GROUPNAMEEXIST");
            }
            return str_message;

        }
        #region IDisposable Members
        //Implementation of IDisposable

        bool IsDisposed =false;

        public void Dispose()
        {
            // Dispose of all managed resources
            Dispose(true);

            // Ask the system not to call the destructor
            // because it's not needed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the true path releases obj_language and sets IsDisposed. A call with false changes
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            // Be careful not to try to dispose this
            // object twice if the client calls Dispose
            // explicitly and then the Garbage Collector
            // kicks in and calls Dispose again.
            if (!this.IsDisposed)
            {
                // First, check the value if the disposeStatus
                // variable. If it is true, the client explcitly called
                // Dispose() so it is safe to dispose of both
                // managed and unmanaged resources.
                if (disposedStatus)
                {
                    // Release all managed resources by calling the
                    // Dispose method on each and every object
                    if (obj_language != null)
                    {
                        obj_language.Dispose();
                    }
                    obj_language = null;
                    
                    // Remember that you've disposed of all the
                    // managed objects so this code is not repeated.
                    IsDisposed = true;
                }
            }
        }
        // destructor automogically makes a call to Dispose()
        ~userconstants()
        {
            // Passes false so the finalizer leaves obj_language alone.
            Dispose(false);
        }

        #endregion

    }


}
