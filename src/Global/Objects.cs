/*
 * Looks up design-time objects and their parameter lists for the portal's modules, keyed by string
 * object type codes. Public entry points such as getallobjects, getobject, getparameters,
 * getindexparameters and getimportparameters compare the type code against fixed strings and pass
 * the call to one private helper, returning that helper's int result and DataSet. Some helpers
 * create a module component, hand it this instance's db and loggedinuser, call it, then dispose
 * it; others build SQL against obj_db directly. Both db and loggedinuser must be set before any
 * lookup. The static helpers getmoduleid, formatdata and getdmsversionno turn stored codes into
 * module ids and display text.
 */
using System;
using System.Data;
using System.Xml;
using Fendetec.Util;
using Fendetec.Forms;
using Fendetec.Workflow;
using Fendetec.DMS;
using Fendetec.Application;
using Fendetec.Messaging;
using Fendetec.Security;
using Fendetec.Global;
using Fendetec.Application.Screen;
namespace Fendetec.Global
{
    /// <summary>
    /// Holds one database handle and one user and passes both to every component it creates, so all
    /// lookups made through one instance run against the same connection and user.
    /// </summary>
    public class objects : IDisposable
    {
        /// <summary>
        /// Database handle for every query and for each component built here; many methods read
        /// defaultdb, configdb and nolock from it, so they throw if it is null.
        /// </summary>
        private Fendetec.Util.karomidb obj_db;
        /// <summary>
        /// Current user passed to each component; getformparameters also reads its localeid to pick
        /// a translated display-name column.
        /// </summary>
        private user obj_user;
        #region Constructor
        /// <summary>
        /// Leaves db and loggedinuser null, so both properties must be assigned before any lookup
        /// method is called.
        /// </summary>
        public objects()
        {
        }
        #endregion
        /// <summary>
        /// Plain pass-through to obj_db. Components created later get whatever value is here at the
        /// time of the call.
        /// </summary>
        public Fendetec.Util.karomidb db
        {
            set
            {
                this.obj_db = value;
            }
            get
            {
                return this.obj_db;
            }
        }
        /// <summary>
        /// Plain pass-through to obj_user. It is handed to each component and read when form
        /// parameter names are localized.
        /// </summary>
        public Fendetec.Security.user loggedinuser
        {
            set
            {
                this.obj_user = value;
            }
            get
            {
                return this.obj_user;
            }
        }
        #region Return Dataset of all Objects
        /// <summary>
        /// Returns every object of one type by comparing the code against a fixed list and calling
        /// the matching helper. Each code can match one branch only, so exactly one helper runs. An
        /// unlisted code, or null, matches no branch, so the result stays -1 and the DataSet stays
        /// null. For example, "2006" goes to getcontenttypeobjects and "2401" goes to
        /// getexternalasse_objects.
        /// </summary>
        public int getallobjects(string str_objecttype, out DataSet obj_objectds)
        {
            // The out parameter must be assigned before any branch can return, so it starts as
            // null and only a helper replaces it.
            obj_objectds = null;
            int int_result = -1;
            try
            {
                if (str_objecttype == "1702")
                {
                    int_result = this.getformobjects(out obj_objectds);
                }
                else if (str_objecttype == "9001")
                {
                    int_result = this.getwfobjects(out obj_objectds);
                }
                else if (str_objecttype == "2001")
                {
                    int_result = this.getrepositoryobjects(out obj_objectds);
                }
                else if (str_objecttype == "2006")
                {
                    int_result = this.getcontenttypeobjects(out obj_objectds);
                }
                else if (str_objecttype == "2201")
                {
                    int_result = this.getemailobjects(out obj_objectds);
                }
                else if (str_objecttype == "2101")
                {
                    int_result = this.getviewobjects(out obj_objectds);
                }
                else if (str_objecttype == "2104")
                {
                    int_result = this.getsearchobjects(out obj_objectds);
                }
                else if (str_objecttype == "2109")
                {
                    int_result = this.getscreenobjects(out obj_objectds);
                }
                else if (str_objecttype == "2401")
                {
                    int_result = this.getexternalasse_objects(out obj_objectds);
                }
                else if (str_objecttype == "2403")
                {
                    int_result = this.getexternalservice_objects(out obj_objectds);
                }
                else if (str_objecttype == "2601")
                {
                    // Unlike most branches, the helper for "2601" and the helper for "2006" log
                    // failures themselves and do not rethrow, so in those cases this method
                    // returns -1 normally.
                    int_result = this.getsearch_objects(out obj_objectds);
                }
            }
            catch (Exception e)
            {
                // Failures are logged once here and then rethrown with the original stack trace. A
                // helper that already logged and rethrew causes a second log entry.
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            return int_result;
        }
        #endregion
        #region Return Dataset of an Object
        /// <summary>
        /// Returns one object of a given type. It dispatches like getallobjects, but over a partly
        /// different set of codes: "25" is accepted here and routed to extviewsql, while "2006",
        /// "2401", "2403" and "2601" are not handled and leave -1 with a null DataSet.
        /// </summary>
        public int getobject(string str_objectid, string str_objecttype, out DataSet obj_dataset)
        {
            int int_result = -1;
            obj_dataset = null;
            try
            {
                if (str_objecttype == "1702")
                {
                    int_result = this.getformobject(str_objectid, out obj_dataset);
                }
                else if (str_objecttype == "9001")
                {
                    int_result = this.getwfobject(str_objectid, out obj_dataset);
                }
                else if (str_objecttype == "2001")
                {
                    int_result = this.getrepositoryobject(str_objectid, out obj_dataset);
                }
                else if (str_objecttype == "25")
                {
                    // Only this single-object lookup accepts "25"; getallobjects has no branch for
                    // it.
                    int_result = this.getextviewobject(str_objectid, out obj_dataset);
                }
                else if (str_objecttype == "2201")
                {
                    int_result = this.getemailobject(str_objectid, out obj_dataset);
                }
                else if (str_objecttype == "2101")
                {
                    int_result = this.getviewobject(str_objectid, out obj_dataset);
                }
                else if (str_objecttype == "2104")
                {
                    int_result = this.getsearchobject(str_objectid, out obj_dataset);
                }
                else if (str_objecttype == "2109")
                {
                    int_result = this.getscreenobject(str_objectid, out obj_dataset);
                }
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            return int_result;
        }
        /// <summary>
        /// Every single-object helper below follows the same steps: create the component, copy
        /// obj_db and obj_user into it, call getobject with the id, then dispose it. Only the
        /// component type differs, here karomiforms.
        /// </summary>
        private int getformobject(string str_objectid, out DataSet obj_formds)
        {
            obj_formds = null;
            int int_result = -1;
            Fendetec.Forms.karomiforms obj_forms = new Fendetec.Forms.karomiforms();
            try
            {
                // The handle and the user are assigned before getobject because the component
                // reads them during the call.
                obj_forms.db = this.obj_db;
                obj_forms.loggedinuser = this.obj_user;
                int_result = obj_forms.getobject(str_objectid, out obj_formds);
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            // Dispose runs after a successful call. The result and DataSet were already copied
            // into this method's locals, so disposing the component does not affect what is
            // returned.
            obj_forms.Dispose();
            obj_forms = null;
            return int_result;
        }
        /// <summary>
        /// Same sequence as getformobject, using a Workflow.definition component.
        /// </summary>
        private int getwfobject(string str_objectid, out DataSet obj_wfds)
        {
            obj_wfds = null;
            int int_result = -1;
            Fendetec.Workflow.definition obj_wfdefinition = new Fendetec.Workflow.definition();
            try
            {
                obj_wfdefinition.db = this.obj_db;
                obj_wfdefinition.loggedinuser = this.obj_user;
                int_result = obj_wfdefinition.getobject(str_objectid, out obj_wfds);
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            obj_wfdefinition.Dispose();
            obj_wfdefinition = null;
            return int_result;
        }
        /// <summary>
        /// Same sequence as getformobject, using a DMS.adminrepository component.
        /// </summary>
        private int getrepositoryobject(string str_objectid, out DataSet obj_repds)
        {
            obj_repds = null;
            int int_result = -1;
            Fendetec.DMS.adminrepository obj_repository = new Fendetec.DMS.adminrepository();
            try
            {
                obj_repository.db = this.obj_db;
                obj_repository.loggedinuser = this.obj_user;
                int_result = obj_repository.getobject(str_objectid, out obj_repds);
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            obj_repository.Dispose();
            obj_repository = null;
            return int_result;
        }
        /// <summary>
        /// Same sequence as getformobject, using a Messaging.emailtemplate component.
        /// </summary>
        private int getemailobject(string str_objectid, out DataSet obj_emailds)
        {
            obj_emailds = null;
            int int_result = -1;
            Fendetec.Messaging.emailtemplate obj_email = new Fendetec.Messaging.emailtemplate();
            try
            {
                obj_email.db = this.obj_db;
                obj_email.loggedinuser = this.obj_user;
                int_result = obj_email.getobject(str_objectid, out obj_emailds);
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            obj_email.Dispose();
            obj_email = null;
            return int_result;
        }
        /// <summary>
        /// Same sequence as getformobject, using an Application.view component.
        /// </summary>
        private int getviewobject(string str_objectid, out DataSet obj_viewds)
        {
            obj_viewds = null;
            int int_result = -1;
            Fendetec.Application.view obj_view = new Fendetec.Application.view();
            try
            {
                obj_view.db = this.obj_db;
                obj_view.loggedinuser = this.obj_user;
                int_result = obj_view.getobject(str_objectid, out obj_viewds);
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            obj_view.Dispose();
            obj_view = null;
            return int_result;
        }
        /// <summary>
        /// Same sequence as getformobject, using an Application.search component.
        /// </summary>
        private int getsearchobject(string str_objectid, out DataSet obj_searchds)
        {
            obj_searchds = null;
            int int_result = -1;
            Fendetec.Application.search obj_search = new Fendetec.Application.search();
            try
            {
                obj_search.db = this.obj_db;
                obj_search.loggedinuser = this.obj_user;
                int_result = obj_search.getobject(str_objectid, out obj_searchds);
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            obj_search.Dispose();
            obj_search = null;
            return int_result;
        }
        /// <summary>
        /// Same sequence as getformobject, using an Application.Screen.screen component.
        /// </summary>
        private int getscreenobject(string str_objectid, out DataSet obj_screends)
        {
            obj_screends = null;
            int int_result = -1;
            Fendetec.Application.Screen.screen obj_screen = new Fendetec.Application.Screen.screen();
            try
            {
                obj_screen.db = this.obj_db;
                obj_screen.loggedinuser = this.obj_user;
                int_result = obj_screen.getobject(str_objectid, out obj_screends);
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            obj_screen.Dispose();
            obj_screen = null;
            return int_result;
        }
        /// <summary>
        /// Same sequence as getformobject, using an Application.extviewsql component. It is reached
        /// only through the "25" branch of getobject.
        /// </summary>
        private int getextviewobject(string str_objectid, out DataSet obj_extviewds)
        {
            obj_extviewds = null;
            int int_result = -1;
            Fendetec.Application.extviewsql obj_extview = new Fendetec.Application.extviewsql();
            try
            {
                obj_extview.db = this.obj_db;
                obj_extview.loggedinuser = this.obj_user;
                int_result = obj_extview.getobject(str_objectid, out obj_extviewds);
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            obj_extview.Dispose();
            obj_extview = null;
            return int_result;
        }
        #endregion
        #region "Return Type Helper functions"
        /// <summary>
        /// The list helpers mirror the single-object helpers but call getallobjects on the
        /// component, with no id. Each one logs and rethrows on failure, except
        /// getcontenttypeobjects and getsearch_objects.
        /// </summary>
        private int getformobjects(out DataSet obj_formds)
        {
            obj_formds = null;
            int int_result = -1;
            Fendetec.Forms.karomiforms obj_forms = new Fendetec.Forms.karomiforms();
            try
            {
                obj_forms.db = this.obj_db;
                obj_forms.loggedinuser = this.obj_user;
                int_result = obj_forms.getallobjects(out obj_formds);
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            obj_forms.Dispose();
            obj_forms = null;
            return int_result;
        }
        private int getwfobjects(out DataSet obj_wfds)
        {
            obj_wfds = null;
            int int_result = -1;
            Fendetec.Workflow.definition obj_wfdefinition = new Fendetec.Workflow.definition();
            try
            {
                obj_wfdefinition.db = this.obj_db;
                obj_wfdefinition.loggedinuser = this.obj_user;
                int_result = obj_wfdefinition.getallobjects(out obj_wfds);
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            obj_wfdefinition.Dispose();
            obj_wfdefinition = null;
            return int_result;
        }
        private int getrepositoryobjects(out DataSet obj_repositoryds)
        {
            obj_repositoryds = null;
            int int_result = -1;
            Fendetec.DMS.adminrepository obj_repository = new Fendetec.DMS.adminrepository();
            try
            {
                obj_repository.db = this.obj_db;
                obj_repository.loggedinuser = this.obj_user;
                int_result = obj_repository.getallobjects(out obj_repositoryds);
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            obj_repository.Dispose();
            obj_repository = null;
            return int_result;
        }
        /// <summary>
        /// Lists content types. Here the component is created inside the try block, and a failure
        /// is only logged through obj_db.logerror under this method's name. Nothing is rethrown, so
        /// the caller sees the result still at -1.
        /// </summary>
        private int getcontenttypeobjects(out DataSet obj_conttypeds)
        {
            obj_conttypeds = null;
            int int_result = -1;
            try
            {
                Fendetec.DMS.contenttype obj_contenttype = new Fendetec.DMS.contenttype();
                obj_contenttype.db = this.obj_db;
                obj_contenttype.loggedinuser = this.obj_user;
                int_result = obj_contenttype.getallobjects(out obj_conttypeds);
                // This is reached only if getallobjects returned without throwing.
                obj_contenttype.Dispose();
            }
            catch (Exception e)
            {
                // The log call passes an empty SQL text because no SQL is built in this method.
                this.obj_db.logerror(e, "Fendetec.Global.objects.getcontenttypeobjects", "");
            }
            return int_result;
        }
        private int getemailobjects(out DataSet obj_emailds)
        {
            obj_emailds = null;
            int int_result = -1;
            Fendetec.Messaging.emailtemplate obj_email = new Fendetec.Messaging.emailtemplate();
            try
            {
                obj_email.db = this.obj_db;
                obj_email.loggedinuser = this.obj_user;
                int_result = obj_email.getallobjects(out obj_emailds);
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            obj_email.Dispose();
            obj_email = null;
            return int_result;
        }
        private int getviewobjects(out DataSet obj_viewds)
        {
            obj_viewds = null;
            int int_result = -1;
            Fendetec.Application.view obj_view = new Fendetec.Application.view();
            try
            {
                obj_view.db = this.obj_db;
                obj_view.loggedinuser = this.obj_user;
                int_result = obj_view.getallobjects(out obj_viewds);
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            obj_view.Dispose();
            obj_view = null;
            return int_result;
        }
        private int getsearchobjects(out DataSet obj_searchds)
        {
            obj_searchds = null;
            int int_result = -1;
            Fendetec.Application.search obj_search = new Fendetec.Application.search();
            try
            {
                obj_search.db = this.obj_db;
                obj_search.loggedinuser = this.obj_user;
                int_result = obj_search.getallobjects(out obj_searchds);
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            obj_search.Dispose();
            obj_search = null;
            return int_result;
        }
        private int getscreenobjects(out DataSet obj_screends)
        {
            obj_screends = null;
            int int_result = -1;
            Fendetec.Application.Screen.screen obj_screen = new Fendetec.Application.Screen.screen();
            try
            {
                obj_screen.db = this.obj_db;
                obj_screen.loggedinuser = this.obj_user;
                int_result = obj_screen.getallobjects(out obj_screends);
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            obj_screen.Dispose();
            obj_screen = null;
            return int_result;
        }
        /// <summary>
        /// Lists objects through Handlers.assetprocessor. It uses the same pattern as the other
        /// list helpers and is reached only through the "2401" branch of getallobjects.
        /// </summary>
        private int getexternalasse_objects(out DataSet obj_processords)
        {
            obj_processords = null;
            int int_result = -1;
            Fendetec.Handlers.assetprocessor obj_processor = new Fendetec.Handlers.assetprocessor();
            try
            {
                obj_processor.db = this.obj_db;
                obj_processor.loggedinuser = this.obj_user;
                int_result = obj_processor.getallobjects(out obj_processords);
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            obj_processor.Dispose();
            obj_processor = null;
            return int_result;
        }
        /// <summary>
        /// Lists objects through Handlers.externalwebservice for the "2403" code.
        /// </summary>
        private int getexternalservice_objects(out DataSet obj_processords)
        {
            obj_processords = null;
            int int_result = -1;
            Fendetec.Handlers.externalwebservice obj_processor = new Fendetec.Handlers.externalwebservice();
            try
            {
                obj_processor.db = this.obj_db;
                obj_processor.loggedinuser = this.obj_user;
                int_result = obj_processor.getallobjects(out obj_processords);
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            obj_processor.Dispose();
            obj_processor = null;
            return int_result;
        }
        /// <summary>
        /// Lists objects through Search.searchadapters for the "2601" code. On failure the
        /// exception is logged with errorlogger and swallowed, so the caller gets -1 normally and
        /// no exception.
        /// </summary>
        private int getsearch_objects(out DataSet obj_adaptersds)
        {
            obj_adaptersds = null;
            int int_result = -1;
            Fendetec.Search.searchadapters obj_adapters = new Fendetec.Search.searchadapters();
            try
            {
                obj_adapters.db = this.obj_db;
                obj_adapters.loggedinuser = this.obj_user;
                int_result = obj_adapters.getallobjects(out obj_adaptersds);
                // Disposal happens inside the try block, after getallobjects has returned.
                obj_adapters.Dispose();
                obj_adapters = null;
            }
            catch (Exception e)
            {
                // There is no rethrow here, unlike most helpers in this class.
                Fendetec.Util.errorlogger.logerror(e);
            }
            return int_result;
        }
        #endregion      
        #region "Request Parameter functions"
        /// <summary>
        /// This is used for for fetching request parameters of object_type based on the object_type and object_id.
        /// </summary>
        /// <param name="str_objectid"></param>
        /// <param name="object_type"></param>
        /// <param name="module_id"></param>
        /// <param name="obj_objectds"></param>
        public int getrequestparameters(string str_objectid, string object_type, string module_id, string str_requestid, bool bool_systemparameters, out DataSet obj_objectds)
        {
            // The parameter set depends only on object_type and str_objectid: "1702", "9001",
            // "2001", "25" and "2109" have their own queries. "0005", "0004" and any other code
            // all go to getuserparameters, which filters by type alone. Unlike getparameters, this
            // method has no "2101" branch, so "2101" reaches getuserparameters here.
            obj_objectds = null;
            int int_result = -1;
            try
            {
                if (object_type == "1702")
                {
                    int_result = this.getformparameters(str_objectid, object_type, out obj_objectds);
                }
                else if (object_type == "9001")
                {
                    int_result = this.getwfparameters(str_objectid, object_type, out obj_objectds);
                }
                else if (object_type == "2001")
                {
                    int_result = this.getrepositoryparameters(str_objectid, object_type, out obj_objectds);
                }
                else if (object_type == "25")
                {
                    int_result = this.getextdataparameters(str_objectid, object_type, out obj_objectds);
                }
                else if (object_type == "0005")
                {
                    // Same call as the final else branch, so removing this branch would not change
                    // the result for "0005".
                    int_result = this.getuserparameters(object_type, out obj_objectds);
                }
                else if (object_type == "0004")
                {
                    int_result = this.getuserparameters(object_type, out obj_objectds);
                }
                else if (object_type == "2109")
                {
                    // Screen parameters are keyed by the screen id alone, so object_type is not
                    // passed on.
                    int_result = this.getscreenparameters(str_objectid, out obj_objectds);
                }
                else
                {
                    int_result = this.getuserparameters(object_type, out obj_objectds);
                }
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            return int_result;
        }
        /// <summary>
        /// This is used for for fetching request parameters of object_type based on the object_type and object_id.
        /// </summary>
        /// <param name="str_objectid"></param>
        /// <param name="object_type"></param>
        /// <param name="obj_objectds"></param>      
        public int getparameters(string str_objectid, string object_type, out DataSet obj_objectds)
        {
            // Same dispatch as getrequestparameters, with one addition: "2101" goes to
            // getviewparameters, which reads the parameters attached to a specific view. Every
            // code without its own branch, including null, falls to getuserparameters. That helper
            // binds object_type as a value, so a null code reaches the query.
            obj_objectds = null;
            int int_result = -1;
            try
            {
                if (object_type == "1702")
                {
                    int_result = this.getformparameters(str_objectid, object_type, out obj_objectds);
                }
                else if (object_type == "9001")
                {
                    int_result = this.getwfparameters(str_objectid, object_type, out obj_objectds);
                }
                else if (object_type == "2001")
                {
                    int_result = this.getrepositoryparameters(str_objectid, object_type, out obj_objectds);
                }
                else if (object_type == "25")
                {
                    int_result = this.getextdataparameters(str_objectid, object_type, out obj_objectds);
                }
                else if (object_type == "0005")
                {
                    int_result = this.getuserparameters(object_type, out obj_objectds);
                }
                else if (object_type == "0004")
                {
                    int_result = this.getuserparameters(object_type, out obj_objectds);
                }
                else if (object_type == "2109")
                {
                    int_result = this.getscreenparameters(str_objectid, out obj_objectds);
                }
                else if (object_type == "2101")
                {
                    // This is the only entry point in the class that routes to getviewparameters,
                    // apart from getinputparameters, which reaches it only when it falls through
                    // to this method.
                    int_result = this.getviewparameters(str_objectid, object_type, out obj_objectds);
                }
                else
                {
                    int_result = this.getuserparameters(object_type, out obj_objectds);
                }
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            return int_result;
        }
        /// <summary>
        /// This is used for fetching the index parameters of object_type based on the object_type and object_id.
        /// </summary>
        /// <param name="str_objectid"></param>
        /// <param name="object_type"></param>
        /// <param name="obj_objectds"></param>
        public int getindexparameters(string str_objectid, string object_type, out DataSet obj_objectds)
        {
            // Returns the index-style column set, which adds isrepeat, parent, isidfield and
            // classificationname. Only "1702", "9001", "2006" and "2001" are handled; any other
            // code leaves -1 and a null DataSet.
            obj_objectds = null;
            int int_result = -1;
            try
            {
                if (object_type == "1702")
                {
                    int_result = this.getformindexparameters(str_objectid, object_type, out obj_objectds);
                }
                else if (object_type == "9001")
                {
                    int_result = this.getwfindexparameters(str_objectid, object_type, out obj_objectds);
                }
                else if (object_type == "2006")
                {
                    // Index parameters for "2006" come from form versions listed under the content
                    // type id. The system-parameter half of the other index queries is not
                    // included here.
                    int_result = this.getcontenttypeindexparameters(str_objectid, object_type, out obj_objectds);
                }
                else if (object_type == "2001")
                {
                    int_result = this.getrepositoryindexparameters(str_objectid, object_type, out obj_objectds);
                }
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            return int_result;
        }
        /// <summary>
        /// This is used for getting input parameters based on the object type and object id.
        /// </summary>
        /// <param name="str_objectid"></param>
        /// <param name="object_type"></param>
        /// <param name="obj_objectds"></param>
        public int getinputparameters(string str_objectid, string object_type, out DataSet obj_objectds)
        {
            // Input parameters come from component logic for two codes and from the plain
            // parameter query otherwise. For "2104" a search is loaded by id and asked for its
            // screen parameters. For "2101" a clientview is loaded by id and asked for its input
            // parameters. Every other code is passed to getparameters unchanged.
            obj_objectds = null;
            int int_result = -1;
            try
            {
                if (object_type == "2104")
                {
                    Fendetec.Application.search obj_search = new search();
                    obj_search.db = this.obj_db;
                    obj_search.loggedinuser = this.obj_user;
                    // load must run before getsearchparameter_screen, which reads the search that
                    // was loaded.
                    obj_search.load(str_objectid);
                    int_result = obj_search.getsearchparameter_screen(out obj_objectds);
                    obj_search.Dispose();
                }
                else if (object_type == "2101")
                {
                    // Here "2101" uses clientview rather than getviewparameters, so view input
                    // parameters come from the client view definition.
                    Fendetec.Application.clientview obj_clientview = new clientview();
                    obj_clientview.db = this.obj_db;
                    obj_clientview.loggedinuser = this.obj_user;
                    obj_clientview.load(str_objectid);
                    int_result = obj_clientview.loadinputparam_screen(out obj_objectds);
                    obj_clientview.Dispose();
                }
                else
                {
                    // Because this call goes through getparameters, "2101" never gets this far.
                    // Types such as "1702" get their full parameter lists.
                    int_result = this.getparameters(str_objectid, object_type, out obj_objectds);
                }
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            return int_result;
        }
        /// <summary>
        /// This is used for getting user parameters based on the object type.
        /// </summary>
        /// <param name="object_type"></param>
        /// <param name="obj_objectds"></param>
        private int getuserparameters(string object_type, out DataSet obj_objectds)
        {
            // Reads the system parameters of an object type that are searchable or viewable.
            // Columns that only form parameters have are filled with constants, such as empty
            // strings and zeros, so every parameter query here returns the same column layout to
            // callers.
            int int_result = -1;
            try
            {
                // The type is written as a ? marker rather than being pasted into the text.
                // distinct collapses rows that repeat across all selected columns.
                string str_sql = " select distinct portal_sys_parameters.parameter_id,portal_sys_parameters.display_name,CAST(portal_sys_parameters.param_type as int) as 'param_type',param_module, portal_sys_parameters.isdisplay as display_type, CAST(portal_sys_parameters.searchable as int) as 'searchable',CAST(portal_sys_parameters.viewable as int) as 'viewable',portal_sys_parameters.element_id,'' as element_type,'' as column_name,0 as precision,0 as isrequired,portal_sys_parameters.parameter_datatype as datatype,  '' as dataset_id,'' as 'dataset_value',''  as 'dataset_text',CAST(0 as int) as 'isvariable',CAST(0 as int) as 'iscomputed',cast(portal_sys_parameters.view_iscombo as int) as 'iscombo'  from " + this.obj_db.defaultdb + "portal_sys_parameters as portal_sys_parameters " + this.obj_db.nolock + " where portal_sys_parameters.object_type=? and (portal_sys_parameters.searchable=1 or portal_sys_parameters.viewable=1)";
                // object_type fills the single ? marker. The marker count in the SQL must match
                // the number of values passed.
                int_result = Fendetec.Util.dbparameters.getdataset(this.obj_db, str_sql, out obj_objectds, object_type);
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            return int_result;
        }
        /// <summary>
        /// This is used for getting the menu parameters of a screen.
        /// </summary>
        /// <param name="str_objectid"></param>
        /// <param name="obj_objectds"></param>
        private int getscreenparameters(string str_objectid, out DataSet obj_objectds)
        {
            // Lists screen menus as parameters. Each menu of the screen that has an event
            // processor row becomes one row. parameter_id is "screen." plus the menu name, so a
            // menu named Save yields "screen.Save". param_module takes the event processor's
            // display name.
            int int_result = -1;
            try
            {
                // The screen id is placed inside quotes with each single quote doubled, so O'x
                // becomes O''x. Because the join is inner, menus on screens with no
                // portal_eventprocessor row are left out.
                string str_sql = " select 'screen.' + appl_screenmenu_master.menu_name as parameter_id ,appl_screenmenu_master.menu_name as 'display_name', '0' as param_type, portal_eventprocessor.display_name as param_module,'' as display_type,1 as 'searchable',1 as 'viewable',appl_screenmenu_master.menu_name as 'element_id','' as element_type,'' as column_name,0 as precision,0 as isrequired,1 as datatype,  '' as dataset_id,'' as 'dataset_value',''  as 'dataset_text',CAST(0 as int) as 'isvariable',CAST(0 as int) as 'iscomputed',CAST(0 as int) as 'iscombo'  from " + this.obj_db.configdb + "appl_screenmenu_master appl_screenmenu_master " + this.obj_db.nolock + " inner join " + this.obj_db.defaultdb + "portal_eventprocessor portal_eventprocessor " + this.obj_db.nolock + " on  appl_screenmenu_master.screen_id = '" + str_objectid.Replace("'", "''") + "' and  appl_screenmenu_master.screen_id = portal_eventprocessor.screen_id";               
                int_result = this.obj_db.GetDataSet(str_sql, out obj_objectds);
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            return int_result;
        }
        /// <summary>
        /// "?" for each form version id in str_objectid, which holds one id or several joined by
        /// "','" as the in list of the form parameter queries takes them; the ids go to arr_ids.
        /// </summary>
        private static string versionmarkers(string str_objectid, out string[] arr_ids)
        {
            // Splitting on the three-character separator turns "a','b','c" into three ids. A plain
            // single id becomes a one-element array, and null is treated as an empty string, which
            // still yields one element.
            arr_ids = (str_objectid ?? "").Split(new string[] { "','" }, StringSplitOptions.None);
            // Produces one ? per id, joined with commas. For three ids the result is "?,?,?". The
            // marker count and arr_ids always come from the same split, so they stay matched.
            return string.Join(",", Array.ConvertAll(arr_ids, str_id => "?"));
        }
        /// <summary>
        /// This is used for getting the form parameters.
        /// </summary>
        /// <param name="str_objectid"></param>
        /// <param name="object_type"></param>
        /// <param name="obj_objectds"></param>
        private int getformparameters(string str_objectid, string object_type, out DataSet obj_objectds)
        {
            // Combines with union all the searchable or viewable system parameters of object_type,
            // each joined to its column SQL, with the non-repeating parameters of every form
            // version listed in str_objectid. Both halves must keep the same column count and
            // order, because union all pairs them by position.
            int int_result = -1;
            try
            {
                string[] arr_ids;
                // The form half reads a translated name from the portal_tags column whose name is
                // built from obj_user.localeid; coalesce falls back to the form's own display name
                // when no tag row exists. Because the tag join is a left outer join, parameters
                // without a tag row are kept.
                string str_sql = " select distinct portal_sys_parameters.parameter_id,portal_sys_parameters.display_name,CAST(portal_sys_parameters.param_type as int) as 'param_type',param_module, portal_sys_parameters.isdisplay as display_type, CAST(portal_sys_parameters.searchable as int) as 'searchable',CAST(portal_sys_parameters.viewable as int) as 'viewable',portal_sys_parameters.element_id,'' as element_type,portal_sys_columns.col_sql as column_name,0 as precision,0 as isrequired,portal_sys_parameters.parameter_datatype as datatype,  '' as dataset_id,'' as 'dataset_value',''  as 'dataset_text',CAST(portal_sys_columns.isvariable as int) as 'isvariable',CAST(0 as int) as 'iscomputed',cast(portal_sys_parameters.view_iscombo as int) as 'iscombo'  from " + this.obj_db.defaultdb + "portal_sys_parameters as portal_sys_parameters " + this.obj_db.nolock + " inner join " + this.obj_db.defaultdb + "portal_sys_columns as portal_sys_columns " + this.obj_db.nolock + " on   portal_sys_parameters.object_type='" + object_type.Replace("'", "''") + "' and (portal_sys_parameters.searchable=1 or portal_sys_parameters.viewable=1) and  portal_sys_parameters.parameter_id=portal_sys_columns.parameter_id union all select form_parameter.parameter_id,coalesce(portal_tags.lang_" + this.obj_user.localeid + ",form_parameter.display_name) as 'display_name',0 as param_type,form_master.display_name as param_module, form_parameter.display_type as display_type,1 as searchable,1 as viewable,form_parameter.element_id as element_id,form_parameter.element_type as element_type,form_parameter.column_name as column_name,CAST(form_parameter.precison as int) as 'precision',cast(form_parameter.isrequired as int) as isrequired,form_parameter.parameter_datatype as datatype, form_parameter.dataset_id,form_parameter.parameter_value as 'dataset_value',form_parameter.parameter_text  as 'dataset_text',CAST(0 as int) as 'isvariable',CAST(0 as int) as 'iscomputed',CAST(0 as int) as 'iscombo'  from " + this.obj_db.configdb + "form_version form_version " + this.obj_db.nolock + " inner join " + this.obj_db.configdb + "form_parameter form_parameter " + this.obj_db.nolock + " on form_version.version_id  in (" + versionmarkers(str_objectid, out arr_ids) + ")  and form_parameter.form_version_id = form_version.version_id and form_parameter.isrepeat=0  inner join " + this.obj_db.configdb + "form_master as form_master " + this.obj_db.nolock + " on form_version.form_id=form_master.form_id  left outer join " + this.obj_db.configdb + "portal_tags " + this.obj_db.dbalias + " portal_tags " + this.obj_db.nolock + " on portal_tags.object_id=form_master.form_id and portal_tags.tag_name=form_parameter.element_id";
                // arr_ids fills the ? markers in the in list produced by versionmarkers.
                int_result = Fendetec.Util.dbparameters.getdataset(this.obj_db, str_sql, out obj_objectds, arr_ids);
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            return int_result;
        }
        /// <summary>
        /// This is used for getting multiple form parameters
        /// </summary>
        /// <param name="str_objectid"></param>
        /// <param name="object_type"></param>
        /// <param name="obj_objectds"></param>
        private int getformindexparameters(string str_objectid, string object_type, out DataSet obj_objectds)
        {
            // Works like getformparameters but returns the index column layout. It uses
            // form_master.form_name for param_module instead of display_name, does not translate
            // names through portal_tags, and passes the form's dataset, isrepeat, parent,
            // isidfield and classification columns through. Rows with isrepeat set are still
            // excluded.
            int int_result = -1;
            try
            {
                string[] arr_ids;
                // The system half fills isrepeat, parent, isidfield and classificationname with
                // constants so that its columns line up with the form half.
                string str_sql = " select distinct portal_sys_parameters.parameter_id,portal_sys_parameters.display_name,CAST(portal_sys_parameters.param_type as int) as 'param_type',param_module, portal_sys_parameters.isdisplay as display_type, CAST(portal_sys_parameters.searchable as int) as 'searchable',CAST(portal_sys_parameters.viewable as int) as 'viewable',portal_sys_parameters.element_id,'' as element_type,portal_sys_columns.col_sql as column_name,0 as precision,0 as isrequired,portal_sys_parameters.parameter_datatype as datatype,  '' as dataset_id,'' as 'dataset_value',''  as 'dataset_text',CAST(portal_sys_columns.isvariable as int) as 'isvariable',CAST(0 as int) as 'iscomputed',CAST(0 as int) as 'isrepeat','' as 'parent',CAST(0 as int) as 'isidfield','' as 'classificationname'  from " + this.obj_db.defaultdb + "portal_sys_parameters as portal_sys_parameters " + this.obj_db.nolock + " inner join " + this.obj_db.defaultdb + "portal_sys_columns as portal_sys_columns " + this.obj_db.nolock + " on   portal_sys_parameters.object_type='" + object_type.Replace("'", "''") + "' and (portal_sys_parameters.searchable=1 or portal_sys_parameters.viewable=1) and  portal_sys_parameters.parameter_id=portal_sys_columns.parameter_id union all select form_parameter.parameter_id,form_parameter.display_name,0 as param_type,form_master.form_name as param_module, form_parameter.display_type as display_type,1 as searchable,1 as viewable,form_parameter.element_id as element_id,form_parameter.element_type as element_type,form_parameter.column_name as column_name,CAST(form_parameter.precison as int) as 'precision',cast(form_parameter.isrequired as int) as isrequired,form_parameter.parameter_datatype as datatype, form_parameter.dataset_id,form_parameter.parameter_value as 'dataset_value',form_parameter.parameter_text  as 'dataset_text',CAST(0 as int) as 'isvariable',CAST(0 as int) as 'iscomputed',form_parameter.isrepeat as isrepeat,form_parameter.parent as parent,form_parameter.isidfield as isidfield,form_parameter.classification_name as classificationname  from " + this.obj_db.configdb + "form_version form_version " + this.obj_db.nolock + " inner join " + this.obj_db.configdb + "form_parameter form_parameter " + this.obj_db.nolock + " on form_version.version_id  in (" + versionmarkers(str_objectid, out arr_ids) + ")  and form_parameter.form_version_id = form_version.version_id and form_parameter.isrepeat=0   inner join " + this.obj_db.configdb + "form_master as form_master " + this.obj_db.nolock + " on form_version.form_id=form_master.form_id ";
                int_result = Fendetec.Util.dbparameters.getdataset(this.obj_db, str_sql, out obj_objectds, arr_ids);
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            return int_result;
        }
        /// <summary>
        /// Returns every parameter of the listed form versions, including repeating ones, since
        /// this query has no isrepeat filter. There is no system-parameter half and the column set
        /// is narrower, ending with isrepeat, parent and datatype.
        /// </summary>
        public int getallformparameters(string str_objectid, string object_type, out DataSet obj_objectds)
        {
            int int_result = -1;
            try
            {
                string[] arr_ids;
                // Version ids are bound through versionmarkers, as in getformparameters.
                string str_sql = " select form_parameter.parameter_id,form_parameter.display_name,0 as param_type,form_master.display_name as param_module, form_parameter.display_type as display_type,1 as searchable,1 as viewable,form_parameter.element_id as element_id,form_parameter.element_type as element_type,form_parameter.column_name as column_name,CAST(form_parameter.precison as int) as 'precision',cast(form_parameter.isrequired as int) as isrequired,form_parameter.isrepeat as isrepeat,form_parameter.parent as parent,form_parameter.parameter_datatype as datatype  from " + this.obj_db.configdb + "form_version form_version " + this.obj_db.nolock + " inner join " + this.obj_db.configdb + "form_parameter form_parameter " + this.obj_db.nolock + " on form_version.version_id  in (" + versionmarkers(str_objectid, out arr_ids) + ")  and form_parameter.form_version_id = form_version.version_id  inner join " + this.obj_db.configdb + "form_master as form_master " + this.obj_db.nolock + " on form_version.form_id=form_master.form_id";
                int_result = Fendetec.Util.dbparameters.getdataset(this.obj_db, str_sql, out obj_objectds, arr_ids);
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            return int_result;
        }
        /// <summary>
        /// This is used for getting the repository parameters.
        /// </summary>
        /// <param name="str_objectid"></param>
        /// <param name="object_type"></param>
        /// <param name="obj_objectds"></param>
        private int getrepositoryparameters(string str_objectid, string object_type, out DataSet obj_objectds)
        {
            // Unions the system parameters of object_type with the parameters of every form
            // version that is an item of a content type linked to the repository id. The link runs
            // through kb_rep_contenttype by object_id and then through kb_contenttype_items.
            int int_result = -1;
            try
            {
                // The subquery yields the item ids. The outer in clause keeps only form versions
                // among them, and each of their parameters becomes one row regardless of isrepeat.
                string str_sql = " select distinct portal_sys_parameters.parameter_id,portal_sys_parameters.display_name,CAST(portal_sys_parameters.param_type as int) as 'param_type',param_module, portal_sys_parameters.isdisplay as display_type, CAST(portal_sys_parameters.searchable as int) as 'searchable',CAST(portal_sys_parameters.viewable as int) as 'viewable',portal_sys_parameters.element_id,'' as element_type,portal_sys_columns.col_sql as column_name,0 as precision,0 as isrequired,portal_sys_parameters.parameter_datatype as datatype,  '' as dataset_id,'' as 'dataset_value',''  as 'dataset_text',CAST(portal_sys_columns.isvariable as int) as 'isvariable',CAST(0 as int) as 'iscomputed',cast(portal_sys_parameters.view_iscombo as int) as 'iscombo'  from " + this.obj_db.defaultdb + "portal_sys_parameters as portal_sys_parameters " + this.obj_db.nolock + " inner join " + this.obj_db.defaultdb + "portal_sys_columns as portal_sys_columns " + this.obj_db.nolock + " on   portal_sys_parameters.object_type='" + object_type.Replace("'", "''") + "' and (portal_sys_parameters.searchable=1 or portal_sys_parameters.viewable=1) and  portal_sys_parameters.parameter_id=portal_sys_columns.parameter_id union all  select form_parameter.parameter_id,form_parameter.display_name,0 as param_type,form_master.display_name as param_module, form_parameter.display_type as display_type,1 as searchable,1 as viewable,form_parameter.element_id as element_id,form_parameter.element_type as element_type,form_parameter.column_name as column_name,CAST(form_parameter.precison as int) as precision,CAST(form_parameter.isrequired as int) as isrequired,form_parameter.parameter_datatype as datatype,  '' as dataset_id,'' as 'dataset_value',''  as 'dataset_text',CAST(0 as int) as 'isvariable',CAST(0 as int) as 'iscomputed',CAST(0 as int) as 'iscombo'  from " + this.obj_db.configdb + "form_version form_version " + this.obj_db.nolock + " inner join " + this.obj_db.configdb + "form_parameter form_parameter " + this.obj_db.nolock + " on form_version.version_id  in (select item_id from " + this.obj_db.configdb + "kb_rep_contenttype kb_rep_contenttype " + this.obj_db.nolock + " inner join " + this.obj_db.configdb + "kb_contenttype_items kb_contenttype_items " + this.obj_db.nolock + " on kb_rep_contenttype.object_id='" + str_objectid.Replace("'", "''") + "' and  kb_rep_contenttype.content_typeid=kb_contenttype_items.content_typeid)  and form_parameter.form_version_id = form_version.version_id  inner join " + this.obj_db.configdb + "form_master as form_master " + this.obj_db.nolock + " on form_version.form_id=form_master.form_id";
                int_result = this.obj_db.GetDataSet(str_sql, out obj_objectds);
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            return int_result;
        }
        /// <summary>
        /// Index-layout version of getrepositoryparameters. The form half keeps repeating
        /// parameters and exposes the isrepeat, parent, isidfield and classificationname values.
        /// </summary>
        private int getrepositoryindexparameters(string str_objectid, string object_type, out DataSet obj_objectds)
        {
            int int_result = -1;
            try
            {
                // A null repository id is treated as empty before the quotes are doubled, so this
                // step does not throw on null. object_type is still dereferenced earlier in the
                // same expression.
                string str_sql = " select distinct portal_sys_parameters.parameter_id,portal_sys_parameters.display_name,CAST(portal_sys_parameters.param_type as int) as 'param_type',param_module, portal_sys_parameters.isdisplay as display_type, CAST(portal_sys_parameters.searchable as int) as 'searchable',CAST(portal_sys_parameters.viewable as int) as 'viewable',portal_sys_parameters.element_id,'' as element_type,portal_sys_columns.col_sql as column_name,0 as precision,0 as isrequired,portal_sys_parameters.parameter_datatype as datatype,  '' as dataset_id,'' as 'dataset_value',''  as 'dataset_text',CAST(portal_sys_columns.isvariable as int) as 'isvariable',CAST(0 as int) as 'iscomputed',CAST(0 as int) as 'isrepeat','' as 'parent',CAST(0 as int) as 'isidfield','' as 'classificationname'  from " + this.obj_db.defaultdb + "portal_sys_parameters as portal_sys_parameters " + this.obj_db.nolock + " inner join " + this.obj_db.defaultdb + "portal_sys_columns as portal_sys_columns " + this.obj_db.nolock + " on   portal_sys_parameters.object_type='" + object_type.Replace("'", "''") + "' and (portal_sys_parameters.searchable=1 or portal_sys_parameters.viewable=1) and  portal_sys_parameters.parameter_id=portal_sys_columns.parameter_id union all  select form_parameter.parameter_id,form_parameter.display_name,0 as param_type,form_master.form_name as param_module, form_parameter.display_type as display_type,1 as searchable,1 as viewable,form_parameter.element_id as element_id,form_parameter.element_type as element_type,form_parameter.column_name as column_name,CAST(form_parameter.precison as int) as 'precision',cast(form_parameter.isrequired as int) as isrequired,form_parameter.parameter_datatype as datatype, form_parameter.dataset_id,form_parameter.parameter_value as 'dataset_value',form_parameter.parameter_text  as 'dataset_text',CAST(0 as int) as 'isvariable',CAST(0 as int) as 'iscomputed',form_parameter.isrepeat as isrepeat,form_parameter.parent as parent,form_parameter.isidfield as isidfield,form_parameter.classification_name as classificationname  from " + this.obj_db.configdb + "form_version form_version " + this.obj_db.nolock + " inner join " + this.obj_db.configdb + "form_parameter form_parameter " + this.obj_db.nolock + " on form_version.version_id  in (select item_id from " + this.obj_db.configdb + "kb_rep_contenttype kb_rep_contenttype " + this.obj_db.nolock + " inner join " + this.obj_db.configdb + "kb_contenttype_items kb_contenttype_items " + this.obj_db.nolock + " on kb_rep_contenttype.object_id='" + (str_objectid ?? "").Replace("'", "''") + "' and  kb_rep_contenttype.content_typeid=kb_contenttype_items.content_typeid)  and form_parameter.form_version_id = form_version.version_id  inner join " + this.obj_db.configdb + "form_master as form_master " + this.obj_db.nolock + " on form_version.form_id=form_master.form_id";
                int_result = this.obj_db.GetDataSet(str_sql, out obj_objectds);
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            return int_result;
        }
        /// <summary>
        /// This is used for getting multiple content type parameters.
        /// </summary>
        /// <param name="str_objectid"></param>
        /// <param name="object_type"></param>
        /// <param name="obj_objectds"></param>
        private int getcontenttypeindexparameters(string str_objectid, string object_type, out DataSet obj_objectds)
        {
            // Returns the parameters of the form versions listed as items of one content type. The
            // match is on kb_rep_contenttype.content_typeid rather than object_id. The result uses
            // the index column layout and has no system-parameter half.
            int int_result = -1;
            try
            {
                // object_type is not used by this query. The id is compared with content_typeid,
                // so passing a repository id here would match nothing.
                string str_sql = "select form_parameter.parameter_id,form_parameter.display_name,0 as param_type,form_master.form_name as param_module, form_parameter.display_type as display_type,1 as searchable,1 as viewable,form_parameter.element_id as element_id,form_parameter.element_type as element_type,form_parameter.column_name as column_name,CAST(form_parameter.precison as int) as 'precision',cast(form_parameter.isrequired as int) as isrequired,form_parameter.parameter_datatype as datatype, form_parameter.dataset_id,form_parameter.parameter_value as 'dataset_value',form_parameter.parameter_text  as 'dataset_text',CAST(0 as int) as 'isvariable',CAST(0 as int) as 'iscomputed',form_parameter.isrepeat as isrepeat,form_parameter.parent as parent,form_parameter.isidfield as isidfield,form_parameter.classification_name as classificationname  from " + this.obj_db.configdb + "form_version form_version " + this.obj_db.nolock + " inner join " + this.obj_db.configdb + "form_parameter form_parameter " + this.obj_db.nolock + " on form_version.version_id  in (select item_id from " + this.obj_db.configdb + "kb_rep_contenttype kb_rep_contenttype " + this.obj_db.nolock + " inner join " + this.obj_db.configdb + "kb_contenttype_items kb_contenttype_items " + this.obj_db.nolock + " on kb_rep_contenttype.content_typeid='" + str_objectid.Replace("'", "''") + "' and  kb_rep_contenttype.content_typeid=kb_contenttype_items.content_typeid)  and form_parameter.form_version_id = form_version.version_id  inner join " + this.obj_db.configdb + "form_master as form_master " + this.obj_db.nolock + " on form_version.form_id=form_master.form_id";
                int_result = this.obj_db.GetDataSet(str_sql, out obj_objectds);
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            return int_result;
        }
        /// <summary>
        /// This is used for getting extenal parameters view.
        /// </summary>
        /// <param name="str_objectid"></param>
        /// <param name="object_type"></param>
        /// <param name="obj_objectds"></param>
        private int getextdataparameters(string str_objectid, string object_type, out DataSet obj_objectds)
        {
            // Lists the external parameters stored for one view id in portal_sys_ext_parameters.
            // parameter_id is reused as element_id and as column_name, and parameter_datatype
            // fills both display_type and datatype.
            int int_result = -1;
            try
            {
                // searchable and viewable are taken from the table as stored, without the int
                // casts that getviewparameters applies.
                string str_sql = "select portal_sys_ext_parameters.parameter_id parameter_id,portal_sys_ext_parameters.display_name as display_name,0 as param_type,'' as param_module,portal_sys_ext_parameters.parameter_datatype as display_type,portal_sys_ext_parameters.searchable as searchable,portal_sys_ext_parameters.viewable as viewable,portal_sys_ext_parameters.parameter_id as element_id,'' as element_type,portal_sys_ext_parameters.parameter_id as column_name,0 as precision,0 as isrequired,portal_sys_ext_parameters.parameter_datatype as datatype, '' as dataset_id,'' as 'dataset_value',''  as 'dataset_text',CAST(0 as int) as 'isvariable',CAST(0 as int) as 'iscomputed',CAST(0 as int) as 'iscombo'  from " + this.obj_db.configdb + "portal_sys_ext_parameters portal_sys_ext_parameters " + this.obj_db.nolock + "  where view_id='" + str_objectid.Replace("'", "''") + "'";               
                int_result = this.obj_db.GetDataSet(str_sql, out obj_objectds);
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            return int_result;
        }
        /// <summary>
        /// This is used for getting view parameters view.
        /// </summary>
        /// <param name="str_objectid"></param>
        /// <param name="object_type"></param>
        /// <param name="obj_objectds"></param>
        private int getviewparameters(string str_objectid, string object_type, out DataSet obj_objectds)
        {
            // First looks up the stored object_type of the view. Views of type "25" read their
            // external parameters. Any other view reads the system and form parameters attached to
            // it through portal_sys_view_parameter, with iscombo taken from that link row.
            int int_result = -1;
            try
            {
                string str_sql = "";
                string str_type = "";
                // The return code of this lookup is not checked. Whatever str_type holds
                // afterwards decides the branch.
                this.obj_db.GetSingleValue("select object_type from " + this.obj_db.configdb + "portal_sys_views portal_sys_views " + this.obj_db.nolock + " where view_id='" + str_objectid.Replace("'", "''") + "'", 0, out str_type);
                // Only the exact string "25" selects the external-parameter query. Any other
                // value, including an empty one, takes the second query.
                if (str_type == "25")
                {
                    str_sql = "select distinct parameter_id,display_name as 'display_name',CAST(parameter_datatype as int) as 'param_type','' as 'param_module',parameter_datatype as display_type, CAST(portal_sys_ext_parameters.searchable as int) as 'searchable',CAST(portal_sys_ext_parameters.viewable as int) as 'viewable',parameter_id as element_id,'' as element_type,parameter_id as column_name,precision as precision,0 as isrequired,parameter_datatype as datatype,'' as dataset_id,'' as 'dataset_value',''  as 'dataset_text',CAST(0 as int) as 'isvariable',CAST(0 as int) as 'iscomputed',CAST(0 as int) as 'iscombo'  from " + this.obj_db.configdb + "portal_sys_ext_parameters portal_sys_ext_parameters " + this.obj_db.nolock + " where portal_sys_ext_parameters.view_id='" + str_objectid.Replace("'", "''") + "' order by portal_sys_ext_parameters.parameter_id";
                    int_result = this.obj_db.GetDataSet(str_sql, out obj_objectds);
                }
                else
                {
                    // Two halves are joined with union all: attached system parameters joined to
                    // their column SQL, and attached form parameters joined back to their version
                    // and form master. The final order by sorts the combined rows by parameter id.
                    str_sql = " select distinct portal_sys_view_parameter.parameter_id,portal_sys_parameters.display_name,CAST(portal_sys_parameters.param_type as int) as 'param_type',param_module, portal_sys_parameters.isdisplay as display_type, CAST(portal_sys_parameters.searchable as int) as 'searchable',CAST(portal_sys_parameters.viewable as int) as 'viewable',portal_sys_parameters.element_id,'' as element_type,portal_sys_columns.col_sql as column_name,0 as precision,0 as isrequired,portal_sys_parameters.parameter_datatype as datatype,  '' as dataset_id,'' as 'dataset_value',''  as 'dataset_text',CAST(portal_sys_columns.isvariable as int) as 'isvariable',CAST(0 as int) as 'iscomputed',CAST(portal_sys_view_parameter.iscombo as int) as 'iscombo'  from " + this.obj_db.configdb + "portal_sys_view_parameter portal_sys_view_parameter " + this.obj_db.nolock + " inner join " + this.obj_db.defaultdb + "portal_sys_parameters as portal_sys_parameters " + this.obj_db.nolock + " on  portal_sys_view_parameter.view_id='" + str_objectid.Replace("'", "''") + "' and portal_sys_view_parameter.parameter_id=portal_sys_parameters.parameter_id inner join " + this.obj_db.defaultdb + "portal_sys_columns as portal_sys_columns " + this.obj_db.nolock + " on portal_sys_parameters.parameter_id=portal_sys_columns.parameter_id union all  select portal_sys_view_parameter.parameter_id,form_parameter.display_name,0 as param_type,form_master.display_name as param_module, form_parameter.display_type as display_type,1 as searchable,1 as viewable,form_parameter.element_id as element_id,form_parameter.element_type as element_type,form_parameter.column_name as column_name,CAST(form_parameter.precison as int) as precision,CAST(form_parameter.isrequired as int) as isrequired,form_parameter.parameter_datatype as datatype,  '' as dataset_id,'' as 'dataset_value',''  as 'dataset_text',CAST(0 as int) as 'isvariable',CAST(0 as int) as 'iscomputed',CAST(portal_sys_view_parameter.iscombo as int) as 'iscombo'  from " + this.obj_db.configdb + "portal_sys_view_parameter portal_sys_view_parameter " + this.obj_db.nolock + " inner join " + this.obj_db.configdb + "form_parameter as form_parameter " + this.obj_db.nolock + " on  portal_sys_view_parameter.view_id='" + str_objectid.Replace("'", "''") + "' and portal_sys_view_parameter.parameter_id=form_parameter.parameter_id inner join " + this.obj_db.configdb + "form_version form_version " + this.obj_db.nolock + " on form_parameter.form_version_id = form_version.version_id inner join " + this.obj_db.configdb + "form_master as form_master " + this.obj_db.nolock + " on form_version.form_id=form_master.form_id  order by portal_sys_view_parameter.parameter_id";
                    int_result = this.obj_db.GetDataSet(str_sql, out obj_objectds);
                }
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            return int_result;
        }
        /// <summary>
        /// This is used for getting multiple wf parameters.
        /// </summary>
        /// <param name="str_objectid"></param>
        /// <param name="object_type"></param>
        /// <param name="obj_objectds"></param>
        private int getwfparameters(string str_objectid, string object_type, out DataSet obj_objectds)
        {
            // Collects the parameters used by the processes of one workflow definition. Rows with
            // parameter_type 3 are resolved against the system parameters of object_type. Rows
            // with parameter_type 1 are resolved against non-repeating form parameters of the same
            // form version and the same id. The two lists are then appended with union all.
            int int_result = -1;
            try
            {
                // The second select leaves three columns unnamed (0, 1, 1). union all takes column
                // names from the first select, so these values land in param_type, searchable and
                // viewable. distinct applies within each half only, so a parameter found in both
                // halves appears twice.
                string str_sql = " select distinct wf_definition_parameter.parameter_id,portal_sys_parameters.display_name,CAST(portal_sys_parameters.param_type as int) as 'param_type',param_module, portal_sys_parameters.isdisplay as display_type, CAST(portal_sys_parameters.searchable as int) as 'searchable',CAST(portal_sys_parameters.viewable as int) as 'viewable',portal_sys_parameters.element_id as element_id,'' as element_type,portal_sys_columns.col_sql as column_name,cast(0 as int) as 'precision',0 as isrequired,portal_sys_parameters.parameter_datatype as datatype,  '' as dataset_id,'' as 'dataset_value',''  as 'dataset_text',CAST(portal_sys_columns.isvariable as int) as 'isvariable',CAST(0 as int) as 'iscomputed',cast(portal_sys_parameters.view_iscombo as int) as 'iscombo'  from " + this.obj_db.configdb + "wf_definition_parameter as wf_definition_parameter " + this.obj_db.nolock + " inner join " + this.obj_db.configdb + " wf_definition_process as wf_definition_process " + this.obj_db.nolock + " on wf_definition_process.definition_id='" + str_objectid.Replace("'", "''") + "' and wf_definition_process.process_id=wf_definition_parameter.process_id and wf_definition_parameter.parameter_type=3 inner join " + this.obj_db.defaultdb + "portal_sys_parameters as portal_sys_parameters " + this.obj_db.nolock + " on  portal_sys_parameters.object_type='" + object_type.Replace("'", "''") + "' and wf_definition_parameter.parameter_id=portal_sys_parameters.parameter_id   inner join " + this.obj_db.defaultdb + "portal_sys_columns as portal_sys_columns " + this.obj_db.nolock + " on  portal_sys_parameters.object_type=portal_sys_columns.object_type and portal_sys_parameters.parameter_id=portal_sys_columns.parameter_id   union all select distinct wf_definition_parameter.parameter_id,form_parameter.display_name,0,form_master.form_name as param_module  ,form_parameter.display_type as display_type,1,1,form_parameter.element_id as element_id,form_parameter.element_type as element_type,form_parameter.column_name as column_name,CAST(form_parameter.precison as int) as 'precision',CAST(form_parameter.isrequired  as int) as isrequired,form_parameter.parameter_datatype as datatype,  '' as dataset_id,'' as 'dataset_value',''  as 'dataset_text',CAST(0 as int) as 'isvariable',CAST(0 as int) as 'iscomputed',CAST(0 as int) as 'iscombo'  from " + this.obj_db.configdb + "wf_definition_parameter wf_definition_parameter " + this.obj_db.nolock + "  inner join " + this.obj_db.configdb + "wf_definition_process as wf_definition_process " + this.obj_db.nolock + " on wf_definition_process.definition_id='" + str_objectid.Replace("'", "''") + "' and wf_definition_process.process_id=wf_definition_parameter.process_id and wf_definition_parameter.parameter_type=1  inner join " + this.obj_db.configdb + "form_parameter as form_parameter " + this.obj_db.nolock + " on wf_definition_parameter.form_version_id=form_parameter.form_version_id and form_parameter.isrepeat=0 and wf_definition_parameter.parameter_id=form_parameter.parameter_id inner join " + this.obj_db.configdb + "form_version as form_version " + this.obj_db.nolock + " on form_parameter.form_version_id=form_version.version_id  inner join " + this.obj_db.configdb + "form_master as form_master " + this.obj_db.nolock + " on form_version.form_id=form_master.form_id";
                int_result = this.obj_db.GetDataSet(str_sql, out obj_objectds);
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            return int_result;
        }
        /// <summary>
        /// This is used for getting the index parameters of a wf definition.
        /// </summary>
        /// <param name="str_objectid"></param>
        /// <param name="object_type"></param>
        /// <param name="obj_objectds"></param>
        private int getwfindexparameters(string str_objectid, string object_type, out DataSet obj_objectds)
        {
            // Index-layout version of getwfparameters. The same parameter_type 3 and
            // parameter_type 1 split is used, and the form half passes through the dataset,
            // isrepeat, parent, isidfield and classification values.
            int int_result = -1;
            try
            {
                // The join to portal_sys_columns matches both the object type and the parameter
                // id, so a system parameter without a column row for that type is dropped.
                string str_sql = " select distinct portal_sys_parameters.parameter_id,portal_sys_parameters.display_name,CAST(portal_sys_parameters.param_type as int) as 'param_type',param_module, portal_sys_parameters.isdisplay as display_type, CAST(portal_sys_parameters.searchable as int) as 'searchable',CAST(portal_sys_parameters.viewable as int) as 'viewable',portal_sys_parameters.element_id,'' as element_type,portal_sys_columns.col_sql as column_name,0 as precision,0 as isrequired,portal_sys_parameters.parameter_datatype as datatype,  '' as dataset_id,'' as 'dataset_value',''  as 'dataset_text',CAST(portal_sys_columns.isvariable as int) as 'isvariable',CAST(0 as int) as 'iscomputed',CAST(0 as int) as 'isrepeat','' as 'parent',CAST(0 as int) as 'isidfield','' as 'classificationname'  from " + this.obj_db.configdb + "wf_definition_parameter as wf_definition_parameter " + this.obj_db.nolock + " inner join " + this.obj_db.configdb + " wf_definition_process as wf_definition_process " + this.obj_db.nolock + " on wf_definition_process.definition_id='" + str_objectid.Replace("'", "''") + "' and wf_definition_process.process_id=wf_definition_parameter.process_id and wf_definition_parameter.parameter_type=3 inner join " + this.obj_db.defaultdb + "portal_sys_parameters as portal_sys_parameters " + this.obj_db.nolock + " on  portal_sys_parameters.object_type='" + object_type.Replace("'", "''") + "' and wf_definition_parameter.parameter_id=portal_sys_parameters.parameter_id   inner join " + this.obj_db.defaultdb + "portal_sys_columns as portal_sys_columns " + this.obj_db.nolock + " on  portal_sys_parameters.object_type=portal_sys_columns.object_type and portal_sys_parameters.parameter_id=portal_sys_columns.parameter_id   union all select distinct form_parameter.parameter_id,form_parameter.display_name,0 as param_type,form_master.form_name as param_module, form_parameter.display_type as display_type,1 as searchable,1 as viewable,form_parameter.element_id as element_id,form_parameter.element_type as element_type,form_parameter.column_name as column_name,CAST(form_parameter.precison as int) as 'precision',cast(form_parameter.isrequired as int) as isrequired,form_parameter.parameter_datatype as datatype, form_parameter.dataset_id,form_parameter.parameter_value as 'dataset_value',form_parameter.parameter_text  as 'dataset_text',CAST(0 as int) as 'isvariable',CAST(0 as int) as 'iscomputed',form_parameter.isrepeat as isrepeat,form_parameter.parent as parent,form_parameter.isidfield as isidfield,form_parameter.classification_name as classificationname  from " + this.obj_db.configdb + "wf_definition_parameter wf_definition_parameter " + this.obj_db.nolock + "  inner join " + this.obj_db.configdb + "wf_definition_process as wf_definition_process " + this.obj_db.nolock + " on wf_definition_process.definition_id='" + str_objectid.Replace("'", "''") + "' and wf_definition_process.process_id=wf_definition_parameter.process_id and wf_definition_parameter.parameter_type=1  inner join " + this.obj_db.configdb + "form_parameter as form_parameter " + this.obj_db.nolock + " on wf_definition_parameter.form_version_id=form_parameter.form_version_id and form_parameter.isrepeat=0  and wf_definition_parameter.parameter_id=form_parameter.parameter_id inner join " + this.obj_db.configdb + "form_version as form_version " + this.obj_db.nolock + " on form_parameter.form_version_id=form_version.version_id  inner join " + this.obj_db.configdb + "form_master as form_master " + this.obj_db.nolock + " on form_version.form_id=form_master.form_id";
                int_result = this.obj_db.GetDataSet(str_sql, out obj_objectds);
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            return int_result;
        }
        /// <summary>
        /// This is used for getting all the parameters from wf definition.
        /// </summary>
        /// <param name="str_objectid"></param>
        /// <param name="obj_objectds"></param>
        /// <returns></returns>
        public int getallwfparameters(string str_objectid, out DataSet obj_objectds)
        {
            // Lists the system parameters of a workflow definition, fixed to type "9001" in the
            // SQL, together with every parameter of every form version linked to its processes
            // through wf_definition_form. Repeating parameters are included, and the form half
            // blanks column_name and precision.
            int int_result = -1;
            try
            {
                // The form half starts from wf_definition_form rather than
                // wf_definition_parameter, so it returns all parameters of the linked forms, not
                // only those mapped to the definition.
                string str_sql = " select distinct wf_definition_parameter.parameter_id,portal_sys_parameters.display_name,CAST(portal_sys_parameters.param_type as int) as 'param_type',param_module, portal_sys_parameters.isdisplay as display_type, CAST(portal_sys_parameters.searchable as int) as 'searchable',CAST(portal_sys_parameters.viewable as int) as 'viewable',portal_sys_parameters.element_id as element_id,'' as element_type,portal_sys_columns.col_sql as column_name,0 as precision,0 as isrequired,portal_sys_parameters.parameter_datatype as datatype  from " + this.obj_db.configdb + "wf_definition_parameter as wf_definition_parameter " + this.obj_db.nolock + " inner join " + this.obj_db.configdb + " wf_definition_process as wf_definition_process " + this.obj_db.nolock + " on wf_definition_process.definition_id='" + str_objectid.Replace("'", "''") + "' and wf_definition_process.process_id=wf_definition_parameter.process_id and wf_definition_parameter.parameter_type=3 inner join " + this.obj_db.defaultdb + "portal_sys_parameters as portal_sys_parameters " + this.obj_db.nolock + " on  portal_sys_parameters.object_type='9001' and wf_definition_parameter.parameter_id=portal_sys_parameters.parameter_id   inner join " + this.obj_db.defaultdb + "portal_sys_columns as portal_sys_columns " + this.obj_db.nolock + " on  portal_sys_parameters.object_type=portal_sys_columns.object_type and portal_sys_parameters.parameter_id=portal_sys_columns.parameter_id   union all select form_parameter.parameter_id,form_parameter.display_name,0,form_master.form_name as param_module  ,form_parameter.display_type as display_type,1,1,form_parameter.element_id as element_id,form_parameter.element_type as element_type,'' as column_name,0 as precision,cast(form_parameter.isrequired  as int) as isrequired,form_parameter.parameter_datatype as datatype  from " + this.obj_db.configdb + "wf_definition_process " + this.obj_db.nolock + "  inner join " + this.obj_db.configdb + "wf_definition_form " + this.obj_db.nolock + " on wf_definition_process.definition_id='" + str_objectid.Replace("'", "''") + "'  and wf_definition_process.process_id=wf_definition_form.process_id inner join " + this.obj_db.configdb + "form_version as form_version  " + this.obj_db.nolock + "  on wf_definition_form.form_version_id=form_version.version_id  inner join " + this.obj_db.configdb + "form_master as form_master  " + this.obj_db.nolock + "  on form_version.form_id=form_master.form_id inner join " + this.obj_db.configdb + "form_parameter as form_parameter  " + this.obj_db.nolock + "  on form_version.version_id=form_parameter.form_version_id";
                int_result = this.obj_db.GetDataSet(str_sql, out obj_objectds);
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            return int_result;
        }
        /// <summary>
        /// This is used for getting import parameters based on the object type and object id.
        /// </summary>
        /// <param name="str_objectid"></param>
        /// <param name="object_type"></param>
        /// <param name="obj_objectds"></param>
        public int getimportparameters(string str_objectid, string object_type, out DataSet obj_objectds)
        {
            // Import parameters exist only for "1702", "9001" and "2001". Any other code leaves -1
            // and a null DataSet.
            obj_objectds = null;
            int int_result = -1;
            try
            {
                if (object_type == "1702")
                {
                    int_result = this.getimportformparameters(str_objectid, out obj_objectds);
                }
                else if (object_type == "9001")
                {
                    int_result = this.getimportwfparameters(str_objectid, out obj_objectds);
                }
                else if (object_type == "2001")
                {
                    int_result = this.getimportrepositoryparameters(str_objectid, out obj_objectds);
                }
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            return int_result;
        }
        /// <summary>
        /// This is used for getting import wf parameters.
        /// </summary>
        /// <param name="str_objectid"></param>
        /// <param name="obj_objectds"></param>
        public int getimportwfparameters(string str_objectid, out DataSet obj_objectds)
        {
            // Lists every parameter of every form version linked to the definition's processes,
            // repeating ones included. Rows are ordered by parameter_id, and the result has the
            // narrow column layout used by getallformparameters.
            int int_result = -1;
            try
            {
                // The definition id is quoted inline with single quotes doubled. It is used once,
                // in the join to wf_definition_form.
                string str_sql = " select form_parameter.parameter_id,form_parameter.display_name,0 as param_type,form_master.display_name as param_module, form_parameter.display_type as display_type,1 as searchable,1 as viewable,form_parameter.element_id as element_id,form_parameter.element_type as element_type,form_parameter.column_name as column_name,CAST(form_parameter.precison as int) as 'precision',cast(form_parameter.isrequired as int) as isrequired,form_parameter.isrepeat as isrepeat,form_parameter.parent as parent,form_parameter.parameter_datatype as datatype  from " + this.obj_db.configdb + "wf_definition_process " + this.obj_db.nolock + "  inner join " + this.obj_db.configdb + "wf_definition_form " + this.obj_db.nolock + " on wf_definition_process.definition_id='" + str_objectid.Replace("'", "''") + "'  and wf_definition_process.process_id=wf_definition_form.process_id inner join " + this.obj_db.configdb + "form_version as form_version  " + this.obj_db.nolock + "  on wf_definition_form.form_version_id=form_version.version_id  inner join " + this.obj_db.configdb + "form_master as form_master  " + this.obj_db.nolock + "  on form_version.form_id=form_master.form_id inner join " + this.obj_db.configdb + "form_parameter as form_parameter  " + this.obj_db.nolock + "  on form_version.version_id=form_parameter.form_version_id order by form_parameter.parameter_id";
                int_result = this.obj_db.GetDataSet(str_sql, out obj_objectds);
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            return int_result;
        }
        /// <summary>
        /// This is used for getting import form parameters.
        /// </summary>
        /// <param name="str_objectid"></param>
        /// <param name="obj_objectds"></param>
        public int getimportformparameters(string str_objectid, out DataSet obj_objectds)
        {
            // The query text matches getallformparameters: every parameter of the listed form
            // versions, with version ids bound through versionmarkers.
            int int_result = -1;
            try
            {
                string[] arr_ids;
                string str_sql = " select form_parameter.parameter_id,form_parameter.display_name,0 as param_type,form_master.display_name as param_module, form_parameter.display_type as display_type,1 as searchable,1 as viewable,form_parameter.element_id as element_id,form_parameter.element_type as element_type,form_parameter.column_name as column_name,CAST(form_parameter.precison as int) as 'precision',cast(form_parameter.isrequired as int) as isrequired,form_parameter.isrepeat as isrepeat,form_parameter.parent as parent,form_parameter.parameter_datatype as datatype  from " + this.obj_db.configdb + "form_version form_version " + this.obj_db.nolock + " inner join " + this.obj_db.configdb + "form_parameter form_parameter " + this.obj_db.nolock + " on form_version.version_id  in (" + versionmarkers(str_objectid, out arr_ids) + ")  and form_parameter.form_version_id = form_version.version_id  inner join " + this.obj_db.configdb + "form_master as form_master " + this.obj_db.nolock + " on form_version.form_id=form_master.form_id";
                int_result = Fendetec.Util.dbparameters.getdataset(this.obj_db, str_sql, out obj_objectds, arr_ids);
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            return int_result;
        }
        /// <summary>
        /// This is used for getting import repository parameters.
        /// </summary>
        /// <param name="str_objectid"></param>
        /// <param name="obj_objectds"></param>
        private int getimportrepositoryparameters(string str_objectid, out DataSet obj_objectds)
        {
            // Lists every parameter of the form versions that belong to content types linked to
            // the repository id, using the narrow import column layout.
            int int_result = -1;
            string str_sql = "";
            try
            {
                // This query is built inside try, but str_sql is declared outside, so its value
                // stays in scope for the whole method.
                str_sql = " select form_parameter.parameter_id,form_parameter.display_name,0 as param_type,form_master.display_name as param_module,form_parameter.display_type as display_type,1 as searchable,1 as viewable,form_parameter.element_id as element_id,form_parameter.element_type as element_type,form_parameter.column_name as column_name,CAST(form_parameter.precison as int) as precision,CAST(form_parameter.isrequired as int) as isrequired,form_parameter.isrepeat as isrepeat,form_parameter.parent as parent,form_parameter.parameter_datatype as datatype  from " + this.obj_db.configdb + "form_version form_version " + this.obj_db.nolock + " inner join " + this.obj_db.configdb + "form_parameter form_parameter " + this.obj_db.nolock + " on form_version.version_id  in (select item_id from " + this.obj_db.configdb + "kb_rep_contenttype kb_rep_contenttype " + this.obj_db.nolock + " inner join " + this.obj_db.configdb + "kb_contenttype_items kb_contenttype_items " + this.obj_db.nolock + " on kb_rep_contenttype.object_id='" + str_objectid.Replace("'", "''") + "' and  kb_rep_contenttype.content_typeid=kb_contenttype_items.content_typeid)  and form_parameter.form_version_id = form_version.version_id  inner join " + this.obj_db.configdb + "form_master as form_master " + this.obj_db.nolock + " on form_version.form_id=form_master.form_id";
                int_result = this.obj_db.GetDataSet(str_sql, out obj_objectds);
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            return int_result;
        }
        /// <summary>
        /// This is used for getting allowed object types for messaging.
        /// </summary>
        public string[] getemailobjects()
        {
            // Each call builds a new array, so a caller that changes its copy does not change what
            // later callers receive. The same holds for the three lists below.
            string[] obj_objects = { "2001", "1702", "9001" };
            return obj_objects;
        }
        /// <summary>
        /// This is used for getting allowed templates.
        /// </summary>
        public string[] gettemplateobjects()
        {
            // Same pattern; this list differs from getemailobjects only in having "2006" in place
            // of "2001".
            string[] obj_objects = { "2006", "1702", "9001" };
            return obj_objects;
        }
        /// <summary>
        /// This is used for the allowed objects to be requested in messaging.
        /// </summary>
        public string[] messaging_requestableobjects()
        {
            // Object type codes that messaging may request, returned as a new array on each call.
            string[] obj_objects = { "2001", "2002", "2003", "9001", "9011", "1703", "0005", "0001", "0008" };
            return obj_objects;
        }
        /// <summary>
        /// This is used for the allowed objects to be invoked in messaging.
        /// </summary>
        public string[] messaging_invokableobjects()
        {
            // Object type codes that messaging may invoke. "2201", "2401", "2403" and "2601" match
            // branches of getallobjects.
            string[] obj_objects = { "2201", "2401", "2403", "2601", "9001" };
            return obj_objects;
        }
        /// <summary>
        /// This is used for the getting the xml of the object.
        /// </summary>
        /// <param name="str_objectid"></param>
        /// <param name="str_objecttype"></param>
        /// <param name="str_xml"></param>
        public int getdataxml(string str_objectid, string str_objecttype, out string str_xml)
        {
            // Loads one data object through the IFendetecDataObject interface and returns its
            // dataxml. Only "1703", "2002" and "9011" are handled. Any other type returns -1 with
            // str_xml empty, and no object is created.
            int int_result = -1;
            str_xml = "";
            // Declared outside try so that the finally block can dispose an object left behind
            // when load or dataxml throws.
            IFendetecDataObject obj_iklass = null;
            try
            {
                // Each branch sets db and loggedinuser before load, because load reads them.
                // dataxml is read only after load has returned.
                if (str_objecttype == "1703")
                {
                    obj_iklass = new Forms.formdata();
                    obj_iklass.db = this.obj_db;
                    obj_iklass.loggedinuser = this.obj_user;
                    int_result = obj_iklass.load(str_objectid);
                    str_xml = obj_iklass.dataxml;
                }
                else if (str_objecttype == "2002")
                {
                    // sqlfile is cast to the interface explicitly; the other two branches assign
                    // without a cast.
                    obj_iklass = (IFendetecDataObject)new Fendetec.DMS.SqlStorage.sqlfile();
                    obj_iklass.db = this.obj_db;
                    obj_iklass.loggedinuser = this.obj_user;
                    int_result = obj_iklass.load(str_objectid);
                    str_xml = obj_iklass.dataxml;
                }
                else if (str_objecttype == "9011")
                {
                    obj_iklass = new Workflow.package();
                    obj_iklass.db = this.obj_db;
                    obj_iklass.loggedinuser = this.obj_user;
                    int_result = obj_iklass.load(str_objectid);
                    str_xml = obj_iklass.dataxml;
                }
                // On success the object is disposed and set to null here, so the finally check
                // finds null and does not dispose it a second time.
                if (obj_iklass != null)
                {
                    obj_iklass.Dispose();
                }
                obj_iklass = null;
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            finally
            {
                // Reached with a live object only when an exception skipped the normal disposal
                // above.
                if (obj_iklass != null)
                {
                    obj_iklass.Dispose();
                }
                obj_iklass = null;
            }
            return int_result;
        }
        /// <summary>
        /// This is used for getting the column name for the parameter id.
        /// </summary>
        /// <param name="str_parameterid"></param>
        /// <param name="str_name"></param>
        /// <returns></returns>
        public int getcolumnname(string str_parameterid, out string str_name)
        {
            // Finds the column behind a parameter id. It tries form_parameter.column_name first.
            // Only when that lookup returns 0 and yields null or empty does it read col_sql from
            // portal_sys_columns. If the first lookup returns a non-zero code, that code is
            // returned without the fallback. There is no try block, so exceptions reach the
            // caller, and a null id throws.
            int int_result = -1;
            str_name = "";
            int_result = this.obj_db.GetSingleValue("select column_name from " + this.obj_db.configdb + "form_parameter form_parameter " + this.obj_db.nolock + " where parameter_id='" + str_parameterid.Replace("'", "''") + "'", 0, out str_name);
            // The fallback is tied to a 0 result, so a failed first query is not hidden by the
            // second one.
            if (int_result == 0)
            {
                if (str_name == null || str_name == "")
                {
                    // The fallback result replaces the first one, so the method returns the code
                    // of the query that produced the name.
                    int_result = this.obj_db.GetSingleValue("select col_sql from " + this.obj_db.defaultdb + "portal_sys_columns portal_sys_columns " + this.obj_db.nolock + " where parameter_id='" + str_parameterid.Replace("'", "''") + "'", 0, out str_name);
                }
            }
            return int_result;
        }
        /// <summary>
        /// This is used for getting the xml of the object id.
        /// </summary>
        /// <param name="str_moduleid">module id of the object.</param>
        /// <param name="str_objectid">object if of the object.</param>
        /// <returns>xml string of the object.</returns>
        public int getobjectxml(string str_moduleid, string str_objecttype, string str_objectid, out string str_objectxml)
        {
            // Returns object XML, choosing the source by module id before object type. Module "0"
            // reads the stored customxml for the object type. Module "2006" merges the forms of a
            // content type. Module "1702" reads one form's model. Only when none of these match
            // are the object types "1703", "2002" and "9011" checked. Failures are logged and not
            // rethrown.
            str_objectxml = "";
            string str_sql = "";
            int int_result = -1;
            try
            {
                if (str_moduleid == "0")
                {
                    // The type is placed in quotes with each single quote doubled. str_sql is kept
                    // so that the error log below can include it.
                    str_sql = "select customxml from " + this.obj_db.defaultdb + "portal_objectxml " + this.obj_db.nolock + " where object_type = '" + str_objecttype.Replace("'", "''") + "'";
                    int_result = this.obj_db.GetSingleValue(str_sql, 0, out str_objectxml);
                }
                else if (str_moduleid == "2006")
                {
                    // Here str_objectid is treated as a content type id.
                    int_result = this.getcontenttypeformsxml(str_objectid, out str_objectxml);
                }
                else if (str_moduleid == "1702")
                {
                    // Here str_objectid is passed to getformxml, which loads it as a form version
                    // id.
                    int_result = this.getformxml(str_objectid, out str_objectxml);
                }
                else if (str_objecttype == "1703")
                {
                    // Same load-then-read sequence as getdataxml: db and user first, then load,
                    // then dataxml.
                    Fendetec.Forms.formdata obj_form = new Forms.formdata();
                    obj_form.db = this.obj_db;
                    obj_form.loggedinuser = this.obj_user;
                    int_result = obj_form.load(str_objectid);
                    str_objectxml = obj_form.dataxml;
                    obj_form.Dispose();
                    obj_form = null;
                }
                else if (str_objecttype == "2002")
                {
                    Fendetec.DMS.SqlStorage.sqlfile obj_sqlfile = new Fendetec.DMS.SqlStorage.sqlfile();
                    obj_sqlfile.db = this.obj_db;
                    obj_sqlfile.loggedinuser = this.obj_user;
                    int_result = obj_sqlfile.load(str_objectid);
                    // For "2002" this method reads objectxml, whereas getdataxml reads dataxml for
                    // the same type.
                    str_objectxml = obj_sqlfile.objectxml;
                    obj_sqlfile.Dispose();
                    obj_sqlfile = null;
                }
                else if (str_objecttype == "9011")
                {
                    Fendetec.Workflow.package obj_wfpackage = new Workflow.package();
                    obj_wfpackage.db = this.obj_db;
                    obj_wfpackage.loggedinuser = this.obj_user;
                    int_result = obj_wfpackage.load(str_objectid);
                    str_objectxml = obj_wfpackage.dataxml;
                    obj_wfpackage.Dispose();
                    obj_wfpackage = null;
                }
            }
            catch (Exception e)
            {
                // Nothing is rethrown, so the caller gets the last assigned result (-1 if the
                // failure came before any assignment) and whatever text had been set. For branches
                // other than module "0", the logged SQL is the empty string.
                this.obj_db.logerror(e, "Fendetec.Global.objects.getobjectxml", str_sql);
            }
            return int_result;
        }
        /// <summary>
        /// This is used for getting the xml of the object id.
        /// </summary>
        /// <param name="str_moduleid">module id of the object.</param>
        /// <param name="str_objectid">object if of the object.</param>
        /// <returns>xml string of the object.</returns>
        public int getmodelxml(string str_moduleid, string str_objecttype, string str_objectid, out string str_objectxml)
        {
            // Reads the stored customxml for the object type alone. The module id and object id
            // arguments take no part in the query. Failures are logged with the SQL and the last
            // assigned result is returned.
            str_objectxml = "";
            string str_sql = "";
            int int_result = -1;
            try
            {
                // The type is placed in quotes with each single quote doubled. GetSingleValue
                // writes the first column of the result into str_objectxml.
                str_sql = "Select customxml from " + this.obj_db.defaultdb + "portal_objectxml " + this.obj_db.nolock + " where object_type = '" + str_objecttype.Replace("'", "''") + "'";
                int_result = this.obj_db.GetSingleValue(str_sql, 0, out str_objectxml);
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Global.objects.getmodelxml", str_sql);
            }
            return int_result;
        }
        /// <summary>
        /// This is used for getting the combined model xml of the forms of a content type.
        /// </summary>
        /// <param name="str_contenttypeid">id of the content type.</param>
        /// <returns>xml string of the forms.</returns>
        private int getcontenttypeformsxml(string str_contenttypeid, out string str_objectxml)
        {
            // Builds one <model> element holding the model content of every form in a content
            // type. The content type is loaded, its objects are listed, and each form's model XML
            // is parsed. The children of each form's root are then appended in row order. Two
            // forms giving <model><a/></model> and <model><b/></model> produce
            // <model><a/><b/></model>.
            str_objectxml = "";
            DataSet obj_formsds = null;
            Fendetec.DMS.contenttype obj_contenttype;
            XmlDocument obj_xmldoc;
            string str_formid = "";
            string str_temp = "";
            int int_result = -1;
            try
            {
                // The opening tag is written before any work, so a string returned after a caught
                // failure may hold a partial document.
                str_objectxml = "<model>";
                obj_contenttype = new Fendetec.DMS.contenttype();
                obj_contenttype.db = this.obj_db;
                obj_contenttype.loggedinuser = this.obj_user;
                obj_contenttype.load(str_contenttypeid);
                // load must run first; getobjects lists the items of the loaded content type. Its
                // return code is kept only until the first form lookup overwrites it.
                int_result = obj_contenttype.getobjects(out obj_formsds);
                if (obj_formsds != null)
                {
                    // With zero rows the loop is skipped, and the result is an empty
                    // <model></model> carrying the getobjects code.
                    if (obj_formsds.Tables[0].Rows.Count > 0)
                    {
                        obj_xmldoc = new XmlDocument();
                        for (int int_counter = 0; int_counter < obj_formsds.Tables[0].Rows.Count; int_counter++)
                        {
                            // Column index 1 of each row is read as the id passed to getformxml,
                            // which treats it as a form version id.
                            str_formid = obj_formsds.Tables[0].Rows[int_counter][1].ToString();
                            int_result = this.getformxml(str_formid, out str_temp);
                            // A form whose lookup fails is skipped silently. int_result still ends
                            // as the code of the last form, so one failing last form makes the
                            // whole call report that code.
                            if (int_result == 0)
                            {
                                // The same XmlDocument is reloaded for each form. LoadXml replaces
                                // the previous content, so nothing carries over between
                                // iterations.
                                obj_xmldoc.LoadXml(str_temp);
                                // Only the inner XML of the /model root is kept, which removes
                                // each form's own wrapper. If a form's XML has no /model root,
                                // SelectSingleNode returns null and the property access throws,
                                // ending in the catch below.
                                str_temp = obj_xmldoc.SelectSingleNode("/model").InnerXml;
                                str_objectxml = str_objectxml + str_temp;
                            }
                        }
                        obj_xmldoc = null;
                    }
                    obj_formsds.Dispose();
                }
                // The closing tag is added after the loop has finished, and only on the normal
                // path.
                str_objectxml = str_objectxml + "</model>";
                obj_formsds = null;
                obj_contenttype.Dispose();
                obj_contenttype = null;
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Global.objects.getobjectxml", "");
                // A thrown failure forces -1, whatever code an earlier form lookup left.
                int_result = -1;
            }
            return int_result;
        }
        /// <summary>
        /// This is used for getting the form xml.
        /// </summary>
        /// <param name="str_objectid"></param>
        /// <param name="str_objectxml"></param>
        /// <returns></returns>
        private int getformxml(string str_objectid, out string str_objectxml)
        {
            // Loads a published form by version id. Its model XML is returned only if the form
            // exists. Otherwise the result is set to 172159 with an empty string. Exceptions are
            // logged and turned into -1.
            str_objectxml = "";
            int int_result = -1;
            try
            {
                Fendetec.Forms.publishform obj_form = new publishform();
                obj_form.db = this.obj_db;
                obj_form.loggedinuser = this.obj_user;
                // The load result is kept, but ifexists decides what is returned.
                int_result = obj_form.loadby_version(str_objectid);
                if (obj_form.ifexists)
                {
                    str_objectxml = obj_form.modelxmldata();
                }
                else
                {
                    // This fixed code replaces the load result, so callers such as
                    // getcontenttypeformsxml see a non-zero value and skip this form.
                    int_result = 172159;
                }
                obj_form.Dispose();
                obj_form = null;
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Global.objects.getformxml", "");
                int_result = -1;
            }
            return int_result;
        }
        /// <summary>
        /// This is used for getting the module id based on the object type.
        /// </summary>
        /// <param name="str_objecttype"></param>
        /// <returns></returns>
        public static string getmoduleid(string str_objecttype)
        {
            // Maps an object type code to a module id. Listed codes get fixed ids. Any other code
            // longer than two characters yields its second character, and anything shorter is
            // returned unchanged. For example, "2001" gives "2" and "2403" gives "4" through the
            // fallback. "25" is returned as "25". A null code passes every equality test and then
            // throws on Length.
            string str_moduleid = str_objecttype;
            // The explicit lists take precedence over the fallback, so "2601" gives "26" rather
            // than the "6" the fallback would produce.
            if (str_objecttype == "2001" || str_objecttype == "2002" || str_objecttype == "2003" || str_objecttype == "2006")
            {
                str_moduleid = "2";
            }
            else if (str_objecttype == "9001" || str_objecttype == "9011")
            {
                str_moduleid = "9";
            }
            else if (str_objecttype == "1703" || str_objecttype == "1702")
            {
                str_moduleid = "17";
            }
            else if (str_objecttype == "2205" || str_objecttype == "2201" || str_objecttype == "2207")
            {
                str_moduleid = "22";
            }
            else if (str_objecttype == "2401")
            {
                str_moduleid = "24";
            }
            else if (str_objecttype == "0005")
            {
                str_moduleid = "0";
            }
            else if (str_objecttype == "2601")
            {
                str_moduleid = "26";
            }
            else if (str_objecttype.Length > 2)
            {
                // Substring(1, 1) takes only the character at index 1, so "2104" yields "1" and
                // "2109" yields "1".
                str_moduleid = str_objecttype.Substring(1, 1);
            }
            return str_moduleid;
        }
        /// <summary>
        /// This is for formating the audit data.
        /// </summary>
        /// <param name="str_value"></param>
        /// <param name="int_displaytype"></param>
        /// <param name="bool_formatted"></param>
        /// <returns></returns>
        public static string formatdata(string str_value, int int_displaytype, out bool bool_formatted)
        {
            // Turns a stored audit value into display text for four display types: 15, 31, 6 and
            // 5. The value is returned unchanged, with bool_formatted false, when the display type
            // is not one of these, the text does not parse as an int, or the number has no label.
            // For example, type 6 with "2" gives "Complete", and type 15 with "10" stays "10".
            bool_formatted = false;
            string str_result = str_value;
            try
            {
                // Each branch parses with TryParse, so non-numeric text such as "abc" never
                // throws; it just leaves the value untouched.
                if (int_displaytype == 15)
                {
                    int int_val = 0;
                    if (int.TryParse(str_value, out int_val))
                    {
                        if (int_val == 1)
                        {
                            str_result = "New Document";
                            bool_formatted = true;
                        }
                        else if (int_val == 2)
                        {
                            str_result = "Checkout";
                            bool_formatted = true;
                        }
                        else if (int_val == 3)
                        {
                            str_result = "Checkin";
                            bool_formatted = true;
                        }
                        else if (int_val == 4)
                        {
                            str_result = "Published";
                            bool_formatted = true;
                        }
                        else if (int_val == 5)
                        {
                            str_result = "Undo Checkout";
                            bool_formatted = true;
                        }
                        else if (int_val == 6)
                        {
                            str_result = "Awaiting New Document";
                            bool_formatted = true;
                        }
                        else if (int_val == 7)
                        {
                            str_result = "Awaiting Checkout";
                            bool_formatted = true;
                        }
                        else if (int_val == 8)
                        {
                            str_result = "Awaiting Checkin";
                            bool_formatted = true;
                        }
                        else if (int_val == 9)
                        {
                            str_result = "Awaiting Publish";
                            bool_formatted = true;
                        }
                    }
                }
                else if (int_displaytype == 31)
                {
                    // For this display type every parsed integer is formatted, including zero and
                    // negative numbers, which getdmsversionno renders as "0".
                    int int_val = 0;
                    if (Int32.TryParse(str_value, out int_val))
                    {
                        // Example: "1029" parses to 1029, which getdmsversionno renders as "2.5",
                        // and bool_formatted becomes true.
                        str_result = objects.getdmsversionno(int_val);
                        bool_formatted = true;
                    }
                }
                else if (int_displaytype == 6)
                {
                    int int_val = 0;
                    if (Int32.TryParse(str_value, out int_val))
                    {
                        if (int_val == 0)
                        {
                            str_result = "Idle";
                            bool_formatted = true;
                        }
                        else if (int_val == 1)
                        {
                            str_result = "Active";
                            bool_formatted = true;
                        }
                        else if (int_val == 2)
                        {
                            str_result = "Complete";
                            bool_formatted = true;
                        }
                        else if (int_val == 3)
                        {
                            str_result = "Stop";
                            bool_formatted = true;
                        }
                        else if (int_val == 4)
                        {
                            str_result = "Abandoned";
                            bool_formatted = true;
                        }
                        else if (int_val == 5)
                        {
                            str_result = "Not Exist";
                            bool_formatted = true;
                        }
                    }
                }
                else if (int_displaytype == 5)
                {
                    int int_val = 0;
                    if (Int32.TryParse(str_value, out int_val))
                    {
                        if (int_val == 1)
                        {
                            str_result = "Hour";
                            bool_formatted = true;
                        }
                        else if (int_val == 2)
                        {
                            str_result = "Day";
                            bool_formatted = true;
                        }
                        else if (int_val == 3)
                        {
                            str_result = "Week";
                            bool_formatted = true;
                        }
                        else if (int_val == 4)
                        {
                            str_result = "Minute";
                            bool_formatted = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged and not rethrown. The caller then gets whatever str_result
                // held, at least the original value.
                Fendetec.Util.errorlogger.logerror(e);
            }
            return str_result;
        }
        /// <summary>
        /// This is used for getting the dms version.
        /// </summary>
        /// <param name="int_versiono"></param>
        /// <returns></returns>
        public static string getdmsversionno(int int_versiono)
        {
            // Unpacks a version number stored as major times 512 plus minor. For 1029: 1029 / 512
            // = 2 and 1029 % 512 = 5, giving "2.5". For 1024 the minor part is 0, so the result is
            // just "2". Values of zero or below return "0".
            string str_result = "0";
            if (int_versiono > 0)
            {
                // Integer division drops the remainder, so 511 gives major 0 and minor 511, shown
                // as "0.511".
                int int_major = int_versiono / 512;
                int int_minor = int_versiono % 512;
                str_result = int_major.ToString();
                // A zero minor part is left out, so whole versions show no ".0".
                if (int_minor > 0)
                {
                    str_result = str_result + "." + int_minor.ToString();
                }
            }
            return str_result;
        }
        #endregion
        #region Dispose functions
        /// <summary>
        /// This instance owns nothing that needs releasing. Dispose(true) only records that
        /// disposal happened, and a second call finds IsDisposed set and does nothing. A call with
        /// false, as made by the finalizer, leaves the flag unchanged.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    IsDisposed = true;
                }
            }
        }
        // Use C# destructor syntax for finalization code.
        ~objects()
        {
            // Runs only if Dispose was never called, because Dispose suppresses finalization.
            // Passing false keeps this path from touching other objects.
            this.Dispose(false);
        }
        /// <summary>
        /// Set only by Dispose(true); no method here checks it before working.
        /// </summary>
        private bool IsDisposed;
        /// <summary>
        /// Marks the instance disposed and then removes it from the finalization queue, so the
        /// destructor will not run later.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
          #endregion
    }
}
