/*
 * Holds fixed integer codes for order status, payment mode and error results, and turns error
 * codes into text in the current culture. loadlanguage must run first to create the language
 * object that getstatustext reads. Dispose releases that object.
 */
using System;

using Fendetec.Util;
using Fendetec.Security;
using Fendetec.Global;

namespace Fendetec.Portal
{
    public class tenantconstants : IDisposable
    {
        #region variables
        /// <summary>
        /// Null until loadlanguage runs. getstatustext throws on any known code while it is null.
        /// </summary>
        language obj_language = null;
        public const int ORDERSTATUS_CONFIRMED = 1;
        public const int ORDERSTATUS_UNDERREVIEW = 2;
        public const int ORDERSTATUS_CANCELLED = 3;
        public const int PAYMENTMODE_ONLINE = 1;
        public const int PAYMENTMODE_OFFLINE = 2;
        /// <summary>
        /// Error codes passed to getstatustext. The 45001–45005, 5001–5002 and 6001 ranges each map
        /// to one language key.
        /// </summary>
        public const int ORDER_PRODUCTINAVLID = 45001;
        public const int ORDER_PAYMENTTYPEINAVLID = 45002;
        public const int ORDER_NOOFUSERINAVLID = 45003;
        public const int ORDER_TOTALAMOUNTINAVLID = 45004;
        public const int ORDER_NOTEXIST = 45005;
        public const int CURRENCY_FROMDATEALREADYEXISTS = 5001;
        public const int CURRENCY_NOTEXISTS = 5002;
        public const int TENANT_CAPTCHAIMGINVALID = 6001;

        private bool IsDisposed = false;
        #endregion

        /// <summary>
        /// constructor
        /// </summary>
        /// <returns></returns>
        public tenantconstants()
        {
        }
        /// <summary>
        /// load language
        /// </summary>
        /// <returns></returns>
        public void loadlanguage(string str_culture, string str_installdir)
        {
            // An install directory X reads from X\tenant\language\ with the tenant_lang resource
            // name and the given culture. A second call replaces the object without disposing the
            // first.
            obj_language = new language("tenant_lang", str_installdir + "\\tenant\\language\\", str_culture);
        }
        /// <summary>
        /// get status text
        /// </summary>
        /// <returns></returns>
        public string getstatustext(int int_status)
        {
            // An unknown code returns "" without touching the language object, so it is also safe
            // before loadlanguage.
            string str_statustext = "";
            if (int_status == ORDER_PRODUCTINAVLID)
            {
                str_statustext = obj_language.getvalue("ORDER_PRODUCTINAVLID");
            }
            else if (int_status == ORDER_PAYMENTTYPEINAVLID)
            {
                str_statustext = obj_language.getvalue("ORDER_PAYMENTTYPEINAVLID");
            }
            else if (int_status == ORDER_NOOFUSERINAVLID)
            {
                str_statustext = obj_language.getvalue("ORDER_NOOFUSERINAVLID");
            }
            else if (int_status == ORDER_TOTALAMOUNTINAVLID)
            {
                str_statustext = obj_language.getvalue("ORDER_TOTALAMOUNTINAVLID");
            }
            else if (int_status == ORDER_NOTEXIST)
            {
                str_statustext = obj_language.getvalue("ORDER_NOTEXIST");
            }
            else if (int_status == CURRENCY_FROMDATEALREADYEXISTS)
            {
                str_statustext = obj_language.getvalue("CURRENCY_FROMDATEALREADYEXISTS");
            }
            else if (int_status == CURRENCY_NOTEXISTS)
            {
                str_statustext = obj_language.getvalue("CURRENCY_NOTEXISTS");
            }
            else if (int_status == TENANT_CAPTCHAIMGINVALID)
            {
                // This key has a TENANT_LANG_ prefix, unlike the others, which use the constant's
                // own name.
                str_statustext = obj_language.getvalue("TENANT_LANG_CAPTCHAIMGINVALID");
            }
            
            return str_statustext;
        }
        #region destructor
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    // The language object is disposed only on an explicit Dispose; the finalizer
                    // leaves it alone.
                    if (obj_language != null)
                    {
                        obj_language.Dispose();
                    }
                    obj_language = null;
                    IsDisposed = true;
                }
            }
        }
        ~tenantconstants()
        {
            Dispose(false);
        }
        #endregion
    }
}
