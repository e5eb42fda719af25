/*
 * Loads one wf_participant row into a shared script model as a form, exposes its columns as
 * properties, and carries out the participant's actions. Those actions are completing, activating,
 * claiming or releasing a queued work item, forwarding to other users, and resolving role, group
 * and parameter participants into user rows. Callers set db and loggedinuser, then supply the work
 * function and scripts either through the setters or through initialise_workfunction and
 * initialise_scripts, then set participant_instanceid and call loadparticipant. The participant
 * field getters read the form bound by check_scriptparticipant and return empty, zero or false
 * until ifexists is true. The work item is rebuilt through getworkitem when needed. Methods report
 * failure as a nonzero int; caught exceptions are logged through the work function and turned into
 * -1.
 */
using System;
using System.Linq;
using Fendetec.Util;
using Fendetec.Security;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Xml;
namespace Fendetec.Workflow.Client
{
    /// <summary>
    /// Handles a workflow participant
    /// </summary>
    public class workflowparticipant : IDisposable
    {
        /// <summary>
        /// Database handle passed to each collaborator this object creates and used directly for
        /// the SQL built here; it has to be set before any load or action, as it is used without a
        /// null check.
        /// </summary>
        karomidb obj_db;
        /// <summary>
        /// Logged-in user; its user_kid is compared with the participant in complete and
        /// activate_queue, is passed to queue_revoke, and seeds glbfunctions.getuniquenumber for
        /// new performer and participant ids.
        /// </summary>
        user obj_user;
        /// <summary>
        /// Key of the wf_participant row this object stands for; the first loadparticipant overload
        /// and most queries read it, while the second overload fills it from the query result.
        /// </summary>
        string str_participantinstanceid = "";
        /// <summary>
        /// Set only on the Dispose(true) path, so a second Dispose call does nothing.
        /// </summary>
        private bool IsDisposed;
        // wf_participant.participant_type of group participants and of the users they resolve to.
        public enum usertype { Group = wfconstants.ORGANIZATIONAL_UNIT_TYPE, Queue = wfconstants.HUMAN_TYPE }
        /// <summary>
        /// Work function used for logging in the catch blocks and for role checks and resolution;
        /// Dispose releases it only when initialise_workfunction created it here.
        /// </summary>
        workfunction obj_workfunction;
        /// <summary>
        /// Script model holding participant forms. It can be shared with other participant and work
        /// item objects, so Dispose releases it only when initialise_scripts built it here.
        /// </summary>
        workflowscripts obj_scripts;
        /// <summary>
        /// Backing value of ifexists. get_participant writes it directly as an out argument and
        /// check_scriptparticipant resets and recomputes it, so after a successful load it tells
        /// whether the participant form is present in the script model.
        /// </summary>
        bool bool_exists = false;
        /// <summary>
        /// Work item of this participant, rebuilt by getworkitem; revoke_queue and closeparticipant
        /// set it to null so the workitem property loads it again on its next read.
        /// </summary>
        workflowworkitem obj_workitem;
        /// <summary>
        /// Form bound to this participant's instance in the script model; its named elements, whose
        /// names are the column aliases in get_participant, back every participant field getter.
        /// </summary>
        LantaNia.form obj_scriptparticipant;
        /// <summary>
        /// Ownership flags: each records that this object created the matching collaborator, and
        /// Dispose only disposes a collaborator whose flag is set, leaving ones passed in through
        /// the setters to whoever supplied them.
        /// </summary>
        bool bool_functioninit = false;
        bool bool_scriptinit = false;
        /// <summary>
        /// Once set by getworkitem it stays true, so a work item assigned later through the setter
        /// is also disposed by Dispose.
        /// </summary>
        bool bool_workiteminit = false;
        #region "Constructor Initialise Properties"
        /// <summary>
        /// Creates an empty participant; nothing works until db, loggedinuser, the work function,
        /// the scripts and participant_instanceid are supplied.
        /// </summary>
        public workflowparticipant()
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
        public workflowscripts scripts
        {
            get { return obj_scripts; }
            set { obj_scripts = value; }
        }
        public workfunction functions
        {
            get { return obj_workfunction; }
            set { obj_workfunction = value; }
        }
        public workflowworkitem workitem
        {
            // The first read calls getworkitem with the field as its out argument, so the field is
            // filled in place; for an absent participant it stays null and null is returned.
            get
            {
                if (obj_workitem == null)
                {
                    this.getworkitem(false, out obj_workitem);
                }
                return obj_workitem;
            }
            // Assigning a work item does not set bool_workiteminit, so Dispose leaves it alone
            // unless getworkitem has run on this object.
            set
            {
                obj_workitem = value;
            }
        }
        public string modelxml
        {
            // Returns the script model's XML text, or an empty string with no scripts attached;
            // load_userprofile parses this text.
            get
            {
                string strvalue = "";
                if (obj_scripts != null)
                {
                    strvalue = obj_scripts.model_xml;
                }
                return strvalue;
            }
        }
        public string participant_instanceid
        {
            get { return str_participantinstanceid; }
            set { str_participantinstanceid = value; }
        }
        #endregion

        #region "Initializations"
        /// <summary>
        /// Builds a work function wired to the current db and user and marks it owned. Run it after
        /// db and loggedinuser are set and before initialise_scripts, which copies obj_workfunction
        /// into the scripts. Returns 0, or -1 after logging an exception.
        /// </summary>
        public int initialise_workfunction()
        {
            int intreturn = 0;
            try
            {
                obj_workfunction = new workfunction();
                obj_workfunction.db = obj_db;
                obj_workfunction.loggedinuser = obj_user;
                bool_functioninit = true;
            }
            catch (Exception Ex)
            {
                obj_workfunction.logerror(Ex, "");
                intreturn = -1;
            }
            return intreturn;
        }
        /// <summary>
        /// Creates and owns the script model for the given definition and version, gives it the db,
        /// the current work function and the user, then calls loadxml with an empty argument. The
        /// work function has to be in place first, since both the scripts and this catch block use
        /// it.
        /// </summary>
        public int initialise_scripts(string str_definitionid, string str_defversionid)
        {
            int intreturn = 0;
            try
            {
                obj_scripts = new workflowscripts(str_definitionid, str_defversionid);
                obj_scripts.db = obj_db;
                obj_scripts.functions = obj_workfunction;
                obj_scripts.loggedinuser = obj_user;
                obj_scripts.loadxml("");
                bool_scriptinit = true;
            }
            catch (Exception Ex)
            {
                obj_workfunction.logerror(Ex, "");
                intreturn = -1;
            }
            return intreturn;
        }
        #endregion

        #region "Load participant"
        /// <summary>
        /// Binds obj_scriptparticipant to the instance in the script model whose
        /// participantinstanceid equals participant_instanceid. ifexists is cleared first, so with
        /// no scripts or no match the participant reads as absent; an earlier form is then kept but
        /// the getters ignore it. A nonzero code from instanceexist is returned at once.
        /// </summary>
        int check_scriptparticipant()
        {
            int intreturn = 0;
            try
            {
                bool_exists = false;
                if (obj_scripts != null)
                {
                    intreturn = obj_scripts.instanceexist("participant", "participantinstanceid", participant_instanceid, out bool_exists);
                    if (intreturn != 0)
                    {
                        return intreturn;
                    }
                    if (ifexists)
                    {
                        // The old form is disposed before fetching the new one, so rebinding after
                        // addform or loadxml replaces it rather than leaving two forms open.
                        if (obj_scriptparticipant != null)
                        {
                            obj_scriptparticipant.Dispose();
                        }
                        obj_scriptparticipant = null;
                        obj_scriptparticipant = obj_scripts.formbyname("participant", "participantinstanceid", participant_instanceid);
                    }
                }
                return intreturn;
            }
            catch (Exception Ex)
            {
                obj_workfunction.logerror(Ex, "");
                intreturn = -1;
            }
            return intreturn;
        }
        /// <summary>
        /// Loads the participant named by participant_instanceid. Without bool_overwrite a form
        /// already in the script model is reused and the database is not read. Otherwise, or when
        /// no form is there, get_participant reads the row, which is merged into the model under
        /// /model, bound, and for User participants extended with the user profile. A missing row
        /// returns 0 with ifexists false.
        /// </summary>
        public int loadparticipant(bool bool_overwrite)
        {
            int intreturn = 0;
            string str_participantxml = "";
            LantaNia.form obj_participantform = null;
            try
            {
                if (!bool_overwrite)
                {
                    intreturn = check_scriptparticipant();
                    if (intreturn != 0)
                    {
                        return intreturn;
                    }
                    if (ifexists)
                    {
                        return intreturn;
                    }
                }
                // The out argument writes bool_exists directly, so ifexists reflects the database
                // row until check_scriptparticipant recomputes it from the model.
                intreturn = this.get_participant(participant_instanceid, out str_participantxml, out bool_exists);
                if (intreturn != 0)
                {
                    return intreturn;
                }
                if (ifexists)
                {
                    // addform receives the XPath of this participant's instance, the row XML and
                    // /model as the parent path; the form it hands back is only disposed, since
                    // the bound form is fetched again by check_scriptparticipant.
                    intreturn = obj_scripts.addform("/model/instance[@id='participant' and participantinstanceid[.='" + this.participant_instanceid + "']]", str_participantxml, "/model", false, "", out obj_participantform);
                    if (intreturn != 0)
                    {
                        return intreturn;
                    }
                    // Rebinding sets obj_scriptparticipant and makes ifexists mean that the
                    // instance is in the model, which load_userprofile and the getters test.
                    intreturn = this.check_scriptparticipant();
                    if (intreturn != 0)
                    {
                        return intreturn;
                    }
                    intreturn = load_userprofile();
                    if (intreturn != 0)
                    {
                        return intreturn;
                    }
                }
                // The addform result is disposed both here and in finally; setting it to null
                // makes the finally block skip a second Dispose.
                if (obj_participantform != null)
                {
                    obj_participantform.Dispose();
                }
                obj_participantform = null;
                return intreturn;
            }
            catch (Exception Ex)
            {
                obj_workfunction.logerror(Ex, "");
                intreturn = -1;
            }
            finally
            {
                if (obj_participantform != null)
                {
                    obj_participantform.Dispose();
                }
                obj_participantform = null;
            }
            return intreturn;
        }
        /// <summary>
        /// Finds the participant of a user on an activity of a package and process by joining
        /// wf_instance, wf_workitem and wf_participant on participant_name. It stores the instance
        /// id found in str_participantinstanceid through the out argument. Unlike the other
        /// overload it always reads the database, then merges, binds and adds the profile the same
        /// way.
        /// </summary>
        public int loadparticipant(string str_packageid, string str_processid, string str_activityid, string str_userkid)
        {
            int intreturn = 0;
            string str_participantxml = "";
            LantaNia.form obj_participantform = null;
            try
            {
                intreturn = this.get_participant(str_packageid, str_processid, str_activityid, str_userkid, out str_participantxml, out bool_exists, out str_participantinstanceid);
                if (intreturn != 0)
                {
                    return intreturn;
                }
                if (ifexists)
                {
                    intreturn = obj_scripts.addform("/model/instance[@id='participant' and participantinstanceid[.='" + this.participant_instanceid + "']]", str_participantxml, "/model", false, "", out obj_participantform);
                    if (intreturn != 0)
                    {
                        return intreturn;
                    }
                    intreturn = this.check_scriptparticipant();
                    if (intreturn != 0)
                    {
                        return intreturn;
                    }
                    intreturn = load_userprofile();
                    if (intreturn != 0)
                    {
                        return intreturn;
                    }
                }
                if (obj_participantform != null)
                {
                    obj_participantform.Dispose();
                }
                obj_participantform = null;
                return intreturn;
            }
            catch (Exception Ex)
            {
                obj_workfunction.logerror(Ex, "");
                intreturn = -1;
            }
            finally
            {
                if (obj_participantform != null)
                {
                    obj_participantform.Dispose();
                }
                obj_participantform = null;
            }
            return intreturn;
        }
        /// <summary>
        /// Only an existing User participant gets a profile. The profile of the user whose kid is
        /// in the userid element is merged into this participant's instance in the model XML, the
        /// form is reloaded from the resulting inner XML, and the participant is rebound. Other
        /// types and absent participants return 0 unchanged.
        /// </summary>
        public int load_userprofile()
        {
            int intreturn = 0;
            String strxml = "";
            try
            {
                if (ifexists && participant_type == (int)WFParticipantType.User)
                {
                    intreturn = modelxml_addprofile(modelxml, "/model/instance[@id='participant' and participantinstanceid[.='" + this.participant_instanceid + "']]", userrole_id, out strxml);
                    if (intreturn != 0)
                    {
                        return intreturn;
                    }
                    // An empty result means the instance was not matched exactly once or already
                    // has a userkid child, and the form is left as it was.
                    if (strxml != "" && strxml != null)
                    {
                        obj_scriptparticipant.loadxml(strxml);
                    }
                    // Rebinding fetches the form again from the script model after loadxml and
                    // recomputes ifexists.
                    intreturn = this.check_scriptparticipant();
                    return intreturn;
                }
            }
            catch (Exception Ex)
            {
                obj_workfunction.logerror(Ex, "");
                intreturn = -1;
            }
            return intreturn;
        }
        /// <summary>
        /// Parses the whole model XML and selects nodes with str_query, acting only when exactly
        /// one node matches and it has no userkid child. In that case the child elements of the
        /// profile root are appended to the node and its inner XML is returned. In any other case
        /// str_resultxml stays empty with 0 returned; unparsable XML is logged and gives -1.
        /// </summary>
        int modelxml_addprofile(string str_modelxml, string str_query, string str_userid, out string str_resultxml)
        {
            str_resultxml = "";
            int intreturn = 0;
            XmlNode obj_parent = null;
            XmlNodeList obj_nodes = null;
            XmlNode obj_child = null;
            string str_profile = "";
            try
            {
                XmlDocument obj_modelxml = new XmlDocument();
                obj_modelxml.LoadXml(str_modelxml);
                if (obj_modelxml.HasChildNodes)
                {
                    obj_nodes = obj_modelxml.SelectNodes(str_query);
                    // For example a query matching two instances, or none, merges nothing and
                    // leaves the result empty.
                    if (obj_nodes.Count == 1)
                    {
                        obj_parent = obj_nodes.Item(0);
                        if (obj_parent.SelectNodes("userkid").Count <= 0)
                        {
                            str_profile = this.user_profilexml(str_userid);
                            this.addelement(obj_parent, (str_profile), false, obj_child);
                            obj_child = null;
                            str_resultxml = obj_parent.InnerXml;
                        }
                        obj_parent = null;
                    }
                    obj_nodes = null;
                }
                obj_parent = null;
                obj_nodes = null;
                obj_child = null;
                obj_modelxml = null;
                return intreturn;
            }
            catch (Exception Ex)
            {
                obj_workfunction.logerror(Ex, "");
                intreturn = -1;
            }
            return intreturn;
        }
        /// <summary>
        /// Parses str_xml and attaches it under obj_parent. With ifaddroot the root element itself
        /// is appended. Otherwise each element child of the root is passed to xmlutil.appendnode
        /// with obj_parent as the target. A null parent does nothing, and malformed str_xml throws
        /// to the caller.
        /// </summary>
        void addelement(XmlNode obj_parent, string str_xml, bool ifaddroot, XmlNode obj_child)
        {
            XmlDocument obj_xmldoc = null;
            XmlNode obj_root = null;
            XmlNodeList obj_childnodes = null;
            if (obj_parent != null)
            {
                obj_xmldoc = new XmlDocument();
                obj_xmldoc.LoadXml(str_xml);
                if (obj_xmldoc.HasChildNodes)
                {
                    obj_root = obj_xmldoc.DocumentElement;
                    if (ifaddroot)
                    {
                        obj_child = obj_parent.AppendChild(obj_root);
                    }
                    else
                    {
                        // The XPath "*" selects element children only, so text placed directly
                        // under the profile root is not carried over.
                        obj_childnodes = obj_root.SelectNodes("*");
                        if (obj_childnodes.Count > 0)
                        {
                            foreach (XmlNode obj_node in obj_childnodes)
                            {
                                xmlutil.appendnode(null, obj_parent, obj_node, out obj_child);
                            }
                        }
                        obj_childnodes = null;
                    }
                }
                obj_root = null;
                obj_xmldoc = null;
            }
        }
        /// <summary>
        /// Gets the profile XML for user_id from a temporary user object on the same db and
        /// disposes it; an exception propagates to the caller's handler.
        /// </summary>
        string user_profilexml(string user_id)
        {
            string strprofilexml = "";
            user obj_user = new user();
            obj_user.db = this.obj_db;
            strprofilexml = obj_user.user_profile(user_id);
            obj_user.Dispose();
            return strprofilexml;
        }
        #endregion

        #region "Get the Properties of the participant"
        /// <summary>
        /// True once the participant form is bound in the script model. While it is false, every
        /// participant field getter returns an empty string, 0 or false.
        /// </summary>
        public bool ifexists
        {
            get { return bool_exists; }
        }
        /// <summary>
        /// From wf_participant.workitem_id; getworkitem uses it to load the work item, and
        /// insert_role_user and activate_queue pass it to the role insert.
        /// </summary>
        public string workitemid
        {
            get
            {
                String strvalue = "";
                if (ifexists)
                {
                    strvalue = obj_scriptparticipant.elements["workitemid"].value;
                }
                return strvalue;
            }
        }
        /// <summary>
        /// For an existing participant, builds a work item for workitemid that shares this object's
        /// db, user, functions and scripts, loads it and sets bool_workiteminit. The out parameter
        /// has the field's name and is set to null first. As a result, each call for an existing
        /// participant loads a fresh work item whatever bool_overwrite is. An absent participant
        /// yields null and 0.
        /// </summary>
        int getworkitem(bool bool_overwrite, out workflowworkitem obj_workitem)
        {
            int intreturn = 0;
            obj_workitem = null;
            try
            {
                if (ifexists)
                {
                    if (bool_overwrite || obj_workitem == null)
                    {
                        obj_workitem = new workflowworkitem();
                        obj_workitem.db = obj_db;
                        obj_workitem.loggedinuser = obj_user;
                        obj_workitem.functions = obj_workfunction;
                        obj_workitem.workitemid = this.workitemid;
                        obj_workitem.scripts = obj_scripts;
                        intreturn = obj_workitem.loadworkitem(false);
                        bool_workiteminit = true;
                        return intreturn;
                    }
                }
                return intreturn;
            }
            catch (Exception Ex)
            {
                obj_workfunction.logerror(Ex, "");
                intreturn = -1;
            }
            return intreturn;
        }

        /// <summary>
        /// From wf_participant.participant_id, a value other than the row key held in
        /// participant_instanceid; addparticipants copies it onto the rows it inserts.
        /// </summary>
        public string participantid
        {
            get
            {
                string strvalue = "";
                if (ifexists)
                {
                    strvalue = obj_scriptparticipant.elements["participantid"].value;
                }
                return strvalue;
            }
        }
        /// <summary>
        /// From parent_instance_id; revoke_queue treats the text "0" as no parent, and
        /// addparticipants sets it to the source participant's instance id on inserted rows.
        /// </summary>
        public string parentid
        {
            get
            {
                string strvalue = "";
                if (ifexists)
                {
                    strvalue = obj_scriptparticipant.elements["parentid"].value;
                }
                return strvalue;
            }
        }
        /// <summary>
        /// From participant_name. complete and activate_queue compare it with the logged-in user's
        /// kid, resolve_participants resolves it for Manager, Group and Param participants, and on
        /// a Manager "0" selects the work item's own users.
        /// </summary>
        public string userrole_id
        {
            get
            {
                String strvalue = "";
                if (ifexists)
                {
                    strvalue = obj_scriptparticipant.elements["userid"].value;
                }
                return strvalue;
            }
        }
        public string xml
        {
            // Returns the bound form's XML, or an empty string when the participant is absent.
            get
            {
                string strvalue = "";
                if (ifexists)
                {
                    strvalue = obj_scriptparticipant.xml;
                }
                return strvalue;
            }
        }
        /// <summary>
        /// Parsed from the type element; text that is not an integer gives 0, as does an absent
        /// participant.
        /// </summary>
        public int participant_type
        {
            get
            {
                int intvalue = 0;
                if (ifexists)
                {
                    int.TryParse(obj_scriptparticipant.elements["type"].value, out intvalue);
                }
                return intvalue;
            }
        }
        public int delstatus
        {
            // From wf_participant.deleteflag, parsed the same way as participant_type.
            get
            {
                int intvalue = 0;
                if (ifexists)
                {
                    int.TryParse(obj_scriptparticipant.elements["deleteflag"].value, out intvalue);
                }
                return intvalue;
            }
        }
        /// <summary>
        /// For an existing participant, only reloads the work item into the field through
        /// getworkitem and returns its code.
        /// </summary>
        public int load_formxml()
        {
            int intreturn = 0;
            try
            {
                if (ifexists)
                {
                    intreturn = getworkitem(false, out obj_workitem);
                    if (intreturn != 0)
                    {
                        return intreturn;
                    }
                }
            }
            catch (Exception Ex)
            {
                obj_workfunction.logerror(Ex, "");
                intreturn = -1;
            }
            return intreturn;
        }
        /// <summary>
        /// Returns the description element or an empty string; errors are logged and also give an
        /// empty string, as this method has no return code.
        /// </summary>
        public string participant_description()
        {
            String str_description = "";
            try
            {
                if (ifexists)
                {
                    str_description = obj_scriptparticipant.elements["description"].value;
                }
            }
            catch (Exception Ex)
            {
                obj_workfunction.logerror(Ex, "");
            }
            return str_description;
        }
        /// <summary>
        /// From location_id; Manager resolution and activate_queue pass it on as a filter, and
        /// getroledetails turns it into a location name.
        /// </summary>
        public string location
        {
            get
            {
                String strvalue = "";
                if (ifexists)
                {
                    strvalue = obj_scriptparticipant.elements["participantlocation"].value;
                }
                return strvalue;
            }
        }
        /// <summary>
        /// From department_id, used the same way as location.
        /// </summary>
        public string department
        {
            get
            {
                String strvalue = "";
                if (ifexists)
                {
                    strvalue = obj_scriptparticipant.elements["participantdepartment"].value;
                }
                return strvalue;
            }
        }
        /// <summary>
        /// True only when the isldap element parses to exactly 1; empty text, other numbers or
        /// non-numeric text give false.
        /// </summary>
        public bool isldap
        {
            get
            {
                bool bvalue = false;
                int intvalue = 0;
                if (ifexists)
                {
                    int.TryParse(obj_scriptparticipant.elements["isldap"].value, out intvalue);
                    if (intvalue == 1)
                    {
                        bvalue = true;
                    }
                    else
                    {
                        bvalue = false;
                    }
                }
                return bvalue;
            }
        }
        /// <summary>
        /// Raw text of the element filled from participant_ped; no date parsing is done here.
        /// </summary>
        public string planned_end_date
        {
            get
            {
                String strvalue = "";
                if (ifexists)
                {
                    strvalue = obj_scriptparticipant.elements["plannedenddate"].value;
                }
                return strvalue;
            }
        }
        /// <summary>
        /// Raw text of the element filled from participant_aed.
        /// </summary>
        public string actual_end_date
        {
            get
            {
                String strvalue = "";
                if (ifexists)
                {
                    strvalue = obj_scriptparticipant.elements["actualenddate"].value;
                }
                return strvalue;
            }
        }
        /// <summary>
        /// From participant_status; complete, activate and revoke_queue compare it with
        /// WFParticipantStatus values.
        /// </summary>
        public int participant_status
        {
            get
            {
                int intvalue = 0;
                if (ifexists)
                {
                    int.TryParse(obj_scriptparticipant.elements["status"].value, out intvalue);
                }
                return intvalue;
            }
        }
        /// <summary>
        /// Writes the new status through update_participant_status and then mirrors it into the
        /// form. A non-empty transition id goes to the procedure; otherwise an empty one is sent.
        /// The first branch sets bool_updated, so a call starting with bool_updated false makes
        /// exactly one procedure call. A caller passing true with no transition id gets no update.
        /// </summary>
        int updatestatus(int int_updatestatus, ref bool bool_updated, string transition_instance_id)
        {
            int intreturn = 0;
            try
            {
                if (transition_instance_id != "" && transition_instance_id != null)
                {
                    intreturn = this.update_participant_status(participant_instanceid, int_updatestatus, transition_instance_id);
                    if (intreturn != 0)
                    {
                        return intreturn;
                    }
                    // The form copy changes only after the procedure returns 0, so on failure the
                    // form keeps the old status.
                    obj_scriptparticipant.elements["status"].value = int_updatestatus.ToString();
                    //Update status does not require submit so setting to 0
                    obj_scriptparticipant.elements["status"].setattribute("Update", "0");
                    bool_updated = true;
                }
                if (!bool_updated)
                {
                    intreturn = this.update_participant_status(participant_instanceid, int_updatestatus, "");
                    if (intreturn != 0)
                    {
                        return intreturn;
                    }
                    obj_scriptparticipant.elements["status"].value = int_updatestatus.ToString();
                    //Update status does not require submit so setting to 0
                    obj_scriptparticipant.elements["status"].setattribute("Update", "0");
                    bool_updated = true;
                }
                return intreturn;
            }
            catch (Exception Ex)
            {
                obj_workfunction.logerror(Ex, "");
                intreturn = -1;
            }
            return intreturn;
        }
        /// <summary>
        /// Finds the transition instance that leaves this participant's work item with the given
        /// transition id and completes with it. The lookup's code is not inspected and its value
        /// goes straight to complete, where an empty value completes without a transition.
        /// </summary>
        public int completebytransitionid(string str_transitionid)
        {
            int intreturn = 0;
            string strselect = "";
            string strvalue = "";
            try
            {
                if (ifexists)
                {
                    strselect = "select transition_instance_id from " + obj_db.datadb + "wf_transition wf_transition where from_workitem_id='" + sqlvalue(this.workitemid) + "' and transition_id='" + sqlvalue(str_transitionid) + "'";
                    obj_db.GetSingleValue(strselect, 0, out strvalue);
                    intreturn = complete(strvalue);
                }
            }
            catch (Exception Ex)
            {
                obj_workfunction.logerror(Ex, "");
                intreturn = -1;
            }
            return intreturn;
        }
        /// <summary>
        /// Marks the participant Complete and has the work item check its participants for that
        /// transition. The work item is reloaded first. It must be Active, the participant must be
        /// Active or already Complete, the logged-in user must be the participant's user, and the
        /// package must be Active. A failed check throws, which the catch logs and turns into -1.
        /// </summary>
        public int complete(string transition_instance_id)
        {
            int intreturn = 0;
            bool bool_updated = false;
            try
            {
                if (ifexists)
                {
                    intreturn = getworkitem(false, out obj_workitem);
                    if (intreturn != 0)
                    {
                        return intreturn;
                    }
                    if (this.obj_workitem.workitem_status != (int)WIStatus.Active)
                    {
                        throw (new Exception("Source: workflowparticipant.complete().Description: The workitem cannot be submitted, it is currently inactive"));
                    }
                    if (participant_status != ((int)WFParticipantStatus.Active) && participant_status != ((int)WFParticipantStatus.Complete))
                    {
                        throw (new Exception("Source: workflowparticipant.complete().Description: The participant cannot be submitted, it is currently inactive"));
                    }
                    if (this.obj_user.user_kid != this.userrole_id)
                    {
                        throw (new Exception("Source: workflowparticipant.complete().Description: The workitem cannot be submitted, the logged in user and the participant are different"));
                    }
                    if (obj_workitem.instance.package.package_status != (int)workflowpackage.PackageStatus.Active)
                    {
                        throw (new Exception("Source: workflowparticipant.complete().Description: Unable to submit the workitem,the package is currently inactive"));
                    }
                    intreturn = this.updatestatus((int)WFParticipantStatus.Complete, ref bool_updated, transition_instance_id);
                    if (intreturn != 0)
                    {
                        return intreturn;
                    }
                    // complete starts bool_updated as false, so it is true after every successful
                    // updatestatus and the work item check follows each status change.
                    if (bool_updated)
                    {
                        intreturn = checkworkitem(transition_instance_id);
                        if (intreturn != 0)
                        {
                            return intreturn;
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                obj_workfunction.logerror(Ex, "");
                intreturn = -1;
            }
            return intreturn;
        }
        /// <summary>
        /// Activates only an existing User participant that is not already Active; other types and
        /// active participants return 0 untouched. activate_participant may hand the work to
        /// scheduled substitutes instead of setting this row Active.
        /// </summary>
        public int activate()
        {
            int intreturn = 0;
            try
            {
                if (ifexists)
                {
                    if (participant_status == ((int)WFParticipantStatus.Active))
                    {
                        return intreturn;
                    }
                    if (participant_type != ((int)WFParticipantType.User))
                    {
                        return intreturn;
                    }
                    //Update the participant status
                    intreturn = this.activate_participant(participant_instanceid);
                    if (intreturn != 0)
                    {
                        return intreturn;
                    }
                }
            }
            catch (Exception Ex)
            {
                obj_workfunction.logerror(Ex, "");
                intreturn = -1;
            }
            return intreturn;
        }
        /// <summary>
        /// Relies on obj_workitem having been loaded by the caller, as complete does just before;
        /// the result of checkparticipants for the transition decides the return code.
        /// </summary>
        int checkworkitem(string transition_instance_id)
        {
            int intreturn = 0;
            bool bool_resolvable = false;
            try
            {
                intreturn = obj_workitem.checkparticipants(out  bool_resolvable, transition_instance_id);
                if (intreturn != 0)
                {
                    return intreturn;
                }
            }
            catch (Exception Ex)
            {
                obj_workfunction.logerror(Ex, "");
                intreturn = -1;
            }
            return intreturn;
        }
        #endregion

        #region "Functions for Insertion of Users against a particular work item and updating the variable defineforque to dormant"
        /// <summary>
        /// Inserts a role row linking user_id to this participant on its work item, with the given
        /// status and a new performer id drawn from the logged-in user's kid, through
        /// insert_participant_role.
        /// </summary>
        int insert_role_user(string user_id, int status_id)
        {
            int intreturn = 0;
            string str_performerid = "";
            try
            {
                str_performerid = glbfunctions.getuniquenumber(this.obj_user.user_kid, obj_db);
                intreturn = insert_participant_role(workitemid, participant_instanceid, user_id, str_performerid, status_id);
                if (intreturn != 0)
                {
                    return intreturn;
                }
            }
            catch (Exception Ex)
            {
                obj_workfunction.logerror(Ex, "");
                intreturn = -1;
            }
            return intreturn;
        }
        /// <summary>
        /// Releases a claimed queue item. It acts only when the reloaded work item is Active, this
        /// participant is Active, and the work item is a queue whose queueactivated is 1; the work
        /// item then revokes the claim for the logged-in user. A participant with a parent row is
        /// deleted from wf_participant, while one without a parent only has its form status set
        /// Inactive.
        /// </summary>
        int revoke_queue()
        {
            int intreturn = 0;
            string strvalue = "";
            int intvalue = 0;
            try
            {
                intreturn = getworkitem(false, out obj_workitem);
                if (intreturn != 0)
                {
                    return intreturn;
                }
                if (this.obj_workitem.workitem_status != (int)WIStatus.Active)
                {
                    return intreturn;
                }
                if (participant_status != ((int)WFParticipantStatus.Active))
                {
                    return intreturn;
                }
                if (obj_workitem.isqueue && obj_workitem.queueactivated == 1)
                {
                    intreturn = obj_workitem.queue_revoke(obj_user.user_kid);
                    if (intreturn != 0)
                    {
                        return intreturn;
                    }
                    intvalue = 0;
                    // The parent's type is read before the delete so that a Param parent can
                    // trigger re-resolution below; with no parent, intvalue stays 0.
                    if (parentid != "0")
                    {
                        strvalue = "select participant_type from " + obj_db.datadb + "wf_participant wf_participant where participant_instance_id='" + sqlvalue(parentid) + "'";
                        string str_type = "";
                        obj_db.GetSingleValue(strvalue, 0, out str_type);
                        if (intreturn != 0)
                        {
                            return intreturn;
                        }
                        int.TryParse(str_type, out intvalue);
                    }
                    if (parentid != "0")
                    {
                        strvalue = "delete from " + obj_db.datadb + "wf_participant " + obj_db.rowlock + " where participant_instance_id='" + sqlvalue(this.participant_instanceid) + "'";
                        intreturn = obj_db.Execute(strvalue);
                        if (intreturn != 0)
                        {
                            return intreturn;
                        }
                    }
                    else
                    {
                        this.obj_scriptparticipant.elements["status"].value = ((int)WFParticipantStatus.Inactive).ToString();
                    }
                    // Re-resolves the work item's participants with status Current_Inactive when
                    // the deleted row came from a parameter participant.
                    if (intvalue == ((int)WFParticipantType.Param))
                    {
                        intreturn = obj_workitem.resolveparticipants((int)WFParticipantStatus.Current_Inactive);
                        if (intreturn != 0)
                        {
                            return intreturn;
                        }
                    }
                }
                // Clearing the field makes the next workitem read reload it with the revoked
                // state.
                obj_workitem = null;
                return intreturn;
            }
            catch (Exception Ex)
            {
                obj_workfunction.logerror(Ex, "");
                intreturn = -1;
            }
            return intreturn;
        }
        /// <summary>
        /// Claims a queue work item that has not been activated yet. A User participant belonging
        /// to the logged-in user is activated directly. Any other participant has its role
        /// conditions built, and participant_chkuser decides whether the user qualifies; if so, a
        /// new Active role row for the logged-in user is inserted. queue_activated runs in both
        /// branches, whether or not the user qualified.
        /// </summary>
        int activate_queue(string workitem_id, string participant_id, out string queue_performerid)
        {
            int intreturn = 0;
            string str_performerid = null;
            bool bool_validuser = false;
            DataSet obj_dsrolecond = null;
            queue_performerid = "";
            try
            {
                intreturn = getworkitem(false, out obj_workitem);
                if (intreturn != 0)
                {
                    return intreturn;
                }
                if (this.obj_workitem.workitem_status != (int)WIStatus.Active)
                {
                    return intreturn;
                }
                if (obj_workitem.isqueue && obj_workitem.queueactivated == 0)
                {
                    // Default result is the participant's own instance id, replaced by the new
                    // performer id when a role row is inserted.
                    queue_performerid = participant_id;
                    if (participant_type == (int)WFParticipantType.User && userrole_id == this.obj_user.user_kid)
                    {
                        intreturn = activate_participant(participant_id);
                        if (intreturn != 0)
                        {
                            return intreturn;
                        }
                    }
                    else
                    {
                        //roleparameter
                        intreturn = role_parameter(out obj_dsrolecond);
                        if (intreturn != 0)
                        {
                            return intreturn;
                        }
                        intreturn = obj_workfunction.participant_chkuser(participant_type, userrole_id, location, department, ref obj_dsrolecond, out bool_validuser);
                        if (intreturn != 0)
                        {
                            return intreturn;
                        }
                        if (bool_validuser)
                        {
                            str_performerid = glbfunctions.getuniquenumber(this.obj_user.user_kid, obj_db);
                            intreturn = insert_participant_role(workitemid, participant_id, this.obj_user.user_kid, str_performerid, (int)WFParticipantStatus.Active);
                            if (intreturn != 0)
                            {
                                return intreturn;
                            }
                            queue_performerid = str_performerid;
                        }
                    }
                    intreturn = obj_workitem.queue_activated();
                    if (intreturn != 0)
                    {
                        return intreturn;
                    }
                }
                if (obj_dsrolecond != null)
                {
                    obj_dsrolecond.Clear();
                    obj_dsrolecond.Dispose();
                }
                obj_dsrolecond = null;
                return intreturn;
            }
            catch (Exception Ex)
            {
                obj_workfunction.logerror(Ex, "");
                intreturn = -1;
            }
            return intreturn;
        }
        /// <summary>
        /// Public entry for claiming a queued work item; an absent participant returns 0 with an
        /// empty queue_performerid.
        /// </summary>
        public int accept(out string queue_performerid)
        {
            int intreturn = 0;
            queue_performerid = "";
            try
            {
                if (ifexists)
                {
                    intreturn = activate_queue(workitemid, participant_instanceid, out queue_performerid);
                    if (intreturn != 0)
                    {
                        return intreturn;
                    }
                }

            }
            catch (Exception Ex)
            {
                obj_workfunction.logerror(Ex, "");
                intreturn = -1;
            }
            return intreturn;
        }
        /// <summary>
        /// Public entry for releasing a claimed queue item; an absent participant returns 0 without
        /// changes.
        /// </summary>
        public int revoke()
        {
            int intreturn = 0;
            try
            {
                if (ifexists)
                {
                    intreturn = revoke_queue();
                    if (intreturn != 0)
                    {
                        return intreturn;
                    }
                }
            }
            catch (Exception Ex)
            {
                obj_workfunction.logerror(Ex, "");
                intreturn = -1;
            }
            return intreturn;
        }
        #endregion

        #region "Resolve participants"
        /// <summary>
        /// Fetches the role parameter rows through getusermodules and adds two text columns to the
        /// first table. In each row, columns 2 and 3 hold element names of this participant's form.
        /// Param_valuedisplay receives the value of the element named in column 2, and
        /// Param_iddisplay the value of the element named in column 3. The fetch's code is returned
        /// even though the rows are filled.
        /// </summary>
        int role_parameter(out DataSet obj_dsrolecond)
        {
            int intreturn = 0;
            obj_dsrolecond = null;
            try
            {
                if (ifexists)
                {
                    intreturn = getusermodules(out obj_dsrolecond);
                    if (obj_dsrolecond != null)
                    {
                        DataColumn obj_coldisplay = new DataColumn();
                        string strname = "Param_valuedisplay";
                        obj_coldisplay.ColumnName = strname;
                        obj_dsrolecond.Tables[0].Columns.Add(obj_coldisplay);
                        obj_coldisplay.Dispose();
                        obj_coldisplay = null;
                        obj_coldisplay = new DataColumn();
                        strname = "Param_iddisplay";
                        obj_coldisplay.ColumnName = strname;
                        obj_dsrolecond.Tables[0].Columns.Add(obj_coldisplay);
                        obj_coldisplay.Dispose();
                        obj_coldisplay = null;

                        if (obj_dsrolecond.Tables[0].Rows.Count > 0)
                        {
                            for (int i = 0; i < obj_dsrolecond.Tables[0].Rows.Count; i++)
                            {
                                string strmodule = obj_dsrolecond.Tables[0].Rows[i][6].ToString();
                                string str_element = obj_dsrolecond.Tables[0].Rows[i][2].ToString();
                                string str_elementtext = obj_dsrolecond.Tables[0].Rows[i][3].ToString();
                                // For example, a row whose column 2 is A and column 3 is B ends
                                // with the form's A value in Param_valuedisplay and its B value in
                                // Param_iddisplay.
                                string strvalue = obj_scriptparticipant.elements[str_element].value;
                                string strvaluedisplay = obj_scriptparticipant.elements[str_elementtext].value;
                                obj_dsrolecond.Tables[0].Rows[i]["Param_iddisplay"] = strvaluedisplay;
                                obj_dsrolecond.Tables[0].Rows[i]["Param_valuedisplay"] = strvalue;
                            }
                        }
                    }
                }
            }

            catch (Exception Ex)
            {
                obj_workfunction.logerror(Ex, "");
                intreturn = -1;
            }
            return intreturn;
        }
        /// <summary>
        /// Returns the role parameter dataset of the logged-in user this.obj_user together with its
        /// return code.
        /// </summary>
        int getusermodules(out DataSet obj_dsrolecond)
        {
            obj_dsrolecond = null;
            int intreturn = 0;
            try
            {
                user obj_user = new user();
                obj_user.db = this.obj_db;
                intreturn = this.obj_user.role_parameter(out obj_dsrolecond);
                obj_user.Dispose();
            }
            catch (Exception Ex)
            {
                obj_workfunction.logerror(Ex, "");
                intreturn = -1;
            }
            return intreturn;
        }
        /// <summary>
        /// Turns a Manager, Group or Param participant into User role rows on its work item, each
        /// inserted with status_id; other types insert nothing. obj_workitem must already be
        /// loaded, since its id and name are read directly. When nothing resolves, an exception is
        /// thrown, which the catch logs and turns into -1.
        /// </summary>
        public int resolve_participants(int status_id)
        {
            int intreturn = 0;
            int int_participanttype = 0;
            string str_participantname = "";
            DataSet obj_dsrole = null;
            int int_rowcount = 0;
            string str_userid = null;
            DataSet obj_dsrolecond = null;
            DataSet obj_dsrolecheck = null;
            int_participanttype = this.participant_type;
            string strselectsql = "";
            bool bool_userresolved = false;
            try
            {
                str_participantname = userrole_id;
                if (int_participanttype == ((int)WFParticipantType.Manager))
                {
                    // A Manager name of "0" resolves against the work item's available User
                    // participants, whose names go to participant_resolverole as a check set. Any
                    // other name is a role id filtered by location, department and the conditions
                    // from role_parameter.
                    if (str_participantname == "0")
                    {
                        //get the role created personnel as roleparameter
                        strselectsql = "select participant_name from " + obj_db.datadb + "wf_participant wf_participant " + obj_db.nolock + " where workitem_id='" + sqlvalue(obj_workitem.workitemid) + "' and participant_type=" + ((int)WFParticipantType.User) + " and deleteflag=" + (int)DeleteFlag.Available;
                        intreturn = obj_db.GetDataSet(strselectsql, out obj_dsrolecheck);
                        if (intreturn != 0)
                        {
                            return intreturn;
                        }
                    }
                    else
                    {
                        intreturn = role_parameter(out obj_dsrolecond);
                        if (intreturn != 0)
                        {
                            return intreturn;
                        }
                    }
                    intreturn = obj_workfunction.participant_resolverole(((int)WFParticipantType.Manager), str_participantname, location, department, obj_dsrolecond, isldap, obj_dsrolecheck, out obj_dsrole);
                    if (intreturn != 0)
                    {
                        return intreturn;
                    }
                    bool bool_rolepresent = false;
                    // Column 0 of each row is a user id. A failing insert stops the loop and
                    // returns its code, and rows inserted so far stay in place.
                    if (obj_dsrole != null && obj_dsrole.Tables[0].Rows.Count > 0)
                    {
                        for (int_rowcount = 0; int_rowcount < obj_dsrole.Tables[0].Rows.Count; int_rowcount++)
                        {
                            str_userid = obj_dsrole.Tables[0].Rows[int_rowcount][0].ToString();
                            intreturn = insert_role_user(str_userid, status_id);
                            if (intreturn != 0)
                            {
                                return intreturn;
                            }
                            bool_rolepresent = true;
                        }
                    }
                    if (!bool_rolepresent)
                    {
                        //creating error message when there is no role users found in organisation portal
                        if (str_participantname == "0")
                        {
                            throw (new Exception("Source: workflowparticipant.Description: unable to resolve Role : Reporting to in activity " + this.obj_workitem.name));
                        }
                        else
                        {
                            throw (new Exception("Source: workflowparticipant.Description: unable to resolve Role in activity " + this.obj_workitem.name + " " + getroledetails(str_participantname, location, department)));
                        }
                    }
                }
                else if (int_participanttype == (int)WFParticipantType.Group)
                {
                    // Groups resolve by name alone, with empty location and department and no
                    // condition set.
                    intreturn = obj_workfunction.participant_resolverole(((int)WFParticipantType.Group), str_participantname, "", "", obj_dsrolecond, isldap, obj_dsrolecheck, out obj_dsrole);
                    if (intreturn != 0)
                    {
                        return intreturn;
                    }
                    // A null dataset inserts nothing and raises no error; only an empty one is
                    // reported as unresolved.
                    if (obj_dsrole != null)
                    {
                        if (obj_dsrole.Tables[0].Rows.Count > 0)
                        {
                            for (int_rowcount = 0; int_rowcount < obj_dsrole.Tables[0].Rows.Count; int_rowcount++)
                            {
                                str_userid = obj_dsrole.Tables[0].Rows[int_rowcount][0].ToString();
                                intreturn = insert_role_user(str_userid, status_id);
                                if (intreturn != 0)
                                {
                                    return intreturn;
                                }
                            }
                        }
                        else
                        {
                            throw (new Exception("Source: workflowparticipant.Description: unable to resolve group : in activity " + this.obj_workitem.name));
                        }
                    }
                }
                else if (int_participanttype == (int)WFParticipantType.Param)
                {
                    // Parameter resolution validates and inserts users itself and reports through
                    // bool_userresolved whether any was inserted.
                    intreturn = param_resolevrole(str_participantname, status_id, out bool_userresolved);
                    if (intreturn != 0)
                    {
                        return intreturn;
                    }
                    if (!bool_userresolved)
                    {
                        throw (new Exception("Source: workflowparticipant.Description: unable to resolve parameter " + str_participantname + " in activity " + this.obj_workitem.name));
                    }
                }
                if (obj_dsrole != null)
                {
                    obj_dsrole.Clear();
                    obj_dsrole.Dispose();
                }
                obj_dsrole = null;
                if (obj_dsrolecond != null)
                {
                    obj_dsrolecond.Clear();
                    obj_dsrolecond.Dispose();
                }
                obj_dsrolecond = null;
                if (obj_dsrolecheck != null)
                {
                    obj_dsrolecheck.Clear();
                    obj_dsrolecheck.Dispose();
                }
                obj_dsrolecheck = null;
            }
            catch (Exception Ex)
            {
                obj_workfunction.logerror(Ex, "");
                intreturn = -1;
            }
            return intreturn;
        }
        /// <summary>
        /// Builds text such as "Role :name Location :name Department :name" from the portal tables
        /// for this tenant, adding location and department only when those ids are non-empty. It
        /// feeds an error message, so a lookup failure is logged and the text built so far is
        /// returned.
        /// </summary>
        string getroledetails(string str_param, string location, string department)
        {
            string strreturn = "";
            string strname = "";
            string strselectsql = "";
            try
            {
                //get role
                strselectsql = "select role_name from " + obj_db.datadb + "portal_role_master " + obj_db.nolock + " where role_id='" + str_param.Replace("'", "''") + "' and  tenant_id='" + obj_db.tenantid + "'";
                obj_db.GetSingleValue(strselectsql, 0, out strname);
                strreturn = "Role :" + strname;
                //get location
                if (location != null && location != "")
                {
                    strselectsql = "select location_name from " + obj_db.datadb + "portal_location " + obj_db.nolock + " where location_id='" + location.Replace("'", "''") + "' and  tenant_id='" + obj_db.tenantid + "'";
                    obj_db.GetSingleValue(strselectsql, 0, out strname);
                    strreturn = strreturn + " Location :" + strname;

                }
                //get department
                if (department != null & department != "")
                {
                    strselectsql = "select department_name from " + obj_db.datadb + "portal_department " + obj_db.nolock + " where department_id='" + department.Replace("'", "''") + "' and  tenant_id='" + obj_db.tenantid + "'";
                    obj_db.GetSingleValue(strselectsql, 0, out strname);
                    strreturn = strreturn + " Department :" + strname;
                }
            }
            catch (Exception Ex)
            {
                obj_workfunction.logerror(Ex, "");
            }
            return strreturn;
        }
        /// <summary>
        /// Resolves the workflow parameter named str_parameter to users. A multiple parameter names
        /// a form, a repeating element and an element inside each repeated row, and every non-empty
        /// user id in any item's rows is checked. A single parameter uses param_value. Each id that
        /// isvaliduser accepts gets a role row with status_id and sets bool_userresolved.
        /// </summary>
        int param_resolevrole(string str_parameter, int status_id, out bool bool_userresolved)
        {
            int intreturn = 0;
            string strparentelement = null;
            string strelement = null;
            LantaNia.form obj_parentform = null;
            LantaNia.elementitems obj_parentitems = null;
            int intnoofparentrecords = 0;
            int intnoofrecords = 0;
            string str_recorduserid = null;
            string str_params = "";
            workflowparameter obj_roleparameter = null;
            bool_userresolved = false;
            // Read before the try through the workitem property, which loads the work item if
            // needed; a failure here reaches the caller's handler instead of this one.
            workflowinstance obj_instance = workitem.instance;
            try
            {
                if (obj_instance != null && obj_instance.ifexists)
                {
                    obj_roleparameter = obj_instance.parameters(str_parameter);
                    str_params = obj_roleparameter.formname;
                    if (obj_roleparameter.ismultiple == 1)
                    {
                        //get element from parameter defined multi, particular table elements
                        strparentelement = obj_roleparameter.mul_repeatid;
                        strelement = obj_roleparameter.mul_elementid;
                        obj_parentform = obj_scripts.formsbyname(str_params, "", "", "");
                        if (obj_parentform != null)
                        {
                            // For example, two items each holding three rows, four of which name
                            // activated users, give four inserts.
                            intnoofparentrecords = obj_parentform.items.Count;
                            if (intnoofparentrecords > 0)
                            {
                                for (int i = 0; i < intnoofparentrecords; i++)
                                {
                                    obj_parentitems = obj_parentform.items[i].elements[strparentelement].items;
                                    intnoofrecords = obj_parentitems.Count;
                                    if (intnoofrecords > 0)
                                    {
                                        for (int j = 0; j < intnoofrecords; j++)
                                        {
                                            str_recorduserid = obj_parentitems[j].elements[strelement].value;
                                            if (str_recorduserid != "" && str_recorduserid != null)
                                            {
                                                if (isvaliduser(str_recorduserid))
                                                {
                                                    bool_userresolved = true;
                                                    intreturn = insert_role_user(str_recorduserid, status_id);
                                                    if (intreturn != 0)
                                                    {
                                                        return intreturn;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    obj_parentitems = null;
                                }
                            }
                        }
                        obj_parentform = null;
                    }
                    else
                    {
                        str_recorduserid = obj_roleparameter.param_value;
                        if (str_recorduserid != "" && str_recorduserid != null)
                        {
                            if (isvaliduser(str_recorduserid))
                            {
                                bool_userresolved = true;
                                intreturn = insert_role_user(str_recorduserid, status_id);
                                if (intreturn != 0)
                                {
                                    return intreturn;
                                }
                            }
                        }
                    }
                    obj_roleparameter = null;
                }
                obj_instance = null;
                return intreturn;
            }
            catch (Exception Ex)
            {
                obj_workfunction.logerror(Ex, "");
                intreturn = -1;
            }
            finally
            {
                obj_roleparameter = null;
                obj_instance = null;
            }
            return intreturn;
        }

        /// <summary>
        /// True only when the user loads, exists and has isactivated equal to 1; any exception is
        /// logged and gives false, so such ids are skipped rather than failing resolution.
        /// </summary>
        bool isvaliduser(string str_userid)
        {
            bool bvalue = false;
            try
            {
                user obj_user = new user();
                obj_user.db = obj_db;
                obj_user.loaduser(str_userid);
                if (obj_user.ifexists && obj_user.isactivated == 1)
                {
                    bvalue = true;
                }
                obj_user.Dispose();
                obj_user = null;
            }
            catch (Exception Ex)
            {
                obj_workfunction.logerror(Ex, "");
            }
            return bvalue;
        }
        #endregion

        #region "Database Operations"
        /// <summary>
        /// Escapes a value for a single-quoted SQL literal by doubling quotes, so d'x becomes d''x;
        /// null becomes an empty string.
        /// </summary>
        static string sqlvalue(string str_value)
        {
            if (str_value == null)
            {
                return "";
            }
            return str_value.Replace("'", "''");
        }
        /// <summary>
        /// Reads one wf_participant row by instance id as model XML named participant; the column
        /// aliases become the element names the getters read. role_condition can add columns,
        /// appended to the select list, and a clause. That clause is inserted after the table alias
        /// and before the WHERE, so it has to be text valid in that position. bool_exist tells
        /// whether a row was found.
        /// </summary>
        public int get_participant(string participant_instance_id, out string str_xml, out bool bool_exist)
        {
            int intreturn = 0;
            str_xml = "";
            bool_exist = false;
            String strselectsql = null;
            String strwheresql = null;
            string str_tablecolumns = null;
            try
            {
                intreturn = role_condition("wf_participant", out str_tablecolumns, out strwheresql);
                if (intreturn != 0)
                {
                    return intreturn;
                }
                strselectsql = "select workitem_id as 'workitemid',participant_id as 'participantid',participant_name as 'userid',participant_type as 'type', participant_description as 'description',location_id as 'participantlocation',department_id as 'participantdepartment',participant_instance_id as 'participantinstanceid',participant_ped as 'plannedenddate',participant_aed as 'actualenddate',participant_status as 'status',parent_instance_id as 'parentid',wf_participant.deleteflag as 'deleteflag',isldap ";
                if (str_tablecolumns != "" && str_tablecolumns != null)
                {
                    strselectsql = strselectsql + "," + str_tablecolumns;
                }
                strselectsql = strselectsql + " from " + obj_db.datadb + "wf_participant wf_participant " + obj_db.nolock + "  ";
                if (strwheresql != "" && strwheresql != null)
                {
                    strselectsql = strselectsql + " " + strwheresql + " ";
                }
                strselectsql = strselectsql + " where  participant_instance_id='" + sqlvalue(participant_instance_id) + "'";
                intreturn = obj_db.getmodelxml(strselectsql, "participant", out str_xml, out bool_exist);
            }
            catch (Exception Ex)
            {
                obj_workfunction.logerror(Ex, "");
                intreturn = -1;
            }
            return intreturn;
        }
        /// <summary>
        /// Same columns, located by package, process, activity and the user kid in participant_name
        /// through inner joins, with the role condition clause after the last join condition.
        /// getmodelxml also returns the row's participantinstanceid through str_parinsid.
        /// </summary>
        public int get_participant(string str_packageid, string str_processid, string str_activityid, string str_userkid, out string str_xml, out bool bool_exist, out string str_parinsid)
        {
            int intreturn = 0;
            str_xml = "";
            bool_exist = false;
            str_parinsid = "";
            String strselectsql = null;
            String strwheresql = null;
            string str_tablecolumns = null;
            try
            {
                intreturn = role_condition("wf_participant", out str_tablecolumns, out strwheresql);
                if (intreturn != 0)
                {
                    return intreturn;
                }
                strselectsql = "select wf_workitem.workitem_id as 'workitemid',participant_id as 'participantid',participant_name as 'userid',participant_type as 'type', participant_description as 'description',location_id as 'participantlocation',department_id as 'participantdepartment',participant_instance_id as 'participantinstanceid',participant_ped as 'plannedenddate',participant_aed as 'actualenddate',participant_status as 'status',wf_participant.parent_instance_id as 'parentid',wf_participant.deleteflag as 'deleteflag',isldap ";
                if (str_tablecolumns != "" && str_tablecolumns != null)
                {
                    strselectsql = strselectsql + "," + str_tablecolumns;
                }
                strselectsql = strselectsql + " from " + obj_db.datadb + "wf_instance wf_instance " + obj_db.nolock + "  inner join  " + obj_db.datadb + "wf_workitem wf_workitem " + obj_db.nolock + " on ";
                strselectsql = strselectsql + " wf_instance.package_id='" + sqlvalue(str_packageid) + "' and wf_instance.process_id='" + sqlvalue(str_processid) + "' and wf_instance.instance_id=wf_workitem.instance_id and wf_workitem.activity_id='" + sqlvalue(str_activityid) + "' inner join  " + obj_db.datadb + "wf_participant wf_participant " + obj_db.nolock + " on ";
                strselectsql = strselectsql + " wf_workitem.workitem_id=wf_participant.workitem_id and wf_participant.participant_name='" + sqlvalue(str_userkid) + "'";
                if (strwheresql != "" && strwheresql != null)
                {
                    strselectsql = strselectsql + " " + strwheresql + " ";
                }
                intreturn = obj_db.getmodelxml(strselectsql, "participant", "participantinstanceid", out str_xml, out bool_exist, out str_parinsid);
            }
            catch (Exception Ex)
            {
                obj_workfunction.logerror(Ex, "");
                intreturn = -1;
            }
            return intreturn;
        }
        /// <summary>
        /// Gets from a temporary user object on this db the extra select columns and the extra
        /// clause to apply to table_name; both start empty.
        /// </summary>
        int role_condition(string table_name, out string str_selectsql, out string str_wheresql)
        {
            str_selectsql = "";
            str_wheresql = "";
            int intreturn = 0;
            try
            {
                user obj_user = new user();
                obj_user.db = this.obj_db;
                intreturn = obj_user.role_condition(table_name, out str_selectsql, out str_wheresql);
                obj_user.Dispose();
            }
            catch (Exception Ex)
            {
                obj_workfunction.logerror(Ex, "");
                intreturn = -1;
            }
            return intreturn;
        }
        /// <summary>
        /// Returns instance_id and transition_instance_id of the transitions with the given id that
        /// leave the work item holding the given participant instance.
        /// </summary>
        public int get_linkbyactivity(string participant_id, string str_linkid, out DataSet obj_dataset)
        {
            int intreturn = 0;
            String strselectsql = null;
            obj_dataset = null;
            try
            {
                strselectsql = "select instance_id,transition_instance_id from " + obj_db.datadb + "wf_transition " + obj_db.nolock + "  where from_workitem_id=(select workitem_id from " + obj_db.datadb + "wf_participant  where participant_instance_id='" + sqlvalue(participant_id) + "') and transition_id='" + sqlvalue(str_linkid) + "'";
                intreturn = obj_db.GetDataSet(strselectsql, out obj_dataset);
                if (intreturn != 0)
                {
                    return intreturn;
                }
            }
            catch (Exception Ex)
            {
                obj_workfunction.logerror(Ex, "");
                intreturn = -1;
            }
            return intreturn;
        }
        /// <summary>
        /// Looks up the instance owning a work item and returns the code from GetSingleValue.
        /// </summary>
        public int get_instanceid(string workitem_id, out string instance_id)
        {
            int intreturn = 0;
            String strselectsql = null;
            instance_id = "";
            try
            {
                strselectsql = "select instance_id from " + obj_db.datadb + "wf_workitem " + obj_db.nolock + "  where workitem_id='" + sqlvalue(workitem_id) + "'";
                intreturn = obj_db.GetSingleValue(strselectsql, 0, out instance_id);
                if (intreturn == -1)
                {
                    return intreturn;
                }
            }
            catch (Exception Ex)
            {
                obj_workfunction.logerror(Ex, "");
                intreturn = -1;
            }
            return intreturn;
        }
        /// <summary>
        /// Calls wf_participant_updatestatus with the argument text 'id',status,'transition', the
        /// ids quote-escaped; a null or empty transition id is sent as ''.
        /// </summary>
        public int update_participant_status(string participant_instance_id, int int_participantstatus, String transition_instance_id)
        {
            int intreturn = 0;
            try
            {
                intreturn = obj_db.ExecuteProcedure(obj_db.datadb + "wf_participant_updatestatus", "'" + sqlvalue(participant_instance_id) + "'," + int_participantstatus + ",'" + sqlvalue(transition_instance_id) + "'");
                if (intreturn != 0)
                {
                    return intreturn;
                }
            }
            catch (Exception Ex)
            {
                obj_workfunction.logerror(Ex, "");
                intreturn = -1;
            }
            return intreturn;
        }
        /// <summary>
        /// Calls wf_insertrole_participant with the work item id, participant instance id, user id
        /// and performer id as quoted literals and the status as a bare number.
        /// </summary>
        public int insert_participant_role(String workitem_id, String participant_instance_id, string user_id, String performer_id, int participant_status)
        {
            int intreturn = 0;
            try
            {
                intreturn = obj_db.ExecuteProcedure(obj_db.datadb + "wf_insertrole_participant", ("'" + sqlvalue(workitem_id) + "','" + sqlvalue(participant_instance_id) + "','" + sqlvalue(user_id) + "','" + sqlvalue(performer_id) + "'," + participant_status) ?? "");
                if (intreturn != 0)
                {
                    return intreturn;
                }
            }
            catch (Exception Ex)
            {
                obj_workfunction.logerror(Ex, "");
                intreturn = -1;
            }
            return intreturn;
        }
        /// <summary>
        /// Activates a User participant or hands it to substitutes. The definition id of the
        /// package behind the participant's work item is looked up first. If one is found, today's
        /// active schedules of this participant's user for that definition give substitute users,
        /// and addparticipants adds or reactivates them under this participant. Only when none is
        /// found is the row itself set Active, and that update touches User rows only.
        /// </summary>
        public int activate_participant(string participant_id)
        {
            int intreturn = 0;
            String strselectsql = null;
            string str_def = "";
            DataSet obj_dsdelegates = null;
            bool bool_resolved = false;
            try
            {
                strselectsql = "select wf_package.definition_id from " + obj_db.datadb + "wf_package wf_package " + obj_db.nolock + " inner join " + obj_db.datadb + "wf_instance wf_instance " + obj_db.nolock + " on wf_package.package_id=wf_instance.package_id and wf_instance.instance_id in(select instance_id from " + obj_db.datadb + "wf_workitem wf_workitem " + obj_db.nolock + "  inner join " + obj_db.datadb + "wf_participant wf_participant " + obj_db.nolock + " on wf_participant.workitem_id=wf_workitem.workitem_id and wf_participant.participant_instance_id='" + sqlvalue(participant_id) + "' and wf_participant.participant_type=" + ((int)WFParticipantType.User) + ")";
                intreturn = obj_db.GetSingleValue(strselectsql, 0, out str_def);
                if (intreturn != 0)
                {
                    return intreturn;
                }
                if (str_def != "")
                {

                    //Get the substitutes scheduled for the participant on the current definition
                    strselectsql = "select alloted_userid as 'userkid','u' as 'usertype' from " + obj_db.datadb + "wf_user_schedule_allot wf_user_schedule_allot " + obj_db.nolock + " inner join " + obj_db.datadb + "wf_user_schedule wf_user_schedule " + obj_db.nolock + "  on wf_user_schedule_allot.schedule_id = wf_user_schedule.schedule_id and wf_user_schedule.user_kid='" + sqlvalue(userrole_id) + "' and wf_user_schedule.item_id='" + sqlvalue(str_def) + "' and wf_user_schedule.isactivate = 1 and (wf_user_schedule.from_date <= DATEADD(D, 0, DATEDIFF(D, 0, GETDATE())) and wf_user_schedule.to_date >= DATEADD(D, 0, DATEDIFF(D, 0, GETDATE())))";
                    intreturn = obj_db.GetDataSet(strselectsql, out obj_dsdelegates);
                    if (intreturn != 0)
                    {
                        return intreturn;
                    }
                    if (obj_dsdelegates != null && obj_dsdelegates.Tables[0].Rows.Count > 0)
                    {
                        bool_resolved = true;
                        intreturn = addparticipants(ref obj_dsdelegates, participant_id);

                        if (intreturn != 0)
                        {
                            return intreturn;
                        }
                    }
                }
                // With substitutes found, this participant keeps its current status and the
                // substitute rows carry the work.
                if (!bool_resolved)
                {
                    strselectsql = "update " + obj_db.datadb + "wf_participant " + obj_db.rowlock + " set participant_status=" + ((int)WFParticipantStatus.Active) + " where participant_instance_id='" + sqlvalue(participant_id) + "' and participant_type=" + ((int)WFParticipantType.User) + "";
                    intreturn = obj_db.Execute(strselectsql);
                }
                if (obj_dsdelegates != null)
                {
                    obj_dsdelegates.Clear();
                    obj_dsdelegates.Dispose();
                }
                obj_dsdelegates = null;
            }
            catch (Exception Ex)
            {
                obj_workfunction.logerror(Ex, "");
                intreturn = -1;
            }
            return intreturn;
        }
        #endregion

        /// <summary>
        /// Drops the references to the scripts and the work item without disposing them, so a later
        /// Dispose leaves them alone; the workitem property loads a new work item on its next read.
        /// </summary>
        public void closeparticipant()
        {
            obj_scripts = null;
            obj_workitem = null;
        }

        #region "Forward the workitem to another user by the end user"
        ///<summary>
        ///<para>Forward a participant to another user</para>
        ///</summary>
        public int forward(ref DataSet obj_useridds)
        {
            int intreturn = 0;
            // Local copy of the workitem property, which loads the field if needed; clearing it at
            // the end leaves the field set.
            workflowworkitem obj_workitem = null;
            string strselectsql = "";
            try
            {
                if (ifexists)
                {
                    obj_workitem = workitem;
                    if (obj_workitem != null)
                    {
                        // A non-queue work item, or a queue already claimed, sets this participant
                        // Inactive. An unclaimed queue is marked activated instead, and this
                        // participant keeps its status.
                        if (!obj_workitem.isqueue || (obj_workitem.isqueue && obj_workitem.queueactivated == 1))
                        {
                            //update participant status
                            strselectsql = "update " + obj_db.datadb + "wf_participant " + obj_db.rowlock + " set participant_status=" + ((int)WFParticipantStatus.Inactive) + " where participant_instance_id='" + sqlvalue(this.participant_instanceid) + "' and participant_type=" + ((int)WFParticipantType.User) + "";
                            intreturn = obj_db.Execute(strselectsql);
                            if (intreturn != 0)
                            {
                                return intreturn;
                            }
                        }
                        else
                        {
                            intreturn = obj_workitem.queue_activated();
                            if (intreturn != 0)
                            {
                                return intreturn;
                            }
                        }
                        //Insert record into wf_participant 
                        intreturn = addparticipants(ref obj_useridds, participant_instanceid);
                        if (intreturn != 0)
                        {
                            return intreturn;
                        }
                        // After the users are added, the work item records the forward from this
                        // participant and then saves its change.
                        intreturn = obj_workitem.forward(participant_instanceid);
                        if (intreturn != 0)
                        {
                            return intreturn;
                        }
                        intreturn = obj_workitem.updatechange();
                        if (intreturn != 0)
                        {
                            return intreturn;
                        }
                    }
                    obj_workitem = null;
                }
            }
            catch (Exception Ex)
            {
                obj_workfunction.logerror(Ex, "");
                intreturn = -1;
            }
            return intreturn;
        }
        /// <summary>
        /// For each row with non-empty userkid and usertype, a user who already has a participant
        /// row on this work item gets that row set Active. Otherwise a copy of the source row is
        /// inserted as a User participant with a new instance id, status 0, no location or
        /// department, and the source instance as parent. Each participant is then loaded and
        /// activated, which applies that user's own delegate schedules. The work item is loaded on
        /// first use; an empty work item id returns -1 without logging.
        /// </summary>
        int addparticipants(ref DataSet obj_useridds, string str_participantid)
        {
            int intreturn = 0;
            string strparticipantinstanceid = null;
            string strworkitemid = "";
            string strusreroleid = "";
            string strusertype = "";
            string strstoreid = "";
            string stritemid = "";
            int inttype = 0;
            workflowparticipant obj_participant = null;
            try
            {
                if (obj_useridds != null && obj_useridds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < obj_useridds.Tables[0].Rows.Count; i++)
                    {
                        stritemid = "";
                        strusreroleid = obj_useridds.Tables[0].Rows[i]["userkid"].ToString();
                        strusertype = obj_useridds.Tables[0].Rows[i]["usertype"].ToString();
                        // usertype is only tested for being non-empty; each added row is inserted
                        // with type User.
                        if (strusreroleid != "" && strusertype != "" && strusreroleid != null && strusertype != null)
                        {
                            inttype = ((int)WFParticipantType.User);
                            strworkitemid = this.workitem.workitemid;
                            if (strworkitemid == "" || strworkitemid == null)
                            {
                                return -1;
                            }
                            // Any row on the work item with this participant_name counts as a
                            // match, whatever its type or status.
                            string strselectsql = "select participant_instance_id from " + obj_db.datadb + "wf_participant " + obj_db.nolock + "  where participant_name='" + sqlvalue(strusreroleid) + "' and workitem_id='" + sqlvalue(strworkitemid) + "'" + stritemid + " ";
                            intreturn = obj_db.GetSingleValue(strselectsql, 0, out strparticipantinstanceid);
                            if (intreturn != 0)
                            {
                                return intreturn;
                            }
                            if (strparticipantinstanceid == "" || strparticipantinstanceid == null)
                            {
                                strparticipantinstanceid = glbfunctions.getuniquenumber(this.obj_user.user_kid, obj_db);
                                // INSERT ... SELECT copies workitem_id, participant_id and
                                // participant_description from the source row, so nothing is
                                // inserted when no row has the source instance id.
                                strselectsql = "insert into " + obj_db.datadb + "wf_participant " + obj_db.rowlock + " (workitem_id,participant_id,participant_name,participant_type,participant_description,location_id,department_id, participant_instance_id,participant_status,parent_instance_id) select workitem_id,participant_id,'" + sqlvalue(strusreroleid) + "'," + inttype + ",participant_description,'','', '" + sqlvalue(strparticipantinstanceid) + "',0,participant_instance_id from " + obj_db.datadb + "wf_participant  where participant_instance_id='" + sqlvalue(str_participantid) + "'";
                                intreturn = obj_db.Execute(strselectsql);
                                if (intreturn != 0)
                                {
                                    return intreturn;
                                }
                            }
                            else
                            {
                                //update the status
                                strselectsql = "update " + obj_db.datadb + "wf_participant " + obj_db.rowlock + " set participant_status=" + ((int)WFParticipantStatus.Active) + " where participant_instance_id='" + sqlvalue(strparticipantinstanceid) + "'";
                                intreturn = obj_db.Execute(strselectsql);
                                if (intreturn != 0)
                                {
                                    return intreturn;
                                }
                            }
                            if (strparticipantinstanceid != "" && strparticipantinstanceid != null)
                            {
                                // The child shares this object's db, user, functions, scripts and
                                // work item without owning them, so its Dispose releases only its
                                // own form; its activate resolves that user's substitutes in turn.
                                obj_participant = new workflowparticipant();
                                obj_participant.db = this.obj_db;
                                obj_participant.loggedinuser = this.obj_user;
                                obj_participant.participant_instanceid = strparticipantinstanceid;
                                obj_participant.functions = this.obj_workfunction;
                                obj_participant.scripts = this.obj_scripts;
                                obj_participant.workitem = this.obj_workitem;
                                intreturn = obj_participant.loadparticipant(false);
                                if (intreturn != 0)
                                {
                                    return intreturn;
                                }
                                intreturn = obj_participant.activate();
                                if (intreturn != 0)
                                {
                                    return intreturn;
                                }
                                obj_participant.Dispose();
                                obj_participant = null;
                            }
                        }
                    }
                }
                if (obj_participant != null)
                {
                    obj_participant.Dispose();
                }
                obj_participant = null;
            }
            catch (Exception Ex)
            {
                obj_workfunction.logerror(Ex, "");
                intreturn = -1;
            }
            return intreturn;
        }
        #endregion

        #region "Dispose"
        /// <summary>
        /// Releases owned collaborators and suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Only the disposing path does work. It disposes the work item, work function and scripts
        /// only when their init flags are set, always disposes the bound form, then drops every
        /// reference, db and user included. Called with false, it releases nothing and leaves
        /// IsDisposed false.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    if (bool_workiteminit && obj_workitem != null)
                    {
                        obj_workitem.Dispose();
                    }
                    if (bool_functioninit && obj_workfunction != null)
                    {
                        obj_workfunction.Dispose();
                    }
                    if (bool_scriptinit && obj_scripts != null)
                    {
                        obj_scripts.Dispose();
                    }
                    if (obj_scriptparticipant != null)
                    {
                        obj_scriptparticipant.Dispose();
                    }
                    obj_scriptparticipant = null;
                    obj_workitem = null;
                    obj_scripts = null;
                    obj_workfunction = null;
                    obj_db = null;
                    obj_user = null;
                    IsDisposed = true;
                }
            }
        }
        /// <summary>
        /// Runs only when Dispose was never called, and releases nothing itself.
        /// </summary>
        ~workflowparticipant()
        {
            Dispose(false);
        }
        #endregion
    }
}
