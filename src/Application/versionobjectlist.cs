using System;
using System.Collections;
using System.Collections.Generic;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Application
{
    /// <summary>
    /// What the lists of an application version's objects (views, reports, rules) share: db and
    /// loggedinuser, handed to each item they fill; versionid, moduleid and objectid, which narrow
    /// the list when not empty; the items. Dispose drops db and user and keeps the items, which
    /// resolve.getrules reads after disposing its rulelist.
    /// </summary>
    public abstract class versionobjectlist : CollectionBase, IDisposable
    {
        protected karomidb obj_db;
        protected user obj_user;
        protected string str_versionid = "";
        protected string str_moduleid = "";
        protected string str_objectid = "";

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

        public string versionid
        {
            set { str_versionid = value; }
        }

        public string moduleid
        {
            set { str_moduleid = value; }
        }

        public string objectid
        {
            set { str_objectid = value; }
        }

        public ICollection items
        {
            get { return List; }
        }

        /// <summary>
        /// The join to the version's appl_link_data rows on str_idcolumn, or "" without a
        /// versionid.
        /// </summary>
        protected string versionjoin(string str_idcolumn, List<object> lst_values)
        {
            if (string.IsNullOrEmpty(str_versionid))
            {
                return "";
            }
            lst_values.Add(str_versionid);
            return " inner join " + obj_db.configdb + "appl_link_data appl_link_data " + obj_db.nolock + " on appl_link_data.version_id=? and appl_link_data.link_data=" + str_idcolumn;
        }

        public void Dispose()
        {
            obj_db = null;
            obj_user = null;
        }
    }
}
