/*
 * Reads the portal's language list, and reads or sets the logged-in user's language_id in
 * portal_user. Each method needs db set, and the two user methods also need loggedinuser, whose
 * user_kid selects the row. Methods return the database layer's code; exceptions are logged and -1
 * is returned.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using Fendetec.Security;
using Fendetec.Util;

namespace Fendetec.Portal
{
    public class portallanguage : IDisposable
    {
        karomidb obj_db;
        user obj_user;
        bool IsDisposed;

        public karomidb db
        {
            get { return this.obj_db; }
            set { this.obj_db = value; }
        }

        public user loggedinuser
        {
            get { return this.obj_user; }
            set { this.obj_user = value; }
        }

        public portallanguage() { }

        /// <summary>
        /// function to get the languages 
        /// </summary>
        /// <param name="obj_dataset"></param>
        /// <returns></returns>
        public int getportallanguages(out DataSet obj_dataset)
        {
            int int_return = -1;
            string str_select = "";
            obj_dataset = null;

            try
            {
                // Languages come from defaultdb, ordered by locale_name, while the user rows come
                // from sessiondb.
                str_select = "select locale_id,language_name,country,locale_name,folder_name,user_culture from " + this.obj_db.defaultdb + "portal_languages " + this.obj_db.nolock + " order by locale_name";
                int_return = this.obj_db.GetDataSet(str_select, out obj_dataset);
            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Portal.portallanguage.getportallanguages()", str_select);
            }
            return int_return;
        }

        /// <summary>
        /// function to get the logged in user language
        /// </summary>
        /// <param name="str_languageid"></param>
        /// <returns></returns>
        public int getloggedinuserlang(out string str_languageid)
        {
            int int_return = -1;
            string str_select = "";
            str_languageid = "";

            try
            {
                str_select = "select language_id from " + this.obj_db.sessiondb + "portal_user" + this.obj_db.nolock + " where user_kid = '" + this.obj_user.user_kid + "' ";
                // The single value read is written to str_languageid, which stays empty if the
                // query throws.
                int_return = this.obj_db.GetSingleValue(str_select,0, out str_languageid);
            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Portal.portallanguage.getportallanguages()", str_select);
            }
            return int_return;
        }

        /// <summary>
        /// function to set the user preferred language
        /// </summary>
        /// <param name="str_languageid"></param>
        /// <returns></returns>
        public int setportallanguage(string str_languageid)
        {
            int int_return = -1;
            string str_query = "";
            try
            {
                // Returns 3001 when the id fails validation. Otherwise the id is written, with
                // quotes doubled, to the logged-in user's row only.
                if (!glbfunctions.ValidateParameter(str_languageid, true, true, false, 4))
                    return 3001;

                str_query = "update " + this.obj_db.sessiondb + "portal_user" + this.obj_db.rowlock + " set language_id = '" + str_languageid.Replace("'", "''") + "' where user_kid = '" + this.obj_user.user_kid + "' ";
                int_return = this.obj_db.Execute(str_query);
            }
            catch (Exception ex)
            {
                // log the exception to handle the exception thrown in  the catch block
                errorlogger.logerror(ex);
            }
            return int_return;
        }

        //disposesection
        public void Dispose()//(overlaoded::Main Dispose Function)
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the true call clears the references; the finalizer's false call changes nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    this.obj_user = null;
                    this.obj_db = null;                  
                    this.IsDisposed = true;
                }
            }
        }

        ~portallanguage()
        {
            this.Dispose(false);
        }
    }

}
