/*
 * Holds the helpers that a document object shares with its children: a page configuration, a
 * security object and an optional event adapter loaded by reflection. Callers set db and
 * loggedinuser first, then call loadassociated, loadsecurity and loadassembly as needed. Each load
 * copies those two values into the helper it creates, so changing them later does not reach
 * helpers already built. A load reports a caught exception as -1 after logging it through db.
 * Dispose releases the three helpers and drops the db and user references.
 */
using System;
using Fendetec.Util;
using Fendetec.Security;
using Fendetec.Global;
using Fendetec.Application;

namespace Fendetec.DMS.SqlStorage
{
    public class dmsassociated
    {
        private karomidb obj_db;
        private user obj_user;
        private dmssecurity obj_security;
        private IDMSevents obj_dmsevents;
        private pageconfig obj_pageconfig;
        /// <summary>
        /// Set only by an explicit Dispose, so a second Dispose call skips the release block.
        /// </summary>
        private bool IsDisposed = false;

        public dmsassociated()
        {
        }

        public karomidb db
        {
            get
            {
                return obj_db;
            }
            set
            {
                obj_db = value;
            }
        }

        public user loggedinuser
        {
            get
            {
                return obj_user;
            }
            set
            {
                obj_user = value;
            }
        }

        public pageconfig pageconfig
        {
            get
            {
                return obj_pageconfig;
            }
        }

        public IDMSevents dmsevents
        {
            get
            {
                return obj_dmsevents;
            }
        }

        public dmssecurity dmssecurity
        {
            get
            {
                return obj_security;
            }
        }

        /// <summary>
        /// Builds the page configuration at most once. While obj_pageconfig is already set, or when
        /// the object id is null or empty, nothing happens and 0 is returned. Otherwise the result
        /// is whatever loadbyobjecttype returns.
        /// </summary>
        public int loadassociated(string str_objectid, string str_objecttype)
        {
            int result = 0;

            try
            {
                if (obj_pageconfig == null && str_objectid != "" && str_objectid != null )
                {
                    // The config is stored before it loads, so if loadbyobjecttype fails or
                    // throws, obj_pageconfig stays non-null and later calls do not retry the load.
                    obj_pageconfig = new pageconfig();
                    obj_pageconfig.db = obj_db;
                    obj_pageconfig.loggedinuser = obj_user;
                    result = obj_pageconfig.loadbyobjecttype(str_objectid, str_objecttype);
                }
            }
            catch(Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.dmsassociated.loadassociated", "");
                result = -1;
            }                               
            return result;
        }
       
        /// <summary>
        /// Only hasassembly == 1 loads an adapter; any other value leaves dmsevents as it is and
        /// returns 0. If invokeadapter yields null, the first property set throws, the catch
        /// returns -1 and obj_dmsevents is left null.
        /// </summary>
        public int loadassembly(int hasassembly, string assemblypath, string typename)
        {
            int result = 0;

            try
            {
                if (hasassembly == 1)
                {
                    obj_dmsevents = invokeadapter(assemblypath, typename);
                    obj_dmsevents.Logenabled = true;
                    obj_dmsevents.source = obj_db.source;
                    obj_dmsevents.loggedinuser = obj_user;
                    obj_dmsevents.db = obj_db;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.dmsassociated.loadassociated", "");
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// Resolves the stored path through placeholder.formatassemblypath and disposes the helper
        /// before loading. It then loads the assembly from the resolved file and creates typename
        /// with its public parameterless constructor. The `as` cast gives null when the type is
        /// missing or does not implement IDMSevents.
        /// </summary>
        private IDMSevents invokeadapter(string assemblypath, string typename)
        {
            string formattedassemblypath = "";
            placeholder obj_placeholder = new placeholder();
            obj_placeholder.loggedinuser = obj_user;
            obj_placeholder.db = obj_db;
            obj_placeholder.formatassemblypath(assemblypath, out formattedassemblypath);
            obj_placeholder.Dispose();

            System.Reflection.Assembly assembly = System.Reflection.Assembly.LoadFrom(formattedassemblypath);
            return assembly.CreateInstance(typename) as IDMSevents;
        }

        /// <summary>
        /// Replaces obj_security with a new instance on every call and gives it a back-reference to
        /// this object. The result starts at -1 and becomes 0 only after all four assignments
        /// succeed.
        /// </summary>
        public int loadsecurity()
        {
            int result = -1;

            try
            {
                obj_security = new dmssecurity();
                obj_security.db = obj_db;
                obj_security.loggedinuser = obj_user;
                obj_security.dmsassociated = this;
                result = 0;
            }
            catch (Exception ex)
            {                
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.dmsassociated.loadsecurity", "");
                result = -1;
            }                       
            return result;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);            
        }

        /// <summary>
        /// With true, releases pageconfig, security and events in that order, then clears the
        /// references. With false, as called from the finalizer, nothing is touched.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    if (obj_pageconfig != null) { obj_pageconfig.Dispose(); }
                    obj_pageconfig = null;
                    if (obj_security != null) { obj_security.Dispose(); }
                    obj_security = null;
                    if (obj_dmsevents != null) { obj_dmsevents.Dispose(); }
                    obj_dmsevents = null;
                    obj_user = null;
                    obj_db = null;
                    IsDisposed = true;
                }
            }
        }

        ~dmsassociated()
        {
            Dispose(false);
        }

    }
}
