using System;
using Fendetec.Global;
using Fendetec.Security;
using Fendetec.Util;

namespace Fendetec.Workflow
{
    /// <summary>
    /// A workflow package (a wf_package row) as callers outside the workflow engine use it: load
    /// reads it through Client.workflowpackage, dataxml is its model, and the work-item actions run
    /// through workflowv4wrapper on the package's definition and current definition version.
    /// </summary>
    public class package : IFendetecDataObject
    {
        private Client.workflowpackage obj_package;
        private string str_id = "";

        public karomidb db { get; set; }
        public user loggedinuser { get; set; }

        public string id
        {
            get { return str_id; }
        }

        /// <summary>The package's model XML; empty when no package is loaded.</summary>
        public string dataxml
        {
            get { return obj_package == null ? "" : obj_package.modelxml; }
        }

        /// <summary>0 also when the package is not found (dataxml then stays empty).</summary>
        public int load(string str_packageid)
        {
            str_id = str_packageid;
            if (obj_package != null) obj_package.Dispose();
            obj_package = new Client.workflowpackage();
            obj_package.db = db;
            obj_package.loggedinuser = loggedinuser;
            obj_package.initialise_workfunction();
            // The definition and its version are known only once the package is read.
            obj_package.initialise_scripts("", "");
            obj_package.packageid = str_packageid;
            return obj_package.loadpackage(true);
        }

        private workflowv4wrapper wrapper()
        {
            workflowv4wrapper obj_wrapper = new workflowv4wrapper();
            obj_wrapper.db = db;
            obj_wrapper.loggedinuser = loggedinuser;
            if (obj_package != null && obj_package.ifexists)
            {
                obj_wrapper.definitionid = obj_package.definitionid;
                obj_wrapper.definitionverid = obj_package.cur_versionid;
            }
            return obj_wrapper;
        }

        public int activateactivity(string str_workitemid, string str_formxml)
        {
            using (workflowv4wrapper obj_wrapper = wrapper()) return obj_wrapper.activateactivity(str_workitemid, str_formxml, "");
        }

        public int activatedeadline(string str_workitemid, string str_deadlineid)
        {
            using (workflowv4wrapper obj_wrapper = wrapper()) return obj_wrapper.activatedeadline(str_workitemid, str_deadlineid);
        }

        public int completeactivity(string str_workitemid, string str_transitionid, string str_formxml)
        {
            using (workflowv4wrapper obj_wrapper = wrapper()) return obj_wrapper.completeactivity(str_workitemid, str_transitionid, str_formxml, "");
        }

        public int saveform(string str_templateid, string str_packageid, string str_formversionid, string str_instanceno, string str_instanceid, string str_transitionid, string str_formxml)
        {
            using (workflowv4wrapper obj_wrapper = wrapper()) return obj_wrapper.saveform(str_templateid, str_packageid, str_formversionid, str_instanceno, str_instanceid, str_transitionid, str_formxml, "");
        }

        /// <summary>
        /// Called by definition.createworkflow after a package is created. No document of the
        /// package is locked (DMS has no lock operation, and nothing unlocks at package end), so
        /// nothing is done and 0 is returned.
        /// </summary>
        public int parsedoclookup()
        {
            return 0;
        }

        public void Dispose()
        {
            if (obj_package != null) obj_package.Dispose();
            obj_package = null;
            loggedinuser = null;
            db = null;
        }
    }
}
