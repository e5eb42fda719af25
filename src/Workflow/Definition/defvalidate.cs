/*
 * Validates a stored workflow definition and reports problems as numeric codes in the 9039xx
 * range, with 0 meaning valid. The caller sets db, loggedinuser and definitionid. It then either
 * calls initialise_function or assigns functions, and finally calls definition_validate.
 * Validation works down from each process to its forms, to its activities (for process type 1
 * only) and to its transitions. Activities are split by the ids "1" (start) and "2" (end) and by
 * activity type, and are checked for type, implementation, transition counts, participants, forms
 * and subflows. Each check method catches and logs its own exceptions through db, and the class
 * disposes its deffunction only when it created it.
 */
using System;
using System.Security;


using Fendetec.Security;
using Fendetec.Util;

namespace Fendetec.Workflow.Definition
{
    /// <summary>
    /// Summary description for defvalidate.
    /// </summary>
    public class defvalidate:IDisposable
    {
        /// <summary>
        /// Every check logs through this object in its catch block, so it must be set before
        /// validating; a null here would make the catch itself throw.
        /// </summary>
        private karomidb obj_db = null;
        private user obj_user = null;
        /// <summary>
        /// Supplies check_form for form lookups and is handed to defprocesslist;
        /// definition_validate returns -1 without checking anything while this is null.
        /// </summary>
        private deffunction obj_function = null;
        private bool IsDisposed = false;
        private string str_definitionid = "";
        /// <summary>
        /// Set only by initialise_function. Dispose uses it to dispose the deffunction only when
        /// this class created it, which leaves one assigned through functions to whoever assigned
        /// it.
        /// </summary>
        private bool initialisation = false;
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
        /// <summary>
        /// Alternative to initialise_function for supplying a deffunction; an object assigned here
        /// is not disposed by this class.
        /// </summary>
        public deffunction functions
        {
            get
            {
                return obj_function;
            }
            set
            {
                obj_function = value;
            }
        }
        /// <summary>
        /// Read at call time by initialise_function and again by checkprocess, so each of them uses
        /// the value current when it runs.
        /// </summary>
        public string definitionid
        {
            get
            {
                return str_definitionid;
            }
            set
            {
                str_definitionid = value;
            }
        }
        #region initialisation
        /// <summary>
        /// Passes the current db, loggedinuser and definitionid to a new deffunction and then calls
        /// loaddefinition, so those three must be set before this call.
        /// </summary>
        public void initialise_function()
        {
            obj_function = new deffunction();
            obj_function.db = obj_db;
            obj_function.loggedinuser = obj_user;
            obj_function.definitionid = definitionid;
            obj_function.loaddefinition();
            initialisation = true;
        }
        public defvalidate()
        {
        }
        #endregion
        #region private methods
        /// <summary>
        /// Returns 903901 for an empty form list and 903902 at the first form that check_form
        /// reports as absent, logging the process name in both cases. When every form is found, the
        /// result is the code check_form returned for the last form, and checkprocess needs that to
        /// be 0; for example, two found forms with codes 0 then 5 give 5. After an exception it
        /// returns the last code seen, or -1 if no form was checked.
        /// </summary>
        private int checkforms(string str_processname, ref defformlist obj_forms)
        {
            bool bool_form;
            int int_formerr = -1;
            try
            {
                if (obj_forms.Count <= 0)
                {
                    obj_db.logmessage("Process name:" + str_processname);
                    return 903901;//Process does not have any form;
                }
                foreach (defform obj_form in (defformlist)obj_forms)
                {
                    // Presence is decided by the out flag alone; the returned code only becomes
                    // the result if every form is found.
                    int_formerr = obj_function.check_form(obj_form.formid, out bool_form);
                    if (bool_form == false)
                    {
                        obj_db.logmessage("Process name:" + str_processname);
                        return 903902;//Process does not have the form specified
                    }
                    obj_form.Dispose();
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defvalidate.checkforms", "");
            }
            return int_formerr;
        }
        /// <summary>
        /// Loads the processes of definitionid through a defprocesslist that shares this object's
        /// db, user and deffunction, and checks them in order, returning the first nonzero code.
        /// For each process it checks forms, then activities when process_type is 1, then
        /// transitions. It returns 0 when all pass, including when there are no processes at all.
        /// After an exception it returns whatever int_error held at that point, or -1.
        /// </summary>
        private int checkprocess()
        {
            defprocesslist obj_process = null;
            defformlist obj_participantcol = null;
            defactivitylist obj_activitycol = null;
            deftransitionlist deftracol = null;
            int int_error = -1;
            try
            {
                obj_process = new defprocesslist();
                obj_process.db = obj_db;
                obj_process.loggedinuser = obj_user;
                obj_process.definitionid = definitionid;
                obj_process.functions = obj_function;
                obj_process.initialise_processs();

                obj_process.getprocess();
                foreach (defprocess obj_defprocess in (defprocesslist)obj_process)
                {

                    #region check form and check participants
                    obj_defprocess.getforms(out obj_participantcol);
                    // The list from getforms is checked by checkforms, which returns 903901 if it
                    // is empty, so every process needs at least one form.
                    int_error = checkforms(obj_defprocess.name, ref obj_participantcol);
                    if (int_error != 0)
                        return int_error;
                    #endregion
                    #region check activities
                    // Only type 1 processes have their activities checked; processes of other
                    // types go straight to the transition check.
                    if (obj_defprocess.process_type == 1)
                    {
                        obj_activitycol = obj_defprocess.getactivities();
                        int_error = checkactivity(ref obj_activitycol);
                        if (int_error != 0)
                            return int_error;
                    }
                    #endregion
                    #region check transition
                    deftracol = obj_defprocess.gettransitions();
                    // A null transition list passes; only a list that exists but is empty gives
                    // 903909.
                    if (deftracol != null)
                    {
                        if (deftracol.Count == 0)
                        {
                            obj_db.logmessage("Process name:" + obj_defprocess.name);
                            return 903909;//The activities are not interconnected;
                        }
                    }
                    #endregion
                    obj_defprocess.Dispose();
                }
                obj_process.Dispose();
                obj_process = null;
                int_error = 0;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defvalidate.check_startendactivity", "");
            }
            finally
            {
                // These release only the collections held from the last process visited, whichever
                // step that process stopped at.
                if (deftracol != null) deftracol.Dispose(); deftracol = null;
                if (obj_activitycol != null) obj_activitycol.Dispose(); obj_activitycol = null;
                if (obj_participantcol != null) obj_participantcol.Dispose(); obj_participantcol = null;
                if (obj_process != null) obj_process.Dispose(); obj_process = null;
            }
            return int_error;
        }
        /// <summary>
        /// Reads the activity's incoming and outgoing transition counts and requires each to be 1
        /// or 2. Activity "1" skips the incoming rule and activity "2" skips the outgoing rule, so
        /// start may have no inputs and end no outputs. For example, id "1" with incoming 0 and
        /// outgoing 3 gives 903907, id "2" with incoming 2 and outgoing 0 gives 0, and id "7" with
        /// incoming 0 gives 903906. An exception returns -1.
        /// </summary>
        private int check_inout_transition(ref defactivity obj_activity, string str_activityid, string str_activityname)
        {
            int int_incoming = 0;
            int int_outgoing = 0;
            int int_errormsg = -1;
            string str_actname = "";


            try
            {
                if (str_activityname != "" && str_activityname != null)
                    str_actname = "Activity name : " + str_activityname;

                int_incoming = obj_activity.incoming_transition;

                int_outgoing = obj_activity.outgoing_transition;

                // Incoming is tested first, so an ordinary activity that breaks both rules gets
                // 903906.
                if ((str_activityid != "1")
                    && (int_incoming != 1) && (int_incoming != 2))
                {
                    return 903906;// Activity connectivity error; incomingconnection not proper
                }


                if (str_activityid != "2" && (int_outgoing != 1)
                    && (int_outgoing != 2))
                {
                    return 903907; // Activity connectivity error; outgoingconnection not proper
                }
                int_errormsg = 0;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defvalidate.check_inout_transition", "");
            }
            return int_errormsg;
        }
        /// <summary>
        /// For ids "1" and "2" the activity must have atype 3 and implementation 1. A wrong type
        /// gives 903904 without looking at the implementation, and the right type with any other
        /// implementation gives 903905. Any other id returns 0 without checks, and an exception
        /// while reading atype or implementation returns -1.
        /// </summary>
        private int check_startendactivity(ref defactivity obj_activity, string str_activityid)
        {
            int int_type = 0;
            int int_implementation = 0;

            int int_errormsg = -1;

            try
            {
                int_type = obj_activity.atype;
                int_implementation = obj_activity.implementation;
                int_errormsg = 0;

                if (str_activityid == "1" || str_activityid == "2")
                {
                    if (int_type != 3)
                    {
                        int_errormsg = 903904; // Invalid Activity type;Start
                    }
                    else if (int_implementation != 1)
                    {
                        int_errormsg = 903905;// Invalid Activity Implementation; Start
                    }
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defvalidate.check_startendactivity", "");
            }
            return int_errormsg;
        }
        /// <summary>
        /// Returns 903903 when no transition leaves activity "1". Otherwise checks its type and
        /// implementation through check_startendactivity, then connectivity through
        /// check_inout_transition, where the incoming rule does not apply to the start.
        /// </summary>
        private int check_startactivity(ref defactivity obj_activity)
        {
            deftransitionlist obj_translist = null;
            defactivity obj_fromact = null;
            defactivity obj_toact = null;
            bool bool_startactivity = false;
            int int_errormsg = -1;

            try
            {
                // When the list comes back null the loop is skipped, bool_startactivity stays
                // false and the method returns 903903.
                obj_activity.gettransitionlist(out obj_translist);

                if (obj_translist != null)
                {
                    foreach (deftransition obj_transition in (deftransitionlist)obj_translist)
                    {
                        obj_fromact = obj_transition.from_activity;
                        obj_toact = obj_transition.to_activity;

                        // A transition counts only when both ends resolve and its from end is
                        // activity "1"; the loop does not stop at the first match.
                        if (obj_fromact != null && obj_toact != null)
                        {
                            if (obj_fromact.activityid == "1")
                            {
                                bool_startactivity = true;
                            }
                        }

                        obj_transition.Dispose();
                    }
                    // The endpoints of the last transition are still referenced after the loop and
                    // are disposed here.
                    if (obj_fromact != null) { obj_fromact.Dispose(); } obj_fromact = null;
                    if (obj_toact != null) { obj_toact.Dispose(); } obj_toact = null;

                    obj_translist.Dispose();
                    obj_translist = null;
                }
                if (bool_startactivity == false)
                {
                    return 903903;// Start Activity is not connected; Start
                }

                // The id "1" is passed explicitly, so the start type rules apply and
                // check_inout_transition skips the incoming rule whatever activityid this object
                // holds.
                int_errormsg = check_startendactivity(ref obj_activity, "1");
                if (int_errormsg != 0) { return int_errormsg; }

                int_errormsg = check_inout_transition(ref obj_activity, "1", "Start");
                if (int_errormsg != 0) { return int_errormsg; }

                int_errormsg = 0;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defvalidate.check_startactivity", "");
            }
            finally
            {
                if (obj_translist != null) { obj_translist.Dispose(); }  obj_translist = null;
                if (obj_fromact != null) { obj_fromact.Dispose(); } obj_fromact = null;
                if (obj_toact != null) { obj_toact.Dispose(); } obj_toact = null;
            }
            return int_errormsg;
        }
        /// <summary>
        /// Mirrors the start check in reverse. Any transition in the activity's list whose from end
        /// is activity "2" returns 903908 at once, because nothing may leave the end. It then
        /// applies the type and implementation rules for "2", and finally returns the result of
        /// check_inout_transition with "2", so the end needs 1 or 2 incoming transitions. A null
        /// transition list skips the first check.
        /// </summary>
        private int check_endactivity(ref defactivity obj_activity)
        {
            deftransitionlist obj_translist = null;
            defactivity obj_fromact = null;
            defactivity obj_toact = null;
            int int_errormsg = -1;


            try
            {
                obj_activity.gettransitionlist(out obj_translist);

                if (obj_translist != null)
                {
                    foreach (deftransition obj_transition in (deftransitionlist)obj_translist)
                    {
                        obj_fromact = obj_transition.from_activity;
                        obj_toact = obj_transition.to_activity;

                        if (obj_fromact != null && obj_toact != null)
                        {
                            if (obj_fromact.activityid == "2")
                            {
                                // Returning from inside the loop leaves disposing the list and the
                                // current endpoints to the finally block.
                                return 903908;// Activity connectivity error; End
                            }
                        }

                        if (obj_fromact != null) { obj_fromact.Dispose(); } obj_fromact = null;
                        if (obj_toact != null) { obj_toact.Dispose(); } obj_toact = null;
                    }

                    obj_translist.Dispose();
                    obj_translist = null;
                }

                int_errormsg = check_startendactivity(ref obj_activity, "2");
                if (int_errormsg != 0) { return int_errormsg; }

                int_errormsg = check_inout_transition(ref obj_activity, "2", "End");

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defvalidate.check_endactivity", "");
            }
            finally
            {
                if (obj_translist != null) { obj_translist.Dispose(); } obj_translist = null;
                if (obj_fromact != null) { obj_fromact.Dispose(); } obj_fromact = null;
                if (obj_toact != null) { obj_toact.Dispose(); } obj_toact = null;
            }
            return int_errormsg;
        }
        private int check_transition(ref defactivity obj_activity, string str_activityid, string str_activityname)
        {

            deftransitionlist obj_translist = null;
            defactivity obj_fromact = null;
            defactivity obj_toact = null;
            bool bool_fromact = false;
            bool bool_toact = false;
            bool bool_errorflag = true;
            int int_errormsg = -1;
            string strActName = "";

            try
            {
                if (str_activityname != "" && str_activityname != null)
                    strActName = "Activity name : " + str_activityname;

                int_errormsg = obj_activity.gettransitionlist(out obj_translist);

                if (obj_translist != null)
                {
                    foreach (deftransition obj_transition in (deftransitionlist)obj_translist)
                    {
                        obj_fromact = obj_transition.from_activity;
                        obj_toact = obj_transition.to_activity;

                        if (obj_fromact != null && obj_toact != null)
                        {
                            if (obj_fromact.activityid == str_activityid)
                            {
                                bool_fromact = true;
                            }

                            if (obj_toact.activityid == str_activityid)
                            {
                                bool_toact = true;
                            }
                            bool_errorflag = true;
                        }

                        if (obj_fromact != null) { obj_fromact.Dispose(); } obj_fromact = null;
                        if (obj_toact != null) { obj_toact.Dispose(); } obj_toact = null;
                    }
                    obj_translist.Dispose();
                    obj_translist = null;
                    if (bool_errorflag == false)
                    {
                        int_errormsg = 903914;// Activity mapping does not exist; "4" + str_activityid
                    }
                    if (bool_fromact == false)
                    {
                        int_errormsg = 903915;// Invalid start tansition; "5"+str_activityid
                    }
                    if (bool_toact == false)
                    {
                        int_errormsg = 903916;// Invalid end transition; "6" + str_activityid
                    }
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defvalidate.check_startendactivity", "");
            }
            finally
            {
                if (obj_translist != null) { obj_translist.Dispose(); }
                if (obj_fromact != null) { obj_fromact.Dispose(); }
                if (obj_toact != null) { obj_toact.Dispose(); }
            }
            return int_errormsg;
        }
        /// <summary>
        /// Implementation 1 requires at least one performer (903911) and at least one form
        /// (903912). Implementation 3 requires a subflow whose process exists (903910).
        /// Implementation 2, or any other value, passes. An exception before the final assignment
        /// returns -1 after logging.
        /// </summary>
        private int check_implementationactivity(ref defactivity obj_activity, string str_activityid, string str_activityname)
        {
            int int_implementation;
            defparticipantlist obj_participantcol = null;
            defformlist obj_formcol = null;
            defsubflow obj_subflow = null;
            bool bool_reference = false;

            int int_errormsg = -1;
            string strActName = "";

            try
            {
                if (str_activityname != "" && str_activityname != null)
                    strActName = "Activity name : " + str_activityname;

                int_implementation = obj_activity.implementation;

                if (int_implementation == 1)
                {
                    #region participant
                    // checkparticipant reports false for a null list as well as an empty one, so
                    // both give 903911.
                    obj_participantcol = obj_activity.performer;
                    checkparticipant(ref obj_participantcol, out bool_reference);
                    if (bool_reference == false)
                    {
                        obj_participantcol.Dispose();
                        obj_participantcol = null;
                        return 903911;// No participants present
                    }
                    obj_participantcol.Dispose();
                    obj_participantcol = null;
                    #endregion
                    #region forms
                    obj_activity.getforms(out obj_formcol);
                    if (obj_formcol.Count <= 0)
                    {
                        obj_formcol.Dispose();
                        obj_formcol = null;
                        return 903912;// No forms present
                    }
                    obj_formcol.Dispose();
                    obj_formcol = null;
                    #endregion
                    int_errormsg = 0;
                }
                else if (int_implementation == 2) // WorkFlow
                {
                    int_errormsg = 0;// No Check
                }
                else if (int_implementation == 3)
                {
                    #region Subflow
                    obj_subflow = obj_activity.subflow;

                    if (obj_subflow != null)
                    {
                        // checksubflow runs only for a non-null subflow, so a true bool_reference
                        // below also means obj_subflow is non-null when it is disposed.
                        checksubflow(ref obj_subflow, out bool_reference);
                    }
                    if (bool_reference == false)
                    {
                        if (obj_subflow != null)
                        {
                            obj_subflow.Dispose();
                        }
                        obj_subflow = null;
                        return 903910;// Subflow not assigned
                    }
                    obj_subflow.Dispose();
                    obj_subflow = null;
                    #endregion
                    int_errormsg = 0;
                }
                // Reached from all three branches and from implementation values other than 1, 2
                // or 3, so every path that gets here returns 0.
                int_errormsg = 0;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defvalidate.check_implementationactivity", "");
            }
            finally
            {
                if (obj_participantcol != null) { obj_participantcol.Dispose(); } obj_participantcol = null;
                if (obj_formcol != null) { obj_formcol.Dispose(); } obj_formcol = null;
                if (obj_subflow != null) { obj_subflow.Dispose(); } obj_subflow = null;
            }
            return int_errormsg;
        }
        /// <summary>
        /// Sets the out flag to true only for a non-null list holding at least one participant; the
        /// list is read but not disposed.
        /// </summary>
        private void checkparticipant(ref defparticipantlist obj_participantcol, out bool bool_participant)
        {
            bool_participant = false;
            try
            {
                if (obj_participantcol != null)
                {
                    if (obj_participantcol.Count > 0)
                    {
                        bool_participant = true;
                    }
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defvalidate.check_startendactivity", "");
            }
        }
        /// <summary>
        /// The out flag becomes true only when the subflow reports ifexists and its process is
        /// non-null and also reports ifexists. The return value is 903910 when the subflow does not
        /// exist and -1 otherwise; check_implementationactivity reads only the out flag.
        /// </summary>
        private int checksubflow(ref defsubflow obj_subflow, out bool bool_subflow)
        {
            bool_subflow = false;
            defprocess obj_process = null;
            int int_msg = -1;
            try
            {
                if (obj_subflow.ifexists == true)
                {
                    obj_process = obj_subflow.process;
                    if (obj_process != null)
                    {
                        bool_subflow = obj_process.ifexists;
                        // The process is disposed as soon as ifexists has been read; the finally
                        // block covers the exception path.
                        obj_process.Dispose();
                    }
                    obj_process = null;
                }
                else
                {
                    int_msg = 903910;// Subflow not assigned
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defvalidate.checksubflow", "");
            }
            finally
            {
                if (obj_process != null) { obj_process.Dispose(); } obj_process = null;
            }
            return int_msg;
        }

        /// <summary>
        /// Dispatches on activity id first, then on type: "1" gets the start checks, "2" the end
        /// checks, type 2 (route) the connectivity checks, and type 3 connectivity followed by
        /// implementation. Route and type 3 failures and unknown types (903917) return at once.
        /// Start and end failures only log the name, and the loop goes on.
        /// </summary>
        private int checkactivity(ref defactivitylist obj_activitycol)
        {
            // Holds the same reference as the loop item, and is passed by ref to each check.
            defactivity obj_activity = null;
            string str_actid = "";
            string str_actvalue = "";

            int int_activity;
            int int_errormsg = -1;
            bool bool_startactivity = false;
            bool bool_endactivity = false;
            try
            {
                foreach (defactivity obj_defact in (defactivitylist)obj_activitycol)
                {

                    str_actid = obj_defact.activityid;
                    int_activity = obj_defact.atype;
                    str_actvalue = obj_defact.name;

                    obj_activity = obj_defact;
                    // Ids "1" and "2" are tested before atype, so start and end activities never
                    // reach the type dispatch and get their type rules from check_startendactivity
                    // instead.
                    if (str_actid == "1")
                    {
                        int_errormsg = check_startactivity(ref obj_activity);
                        if (int_errormsg == 0)
                        {
                            bool_startactivity = true;
                        }
                        else
                        {
                            // A failed start only logs the name. Its code stays in int_errormsg
                            // until a later iteration overwrites it, and bool_startactivity stays
                            // false unless another activity with id "1" passes.
                            obj_db.logmessage("Activity name:" + str_actvalue);
                        }

                    }
                    else if (str_actid == "2")
                    {
                        int_errormsg = check_endactivity(ref obj_activity);
                        if (int_errormsg == 0)
                        {
                            bool_endactivity = true;
                        }
                        else
                        {
                            obj_db.logmessage("Activity name:" + str_actvalue);
                        }
                    }
                    else if (int_activity == 2) // Route
                    {
                        int_errormsg = check_inout_transition(ref obj_activity, str_actid, str_actvalue);
                        if (int_errormsg != 0)
                        {
                            obj_db.logmessage("Activity name:" + str_actvalue);
                            return int_errormsg;
                        }
                    }
                    else if (int_activity == 3)
                    {
                        int_errormsg = check_inout_transition(ref obj_activity, str_actid, str_actvalue);
                        if (int_errormsg != 0)
                        {
                            obj_db.logmessage("Activity name:" + str_actvalue);
                            return int_errormsg;
                        }
                        int_errormsg = check_implementationactivity(ref obj_activity, str_actid, str_actvalue);
                        if (int_errormsg != 0)
                        {
                            obj_db.logmessage("Activity name:" + str_actvalue);
                            return int_errormsg;
                        }
                    }
                    else
                    {

                        int_errormsg = 903917;
                        obj_db.logmessage("Activity name:" + str_actvalue);
                        return int_errormsg;
                    }

                    // These flags are tested after every activity, not once after the loop, so the
                    // last activity decides the result. If no end has passed by then, the result
                    // is 903919; otherwise, if no start has passed, it is 903918; otherwise it is
                    // that activity's own code. For example, "1" passes, "2" fails with 903908 and
                    // a route then passes with 0: the last iteration turns 0 into 903919. With
                    // start, end and then a passing type 3 activity, the result is 0.
                    if (bool_startactivity == false)
                    {
                        int_errormsg = 903918;// No start activity
                    }
                    if (bool_endactivity == false)
                    {
                        int_errormsg = 903919;// No end activity
                    }
                    obj_activity.Dispose();
                    obj_activity = null;
                    obj_defact.Dispose();
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defvalidate.checkactivity", "");
            }
            finally
            {
                if (obj_activity != null) { obj_activity.Dispose(); } obj_activity = null;
            }
            // An empty activity list returns -1, which checkprocess treats as an error because
            // only 0 passes.
            return int_errormsg;
        }
        #endregion
        #region public function
        /// <summary>
        /// Runs checkprocess and returns its code; bool_validate is true only when that code is 0.
        /// Without a deffunction from initialise_function or the functions setter, it returns -1
        /// with bool_validate false.
        /// </summary>
        public int definition_validate(out bool bool_validate)
        {
            bool_validate = false;
            int int_ret = -1;
            try
            {
                if (obj_function != null)
                {
                    int_ret = checkprocess();
                    if (int_ret != 0)
                    {
                        return int_ret;
                    }
                    bool_validate = true;
                    int_ret = 0;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defvalidate.definition_validate", "");
            }
            return int_ret;
        }
        #endregion
        #region Dispose
        /// <summary>
        /// Cleanup runs through Dispose(true) and happens only once because of IsDisposed; the
        /// finalizer is then suppressed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Only the disposing path releases anything; called from the finalizer with false it does
        /// nothing and leaves IsDisposed unset. obj_function is set to null whether or not it was
        /// disposed, so definition_validate returns -1 after Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus == true)
                {
                    if(initialisation==true)
                        if (obj_function != null) { obj_function.Dispose(); } obj_function = null;
                    obj_user = null;
                    obj_db = null;
                   
                    IsDisposed = true;
                }
            }
        }
        /// <summary>
        /// Calls Dispose(false), so no referenced objects are touched during finalization.
        /// </summary>
        ~defvalidate()
        {
            Dispose(false);
        }
        #endregion
    }
}
