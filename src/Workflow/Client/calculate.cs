using System;
using Fendetec.Security;
using Fendetec.Util;

namespace Fendetec.Workflow.Client
{
    /// <summary>
    /// Holds the settings used for calculations on a workflow package,
    /// such as the package id and the date check value.
    /// </summary>
    public class calculate : IDisposable
    {
        private karomidb obj_db;
        private user obj_loggedinuser;
        private string package_id = "";
        private string str_databasetype = "";
        private bool IsDisposed;
        private int int_calc;
        private int int_concreate;
        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public calculate()
        {
        }

        /// <summary>
        /// Sets the package id.
        /// </summary>
        public string packageid
        {
            set
            {
                package_id = value;
            }
        }

        
        /// <summary>
        /// Sets the date check value.
        /// </summary>
        public int Checkdate
        {
            set
            {
                // The value is stored as given with no range check, and this class has no getter
                // for it.
                int_calc = value;
            }
        }
        
       
        /// <summary>
        /// Disposes off all the private object variables of this class.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            // Only a call from Dispose() clears the references and marks the object disposed. The
            // finalizer path changes nothing, so a second Dispose() does nothing.
            if (!this.IsDisposed)
            {
                if (disposedStatus == true)
                {
                    obj_loggedinuser = null;
                    obj_db = null;
                    this.IsDisposed = true;
                }
            }
        }
        /// <summary>
        /// Implements a user defined Dispose() function.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // The finalizer would only repeat a Dispose that has already run, so the object is
            // taken off the finalization queue.
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Destructs all the private object variables of this class.
        /// </summary>
        ~calculate()
        {
            Dispose(false);
        }
    }
}
