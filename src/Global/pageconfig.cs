/*
 * Loads two adminlanguage tag sets for one module and object. loadbymodule fills language from the
 * module id and url from the same id with "url" appended, and loadbyobjecttype first maps an
 * object type to its module id. db and loggedinuser must be set beforehand, because each set is
 * given them. gettext and geturl then read a tag by name from the matching set.
 */
using System;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Global
{
    /// <summary>
    /// Page texts and page addresses of one module item in the logged-in user's language. Both are
    /// language tags (adminlanguage: the item's portal_module_tags over the module's portal_sys_tags
    /// for the user's locale): texts under the module id as object type, addresses under the
    /// module id followed by "url" (for example "2url" for the documents module).
    /// </summary>
    public class pageconfig : IDisposable
    {
        private karomidb obj_db;
        private user obj_user;
        private adminlanguage obj_language;
        private adminlanguage obj_url;
        private bool IsDisposed;

        public pageconfig()
        {
        }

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

        public adminlanguage language
        {
            get { return obj_language; }
        }

        public adminlanguage url
        {
            get { return obj_url; }
        }

        /// <summary>
        /// int_ret carries the result across both calls: a set is loaded only while the result is
        /// still 0. After a failed text load, the url set is created but not loaded, and the first
        /// nonzero code is returned.
        /// </summary>
        private adminlanguage loadtags(string str_moduleid, string str_objectid, ref int int_ret)
        {
            adminlanguage obj_tags = new adminlanguage();
            obj_tags.db = obj_db;
            obj_tags.loggedinuser = obj_user;
            obj_tags.moduleid = str_moduleid;
            obj_tags.objectid = str_objectid;
            if (int_ret == 0)
                int_ret = obj_tags.load();
            return obj_tags;
        }

        public int loadbymodule(string str_moduleid, string str_objectid)
        {
            int int_ret = 0;
            obj_language = loadtags(str_moduleid, str_objectid, ref int_ret);
            // For module "2", this loads the tags of "2" into language and the tags of "2url" into
            // url.
            obj_url = loadtags(str_moduleid + "url", str_objectid, ref int_ret);
            return int_ret;
        }

        public int loadbyobjecttype(string str_objectid, string str_objecttype)
        {
            return loadbymodule(objects.getmoduleid(str_objecttype), str_objectid);
        }

        /// <summary>
        /// Before any load, language is null and an empty string comes back.
        /// </summary>
        public string gettext(string str_name)
        {
            return obj_language == null ? "" : obj_language.getvalue(str_name);
        }

        public string geturl(string str_name)
        {
            return obj_url == null ? "" : obj_url.getvalue(str_name);
        }

        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    // Both sets are disposed here because this object created them in loadtags.
                    if (obj_language != null)
                        obj_language.Dispose();
                    if (obj_url != null)
                        obj_url.Dispose();
                    obj_language = null;
                    obj_url = null;
                    obj_db = null;
                    obj_user = null;
                    IsDisposed = true;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~pageconfig()
        {
            Dispose(false);
        }
    }
}
