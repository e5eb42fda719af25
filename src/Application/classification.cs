using System;
using Fendetec.Util;

namespace Fendetec.Application
{
    /// <summary>
    /// A portal classification (object type 0022, table portal_classification) as the tree search
    /// items read it: its column list for queries over portal_classification.
    /// </summary>
    public class classification : IDisposable
    {
        private karomidb obj_db;

        public karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }

        public string selectedcolumns
        {
            get { return "portal_classification.classification_id,portal_classification.display_name"; }
        }

        public void Dispose()
        {
            obj_db = null;
        }
    }
}
