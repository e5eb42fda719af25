/*
 * Runs workflow operations (completing, forwarding, queueing and activating participants,
 * workitems, packages and form instances) by creating one client object from
 * Fendetec.Workflow.Client per call. The method gives that object the shared database, the current
 * user and the two definition ids held on the wrapper, loads its record, then runs the changing
 * steps. The steps are chained on an int status where 0 means success: each step runs only while
 * the status is still 0, and the final value chooses between committing and rolling back the
 * transaction. Callers must set db, loggedinuser, definitionid and definitionverid before calling
 * any operation, because every method reads them and the catch blocks log through db.
 */
using System;
using System.Data;
using Fendetec.Global;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Workflow
{
    /// <summary>
    /// Holds only references to the database and user; its own Dispose clears them without
    /// disposing either, so the caller keeps ownership of both.
    /// </summary>
    public class workflowv4wrapper : IDisposable
    {
        /// <summary>
        /// Shared connection. It is handed to each client object, drives
        /// begintran/committran/rollbacktran and is used by every catch block to log errors.
        /// </summary>
        private karomidb obj_db = null;
        /// <summary>
        /// Current user, passed to each client object. The first completeparticipant overload also
        /// reads user_kid from it to find the participant.
        /// </summary>
        private user obj_user = null;
        /// <summary>
        /// Workflow definition id and version id, passed to every initialise_scripts call. Both
        /// stay "" until set.
        /// </summary>
        private string str_definitionid = "";
        private string str_definitionverid = "";
        /// <summary>
        /// Set only by Dispose(true), so a second Dispose call does nothing.
        /// </summary>
        private bool IsDisposed = false;
        /// <summary>
        /// The four properties expose the fields directly with no checks. Dispose sets db and
        /// loggedinuser back to null.
        /// </summary>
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
        public string definitionid
        {
            get { return str_definitionid; }
            set { str_definitionid = value; }
        }
        public string definitionverid
        {
            get { return str_definitionverid; }
            set { str_definitionverid = value; }
        }
        /// <summary>
        /// Finds the participant from package, process and activity for the current user's
        /// user_kid. It writes the form XML into that participant's workitem, saves the model,
        /// completes along the transition unless the id is "0", persists the changes, and commits
        /// only if every step returned 0.
        /// </summary>
        public int completeparticipant(string str_packageid, string str_processid, string str_activityid, string str_transitionid, string str_formxml)
        {
            int int_status = 0;
            Fendetec.Workflow.Client.workflowworkitem obj_workflowworkitem = null;
            bool boo_istran = false;
            try
            {
                Fendetec.Workflow.Client.workflowparticipant obj_workflowparticipant = new Fendetec.Workflow.Client.workflowparticipant();
                obj_workflowparticipant.db = obj_db;
                obj_workflowparticipant.loggedinuser = obj_user;
                // Every workflow client object in this class gets initialise_workfunction and then
                // initialise_scripts before it is loaded.
                obj_workflowparticipant.initialise_workfunction();
                obj_workflowparticipant.initialise_scripts(str_definitionid, str_definitionverid);
                // The load status is kept but the transaction below opens anyway. A nonzero load
                // status skips all work and ends in a rollback of an empty transaction.
                int_status = obj_workflowparticipant.loadparticipant(str_packageid, str_processid, str_activityid, obj_user.user_kid);
                // Opens a transaction unconditionally, unlike the participant-id overload, which
                // joins a transaction that is already open.
                obj_db.begintran();
                // Marks that this method opened the transaction, so the catch block rolls back
                // only a transaction it started.
                boo_istran = true;

                if (int_status == 0)
                {
                    // If the participant has no workitem, nothing is written and the status stays
                    // 0, so the empty transaction is committed.
                    obj_workflowworkitem = obj_workflowparticipant.workitem;
                    if (obj_workflowworkitem != null)
                    {
                        // A nonzero result here skips savemodel and complete, but the status still
                        // reaches the rollback below.
                        int_status = obj_workflowworkitem.updateforms(str_formxml);
                        if (int_status == 0)
                        {
                            int_status = obj_workflowworkitem.savemodel();
                            // A transition id of "0" means save without completing. For example,
                            // with "0" the steps run updateforms, then savemodel, then
                            // updatechange, then commit, and complete is never called.
                            if (int_status == 0 && str_transitionid != "0")
                            {
                                // Runs only after savemodel returned 0; its status then decides
                                // the commit.
                                int_status = obj_workflowparticipant.complete(str_transitionid);
                            }
                        }
                        // Persists the workitem's changes whether or not complete ran, but only
                        // when every earlier step returned 0.
                        if (int_status == 0)
                        {
                            int_status = obj_workflowworkitem.updatechange();
                        }
                        // The workitem is disposed here, before the participant that supplied it.
                        obj_workflowworkitem.Dispose();
                    }
                    obj_workflowworkitem = null;
                }

                // The single status decides the outcome: any nonzero value from load, updateforms,
                // savemodel, complete or updatechange rolls back everything done since begintran.
                if (int_status == 0)
                {
                    obj_db.committran();
                }
                else
                {
                    obj_db.rollbacktran();
                }
                // Reached only when no exception was thrown; the catch path does not dispose the
                // participant.
                obj_workflowparticipant.Dispose();
                obj_workflowparticipant = null;
            }
            catch (Exception objexception)
            {
                // Rolls back only if this method began the transaction and the db still reports it
                // open (transactionstatus 1). An exception after commit or rollback therefore does
                // not roll back again.
                if (boo_istran && obj_db.transactionstatus == 1)
                {
                    obj_db.rollbacktran();
                }
                // Exceptions always turn into -1 for the caller, with the method's full name in
                // the error log.
                int_status = -1;
                obj_db.logerror(objexception, "Fendetec.Workflow.workflowv4wrapper.completeparticipant", "");
            }
            return int_status;
        }

        /// <summary>
        /// Does the same save-and-complete steps as the overload above, but locates the participant
        /// by its instance id. It takes part in any transaction the caller already has open instead
        /// of always starting its own.
        /// </summary>
        public int completeparticipant(string str_participantid, string str_workitemid, string str_transitionid, string str_formxml, string str_userkid, string str_customscriptpath)
        {
            int int_status = 0;
            Fendetec.Workflow.Client.workflowworkitem obj_workflowworkitem = null;
            bool boo_istran = false;
            try
            {
                Fendetec.Workflow.Client.workflowparticipant obj_workflowparticipant = new Fendetec.Workflow.Client.workflowparticipant();
                obj_workflowparticipant.db = obj_db;
                obj_workflowparticipant.loggedinuser = obj_user;
                obj_workflowparticipant.initialise_workfunction();
                obj_workflowparticipant.initialise_scripts(str_definitionid, str_definitionverid);
                // The instance id must be assigned before loadparticipant(true), which loads by
                // it.
                obj_workflowparticipant.participant_instanceid = str_participantid;
                int_status = obj_workflowparticipant.loadparticipant(true);
                // Starts a transaction only when none is open. For example, if the caller already
                // has transactionstatus 1, boo_istran stays false and this method neither commits
                // nor rolls back; the caller decides using the returned status.
                if (obj_db.transactionstatus != 1)
                {
                    obj_db.begintran();
                    boo_istran = true;
                }
                if (int_status == 0)
                {
                    obj_workflowworkitem = obj_workflowparticipant.workitem;
                    if (obj_workflowworkitem != null)
                    {
                        int_status = obj_workflowworkitem.updateforms(str_formxml);
                        if (int_status == 0)
                        {
                            int_status = obj_workflowworkitem.savemodel();
                            if (int_status == 0 && str_transitionid != "0")
                            {
                                int_status = obj_workflowparticipant.complete(str_transitionid);
                            }
                        }
                        if (int_status == 0)
                        {
                            int_status = obj_workflowworkitem.updatechange();

                        }
                        obj_workflowworkitem.Dispose();
                    }
                    obj_workflowworkitem = null;
                }
                // Only a transaction opened by this method is finished here; a caller's open
                // transaction is left as it is.
                if (boo_istran)
                {
                    if (int_status == 0)
                    {
                        obj_db.committran();
                    }
                    else
                    {
                        obj_db.rollbacktran();
                    }
                }
                obj_workflowparticipant.Dispose();
                obj_workflowparticipant = null;
            }
            catch (Exception objexception)
            {
                // When the caller owns the transaction, an exception here does not roll it back.
                // The caller only sees -1 and must handle its own transaction.
                if (boo_istran && obj_db.transactionstatus == 1)
                {
                    obj_db.rollbacktran();
                }
                int_status = -1;
                obj_db.logerror(objexception, "Fendetec.Workflow.workflowv4wrapper.completeparticipant", "");
            }
            return int_status;
        }

        /// <summary>
        /// Loads the participant by instance id and forwards it, passing the caller's DataSet by
        /// ref straight to the participant's forward. It then persists the workitem's changes
        /// inside one transaction.
        /// </summary>
        public int forward(string str_participantid, ref DataSet obj_userds)
        {
            int int_status = 0;
            bool boo_istran = false;
            try
            {
                Fendetec.Workflow.Client.workflowparticipant obj_workflowparticipant = new Fendetec.Workflow.Client.workflowparticipant();
                obj_workflowparticipant.db = obj_db;
                obj_workflowparticipant.loggedinuser = obj_user;
                obj_workflowparticipant.initialise_workfunction();
                obj_workflowparticipant.initialise_scripts(str_definitionid, str_definitionverid);
                obj_workflowparticipant.participant_instanceid = str_participantid;
                int_status = obj_workflowparticipant.loadparticipant(true);
                // Like the first completeparticipant, the transaction opens even when the load
                // failed; that case then ends in a rollback.
                obj_db.begintran();
                boo_istran = true;
                if (int_status == 0)
                {
                    int_status = obj_workflowparticipant.forward(ref obj_userds);
                }
                if (int_status == 0)
                {
                    // Runs only when both the load and forward returned 0. The changes are saved
                    // through the participant's workitem, not through the participant itself.
                    int_status = obj_workflowparticipant.workitem.updatechange();
                }
                if (int_status == 0)
                {
                    obj_db.committran();
                }
                else
                {
                    obj_db.rollbacktran();
                }
                obj_workflowparticipant.Dispose();
                obj_workflowparticipant = null;

            }
            catch (Exception objexception)
            {
                if (boo_istran && obj_db.transactionstatus == 1)
                {
                    obj_db.rollbacktran();
                }
                int_status = -1;
                obj_db.logerror(objexception, "Fendetec.Workflow.workflowv4wrapper.forward", "");
            }
            return int_status;
        }
        /// <summary>
        /// Loads a package and toggles its state: it cancels it if package_status is 1, otherwise
        /// it activates it. It then reloads the package, loads the form XML of the package's public
        /// instance and activates the package by the given workitem, all in one transaction.
        /// </summary>
        public int invokeassociate(string str_packageid, string str_workitemid, string str_customscriptpath)
        {
            int int_status = 0;
            Fendetec.Workflow.Client.workflowinstance obj_workflowpublicinstance = null;
            bool boo_istran = false;
            try
            {
                Fendetec.Workflow.Client.workflowpackage obj_workflowpackage = new Fendetec.Workflow.Client.workflowpackage();
                obj_workflowpackage.db = obj_db;
                obj_workflowpackage.loggedinuser = obj_user;
                obj_workflowpackage.initialise_workfunction();
                obj_workflowpackage.initialise_scripts(str_definitionid, str_definitionverid);
                obj_workflowpackage.packageid = str_packageid;
                // If the package does not exist, this load status is returned as it is and no
                // transaction is opened. If the package exists, the status is overwritten by
                // cancel or activate.
                int_status = obj_workflowpackage.loadpackage(true);
                if (obj_workflowpackage.ifexists)
                {
                    obj_db.begintran();
                    boo_istran = true;
                    // Example: a package with package_status 1 is cancelled; any other status,
                    // such as 0, is activated.
                    if (obj_workflowpackage.package_status == 1)
                    {
                        int_status = obj_workflowpackage.cancel();
                    }
                    else
                    {
                        int_status = obj_workflowpackage.activate();
                    }
                    if (int_status == 0)
                    {
                        // Reloads the package after cancel or activate, before the public instance
                        // is taken from it.
                        int_status = obj_workflowpackage.loadpackage(true);
                    }
                    if (int_status == 0)
                    {
                        // If no public instance comes back, the form XML and workitem activation
                        // steps are skipped and the status stays 0, so updatechange and commit
                        // still run.
                        obj_workflowpackage.getpublicinstance(out obj_workflowpublicinstance);
                        if (obj_workflowpublicinstance != null)
                        {
                            // activate_byworkitem runs only if loading the public instance's form
                            // XML returned 0.
                            int_status = obj_workflowpublicinstance.load_formxml();
                            if (int_status == 0)
                            {
                                int_status = obj_workflowpackage.activate_byworkitem(str_workitemid);
                            }
                            // The public instance is disposed whether or not its steps succeeded,
                            // then its reference is dropped.
                            obj_workflowpublicinstance.Dispose();
                        }
                        obj_workflowpublicinstance = null;
                    }
                    if (int_status == 0)
                    {
                        int_status = obj_workflowpackage.updatechange();
                    }
                    if (int_status == 0)
                    {
                        obj_db.committran();
                    }
                    else
                    {
                        obj_db.rollbacktran();
                    }
                }
                obj_workflowpackage.Dispose();
                obj_workflowpackage = null;

            }
            catch (Exception objexception)
            {
                if (boo_istran && obj_db.transactionstatus == 1)
                {
                    obj_db.rollbacktran();
                }
                int_status = -1;
                obj_db.logerror(objexception, "Fendetec.Workflow.workflowv4wrapper.invokeassociate", "");
            }
            return int_status;
        }
        /// <summary>
        /// Loads a workitem by id, optionally merges the form XML into it, activates it and
        /// persists the changes in one transaction.
        /// </summary>
        public int activateactivity(string str_workitemid, string str_formxml, string str_customscriptpath)
        {
            int int_status = 0;
            bool boo_istran = false;
            try
            {
                Fendetec.Workflow.Client.workflowworkitem obj_workflowworkitem = new Fendetec.Workflow.Client.workflowworkitem();
                obj_workflowworkitem.db = obj_db;
                obj_workflowworkitem.loggedinuser = obj_user;
                obj_workflowworkitem.initialise_workfunction();
                obj_workflowworkitem.initialise_scripts(str_definitionid, str_definitionverid);
                obj_workflowworkitem.workitemid = str_workitemid;
                int_status = obj_workflowworkitem.loadworkitem(true);
                obj_db.begintran();
                boo_istran = true;
                // An empty form XML skips updateforms. A null one is not equal to "", so
                // updateforms is still called with null.
                if (str_formxml != "" && int_status == 0)
                {
                    int_status = obj_workflowworkitem.updateforms(str_formxml);
                }

                if (int_status == 0)
                {
                    // Activation runs only if the load and any form update returned 0.
                    int_status = obj_workflowworkitem.activate();
                }

                if (int_status == 0)
                {
                    int_status = obj_workflowworkitem.updatechange();
                }
                if (int_status == 0)
                {
                    obj_db.committran();
                }
                else
                {
                    obj_db.rollbacktran();
                }
                obj_workflowworkitem.Dispose();
                obj_workflowworkitem = null;
            }
            catch (Exception objexception)
            {
                if (boo_istran && obj_db.transactionstatus == 1)
                {
                    obj_db.rollbacktran();
                }
                int_status = -1;
                obj_db.logerror(objexception, "Fendetec.Workflow.workflowv4wrapper.activateactivity", "");
            }
            return int_status;
        }

        /// <summary>
        /// Loads a workitem by id and activates the deadline with the given id on it, then persists
        /// the changes. It commits only if the load, the activation and updatechange all returned
        /// 0.
        /// </summary>
        public int activatedeadline(string str_workitemid, string str_deadlineid)
        {
            int int_status = 0;
            bool boo_istran = false;
            try
            {
                Fendetec.Workflow.Client.workflowworkitem obj_workflowworkitem = new Fendetec.Workflow.Client.workflowworkitem();
                obj_workflowworkitem.db = obj_db;
                obj_workflowworkitem.loggedinuser = obj_user;
                obj_workflowworkitem.initialise_workfunction();
                obj_workflowworkitem.initialise_scripts(str_definitionid, str_definitionverid);
                obj_workflowworkitem.workitemid = str_workitemid;
                int_status = obj_workflowworkitem.loadworkitem(true);
                // The transaction opens even after a failed load; the nonzero load status then
                // leads straight to rollback.
                obj_db.begintran();
                boo_istran = true;
                if (int_status == 0)
                {
                    int_status = obj_workflowworkitem.activate_deadline(str_deadlineid);
                }

                if (int_status == 0)
                {
                    int_status = obj_workflowworkitem.updatechange();
                }
                if (int_status == 0)
                {
                    obj_db.committran();
                }
                else
                {
                    obj_db.rollbacktran();
                }
                obj_workflowworkitem.Dispose();
                obj_workflowworkitem = null;
            }
            catch (Exception objexception)
            {
                if (boo_istran && obj_db.transactionstatus == 1)
                {
                    obj_db.rollbacktran();
                }
                int_status = -1;
                obj_db.logerror(objexception, "Fendetec.Workflow.workflowv4wrapper.activatedeadline", "");
            }
            return int_status;
        }
        /// <summary>
        /// Loads the workitem by package, process and activity, with no user key, unlike the
        /// participant overload. It optionally merges the form XML, completes the workitem along
        /// the transition and persists the changes in one transaction.
        /// </summary>
        public int completeactivity(string str_packageid, string str_processid, string str_activityid, string str_transitionid, string str_formxml)
        {
            int int_status = 0;
            bool boo_istran = false;
            try
            {
                Fendetec.Workflow.Client.workflowworkitem obj_workflowworkitem = new Fendetec.Workflow.Client.workflowworkitem();
                obj_workflowworkitem.db = obj_db;
                obj_workflowworkitem.loggedinuser = obj_user;
                obj_workflowworkitem.initialise_workfunction();
                obj_workflowworkitem.initialise_scripts(str_definitionid, str_definitionverid);
                int_status = obj_workflowworkitem.loadworkitem(str_packageid, str_processid, str_activityid);
                obj_db.begintran();
                boo_istran = true;
                // Form update runs only for non-empty XML, the same rule as in activateactivity.
                if (str_formxml != "" && int_status == 0)
                {
                    int_status = obj_workflowworkitem.updateforms(str_formxml);
                }
                if (int_status == 0)
                {
                    // Unlike completeparticipant, complete is called for every transition id,
                    // including "0".
                    int_status = obj_workflowworkitem.complete(str_transitionid);
                }

                if (int_status == 0)
                {
                    int_status = obj_workflowworkitem.updatechange();
                }
                if (int_status == 0)
                {
                    obj_db.committran();
                }
                else
                {
                    obj_db.rollbacktran();
                }
                obj_workflowworkitem.Dispose();
                obj_workflowworkitem = null;
            }
            catch (Exception objexception)
            {
                if (boo_istran && obj_db.transactionstatus == 1)
                {
                    obj_db.rollbacktran();
                }
                int_status = -1;
                obj_db.logerror(objexception, "Fendetec.Workflow.workflowv4wrapper.completeactivity", "");
            }
            return int_status;
        }

        /// <summary>
        /// Does the same as the overload above, but loads the workitem directly by its id.
        /// </summary>
        public int completeactivity(string str_workitemid, string str_transitionid, string str_formxml, string str_customscriptpath)
        {
            int int_status = 0;
            bool boo_istran = false;
            try
            {
                Fendetec.Workflow.Client.workflowworkitem obj_workflowworkitem = new Fendetec.Workflow.Client.workflowworkitem();
                obj_workflowworkitem.db = obj_db;
                obj_workflowworkitem.loggedinuser = obj_user;
                obj_workflowworkitem.initialise_workfunction();
                obj_workflowworkitem.initialise_scripts(str_definitionid, str_definitionverid);
                obj_workflowworkitem.workitemid = str_workitemid;
                // loadworkitem(true) loads using the workitemid set on the line above.
                int_status = obj_workflowworkitem.loadworkitem(true);
                obj_db.begintran();
                boo_istran = true;
                if (str_formxml != "" && int_status == 0)
                {
                    int_status = obj_workflowworkitem.updateforms(str_formxml);
                }
                if (int_status == 0)
                {
                    // Completion runs only after a successful load and form update.
                    int_status = obj_workflowworkitem.complete(str_transitionid);
                }
                if (int_status == 0)
                {
                    int_status = obj_workflowworkitem.updatechange();
                }
                if (int_status == 0)
                {
                    obj_db.committran();
                }
                else
                {
                    obj_db.rollbacktran();
                }
                obj_workflowworkitem.Dispose();
                obj_workflowworkitem = null;
            }
            catch (Exception objexception)
            {
                if (boo_istran && obj_db.transactionstatus == 1)
                {
                    obj_db.rollbacktran();
                }
                int_status = -1;
                obj_db.logerror(objexception, "Fendetec.Workflow.workflowv4wrapper.completeactivity", "");
            }
            return int_status;
        }
        /// <summary>
        /// Accepts a participant from the queue, and the accept call returns a participant instance
        /// id through the out parameter. Nothing is changed unless both the participant and its
        /// workitem exist.
        /// </summary>
        public int getfromqueue(string str_participantid, string str_customscriptpath, out string str_participant_instanceid)
        {
            int int_status = 0;
            Fendetec.Workflow.Client.workflowworkitem obj_workflowworkitem = null;
            // Assigned before the try so the out parameter has a value on every path: it stays ""
            // when nothing is accepted or an exception occurs.
            str_participant_instanceid = "";
            bool boo_istran = false;
            try
            {
                Fendetec.Workflow.Client.workflowparticipant obj_workflowparticipant = new Fendetec.Workflow.Client.workflowparticipant();
                obj_workflowparticipant.db = obj_db;
                obj_workflowparticipant.loggedinuser = obj_user;
                obj_workflowparticipant.initialise_workfunction();
                obj_workflowparticipant.initialise_scripts(str_definitionid, str_definitionverid);
                obj_workflowparticipant.participant_instanceid = str_participantid;
                // The load status is discarded; ifexists alone decides whether to continue. A
                // missing participant or workitem therefore returns 0 with an empty out value.
                obj_workflowparticipant.loadparticipant(true);
                if (obj_workflowparticipant.ifexists)
                {
                    obj_workflowworkitem = obj_workflowparticipant.workitem;
                    if (obj_workflowworkitem != null && obj_workflowworkitem.ifexists)
                    {
                        // The transaction is opened only after both records are known to exist.
                        obj_db.begintran();
                        boo_istran = true;
                        // accept fills the out parameter; after a rollback it may still hold the
                        // value accept returned.
                        int_status = obj_workflowparticipant.accept(out str_participant_instanceid);
                        if (int_status == 0)
                        {
                            int_status = obj_workflowworkitem.updatechange();
                        }
                        if (int_status == 0)
                        {
                            obj_db.committran();
                        }
                        else
                        {
                            obj_db.rollbacktran();
                        }
                        // Disposed only on the path where it existed. The null assignment below
                        // covers both paths.
                        obj_workflowworkitem.Dispose();
                    }
                }
                obj_workflowworkitem = null;
                obj_workflowparticipant.Dispose();
                obj_workflowparticipant = null;

            }
            catch (Exception objexception)
            {
                if (boo_istran && obj_db.transactionstatus == 1)
                {
                    obj_db.rollbacktran();
                }
                int_status = -1;
                obj_db.logerror(objexception, "Fendetec.Workflow.workflowv4wrapper.getfromqueue", "");
            }
            return int_status;
        }
        /// <summary>
        /// Returns an accepted participant to the queue by calling revoke, then persists the
        /// workitem. It follows the same existence checks and transaction handling as getfromqueue.
        /// </summary>
        public int putinqueue(string str_participantid, string str_customscriptpath)
        {
            int int_status = 0;
            Fendetec.Workflow.Client.workflowworkitem obj_workflowworkitem = null;
            bool boo_istran = false;
            try
            {
                Fendetec.Workflow.Client.workflowparticipant obj_workflowparticipant = new Fendetec.Workflow.Client.workflowparticipant();
                obj_workflowparticipant.db = obj_db;
                obj_workflowparticipant.loggedinuser = obj_user;
                obj_workflowparticipant.initialise_workfunction();
                obj_workflowparticipant.initialise_scripts(str_definitionid, str_definitionverid);
                obj_workflowparticipant.participant_instanceid = str_participantid;
                // The load result is ignored here too; a participant or workitem that does not
                // exist returns 0 without opening a transaction.
                obj_workflowparticipant.loadparticipant(true);
                if (obj_workflowparticipant.ifexists)
                {
                    obj_workflowworkitem = obj_workflowparticipant.workitem;
                    if (obj_workflowworkitem != null && obj_workflowworkitem.ifexists)
                    {
                        obj_db.begintran();
                        boo_istran = true;
                        // revoke is the only state change; updatechange runs only if it returned
                        // 0.
                        int_status = obj_workflowparticipant.revoke();
                        if (int_status == 0)
                        {
                            int_status = obj_workflowworkitem.updatechange();
                        }
                        if (int_status == 0)
                        {
                            obj_db.committran();
                        }
                        else
                        {
                            obj_db.rollbacktran();
                        }
                        obj_workflowworkitem.Dispose();
                    }
                }
                obj_workflowworkitem = null;
                obj_workflowparticipant.Dispose();
                obj_workflowparticipant = null;
            }
            catch (Exception objexception)
            {
                if (boo_istran && obj_db.transactionstatus == 1)
                {
                    obj_db.rollbacktran();
                }
                int_status = -1;
                obj_db.logerror(objexception, "Fendetec.Workflow.workflowv4wrapper.putinqueue", "");
            }
            return int_status;
        }
        /// <summary>
        /// Loads a form version and, if it exists, extracts from the given form XML the part for
        /// that form's name and instance number, using glbfunctions.getinstancexml. If the form
        /// version is missing, the out value stays "" and the load status is returned.
        /// </summary>
        private int getformxml(string str_formversionid, string str_formxml, string str_instanceno, out string str_formmodel1)
        {
            int int_status = 0;
            str_formmodel1 = "";
            Fendetec.Forms.formversion obj_formversion = new Fendetec.Forms.formversion();
            // using disposes the form version even if load or the extraction throws. There is no
            // catch here, so exceptions go to the caller.
            using (obj_formversion)
            {
                obj_formversion.db = obj_db;
                obj_formversion.loggedinuser = obj_user;
                int_status = obj_formversion.load(str_formversionid);
                if (obj_formversion.ifexists)
                {
                    str_formmodel1 = glbfunctions.getinstancexml(str_formxml, obj_formversion.formname, str_instanceno, true);
                    str_formmodel1 = str_formmodel1;
                }
            }
            obj_formversion = null;
            return int_status;
        }
        /// <summary>
        /// Turns the submitted form XML into the model for one form instance, finds the workflow
        /// instance if no id was given, and saves the model on that instance inside a transaction.
        /// It returns 0 without saving when the instance cannot be loaded.
        /// </summary>
        public int saveform(string str_templateid, string str_apackageid, string str_formversionid, string str_instanceno, string str_instanceid, string str_transitionid, string str_formxml, string str_customscriptpath)
        {
            int int_status = 0;
            string str_formmodel = "";
            // The status of getformxml is discarded, and it runs before the try block. An
            // exception from it, or from the lookup query below, therefore goes to the caller
            // instead of returning -1.
            getformxml(str_formversionid, str_formxml, str_instanceno, out str_formmodel);
            Fendetec.Workflow.Client.workflowinstance obj_workflowinstance = null;
            // Both null and "" trigger the lookup of the instance id from the package and form
            // version.
            if (str_instanceid == "" || str_instanceid == null)
            {
                // Single quotes in the package and form version ids are doubled before being
                // placed in the SQL text. datadb supplies the table prefix and nolock the table
                // hint. top 1 picks one instance of the package whose form list contains that form
                // version.
                string str_sql = "select top 1 wf_instance.instance_id from " + obj_db.datadb + "wf_instance wf_instance " + obj_db.nolock + " inner join " + obj_db.datadb + "wf_instance_form  wf_instance_form " + obj_db.nolock + " on  wf_instance.package_id='" + str_apackageid.Replace("'", "''") + "' and wf_instance.instance_id=wf_instance_form.instance_id and wf_instance_form.form_version_id='" + str_formversionid.Replace("'", "''") + "'";
                // Column 0 of the first row becomes the instance id. If that id does not load,
                // ifexists is false below and the method returns 0 with nothing saved.
                obj_db.GetSingleValue(str_sql, 0, out str_instanceid);
            }
            bool boo_istran = false;
            try
            {
                obj_workflowinstance = new Fendetec.Workflow.Client.workflowinstance();
                obj_workflowinstance.db = obj_db;
                obj_workflowinstance.loggedinuser = obj_user;
                obj_workflowinstance.initialise_workfunction();
                // Uses the three-argument initialise_scripts overload with "" as the third
                // argument.
                obj_workflowinstance.initialise_scripts(str_definitionid, str_definitionverid, "");
                obj_workflowinstance.instanceid = str_instanceid;
                // The load status is ignored; only ifexists decides whether the form is saved.
                obj_workflowinstance.loadinstance(true);
                if (obj_workflowinstance.ifexists)
                {
                    obj_db.begintran();
                    boo_istran = true;
                    // Saves the model extracted by getformxml, which is "" if the form version was
                    // not found.
                    int_status = obj_workflowinstance.saveform(str_formversionid, str_instanceno, str_formmodel);
                    if (int_status == 0)
                    {
                        obj_db.committran();
                    }
                    else
                    {
                        obj_db.rollbacktran();
                    }
                }
                obj_workflowinstance.Dispose();
                obj_workflowinstance = null;
            }
            catch (Exception objexception)
            {
                if (boo_istran && obj_db.transactionstatus == 1)
                {
                    obj_db.rollbacktran();
                }
                int_status = -1;
                obj_db.logerror(objexception, "Fendetec.Workflow.workflowv4wrapper.saveform", "");
                // On exception the instance is dereferenced without Dispose.
                obj_workflowinstance = null;
            }
            return int_status;
        }
        /// <summary>
        /// Activates a package and persists the change, with no transaction of its own and no
        /// existence check. activate is called even if the load found nothing.
        /// </summary>
        public int activate(string str_packageid, string str_customscriptpath)
        {
            int int_status = 0;
            try
            {
                Fendetec.Workflow.Client.workflowpackage obj_workflowpackage = new Fendetec.Workflow.Client.workflowpackage();
                obj_workflowpackage.db = obj_db;
                obj_workflowpackage.loggedinuser = obj_user;
                obj_workflowpackage.initialise_workfunction();
                obj_workflowpackage.initialise_scripts(str_definitionid, str_definitionverid);
                obj_workflowpackage.packageid = str_packageid;
                // The load result is not checked.
                obj_workflowpackage.loadpackage(true);
                int_status = obj_workflowpackage.activate();
                if (int_status == 0)
                {
                    int_status = obj_workflowpackage.updatechange();

                }

                obj_workflowpackage.Dispose();
                obj_workflowpackage = null;
            }
            catch (Exception objexception)
            {
                // The status is not set to -1 here. An exception returns the last assigned status:
                // 0 if it was thrown before activate returned, or activate's result if
                // updatechange threw.
                obj_db.logerror(objexception, "Fendetec.Workflow.workflowv4wrapper.activate", "");
            }
            return int_status;
        }
        /// <summary>
        /// Loads a package and, if it exists, completes it and persists the change in one
        /// transaction. A missing package returns 0 with no change.
        /// </summary>
        public int complete(string str_packageid, string str_customscriptpath)
        {
            int int_status = 0;
            bool boo_istran = false;
            try
            {
                Fendetec.Workflow.Client.workflowpackage obj_workflowpackage = new Fendetec.Workflow.Client.workflowpackage();
                obj_workflowpackage.db = obj_db;
                obj_workflowpackage.loggedinuser = obj_user;
                obj_workflowpackage.initialise_workfunction();
                obj_workflowpackage.initialise_scripts(str_definitionid, str_definitionverid);
                obj_workflowpackage.packageid = str_packageid;
                obj_workflowpackage.loadpackage(true);
                if (obj_workflowpackage.ifexists)
                {
                    obj_db.begintran();
                    boo_istran = true;
                    // updatechange runs only when complete returned 0. Either nonzero result rolls
                    // back.
                    int_status = obj_workflowpackage.complete();
                    if (int_status == 0)
                    {
                        int_status = obj_workflowpackage.updatechange();
                    }
                    if (int_status == 0)
                    {
                        obj_db.committran();
                    }
                    else
                    {
                        obj_db.rollbacktran();
                    }
                }
                obj_workflowpackage.Dispose();
                obj_workflowpackage = null;
            }
            catch (Exception objexception)
            {
                if (boo_istran && obj_db.transactionstatus == 1)
                {
                    obj_db.rollbacktran();
                }
                int_status = -1;
                obj_db.logerror(objexception, "Fendetec.Workflow.workflowv4wrapper.complete", "");
            }
            return int_status;
        }

        /// <summary>
        /// Loads a package and, if it exists, cancels it and persists the change in one
        /// transaction. A missing package returns 0 with no change.
        /// </summary>
        public int cancel(string str_packageid, string str_customscriptpath)
        {
            int int_status = 0;
            bool boo_istran = false;
            try
            {
                Fendetec.Workflow.Client.workflowpackage obj_workflowpackage = new Fendetec.Workflow.Client.workflowpackage();
                obj_workflowpackage.db = obj_db;
                obj_workflowpackage.loggedinuser = obj_user;
                obj_workflowpackage.initialise_workfunction();
                obj_workflowpackage.initialise_scripts(str_definitionid, str_definitionverid);
                obj_workflowpackage.packageid = str_packageid;
                obj_workflowpackage.loadpackage(true);
                if (obj_workflowpackage.ifexists)
                {
                    obj_db.begintran();
                    boo_istran = true;
                    // Same commit rule as complete: both cancel and updatechange must return 0.
                    int_status = obj_workflowpackage.cancel();
                    if (int_status == 0)
                    {
                        int_status = obj_workflowpackage.updatechange();
                    }
                    if (int_status == 0)
                    {
                        obj_db.committran();
                    }
                    else
                    {
                        obj_db.rollbacktran();
                    }
                }
                obj_workflowpackage.Dispose();
                obj_workflowpackage = null;
            }
            catch (Exception objexception)
            {
                if (boo_istran && obj_db.transactionstatus == 1)
                {
                    obj_db.rollbacktran();
                }
                int_status = -1;
                obj_db.logerror(objexception, "Fendetec.Workflow.workflowv4wrapper.cancel", "");
            }
            return int_status;
        }
        /// <summary>
        /// Only the disposing path clears the user and database references and sets IsDisposed. The
        /// finalizer path (false) changes nothing and leaves IsDisposed false. Neither object is
        /// disposed here, and later calls to any operation would find obj_db null.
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
        /// <summary>
        /// SuppressFinalize stops the finalizer from running after an explicit Dispose, since that
        /// work is already done.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Calls Dispose(false), which does nothing, because references are cleared only on the
        /// disposing path.
        /// </summary>
        ~workflowv4wrapper()
        {
            Dispose(false);
        }
    }
}
