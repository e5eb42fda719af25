/*
 * Collects error details by appending to string fields on every log call rather than replacing
 * them, so repeated calls build a running record. errormessage then joins the source, function
 * name, description and local message into one string. Dispose only sets a flag.
 */
using System;

namespace Fendetec.Global
{
    public class error : IDisposable
    {
        private bool IsDisposed = false;

        private string str_innerexception = "";
        private string str_description = "";
        private string str_source = "";
        private string str_functionname = "";
        private string str_localmessage = "";
        private string str_objectname = "";
        private string str_objecttype = "";

        public string innerexception
        {
            get { return str_innerexception; }
            set { str_innerexception = value; }
        }
        public string description
        {
            get { return str_description; }
            set { str_description = value; }
        }
        public string source
        {
            get { return str_source; }
            set { str_source = value; }
        }
        public string functionname
        {
            get { return str_functionname; }
            set { str_functionname = value; }
        }
        public string objectname
        {
            get { return str_objectname; }
        }
        public string objecttype
        {
            get { return str_objecttype; }
        }
        public string message
        {
            get { return str_localmessage; }
        }

        public string errormessage
        {
            // No separators are added, so source "Db" and function name "Load" give "DbLoad"
            // followed by the description. Inner exception and object details are left out.
            get { return str_source + str_functionname + str_description + str_localmessage; }
        }

        public error()
        {
        }

        public void logexception(Exception e, string str_functioname, string str_sql)
        {
            // Each call appends, so logging "A" and then "B" leaves the function name "AB".
            functionname += str_functioname;
            source += e.Source;
            description = description + e.Message;
            // A null InnerException adds nothing here, because string concatenation treats null as
            // empty.
            innerexception = innerexception + e.InnerException;
        }

        public void logexception(string str_number, string str_source, string str_description, string str_sql)
        {
            source += str_source;
            // The number and description are joined directly. A single space separates only the
            // SQL text.
            description = description + str_number + str_description + " " + str_sql;
        }

        public void logobject(string objectname, string objecttype)
        {
            // These fields have no setters, so appending here is the only way to change them.
            str_objectname += objectname;
            str_objecttype += objecttype;
        }

        public void logmessage(string str_message)
        {
            str_localmessage += str_message;
        }

        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    // Only the explicit Dispose path sets the flag. The finalizer passes false and
                    // leaves it unchanged.
                    IsDisposed = true;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        ~error()
        {
            Dispose(false);
        }
    }
}
