/*
 * Fetches stored content through the DMS SQL repository, either as plain content or as an email
 * variant for a given extension. Both public methods create a short-lived sqlrepository, give it
 * this object's db and loggedinuser, pass the fixed object type "2002" and dispose the repository
 * after the call. For module "23", getcontent also parses the supplied model XML with
 * getinstancexml.
 */
using System;

namespace Fendetec.Global
{
    public class content : IDisposable
    {
        #region Class variables

        private Fendetec.Util.karomidb obj_db;
        private Fendetec.Security.user obj_user;
        private Boolean IsDisposed;
        #endregion

        #region Constructor
        public content()
        {
        }//End constructor
        #endregion

        #region Properties
        public Fendetec.Util.karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }//End property db

        public Fendetec.Security.user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }//End property loggedinuser

        #endregion

        /// <summary>
        /// The out parameters are reset first, so if the repository throws the caller gets null, 0
        /// and empty strings. The return value then stays at its initial 0 after the exception is
        /// logged.
        /// </summary>
        public int getcontent(String str_moduleid, String str_objectid, String str_objecttype, String str_objectxml, out Byte[] obj_content, out long contentlength, out String contenttype, out String str_name)
        {
            obj_content = null;
            contentlength = 0;
            contenttype = "";
            str_name = "";

            int int_retval = 0;

            try
            {

                Fendetec.DMS.SqlStorage.sqlrepository obj_repos = new Fendetec.DMS.SqlStorage.sqlrepository();
                obj_repos.db = obj_db;
                obj_repos.loggedinuser = obj_user;

                // The repository fills in the content bytes, the length, the content type and the
                // name.
                int_retval = obj_repos.getcontent(str_objectid, "2002", out obj_content, out contentlength, out contenttype, out str_name);

                obj_repos.Dispose();

                if (str_moduleid == "23")
                {
                    String str_instancexml;
                    getinstancexml(str_objectxml, out str_instancexml);
                }

            }
            catch (System.Exception Ex)
            {
                obj_db.logerror(Ex, "Fendetec.Global.cotent.getcontent", "");
            }

            return int_retval;
        }//End getcontent

        /// <summary>
        /// Follows the same flow as getcontent but calls getemailcontent with the requested content
        /// extension. No module-specific XML step follows.
        /// </summary>
        public int getcontentforemail(String str_moduleid, String str_objectid, String str_objecttype, String str_contentextension, out Byte[] obj_content, out long contentlength, out String contenttype, out String str_name)
        {
            obj_content = null;
            contentlength = 0;
            contenttype = "";
            str_name = "";

            int int_retval = 0;

            try
            {

                Fendetec.DMS.SqlStorage.sqlrepository obj_repos = new Fendetec.DMS.SqlStorage.sqlrepository();
                obj_repos.db = obj_db;
                obj_repos.loggedinuser = obj_user;

                int_retval = obj_repos.getemailcontent(str_objectid, "2002", str_contentextension, out obj_content, out contentlength, out contenttype, out str_name);
                obj_repos.Dispose();
            }
            catch (System.Exception Ex)
            {
                obj_db.logerror(Ex, "Fendetec.Global.cotent.getcontent", "");
            }

            return int_retval;
        }//End getcontentforemail

        /// <summary>
        /// When /model/instance/model_xml exists, its text is wrapped in a new model root element;
        /// otherwise the input is returned unchanged. Invalid XML throws in LoadXml, the exception
        /// is logged and the output stays empty.
        /// </summary>
        private void getinstancexml(String str_modelxml, out String str_instancexml)
        {
            str_instancexml = "";
            String str_xmldata = "";

            try
            {
                System.Xml.XmlDocument obj_xmldoc = new System.Xml.XmlDocument();
                obj_xmldoc.LoadXml(str_modelxml);
                if (obj_xmldoc.SelectSingleNode("/model/instance/model_xml") != null)
                {
                    // InnerText decodes entities, so escaped text such as &lt;a/&gt; comes back as
                    // <a/> and becomes <model><a/></model>. Child elements would contribute only
                    // their text.
                    str_xmldata = obj_xmldoc.SelectSingleNode("/model/instance/model_xml").InnerText;
                    str_instancexml = "<model>";
                    str_instancexml = str_instancexml + str_xmldata;
                    str_instancexml = str_instancexml + "</model>";
                }
                else
                {
                    str_instancexml = str_modelxml;
                }

                obj_xmldoc = null;

            }
            catch (System.Exception Ex)
            {
                obj_db.logerror(Ex, "Fendetec.Global.content.getinstancexml", "");
            }
        }//End getinstancexml

        /// <summary>
        /// Passes the caller's object type straight to the repository. It has no try/catch, so
        /// exceptions reach the caller.
        /// </summary>
        private int dms_getcontent(String str_objectid, String str_objecttype, out Byte[] obj_content, out long contentlength, out String contenttype, out String str_name)
        {
            obj_content = null;
            contentlength = 0;
            contenttype = "";
            str_name = "";

            int int_retval = 0;

            Fendetec.DMS.SqlStorage.sqlrepository obj_repos = new Fendetec.DMS.SqlStorage.sqlrepository();
            obj_repos.db = obj_db;
            obj_repos.loggedinuser = obj_user;

            int_retval = obj_repos.getcontent(str_objectid, str_objecttype, out obj_content, out contentlength, out contenttype, out str_name);
            obj_repos.Dispose();

            return int_retval;
        }//End dms_getcontent

        #region IDisposable methods

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }//End Dispose

        /// <summary>
        /// Only the explicit Dispose path clears the references and sets IsDisposed. The
        /// finalizer's call with false does nothing.
        /// </summary>
        protected virtual void Dispose(Boolean disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus == true)
                {
                    obj_user = null;
                    obj_db = null;

                    IsDisposed = true;
                }
            }
        }

        ~content()
        {
            Dispose(false);
        }

        #endregion

    }//End class content

}//End namespace Fendetec.Global
