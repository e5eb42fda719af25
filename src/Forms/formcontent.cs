/*
 * Wraps the add, update and trash operations on form data records. Each public call builds a new
 * updateform, gives it the db and loggedinuser set on this object, forwards its arguments and
 * returns that helper's integer result. Any exception is logged through db and turned into -1, and
 * the helper is disposed on both the success and the failure path. db must be set before any call,
 * because the error path logs through it.
 */
using Fendetec.Security;
using Fendetec.Util;
using System;
using System.Xml;

namespace Fendetec.Forms
{
    public class formcontent:IDisposable
    {
        /// <summary>
        /// Handed to every updateform and used for error logging; Dispose only drops this reference
        /// and never disposes the object.
        /// </summary>
        private karomidb obj_db;
        private user obj_user;

        /// <summary>
        /// Set to true only by Dispose(true); no other member of this class reads it except
        /// Dispose.
        /// </summary>
        public bool IsDisposed = false;

        public karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }


        public user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }

        public formcontent()
        {

        }

        /// <summary>
        /// function to update the form field
        /// </summary>
        public int update(string str_formversionid, ref XmlDocument obj_xmldoc, string str_formdataid)
        {
            updateform obj_formupdate = null;
            int int_retval=0;
            try
            {
                // Each call builds its own helper, so db and loggedinuser are the only state
                // shared between calls.
                obj_formupdate = new updateform();
                obj_formupdate.db = obj_db;
                obj_formupdate.loggedinuser = obj_user;
                // The document is passed by ref, so if updateform assigns a new XmlDocument the
                // caller sees it.
                int_retval = obj_formupdate.update(str_formversionid, ref obj_xmldoc, str_formdataid);
                obj_formupdate.Dispose();
                // Clearing the reference here makes the finally block skip a second Dispose after
                // a successful call.
                obj_formupdate = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Forms.formcontent.update", "");
                // -1 marks a thrown exception; any other value is exactly what updateform
                // returned.
                int_retval=-1;
            }
            finally
            {
                // The reference is still set only when an exception was thrown before the success
                // path cleared it, so the helper is released on failure too.
                if (obj_formupdate != null)
                {
                    obj_formupdate.Dispose();
                }
                obj_formupdate = null;
            }
            return int_retval;
        }

        /// <summary>
        /// function to add the form data
        /// </summary>
        public int add(string str_formversionid, ref XmlDocument obj_xmldoc, out string str_formdataid)
        {
            // An out parameter must be assigned on every path, and the catch block does not assign
            // it.
            str_formdataid = "";
            updateform obj_formupdate = null;
            int int_retval=0;
            try
            {
                obj_formupdate = new updateform();
                obj_formupdate.db = obj_db;
                obj_formupdate.loggedinuser = obj_user;
                int_retval=obj_formupdate.add(str_formversionid, ref obj_xmldoc, out str_formdataid);
                obj_formupdate.Dispose();
                obj_formupdate = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Forms.formcontent.add", "");
                int_retval = -1;
            }
            finally
            {
                if (obj_formupdate != null)
                {
                    obj_formupdate.Dispose();
                }
                obj_formupdate = null;
            }
            return int_retval;
        }

        /// <summary>
        /// function to delete the form valu
        /// </summary>
        public int trash(string str_formversionid, string str_formdataid)
        {
            updateform obj_formupdate = null;
            int int_retval = 0;
            try
            {
                obj_formupdate = new updateform();
                obj_formupdate.db = obj_db;
                obj_formupdate.loggedinuser = obj_user;
                // trash forwards only the two ids; it takes no XML document.
                int_retval = obj_formupdate.trash(str_formversionid, str_formdataid);
                obj_formupdate.Dispose();
                obj_formupdate = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Forms.formcontent.delete", "");
                int_retval = -1;
            }
            finally
            {
                if (obj_formupdate != null)
                {
                    obj_formupdate.Dispose();
                }
                obj_formupdate = null;
            }
            return int_retval;
        }

        #region IDisposable Members

        /// <summary>
        /// Only an explicit Dispose call drops the references and sets IsDisposed; the finalizer
        /// path changes nothing, and a repeated call returns at once.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_db = null;
                    obj_user = null;
                    this.IsDisposed = true;
                }
            }
        }
        public void Dispose()
        {

            Dispose(true);

            // Stops the finalizer from running once Dispose has already been called.
            GC.SuppressFinalize(this);
        }
        ~formcontent()
        {

            Dispose(false);
        }
        #endregion
    }
}
