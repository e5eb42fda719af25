using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Xsl;
using System.Xml.XPath;
using Fendetec.Util;
using Fendetec.Security;
using Fendetec.Application;

namespace Fendetec.Application
{
    /// <summary>
    /// Manages rows in appl_objectlayout keyed by the triple version_id, object_id and object_type.
    /// Every statement doubles single quotes in each value before inlining it.
    /// </summary>
    public class pagelayout : IDisposable
    {
        /// <summary>
        /// pagelayout: Class for application page version/body 
        /// Parameter:
        /// db (karomidb): db object
        /// loggedinuser (user): Login user object
        /// id (string): module version id
        /// objectid (string): object id of the page
        /// objecttype (string): obejct type of resource using this Page 
        /// 
        /// Methods:
        /// trashobjects: Remove all resource assoction
        ///addobjects: Add resource to the pages
        ///getresobjects: get resources of the pages
        /// </summary>

        private karomidb obj_db;
        private user obj_user;
        private DataSet obj_dataset;
        private bool IsDisposed = false;
        /// <summary>
        /// These fields start as empty strings. Setting id, objectid or objecttype to null makes
        /// the Replace calls below throw NullReferenceException.
        /// </summary>
        public string str_versionid = "";
        public string str_objectid = "";
        public string str_objecttype = "";

        public pagelayout()
        {
            
        }
        /// <summary>
        /// db: DB 
        /// </summary>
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

        /// <summary>
        /// LoggedIn User Object
        /// </summary>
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

        /// <summary>
        /// version id
        /// </summary>
        public string id
        {
            get
            {
                return str_versionid;
            }
            set
            {
                str_versionid = value;
            }
        }

        /// <summary>
        /// Object Id Id for the portlet with outlook string as prefix
        /// </summary>
        public string objectid
        {
            get
            {
                return str_objectid;
            }
            set
            {
                str_objectid = value;
            }
        }

        /// <summary>
        /// Object Type for portlet option = portlet
        /// </summary>
        public string objecttype
        {
            get
            {
                return str_objecttype;
            }
            set
            {
                str_objecttype = value;
            }
        }

        /// <summary>
        /// reomove the resource association from portlets
        /// </summary>
        public int trashobjects()
        {
            int int_return = -1;
            try
            {
                string str_str = "delete " + obj_db.configdb + "appl_objectlayout " + obj_db.rowlock + " where version_id='" + id.Replace("'", "''") + "' and object_id='" + objectid.Replace("'", "''") + "' and object_type='" + objecttype.Replace("'", "''") + "'";
                int_return = obj_db.Execute(str_str);
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                throw;
            }
            return int_return;
        }

        /// <summary>
        /// add resource association to app
        /// </summary>
        public int addobjects(string str_robjectid, string str_robjecttype, string str_orderid)
        {
            int int_return = -1;
            try
            {
                string str_str = "insert into " + obj_db.configdb + "appl_objectlayout " + obj_db.rowlock + " (version_id,object_id,object_type,robject_id,robject_type,order_id) values ('" + id.Replace("'", "''") + "','" + objectid.Replace("'", "''") + "','" + objecttype.Replace("'", "''") + "','" + str_robjectid.Replace("'", "''") + "','" + str_robjecttype.Replace("'", "''") + "','" + str_orderid.Replace("'", "''") + "')";
                int_return = obj_db.Execute(str_str);
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                throw;
            }
            return int_return;
        }

        /// <summary>
        /// Method to get Resource asscoiation
        /// </summary>
        /// <param name="obj_dataset"></param>
        /// <returns></returns>
        public int getresobjects(out DataSet obj_dataset)
        {
            int int_return = -1;
            try
            {
                string str_str = "select appl_objectlayout.robject_id,robject_type,order_id,portal_sys_views.display_name,portal_sys_views.item_id,portal_sys_views.relationship_id from " + obj_db.configdb + "appl_objectlayout appl_objectlayout " + obj_db.nolock + " inner join " + obj_db.configdb + "portal_sys_views portal_sys_views " + obj_db.nolock + " on appl_objectlayout.robject_id = portal_sys_views.view_id where  appl_objectlayout.version_id='" + id.Replace("'", "''") + "' and object_id='" + objectid.Replace("'", "''") + "' and appl_objectlayout.object_type='" + objecttype.Replace("'", "''") + "' order by order_id";
                int_return = obj_db.GetDataSet(str_str, out obj_dataset);
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                throw;
            }
            return int_return;
        }
        //end of method getresobjects

        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    // Only the field is disposed here. A DataSet returned through getresobjects
                    // belongs to the caller.
                    if (obj_dataset!=null)
                    {
                        obj_dataset.Dispose();
                    }
                    obj_dataset = null;
                    obj_user = null;
                    obj_db = null;

                    IsDisposed = true;
                }
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        ~pagelayout()
        {
            Dispose(false);
        }
    }
}
