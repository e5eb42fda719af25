/*
 * Finds open work items whose deadlines have passed and activates each of those deadlines through
 * its package. checkAlerts is the entry point: it runs one query joining work items, their
 * not-yet-activated deadlines and their instances, then sendAlerts passes each row's work item,
 * deadline and package ids to activatedeadline. Set db and loggedinuser first, since every step
 * uses that connection and user. Caught exceptions are logged through the db object and reported
 * as -1.
 */
using System;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Workflow
{
    public class workflowmail : IDisposable
    {
        private karomidb obj_db = null;
        private user obj_user = null;
        private string str_formversionid;
        private bool IsDisposed = false;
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
        /// <summary>
        /// Builds and loads a fresh package object per call, so several rows of one package reload
        /// it each time; the package's own activatedeadline status is returned.
        /// </summary>
        private int activatedeadline(string str_packageid, string str_workitemid, string str_deadlineid)
        {
            int int_status = 0;
            try
            {
                package obj_package = new package();
                obj_package.db = obj_db;
                obj_package.loggedinuser = obj_user;
                obj_package.load(str_packageid);
                int_status = obj_package.activatedeadline(str_workitemid, str_deadlineid);
                obj_package.Dispose();
            }
            catch (Exception objexception)
            {
                obj_db.logerror(objexception, "Fendetec.Workflow.workflowmail.activatedeadline", "");
                int_status = -1;
            }
            return int_status;
        }

        private int getWorkitem(out DataSet obj_dataset)
        {
            int int_status = 0;
            string str_sql = "";
            obj_dataset = null;
            try
            {
                // A row qualifies when the work item status is 1, the deadline is not yet
                // activated and its deadline_relative rule holds: for '09007', workitem_asd plus
                // deadline_condition units (unit 1 hours, 2 days, 3 weeks, 4 minutes) must be
                // before now, so a condition of 3 with unit 2 fires three days after workitem_asd;
                // '09005' and '09008' compare workitem_eed and workitem_ped with now; '09009'
                // fires when workitem_asd is later than workitem_psd. Any other unit makes the
                // CASE NULL, which never matches.
                str_sql = "select wf_workitem.workitem_id,wf_deadline.deadline_instance_id,wf_instance.package_id from " + obj_db.datadb + "wf_workitem  " + obj_db.readcommit + " inner join  " + obj_db.datadb + "wf_deadline " + obj_db.readcommit + " on wf_workitem.workitem_status = 1 And wf_workitem.workitem_id = wf_deadline.workitem_id And  wf_deadline.isactivated = 0 and ((wf_deadline.deadline_relative = '09007' and Case wf_deadline.deadline_condition_unit when 1 then DATEADD (hh,deadline_condition,wf_workitem.workitem_asd) when 2 then DATEADD (dd,deadline_condition,wf_workitem.workitem_asd) when 3 then DATEADD (ww,deadline_condition,wf_workitem.workitem_asd) when 4 then DATEADD (mi,deadline_condition,wf_workitem.workitem_asd) end < getdate()) or (wf_deadline.deadline_relative = '09005' and wf_workitem.workitem_eed < getdate()) or (wf_deadline.deadline_relative = '09008' and wf_workitem.workitem_ped < getdate()) or (wf_deadline.deadline_relative = '09009' and wf_workitem.workitem_asd > wf_workitem.workitem_psd)) inner join " + obj_db.datadb + "wf_instance wf_instance " + obj_db.readcommit + " on wf_workitem.instance_id=wf_instance.instance_id";
                int_status = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception objexception)
            {
                obj_db.logerror(objexception, "Fendetec.Workflow.workflowmail.getWorkitem", str_sql);
                int_status = -1;
            }
            return int_status;
        }
        private int sendAlerts(ref DataSet obj_workitemds)
        {
            int int_status = -1;
            string str_workitemid = "";
            string str_deadlineid = "";
            string str_packageid = "";

            try
            {

                // Columns are read by position in the order the query selects them: work item id,
                // deadline instance id, package id. A failing row does not stop the loop, and the
                // status returned is that of the last row.
                for (int int_index = 0; int_index < obj_workitemds.Tables[0].Rows.Count; int_index++)
                {
                    str_workitemid = obj_workitemds.Tables[0].Rows[int_index][0].ToString();
                    str_deadlineid = obj_workitemds.Tables[0].Rows[int_index][1].ToString();
                    str_packageid = obj_workitemds.Tables[0].Rows[int_index][2].ToString();
                    int_status = activatedeadline(str_packageid, str_workitemid, str_deadlineid);
                }
            }
            catch (Exception objexception)
            {
                obj_db.logerror(objexception, "Fendetec.Workflow.workflowmail.sendAlerts", "");
                int_status = -1;
            }
            return int_status;
        }
        public int checkAlerts()
        {
            int int_status = -1;
            try
            {
                DataSet obj_dataset = null;
                int_status = getWorkitem(out obj_dataset);
                // A null dataset returns the status from getWorkitem; with zero rows the query
                // status is returned unchanged and sendAlerts is not called.
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        int_status = this.sendAlerts(ref obj_dataset);
                    }


                    obj_dataset.Clear();
                    obj_dataset.Dispose();

                }
                obj_dataset = null;

            }
            catch (Exception objexception)
            {
                obj_db.logerror(objexception, "Fendetec.Workflow.workflowmail.checkAlerts", "");
                int_status = -1;
            }
            return int_status;
        }
        /// <summary>
        /// Only the disposing path clears the references and sets IsDisposed; later calls do
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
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
        ~workflowmail()
        {
            Dispose(false);
        }
    }
}
