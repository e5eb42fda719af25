using System;
using System.Text;
using System.Resources;
using Fendetec.Global;
using System.IO;

namespace Fendetec.Util
{
    /// <summary>
    /// Reads localized strings from one culture's .resources file on disk.
    /// </summary>
    public class language:IDisposable
    {
        private ResourceManager obj_rm;
        private bool IsDisposed = false;

        public language(string str_filename, string str_filepath, string str_culture)
        {
            string str_resourcefilename = "";
            str_resourcefilename = str_filename + "." + str_culture;
            str_filepath = str_filepath.Replace('\\', Path.DirectorySeparatorChar);
            // For example, ("forms", "C:\res", "fr-FR") looks for C:\res\forms.fr-FR.resources.
            // When that file is missing the en-US file is used, and its presence is not checked.
            if (!File.Exists(Path.Combine(str_filepath, str_resourcefilename + ".resources")))
            {
                str_resourcefilename = str_filename + ".en-US";
            }
            obj_rm = ResourceManager.CreateFileBasedResourceManager(str_resourcefilename, str_filepath, null);
        }

        public string getvalue(string str_key)
        {
            // Returns null for a key that is not in the file.
            return obj_rm.GetString(str_key);
        }

        /// <summary>
        /// The finalizer path releases nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    // Release Managed Resources
                    obj_rm.ReleaseAllResources();
                    obj_rm = null;
                    IsDisposed = true;
                }
            }
        }

        public void Dispose()
        {
            // Dispose of resources held by this instance.
            Dispose(true);

            // Suppress finalization of this disposed instance.
            GC.SuppressFinalize(this);
        }

        // The destructor is called by the runtime to free unmanaged resources.
        // The compiler turns this method into a call to Finalize that
        // also calls the base class's finalizer.
        ~language()
        {
            Dispose(false); // Pass false since you don't want to dispose managed objects.
        }
    }
}
