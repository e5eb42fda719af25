/*
 * Writes a whole workflow definition into the database through one shared deffunction writer.
 * `save` first runs defvalidate, and only if that passes does it open a transaction on obj_db.
 * Inside the transaction it clears the definition, writes package details and definition-level
 * data fields, then walks every process and its parts through the `save_*` helpers. Finally it may
 * build an assembly and records a new version id. Callers must set db, loggedinuser and
 * definitionid, then call initialise_function or assign functions, before calling save. Helpers
 * stop at the first nonzero code from deffunction, and most map a caught exception to -1 after
 * logging it.
 */
using System;
using System.Xml;
using System.Web;

using Fendetec.Util;
using Fendetec.Security;


namespace Fendetec.Workflow.Definition
{
    /// <summary>
    /// Stateful saver: the properties below must be filled in before save runs, and Dispose
    /// releases the deffunction only when this object created it.
    /// </summary>
    public class defsavedefinition : IDisposable
    {
        /// <summary>
        /// Database handle used for logging, for begintran, rollbacktran and committran, and handed
        /// to every collaborator this class creates (deffunction, defvalidate, definition,
        /// defprocesslist, definitionpackage, defcalculate, defcreatedll).
        /// </summary>
        karomidb obj_db;

        /// <summary>
        /// Logged-in user passed to each collaborator; its user_kid seeds
        /// glbfunctions.getuniquenumber for both the new version id in save and each attachment id
        /// in save_attachment.
        /// </summary>
        user obj_user;

        /// <summary>
        /// The single writer behind every def_* and activity_* call in this class. It is either
        /// created by initialise_function or supplied through the functions property, and save does
        /// nothing while it is null.
        /// </summary>
        deffunction obj_function;

        /// <summary>
        /// Definition key used by cleardefinition, save_def, getprocesses, defversion, createdll
        /// and def_saveversion; it must be set before initialise_function, which copies it into the
        /// deffunction.
        /// </summary>
        string str_definitionid;

        /// <summary>
        /// Path handed unchanged to defcreatedll when an assembly is built; it defaults to an empty
        /// string rather than null.
        /// </summary>
        string str_refereddllpath = "";

        /// <summary>
        /// Guard that makes a second managed Dispose a no-op once the first has cleared the
        /// references.
        /// </summary>
        bool IsDisposed;

        /// <summary>
        /// Set only by initialise_function. Dispose checks it so that a deffunction injected
        /// through the functions property is dereferenced but not disposed here, leaving its
        /// disposal to whoever created it.
        /// </summary>
        bool initialisation = false;

        /// <summary>
        /// All state arrives through properties, so the constructor does nothing; an instance is
        /// unusable until db, loggedinuser, definitionid and a deffunction are in place.
        /// </summary>
        public defsavedefinition()
        {

        }

        public karomidb db
        {
            set
            {
                obj_db = value;
            }
            get
            {
                return obj_db;
            }
        }

        public user loggedinuser
        {
            set
            {
                obj_user = value;
            }
            get
            {

                return obj_user;
            }
        }

        /// <summary>
        /// Spelling of the property is kept as is; save passes its value to defcreatedll only in
        /// the branch that builds an assembly.
        /// </summary>
        public string refererddllpath
        {
            set
            {
                str_refereddllpath = value;
            }
            get
            {
                return str_refereddllpath;
            }
        }

        /// <summary>
        /// Assigning here shares an existing deffunction without setting the initialisation flag,
        /// so this object will not dispose it.
        /// </summary>
        public deffunction functions
        {
            set
            {
                obj_function = value;
            }
            get
            {
                return obj_function;
            }
        }

        public string definitionid
        {
            set
            {
                str_definitionid = value;
            }
            get
            {
                return str_definitionid;
            }
        }

        /// <summary>
        /// Must run after db, loggedinuser and definitionid are set, because they are copied into
        /// the new deffunction before loaddefinition reads the definition with them. It marks the
        /// deffunction as owned so that Dispose releases it.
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

        /// <summary>
        /// Returns the call status and the verdict separately. A nonzero return means the
        /// validation call itself failed (it starts at -1, so an exception also yields -1), while
        /// bool_validate reports whether the definition passed. save aborts on the first but
        /// silently skips writing on a false verdict.
        /// </summary>
        int validate_check(out bool bool_validate)
        {
            int int_returnvalue = -1;
            bool_validate = false;

            defvalidate obj_validate = null;

            try
            {
                obj_validate = new defvalidate();
                obj_validate.db = obj_db;
                obj_validate.loggedinuser = obj_user;
                obj_validate.definitionid = definitionid;
                // The validator reuses the same deffunction, so it sees the definition as loaded
                // by initialise_function.
                obj_validate.functions = obj_function;
                int_returnvalue = obj_validate.definition_validate(out bool_validate);
                obj_validate.Dispose();
                // Nulling after the explicit Dispose stops the finally block from disposing the
                // validator a second time on the normal path.
                obj_validate = null;
            }
            catch (Exception ex)
            {
                // The exception is only logged; int_returnvalue keeps its initial -1, so save
                // treats it as a failure and returns before opening a transaction.
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defsavedefinition.validate_check","");
            }
            finally
            {
                if(obj_validate != null)
                {
                    obj_validate.Dispose();
                }
                obj_validate = null;
            }
            return int_returnvalue;
        }

        /// <summary>
        /// Writes each participant of one process through def_addparameter's sibling
        /// def_addparticipant, keyed by the process id. Every participant is disposed right after
        /// its write, including the failing one, and the first nonzero code is returned at once. An
        /// empty collection writes nothing and returns 0.
        /// </summary>
        int save_participants(ref defparticipantlist obj_participantcol, string str_processid)
        {

            string str_name = "";
            string str_participantid = "";
            string str_location = "";
            string str_description = "";
            string str_role_param = "";
            int int_type = 0;
            int int_returnvalue = 0;

            try
            {
                foreach (defparticipant obj_defparticipant in obj_participantcol)
                {
                    str_name = obj_defparticipant.name;
                    str_participantid = obj_defparticipant.participantid;
                    str_location = obj_defparticipant.location;
                    // The participant's department value is what fills the description argument of
                    // def_addparticipant.
                    str_description = obj_defparticipant.department;
                    str_role_param = obj_defparticipant.role_parameters;
                    int_type = obj_defparticipant.participant_type;

                    // Argument order is process id, participant id, name, type, location,
                    // description, role parameters; the location and role strings are passed
                    // exactly as read, including null.
                    int_returnvalue = obj_function.def_addparticipant(str_processid, str_participantid, str_name,int_type,str_location,str_description,str_role_param);
                    obj_defparticipant.Dispose();
                    if (int_returnvalue != 0)
                    {
                        return int_returnvalue;
                    }
                }
                // Reached only when every write returned 0, so the value left by the last write is
                // replaced with an explicit success code.
                int_returnvalue = 0;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defsavedefinition.save_participants", "");
                int_returnvalue = -1;
            }
            return int_returnvalue;
        }

        /// <summary>
        /// Stores the condition rows for one transition. With parse type 2 the whole expression
        /// becomes a single condition with an empty operator and position 0. With parse type 1 the
        /// text is read as a sequence of Xpression elements and each becomes its own row. Any other
        /// parse type, or an empty or null expression, stores nothing and returns 0.
        /// </summary>
        int save_transition_condition(string str_transitionid, string str_transitionexpression, int int_parsetype)
        {
            XmlDocument obj_xmldoc = null;

            XmlNodeList obj_nodelist = null;

            string str_expression;

            string str_operator;

            bool bool_condition = false;

            int int_conditiontype = 0;

            int int_returnvalue = 0;


            try
            {

                // Null and empty expressions mean the transition has no condition, so no rows are
                // written.
                if ((str_transitionexpression != "") && (str_transitionexpression != null))
                {

                    if (int_parsetype == 2)
                    {
                        // Parse type 2 keeps the expression as one opaque string, so no operator
                        // or position is needed.
                        int_returnvalue = obj_function.def_addcondition(str_transitionid, str_transitionexpression, "", 0);

                        if (int_returnvalue != 0)
                        {
                            return int_returnvalue;
                        }
                    }
                    else if (int_parsetype == 1)
                    {

                        obj_xmldoc = new XmlDocument();
                        // With no resolver, references inside the fragment to external resources
                        // are not fetched while the document loads.
                        obj_xmldoc.XmlResolver = null;
                        // The stored text is a fragment with several sibling elements, which is
                        // not a valid document on its own. Wrapping it gives a single root:
                        // "<Xpression>a</Xpression><Xpression operator='OR'>b</Xpression>" loads
                        // as two children of Xpressions. Malformed text throws XmlException, which
                        // the catch turns into -1.
                        obj_xmldoc.LoadXml("<Xpressions>" + str_transitionexpression + "</Xpressions>");

                        if (obj_xmldoc.HasChildNodes)
                        {
                            // Only direct Xpression children of the wrapper are taken; other
                            // elements in the fragment are ignored.
                            obj_nodelist = obj_xmldoc.SelectNodes("/Xpressions/Xpression");

                            if (obj_nodelist.Count > 0)
                            {

                                foreach (XmlNode obj_nodetemp in obj_nodelist)
                                {
                                    // InnerText drops any markup nested in the element, so only
                                    // its text content is stored as the expression.
                                    str_expression = obj_nodetemp.InnerText;

                                    xmlutil.getattribute(null, obj_nodetemp, "operator", out str_operator);

                                    // int_conditiontype doubles as the row's position. The first
                                    // condition is position 0 and never has a joining operator,
                                    // even if the attribute is present. Later conditions get
                                    // positions 1, 2, and so on, with the operator from the
                                    // attribute, or "AND" when it is missing or empty.
                                    if (int_conditiontype == 0)
                                    {
                                        str_operator = "";
                                    }
                                    else if ((str_operator == "") || (str_operator == null))
                                    {
                                        str_operator = "AND";
                                    }

                                    // Trace for three Xpressions a, b (operator OR) and c (no
                                    // operator): the rows written are (a, "", 0), (b, "OR", 1) and
                                    // (c, "AND", 2).
                                    int_returnvalue = obj_function.def_addcondition(str_transitionid, str_expression, str_operator, int_conditiontype);
                                    if (int_returnvalue != 0)
                                    {
                                        return int_returnvalue;
                                    }


                                    int_conditiontype += 1;
                                    bool_condition = true;
                                }
                            }

                            // The transition is flagged as conditional only when at least one
                            // Xpression row was written, so a wrapper holding no Xpression
                            // elements leaves the transition unflagged.
                            if (bool_condition)
                            {
                                int_returnvalue = obj_function.transit_hascondition(str_transitionid);
                            }
                        }
                    }
                    obj_xmldoc = null;
                    obj_nodelist = null;
                }
                int_returnvalue = 0;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defsavedefinition.save_transition_condition", "");
                int_returnvalue = -1;
            }
            return int_returnvalue;
        }

        /// <summary>
        /// Writes each transition of one process, with the shape chosen by the process type. Type 2
        /// writes only the naming and ordering fields through def_process_addtransition, with no
        /// endpoints and no conditions. Type 1 writes the full transition, including from and to
        /// activities, and then its conditions. Transitions under any other process type are
        /// skipped, and the first nonzero code ends the loop.
        /// </summary>
        int save_transitions(ref deftransitionlist obj_transitioncol, string str_processid, int int_processtype)
        {
            string str_transitionid;
            string str_name;

            string str_fromactivity;
            string str_toactivity;

            string str_transit_url = "";

            string str_expression;
            string str_shape_size;

            string str_disp_name;
            string str_confirm_msg;

            string str_conditionscript;

            int int_type = 0;

            int int_cond_type = 0;

            int int_loopback = 0;

            int int_index = 0;

            int int_parsetype = 0;

            int int_approvaltype = 0;

            int int_returnvalue = 0;


            try
            {
                foreach (deftransition obj_transition in obj_transitioncol)
                {
                    str_transitionid=obj_transition.transitionid;
                    str_name=obj_transition.name;
                    
                    str_shape_size=obj_transition.shape_size;

                    int_type=obj_transition.transition_type;
                    int_index=obj_transition.index;

                    str_disp_name = obj_transition.display_name;
                    str_confirm_msg = obj_transition.confirm_message;

                    int_approvaltype = obj_transition.approval_type;
 
                    // Reset on every pass so that a transition without loopback does not inherit
                    // the previous one's value.
                    int_loopback = 0;

                    // The comparison is exact and case-sensitive: only the string "true" gives 1,
                    // while "True", "1" or null give 0.
                    if(obj_transition.loopback == "true")
                    {
                        int_loopback = 1;
                    }

                    if(int_processtype == 2)
                    {
                        int_returnvalue=obj_function.def_process_addtransition(str_processid, str_name, str_transitionid, int_type, int_index,str_disp_name,str_confirm_msg);
                        
                        if(int_returnvalue != 0)
                        {
                            return int_returnvalue;
                        }
                        // Type-2 processes never reach the endpoint and condition writes below.
                        continue;
                    }
                    

                    if(int_processtype == 1)
                    {
                        str_fromactivity=obj_transition.from_activityid;
                        str_toactivity=obj_transition.to_activityid;

                        // A non-numeric or null condition_type makes TryParse leave 0, so for
                        // example "2" gives 2 but "" gives 0.
                        int.TryParse(obj_transition.condition_type,out int_cond_type);

                        str_expression=obj_transition.expression;

                        int_parsetype = obj_transition.parsetype;

                        str_shape_size = obj_transition.shape_size;


                        str_transit_url = obj_transition.transit_url;

                        str_conditionscript=obj_transition.conditionscript;

                        // The transition row is written before save_transition_condition runs, so
                        // its conditions and the transit_hascondition flag refer to an existing
                        // transition id.
                        int_returnvalue=obj_function.def_addtransition(str_processid,str_name,str_transitionid,str_fromactivity,str_toactivity,int_cond_type, int_parsetype,str_disp_name,str_confirm_msg, int_loopback,str_transit_url, str_shape_size,int_approvaltype,str_conditionscript);

                        if(int_returnvalue != 0)
                        {
                            return int_returnvalue;
                        }
                        
                        int_returnvalue = save_transition_condition(str_transitionid, str_expression,int_parsetype);
                        
                        if(int_returnvalue != 0)
                        {
                            return int_returnvalue;
                        }

                    }
                }
                int_returnvalue = 0;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defsavedefinition.save_transitions", "");
                int_returnvalue = -1;
            }
            return int_returnvalue;
        }

        /// <summary>
        /// Links every participant in the performer list to one activity by participant id only,
        /// disposing each participant after its write. An empty list writes nothing, and the first
        /// nonzero code is returned immediately.
        /// </summary>
        int save_performer(string str_processid, string str_activityid, ref defparticipantlist obj_performercol)
        {
            string str_participantid;
            int int_returnvalue = 0;

            try
            {
                if (obj_performercol.Count > 0)
                {
                    foreach (defparticipant obj_defparticipant in obj_performercol)
                    {
                        str_participantid = obj_defparticipant.participantid;
                        int_returnvalue = obj_function.def_addperformer(str_processid, str_activityid, str_participantid);
                        obj_defparticipant.Dispose();
                        if (int_returnvalue != 0)
                        {
                            return int_returnvalue;
                        }
                    }
                }
                else
                {
                    int_returnvalue = 0;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defsavedefinition.save_performer","");
                int_returnvalue = -1;
            }
            return int_returnvalue;
        }

        /// <summary>
        /// Writes the subflow link for an activity whose implementation is 3, but only when the
        /// subflow reports ifexists. With sink type 2 it also writes the actual-parameter mapping
        /// through save_activity_param_map. Any other sink type stores just the link row.
        /// </summary>
        int save_subflow(string str_processid, string str_activityid, ref defsubflow obj_subflow)
        {
            string str_subflowid;
            int int_executiontype;
            int int_sinktype;

            defactualparameterlist obj_actualparameters = null;

            int int_returnvalue = 0;

            try
            {
                if (obj_subflow.ifexists == true)
                {
                    str_subflowid = obj_subflow.subflowid;
                    int_executiontype = obj_subflow.executiontype;
                    int_sinktype = obj_subflow.sinktype;
                    // The link row holds the subflow id plus its execution and sink types; it must
                    // succeed before any parameter mapping is attempted.
                    int_returnvalue = obj_function.def_addsubflow(str_processid, str_activityid, str_subflowid, int_executiontype,int_sinktype);

                    if (int_returnvalue != 0)
                    {
                        return int_returnvalue;
                    }

                    if (int_sinktype == 2)
                    {
                        obj_actualparameters = obj_subflow.actualparameters;
                        int_returnvalue = save_activity_param_map(ref obj_actualparameters, str_activityid, str_processid);
                        // The parameter list is disposed and nulled straight after mapping, so the
                        // finally block only releases it when an exception interrupted the
                        // mapping.
                        obj_actualparameters.Dispose();
                        obj_actualparameters = null;
                        if (int_returnvalue != 0)
                        {
                            return int_returnvalue;
                        }
                    }
                }
                int_returnvalue = 0;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defsavedefinition.save_subflow", "");
                int_returnvalue = -1;
            }
            finally
            {
                if (obj_actualparameters != null)
                {
                    obj_actualparameters.Dispose();
                }
                obj_actualparameters = null;
            }
            return int_returnvalue;
        }

        /// <summary>
        /// Stores the workflow reference of an activity whose implementation is 4, passing the
        /// workflow id and its linkparent value; nothing is written when ifexists is false.
        /// </summary>
        int save_workflow(string str_processid, string str_activityid, ref defworkflow obj_workflow)
        {
            string str_workflowid;

            int int_returnvalue = 0;

            try
            {

                if (obj_workflow.ifexists == true)
                {
                    str_workflowid = obj_workflow.workflowid;

                    int_returnvalue = obj_function.def_addworkflow(str_processid, str_activityid, str_workflowid, obj_workflow.linkparent);

                    if (int_returnvalue != 0)
                    {
                        return int_returnvalue;
                    }
                }
                int_returnvalue = 0;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defsavedefinition.save_workflow","");
                int_returnvalue = -1;
            }
            return int_returnvalue;
        }

        /// <summary>
        /// Writes every application of one process, then each of its formal parameters through
        /// def_appl_addparameter. Null name, description, location and namespace become empty
        /// strings before the write, and applications without an external part get empty location
        /// and namespace. Each parameter and application is disposed after use, and the first
        /// nonzero code ends the method.
        /// </summary>
        int save_application(ref defapplicationlist obj_applicationcol, string str_processid)
        {
            defexternal obj_external = null;

            defparameterlist obj_parameters = null;

            string str_applicationid="";
            string str_name="";
            string str_description="";

            string str_webservice_id = "";
            string str_location = "";
            string str_externalnamespace = "";

            int int_returnvalue = 0;

            try
            {

                if (obj_applicationcol.Count > 0)
                {
                    foreach (defapplication obj_application in obj_applicationcol)
                    {

                        str_applicationid = obj_application.applicationid;
                        str_name = obj_application.name;
                        str_description = obj_application.description;

                        str_webservice_id = obj_application.webservice_id;


                        // Cleared on every pass so that an application with no external part does
                        // not reuse the location and namespace of the previous one.
                        str_location = "";
                        str_externalnamespace = "";

                        obj_external = obj_application.external;

                        if (obj_external != null)
                        {
                            str_location = obj_external.location;
                            str_externalnamespace = obj_external.externalnamespace;
                        }

                        if (str_name == null)
                        {
                            str_name = "";
                        }

                        if (str_description == null)
                        {
                            str_description = "";
                        }

                        if (str_location == null)
                        {
                            str_location = "";
                        }

                        if (str_externalnamespace == null)
                        {
                            str_externalnamespace = "";
                        }

                        // The application row is written before its parameters, and the parameters
                        // are keyed by str_applicationid rather than by the process.
                        int_returnvalue=obj_function.def_addapplication(str_processid,str_applicationid,str_name,str_description,str_location,str_externalnamespace, str_webservice_id);

                        if(int_returnvalue != 0)
                        {
                            return int_returnvalue;
                        }

                        // getparameters may hand back null, in which case the application is saved
                        // with no parameter rows.
                        obj_application.getparameters(out obj_parameters);

                        if (obj_parameters != null)
                        {

                            foreach (defparameter obj_parameter in obj_parameters)
                            {
                                // The two calls differ only in the last argument, which carries
                                // ismultiple as 1 or 0.
                                if (obj_parameter.ismultiple == true)
                                {
                                    int_returnvalue = obj_function.def_appl_addparameter(str_applicationid, obj_parameter.parameterid, obj_parameter.mode, obj_parameter.datatype, obj_parameter.index, 1);
                                }
                                else {
                                    int_returnvalue = obj_function.def_appl_addparameter(str_applicationid, obj_parameter.parameterid, obj_parameter.mode, obj_parameter.datatype, obj_parameter.index, 0);
                                }
                                obj_parameter.Dispose();
                                if (int_returnvalue != 0)
                                {
                                    return int_returnvalue;
                                }

                            }
                        }

                        obj_application.Dispose();

                    }
                }

                int_returnvalue = 0;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defsavedefinition.save_application", "");
                int_returnvalue = -1;
            }
            finally
            {
                // obj_external and obj_parameters are overwritten on each pass, so these are the
                // objects read for the last application reached.
                if(obj_external != null)
                {
                    obj_external.Dispose();
                }
                obj_external = null;

                if(obj_parameters != null)
                {
                    obj_parameters.Dispose();
                }
                obj_parameters = null;
            }
            return int_returnvalue;
        }

        /// <summary>
        /// Adds each participant of a mail's To list by participant id, disposing each after its
        /// write; the first nonzero code is returned at once.
        /// </summary>
        int save_mailsto(ref defparticipantlist obj_defparticipantlist, string str_mailid)
        {
            int int_returnvalue = 0;

            string str_participantid = "";


            try
            {
                foreach (defparticipant obj_defparticipant in obj_defparticipantlist)
                {
                    str_participantid = obj_defparticipant.participantid;

                    int_returnvalue = obj_function.def_add_mailto(str_mailid, str_participantid);
                    obj_defparticipant.Dispose();
                    if (int_returnvalue != 0)
                    {
                        return int_returnvalue;
                    }
                }
                int_returnvalue = 0;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defsavedefinition.save_mailsto", "");
                int_returnvalue = -1;
            }
            return int_returnvalue;
        }

        /// <summary>
        /// Same walk as save_mailsto but through def_add_mailcc, so the recipients land in the Cc
        /// list of the same mail id.
        /// </summary>
        int save_mailscc(ref defparticipantlist obj_defparticipantlist, string str_mailid)
        {
            int int_returnvalue = 0;

            string str_participantid = "";

            try
            {
                foreach (defparticipant obj_defparticipant in obj_defparticipantlist)
                {
                    str_participantid = obj_defparticipant.participantid;

                    int_returnvalue = obj_function.def_add_mailcc(str_mailid, str_participantid);
                    obj_defparticipant.Dispose();
                    if (int_returnvalue != 0)
                    {
                        return int_returnvalue;
                    }
                }
                int_returnvalue = 0;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defsavedefinition.save_mailscc", "");
                int_returnvalue = -1;
            }

            return int_returnvalue;
        }


        /// <summary>
        /// Replaces the attachments of one mail from an XML list. Every item element under any
        /// items element is one attachment, with its value and type taken from attributes. Existing
        /// attachments for the mail are deleted only when at least one item is present, so XML with
        /// no items leaves the stored attachments untouched. Malformed XML throws, which is logged
        /// and returned as -1.
        /// </summary>
        int save_attachment(string str_mailid, string str_attachmentxml)
        {
            int int_returnvalue = 0;

            string str_attachmentid="";

            string str_attachment = "";
            string str_attachmenttype = "";

            string str_type="";



            try
            {


                XmlDocument obj_xmldoc = new XmlDocument();
                obj_xmldoc.XmlResolver = null;

                obj_xmldoc.LoadXml(str_attachmentxml);

                // The //items/item path matches items elements at any depth, not only at the root.
                XmlNodeList obj_nodelist = obj_xmldoc.SelectNodes("//items/item");

                if (obj_nodelist.Count > 0)
                {
                    // Deletion happens inside the caller's transaction before any insert, so a
                    // later failure rolls the deletion back together with the partial inserts.
                    int_returnvalue = obj_function.deleteattachments(str_mailid);
                    if (int_returnvalue != 0)
                    {
                        return int_returnvalue;
                    }
                    foreach (XmlNode obj_node in obj_nodelist)
                    {
                        // A fresh id is generated for every item from the user's user_kid, so
                        // attachments never reuse ids from earlier saves.
                        str_attachmentid = glbfunctions.getuniquenumber(obj_user.user_kid);
                        xmlutil.getattribute(null, obj_node, "value", out str_attachment);
                        xmlutil.getattribute(null, obj_node, "type", out str_attachmenttype);

                        // Only the type string "res" is rewritten, to "p"; every other type,
                        // including an empty or missing one, is stored as read.
                        if (str_attachmenttype == "res")
                        {
                            str_type = "p";
                        }
                        else
                        {
                            str_type = str_attachmenttype;
                        }

                        int_returnvalue = obj_function.def_add_attachment(str_mailid, str_attachmentid, str_attachment, str_type);
                        if (int_returnvalue != 0)
                        {
                            return int_returnvalue;
                        }
                    }
                }
                obj_nodelist = null;
                int_returnvalue = 0;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defsavedefinition.save_attachment","");
                int_returnvalue = -1;
            }
            return int_returnvalue;
        }

        int activity_save_documents() {

            return 0;
        }

        int process_save_documents() {

            return 0;
        }

        /// <summary>
        /// Writes each mail of a process: first its subject and body row, then the To and Cc
        /// participant lists, then its attachment XML, and finally disposes the mail. Every one of
        /// these writes uses obj_defmail.mailid. An empty mail list returns 0.
        /// </summary>
        int save_mails(ref defmaillist obj_mailcol, string str_processid)
        {
            defparticipantlist obj_participantcol = null;



            int int_returnvalue = 0;

            string str_attachmentxml = "";

            try
            {

                foreach (defmail obj_defmail in obj_mailcol)
                {
                    int_returnvalue = obj_function.def_addmail(str_processid, obj_defmail.mailid,obj_defmail.mail_subject,obj_defmail.mail_body);
                    if (int_returnvalue != 0)
                    {
                        return int_returnvalue;
                    }

                    // mailto returns the list through an out parameter and may return null, in
                    // which case no To rows are written.
                    obj_defmail.mailto(out obj_participantcol);

                    if (obj_participantcol != null)
                    {
                        int_returnvalue = save_mailsto(ref obj_participantcol, obj_defmail.mailid);
                        obj_participantcol.Dispose();
                    }

                    // The shared variable is nulled between the To and Cc lists, so the finally
                    // block only ever disposes a list that was not yet released.
                    obj_participantcol = null;


                    obj_defmail.mailcc(out obj_participantcol);

                    if (obj_participantcol != null)
                    {
                        int_returnvalue = save_mailscc(ref obj_participantcol, obj_defmail.mailid);
                        obj_participantcol.Dispose();
                    }

                    obj_participantcol = null;

                    str_attachmentxml = obj_defmail.mail_attachment;

                    // Attachments are saved only when the mail has non-null, non-empty attachment
                    // XML.
                    if ((str_attachmentxml != null) & (str_attachmentxml != ""))
                    {
                        int_returnvalue = save_attachment(obj_defmail.mailid, str_attachmentxml);
                    }

                    obj_defmail.Dispose();

                    if (int_returnvalue != 0)
                    {
                        return int_returnvalue;
                    }


                }

                int_returnvalue = 0;

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defsavedefinition.save_mails", "");
                int_returnvalue = -1;
            }
            finally
            {
                if(obj_participantcol != null)
                {
                    obj_participantcol.Dispose();
                }
                obj_participantcol = null;
            }

            return int_returnvalue;
        }

        /// <summary>
        /// Writes exceptions either for an activity or, when called from saveprocess with an empty
        /// activity id, for the process itself. Each exception row comes first, followed by
        /// escalation entries for its performer participants and links to its mails. Mails are
        /// linked by mailid only, since their content is written by save_mails. Every item and
        /// sub-list is disposed as soon as it is consumed.
        /// </summary>
        int save_exceptions(ref defexceptionlist obj_exceptioncol, string str_processid, string str_actvityid)
        {

            defparticipantlist obj_performercol = null;

            defmaillist obj_mailcol = null;

            string str_exceptionid = "";
            string str_id = "";

            int int_returnvalue = 0;

            try {
                foreach (defexception obj_exception in obj_exceptioncol)
                {
                    // The exception id is copied once so that the escalation and mail rows below
                    // are keyed to the exception just written.
                    str_exceptionid = obj_exception.exceptionid;

                    int_returnvalue = obj_function.def_addexception(str_processid, str_actvityid, obj_exception.exceptionid, obj_exception.name, obj_exception.description);
                    if (int_returnvalue != 0)
                    {
                        return int_returnvalue;
                    }

                    obj_performercol=obj_exception.performer;

                    if (obj_performercol != null)
                    {
                        foreach (defparticipant obj_defparticipant in obj_performercol)
                        {
                            str_id = obj_defparticipant.participantid;

                            // Escalation rows pair the exception id with each performer's
                            // participant id; nothing else about the participant is stored here.
                            int_returnvalue = obj_function.def_exception_escalate(str_exceptionid, str_id);
                            obj_defparticipant.Dispose();
                            if (int_returnvalue != 0)
                            {
                                return int_returnvalue;
                            }

                        }
                        // The performer list is disposed and nulled on the normal path, so the
                        // finally block only releases it after an early return or exception inside
                        // the loop.
                        obj_performercol.Dispose();
                    }
                    obj_performercol = null;

                    obj_mailcol=obj_exception.mails;

                    if (obj_mailcol != null)
                    {

                        foreach (defmail obj_mail in obj_mailcol)
                        {
                            // Only the mail id is recorded for the exception, so the mail itself
                            // is expected to be among those saved by save_mails for the process.
                            int_returnvalue = obj_function.def_exception_addmail(str_exceptionid, obj_mail.mailid);
                            obj_mail.Dispose();
                            if (int_returnvalue != 0)
                            {
                                return int_returnvalue;
                            }

                        }

                        obj_mailcol.Dispose();
                    }
                    obj_mailcol = null;

                    obj_exception.Dispose();
                }
                int_returnvalue = 0;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defsavedefinition.save_exceptions", "");
                int_returnvalue = -1;
            }
            finally
            {
                if(obj_performercol != null)
                {
                    obj_performercol.Dispose();
                }
                obj_performercol = null;

                if (obj_mailcol != null)
                {
                    obj_mailcol.Dispose();
                }
                obj_mailcol = null;
            }

            return int_returnvalue;
        }

        /// <summary>
        /// Writes the deadlines of an activity, or of the process when the activity id is empty.
        /// Each deadline row carries its exception id, name, execution and deadline types, activity
        /// event, numeric limit and unit. The last argument is always an empty string. After at
        /// least one deadline is written, activity_setproperties is called with code 2 for the same
        /// process and activity ids.
        /// </summary>
        int save_deadline(ref defdeadlinelist obj_deadlinecol, string str_processid,string str_activityid)
        {
            bool bool_deadline = false;

            int int_conditionlimit=0;
            int int_returnvalue = 0;


            try
            {
                if (obj_deadlinecol.Count > 0)
                {
                    foreach (defdeadline obj_deadline in obj_deadlinecol)
                    {
                        // The limit is stored as text on the deadline; "15" becomes 15, while "",
                        // null or "2h" become 0 because TryParse leaves 0 on failure.
                        int.TryParse(obj_deadline.conditionlimit, out int_conditionlimit);

                        int_returnvalue = obj_function.def_adddeadline(str_processid, str_activityid, obj_deadline.deadlineid,
                        obj_deadline.exceptionid,obj_deadline.name,
                        obj_deadline.executiontype,obj_deadline.deadlinetype,
                        obj_deadline.activityevent,int_conditionlimit,obj_deadline.conditionunit,"");
                        obj_deadline.Dispose();

                        if (int_returnvalue != 0)
                        {
                            return int_returnvalue;
                        }

                        bool_deadline = true;
                    }

                    // Because the loop returns on the first failure, reaching here with the flag
                    // set means every deadline was written.
                    if (bool_deadline  == true)
                    {
                        int_returnvalue = obj_function.activity_setproperties(str_processid, str_activityid, 2);
                    }
                }
                else
                {
                    int_returnvalue = 0;
                }

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defsavedefinition.save_deadline", "");
                int_returnvalue = -1;
            }

            return int_returnvalue;
        }

        /// <summary>
        /// Handles an activity tool only when its tooltype is 1 and its application reports
        /// ifexists. It links the activity to the application and then maps the tool's actual
        /// parameters to it. Other tool types store nothing here, although save_activity stores the
        /// tool type in the activity row. The application and parameter list read from the tool are
        /// released in the finally block.
        /// </summary>
        int save_activity_tool(string str_processid, string str_activityid, ref deftool obj_tool)
        {
            defapplication obj_application = null;

            defactualparameterlist obj_params = null;

            string str_applicationid;

            int int_returnvalue = 0;

            try {
                if (obj_tool.tooltype == 1)
                {

                    obj_application = obj_tool.application;

                    // The application id comes from the tool's toolid, not from the application
                    // object, which is only used for its ifexists check.
                    str_applicationid = obj_tool.toolid;

                    if (obj_application != null)
                    {

                        if (obj_application.ifexists == true)
                        {

                            int_returnvalue = obj_function.activity_addapplication(str_processid, str_activityid, str_applicationid);

                            if (int_returnvalue != 0)
                            {
                                return int_returnvalue;
                            }

                            obj_params = obj_tool.actualparameters;

                            // Parameter positions start at 1 for this activity in the order the
                            // tool lists them.
                            int_returnvalue = save_activity_param_map(ref obj_params, str_activityid, str_processid);

                            if (int_returnvalue != 0)
                            {
                                return int_returnvalue;
                            }

                        }
                    }
                }

                int_returnvalue = 0;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defsavedefinition.save_activity_tool", "");
                int_returnvalue = -1;
            }
            finally
            {
                if(obj_application != null)
                {
                    obj_application.Dispose();
                }
                obj_application = null;

                if(obj_params != null)
                {
                    obj_params.Dispose();
                }
                obj_params = null;
            }
            return int_returnvalue;
        }

        /// <summary>
        /// Writes the mapping between actual parameters and formal parameters for one activity.
        /// Each row gets a 1-based position in enumeration order, so three parameters get positions
        /// 1, 2 and 3. Every parameter is disposed after its write, and the first nonzero code is
        /// returned with later parameters left unwritten.
        /// </summary>
        int save_activity_param_map(ref defactualparameterlist obj_paramcol, string str_activityid, string str_processid)
        {
            int int_index=1;
            int int_returnvalue = 0;

            try
            {

                foreach (defactualparameter obj_actualparam in obj_paramcol)
                {
                    int_returnvalue = obj_function.def_act_add_param_map(str_processid,
                    str_activityid, obj_actualparam.parameterid, obj_actualparam.formalparameterid, int_index);

                    obj_actualparam.Dispose();

                    if (int_returnvalue != 0)
                    {
                        return int_returnvalue;
                    }

                    // The position advances only after a successful write, so the positions stay
                    // contiguous.
                    int_index++;
                }
                int_returnvalue = 0;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defsavedefinition.save_activity_param_map","");
                int_returnvalue = -1;
            }
            return int_returnvalue;
        }

        /// <summary>
        /// Writes the invisible parameters of an activity, or of the process when saveprocess
        /// passes an empty activity id. After at least one succeeds, activity_setproperties is
        /// called with code 1. An empty collection writes nothing and leaves the properties
        /// untouched.
        /// </summary>
        int save_activity_param(ref definvisibleparamlist obj_paramcol, string str_activityid, string str_processid)
        {
            bool bool_param = false;
            int int_returnvalue = 0;
            try
            {
                if (obj_paramcol.Count > 0)
                {
                    foreach (definvisibleparam obj_invisibleparam in obj_paramcol)
                    {
                        int_returnvalue = obj_function.activity_addparameter(str_processid, str_activityid, obj_invisibleparam.parameterid);
                        obj_invisibleparam.Dispose();
                        if (int_returnvalue != 0)
                        {
                            return int_returnvalue;
                        }
                        bool_param = true;
                    }

                    if (bool_param == true)
                    {
                        int_returnvalue = obj_function.activity_setproperties(str_processid, str_activityid, 1);
                    }
                }
                else
                {
                    int_returnvalue = 0;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defsavedefinition.save_activity_param", "");
                int_returnvalue = -1;
            }
            return int_returnvalue;
        }

        /// <summary>
        /// Writes the database-update parameters of an activity through activity_adddbparameter. It
        /// sets property code 1 on success, the same code save_activity_param uses, so either kind
        /// of parameter leads to the same call.
        /// </summary>
        int save_activity_dbparam(ref defdbparamlist obj_paramcol, string str_activityid, string str_processid)
        {
            bool bool_param = false;
            int int_returnvalue = 0;
            try
            {
                if (obj_paramcol.Count > 0)
                {
                    foreach (defdbparam obj_dbparam in obj_paramcol)
                    {
                        int_returnvalue = obj_function.activity_adddbparameter(str_processid, str_activityid, obj_dbparam.parameterid);
                        obj_dbparam.Dispose();
                        if (int_returnvalue != 0)
                        {
                            return int_returnvalue;
                        }
                        bool_param = true;
                    }

                    if (bool_param == true)
                    {
                        int_returnvalue = obj_function.activity_setproperties(str_processid, str_activityid, 1);
                    }
                }
                else
                {
                    int_returnvalue = 0;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defsavedefinition.save_activity_dbparam", "");
                int_returnvalue = -1;
            }
            return int_returnvalue;
        }

        /// <summary>
        /// Stores the four script and language pairs of an activity (pre, post, during and
        /// post-activation) in one row, and only when the script object reports ifexists.
        /// </summary>
        int save_activity_scripts(ref defscript obj_scripts, string str_activityid, string str_processid)
        {
            int int_returnvalue = 0;

            try
            {
                if (obj_scripts.ifexists == true)
                {
                    int_returnvalue = obj_function.def_addscripts(str_processid,
                    str_activityid,
                    obj_scripts.pre_script,
                    obj_scripts.pre_language,
                    obj_scripts.post_script,
                    obj_scripts.post_language,
                    obj_scripts.dur_script,
                    obj_scripts.dur_language,
                    obj_scripts.postactivation_script,
                    obj_scripts.postactivation_lang);
       
                    if (int_returnvalue != 0)
                    {
                        return int_returnvalue;
                    }
                }
                int_returnvalue = 0;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defsavedefinition.save_activity_scripts", "");
                int_returnvalue = -1;
            }
            return int_returnvalue;
        }


        /// <summary>
        /// Writes no group rows and returns 0 for any input; saveprocess still fetches the group
        /// list and disposes it.
        /// </summary>
        int save_activitygroup(ref defactivitygrouplist obj_groupcol, string str_processid)
        {
            int int_returnvalue = 0;

            try
            {
                int_returnvalue = 0;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defsavedefinition.save_activitygroup", "");
            }
            return int_returnvalue;
        }


        /// <summary>
        /// Links forms to an activity with 1-based positions in list order, passing each form's
        /// updatedb flag. After the forms are written, activity_setproperties is called with code
        /// 3. A failure at any point, including in that final call, is returned unchanged.
        /// </summary>
        int save_activity_form(ref defformlist obj_formcol, string str_activityid, string str_processid)
        {

            int int_index = 1;
            bool bool_form = false;

            int int_returnvalue = 0;

            try
            {
                if (obj_formcol.Count > 0)
                {
                    foreach (defform obj_form in obj_formcol)
                    {
                        // The flag is set before the write, but a failed write returns
                        // immediately, so it only matters once the loop completes.
                        bool_form = true;

                        int_returnvalue = obj_function.def_activity_addform(str_processid, str_activityid, obj_form.formid,obj_form.updatedb, int_index);
                        obj_form.Dispose();
                        if (int_returnvalue != 0)
                        {
                            return int_returnvalue;
                        }
                        int_index += 1;
                    }

                    if (bool_form == true)
                    {
                        int_returnvalue = obj_function.activity_setproperties(str_processid, str_activityid, 3);
                        if (int_returnvalue != 0)
                        {
                            return int_returnvalue;
                        }
                    }
                }
                int_returnvalue = 0;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defsavedefinition.save_activity_form", "");
                int_returnvalue = -1;
            }
            return int_returnvalue;
        }

        /// <summary>
        /// Stores the replication settings of an activity whose replicate value is 2. Replicate
        /// type 1 writes the maximum count and the variable name with no script. Type 2 writes the
        /// maximum and the condition script and language, with an empty variable, and needs a
        /// script object. Any other type stores nothing. A null activity returns 0 without writes.
        /// </summary>
        public int save_activity_rep(ref defactivity obj_activity, string str_activityid, string str_processid)
        {
            defscript obj_defscript = null;

            string str_replicatemax;

            string str_scriptlanguage;
            string str_script;
            string str_variablename;

            int int_max;
            int int_replicatetype;

            int int_returnvalue = 0;

            try {
                if (obj_activity != null)
                {
                    str_replicatemax = obj_activity.replicatemax;
                    int_replicatetype = obj_activity.replicatetype;
                    str_variablename = obj_activity.replicatevariable;


                    // The script object is read for every activity reaching this method, whether
                    // or not it replicates, and the finally block always releases it.
                    obj_defscript = obj_activity.replicate_scripts();

                    if (obj_activity.replicate == 2)
                    {
                        if (int_replicatetype == 1)
                        {
                            // Replicatemax is text: "5" gives a maximum of 5, while "", null or
                            // "five" give 0. The type is passed as a string, so 1 becomes "1".
                            if (int.TryParse(str_replicatemax, out int_max))
                            {
                                int_returnvalue = obj_function.def_activity_replicate(str_processid, str_activityid, int_max, "", "", str_variablename, int_replicatetype.ToString());
                            }
                            else
                            {
                                int_returnvalue = obj_function.def_activity_replicate(str_processid, str_activityid, 0, "", "", str_variablename, int_replicatetype.ToString());
                            }
                            if (int_returnvalue != 0)
                            {
                                return int_returnvalue;
                            }

                        }
                        else if ((int_replicatetype == 2) && (obj_defscript != null))
                        {
                            str_script = obj_defscript.cond_script;
                            str_scriptlanguage = obj_defscript.condition_language;
                            if (int.TryParse(str_replicatemax, out int_max))
                            {
                                int_returnvalue = obj_function.def_activity_replicate(str_processid, str_activityid, int_max, str_script, str_scriptlanguage, "", int_replicatetype.ToString());
                            }
                            else
                            {
                                int_returnvalue = obj_function.def_activity_replicate(str_processid, str_activityid, 0, str_script, str_scriptlanguage, "", int_replicatetype.ToString());
                            }
                            if (int_returnvalue != 0)
                            {
                                return int_returnvalue;
                            }
                        }
                    }
                    int_returnvalue = 0;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defsavedefinition.save_activity_rep","");
                int_returnvalue = -1;
            }
            finally
            {
                if (obj_defscript != null)
                {
                    obj_defscript.Dispose();
                }
                obj_defscript = null;
            }
            return int_returnvalue;
        }

        void save_activity_owner(string str_owner, string str_activity_id, string str_process_id) { 
            
        }

        /// <summary>
        /// Writes each activity of a process. The activity row comes first, then the following in a
        /// fixed order: invisible parameters, database parameters, forms, exceptions, deadlines and
        /// scripts. Type-3 activities then get their implementation part (performers, tool, subflow
        /// or workflow), and replicating activities get their replication settings. Each activity
        /// is disposed after it is saved. The first nonzero code ends the method.
        /// </summary>
        int save_activity(ref defactivitylist obj_activitycol, string str_processid)
        {

            deftool obj_tool = null;

            definvisibleparamlist obj_invisibleparamcol = null;

            defdbparamlist obj_dbparamcol = null;

            defformlist obj_formcol = null;

            defexceptionlist obj_exceptioncol = null;

            defdeadlinelist obj_deadlinecol = null;

            defscript obj_scriptlist = null;

            defparticipantlist obj_performercol = null;

            defsubflow obj_subflow = null;

            defworkflow obj_workflow = null;


            string str_activityid;
            string str_name;
            string str_description;

            int int_execution_type;

            string str_limit;

            int int_durationunit;
            int int_startmode;
            int int_finishmode;
            int int_type;
            int int_implementation;

            int int_limit=0;

            int int_ismilestone = 0;

            int int_toolid;
            int int_option = 0;
            int int_replicate = 0;

            int int_incoming;
            int int_outgoing;

            int int_approvaltype;

            int int_isqueue;

            string str_shape_size;

            int int_returnvalue = 0;

            try
            {

                if (obj_activitycol.Count > 0)
                {
                    foreach (defactivity obj_activity in obj_activitycol)
                    {

                        // Every field is reset at the top of each pass so that nothing from the
                        // previous activity leaks into this one; the values are then overwritten
                        // from the activity itself.
                        str_activityid = "";
                        str_name = "";
                        str_description = "";

                        int_durationunit = 0;
                        str_limit = "";

                        int_startmode = 0;
                        int_finishmode = 0;

                        int_type = 0;

                        int_implementation = 0;

                        int_toolid = 0;

                        int_option = 0;

                        int_incoming = 0;
                        int_outgoing = 0;

                        str_shape_size = "";

                        int_approvaltype = 0;

                        int_limit = 0;

                        int_execution_type = 0;

                        int_isqueue = 1;

                        int_ismilestone = 0;

                        int_replicate = 0;


                        str_activityid = obj_activity.activityid;
                        str_name = obj_activity.name;
                        str_description = obj_activity.description;

                        int_durationunit = obj_activity.durationunit;
                        str_limit = obj_activity.limit;

                        int_startmode = obj_activity.startmode;
                        int_finishmode = obj_activity.finishmode;

                        int_type = obj_activity.atype;

                        int_implementation = obj_activity.implementation;

                        int_incoming = obj_activity.incoming_transition;
                        int_outgoing = obj_activity.outgoing_transition;

                        str_shape_size = obj_activity.shape_size;

                        int_approvaltype = obj_activity.approvaltype;

                        int_execution_type = obj_activity.execution_type;

                        int_isqueue = obj_activity.isqueue;

                        // Booleans and codes are turned into 0/1 flags for def_addactivity:
                        // milestone true gives 1, and replicate equal to 2 gives 1.
                        if (obj_activity.ismilestone==true)
                        {
                            int_ismilestone = 1;
                        }


                        // This same flag later decides whether save_activity_rep runs for the
                        // activity.
                        if (obj_activity.replicate == 2)
                        {
                            int_replicate = 1;
                        }


                        // A valid integer string keeps its value, so "30" gives 30, while null, ""
                        // or "30m" give 0.
                        if ((int.TryParse(str_limit, out int_limit) == false) || (str_limit == "") || (str_limit == null))
                        {
                            int_limit = 0;
                        }
                        else
                        {
                            int.TryParse(str_limit, out int_limit);
                        }


                        // For implementation 2 the tool's type is stored in the activity row's
                        // tool argument, so tooltype 1 gives 1; otherwise 0 is passed. The tool
                        // read here stays in obj_tool until it is disposed later in the loop.
                        if (int_implementation == 2)
                        {
                            obj_tool = obj_activity.tool;

                            if (obj_tool != null)
                            {
                                int_toolid = obj_tool.tooltype;
                            }
                        }

                        // The activity row is written before any of its parts, all of which are
                        // keyed by str_activityid; int_option is always 0 here.
                        int_returnvalue = obj_function.def_addactivity(str_processid,
                        str_activityid,
                        str_name,
                        str_description,
                        int_type,
                        int_startmode,
                        int_finishmode,
                        int_implementation,
                        int_limit,
                        int_durationunit,
                        int_option,
                        str_shape_size,
                        int_approvaltype,
                        int_incoming,
                        int_outgoing,
                        int_toolid,
                        obj_activity.maxinstance,
                        int_ismilestone,
                        int_execution_type,
                        int_isqueue,
                        int_replicate,
                        obj_activity.dataupdate);

                        if (int_returnvalue != 0)
                        {
                            return int_returnvalue;
                        }
                        // Each sub-list is disposed and nulled right after use, so the finally
                        // block only releases the one that was in use when an early return or
                        // exception occurred.
                        obj_activity.getinvisibleparameters(out obj_invisibleparamcol);

                        if (obj_invisibleparamcol != null)
                        {
                            int_returnvalue = save_activity_param(ref obj_invisibleparamcol, str_activityid, str_processid);
                            obj_invisibleparamcol.Dispose();
                            obj_invisibleparamcol = null;
                            if (int_returnvalue != 0)
                            {
                                return int_returnvalue;
                            }
                        }

                        obj_activity.getdbupdateparameters(out obj_dbparamcol);

                        if (obj_dbparamcol != null)
                        {
                            int_returnvalue = save_activity_dbparam(ref obj_dbparamcol, str_activityid, str_processid);
                            obj_dbparamcol.Dispose();
                            obj_dbparamcol = null;
                            if (int_returnvalue != 0)
                            {
                                return int_returnvalue;
                            }
                        }


                        obj_activity.getforms(out obj_formcol);

                        if (obj_formcol != null)
                        {
                            int_returnvalue = save_activity_form(ref obj_formcol, str_activityid, str_processid);
                            obj_formcol.Dispose();
                            obj_formcol = null;
                            if (int_returnvalue != 0)
                            {
                                return int_returnvalue;
                            }
                        }

                        obj_activity.getexceptions(out obj_exceptioncol);

                        if (obj_exceptioncol != null)
                        {
                            int_returnvalue = save_exceptions(ref obj_exceptioncol, str_processid, str_activityid);
                            obj_exceptioncol.Dispose();
                            obj_exceptioncol = null;
                            if (int_returnvalue != 0)
                            {
                                return int_returnvalue;
                            }
                        }

                        obj_activity.getdeadlines(out obj_deadlinecol);

                        if (obj_deadlinecol != null)
                        {
                            int_returnvalue = save_deadline(ref obj_deadlinecol, str_processid, str_activityid);
                            obj_deadlinecol.Dispose();
                            obj_deadlinecol = null;
                            if (int_returnvalue != 0)
                            {
                                return int_returnvalue;
                            }
                        }

                        obj_activity.getscriptlist(out obj_scriptlist);

                        if (obj_scriptlist != null)
                        {
                            int_returnvalue = save_activity_scripts(ref obj_scriptlist, str_activityid, str_processid);
                            obj_scriptlist.Dispose();
                            obj_scriptlist = null;
                            if (int_returnvalue != 0)
                            {
                                return int_returnvalue;
                            }
                        }


                        // Only activity type 3 stores an implementation part; for other types the
                        // performer, tool, subflow and workflow data of the activity are not
                        // written.
                        if (int_type == 3)
                        {
                            if (int_implementation == 1)
                            {
                                //Performer
                                obj_performercol = obj_activity.performer;

                                if (obj_performercol != null)
                                {
                                    int_returnvalue = save_performer(str_processid, str_activityid, ref obj_performercol);
                                    obj_performercol.Dispose();
                                    obj_performercol = null;

                                    if (int_returnvalue != 0)
                                    {
                                        return int_returnvalue;
                                    }
                                }

                            }
                            else if (int_implementation == 2)
                            {
                                //Tool
                                obj_tool = obj_activity.tool;

                                if (obj_tool != null)
                                {
                                    int_returnvalue = save_activity_tool(str_processid, str_activityid, ref obj_tool);

                                    if (int_returnvalue != 0)
                                    {
                                        return int_returnvalue;
                                    }
                                }
                            }
                            else if (int_implementation == 3)
                            {
                                //Subflow
                                obj_subflow = obj_activity.subflow;

                                if (obj_subflow != null)
                                {
                                    int_returnvalue = save_subflow(str_processid, str_activityid, ref obj_subflow);
                                    obj_subflow.Dispose();
                                    obj_subflow = null;
                                    if (int_returnvalue != 0)
                                    {
                                        return int_returnvalue;
                                    }
                                }

                            }
                            else if (int_implementation == 4)
                            {

                                obj_workflow = obj_activity.workflow;
                                if (obj_workflow != null)
                                {
                                    int_returnvalue = save_workflow(str_processid, str_activityid, ref obj_workflow);
                                    obj_workflow.Dispose();
                                    obj_workflow = null;
                                    if (int_returnvalue != 0)
                                    {
                                        return int_returnvalue;
                                    }
                                }
                            }
                        }

                        // The tool may have been read twice for implementation 2, but it is the
                        // same object, so it is released once here per activity.
                        if (obj_tool != null)
                        {
                            obj_tool.Dispose();
                        }
                        obj_tool = null;

                        if (int_replicate == 1)
                        {
                            // A foreach iteration variable cannot be passed by ref, so the
                            // activity is copied into a local before being handed to
                            // save_activity_rep.
                            defactivity obj_repactivity = obj_activity;
                            int_returnvalue = save_activity_rep(ref obj_repactivity, str_activityid, str_processid);
                            if (obj_repactivity != null)
                            {
                                obj_repactivity.Dispose();
                            }
                            obj_repactivity = null;
                            if (int_returnvalue != 0)
                            {

                                return int_returnvalue;
                            }
                        }


                        obj_activity.Dispose();
                    }


                }
                else {
                    int_returnvalue = 0;
                }


            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defsavedefinition.save_activity", "");
                int_returnvalue = -1;
            }
            finally
            {
                // Releases whatever sub-objects were still held when the loop was left through an
                // early return or an exception.
                if (obj_tool != null)
                {
                    obj_tool.Dispose();
                }
                obj_tool = null;


                if (obj_invisibleparamcol!= null)
                {
                    obj_invisibleparamcol.Dispose();
                }
                obj_invisibleparamcol = null;
                
                if (obj_formcol != null)
                {
                    obj_formcol.Dispose();
                }
                obj_formcol = null;


                if (obj_exceptioncol != null)
                {
                    obj_exceptioncol.Dispose();
                }
                obj_exceptioncol = null;

                if (obj_deadlinecol != null)
                {
                    obj_deadlinecol.Dispose();
                }
                obj_deadlinecol = null;

                if (obj_scriptlist != null)
                {
                    obj_scriptlist.Dispose();
                }
                obj_scriptlist = null;

                if (obj_performercol != null)
                {
                    obj_performercol.Dispose();
                }
                obj_performercol = null;

                if (obj_subflow != null)
                {
                    obj_subflow.Dispose();
                }
                obj_subflow = null;

                if (obj_workflow != null)
                {
                    obj_workflow.Dispose();
                }
                obj_workflow = null;
            }
            return int_returnvalue;
        }

        /// <summary>
        /// Writes the formal parameters of a process. A form parameter is stored with type 1 and
        /// any other parameter with type 2, and ismultiple becomes 1 or 0. The trailing arguments
        /// 0, 0, "" and 1 are fixed. For example, a multiple form parameter is written with type 1
        /// and multiple 1. Each parameter is disposed after its write.
        /// </summary>
        int save_process_param(ref defparameterlist obj_parametercol, string str_processid)
        {
            int int_type=0;

            int int_returnvalue = 0;

            try
            {
                foreach (defparameter obj_parameter in obj_parametercol)
                {
                    if (obj_parameter.isformparameter == true)
                    {
                        int_type = 1;
                    }
                    else
                    {
                        int_type = 2;
                    }

                    
                    if (obj_parameter.ismultiple == true)
                    {
                        int_returnvalue = obj_function.def_addparameter(str_processid, obj_parameter.parameterid
                        , obj_parameter.mode, obj_parameter.datatype, obj_parameter.index, int_type, obj_parameter.form_id, 1,0,0,"",1);
                    }
                    else {
                        int_returnvalue = obj_function.def_addparameter(str_processid, obj_parameter.parameterid
                        , obj_parameter.mode, obj_parameter.datatype, obj_parameter.index, int_type, obj_parameter.form_id, 0,0,0,"",1);
                    }

                    obj_parameter.Dispose();

                    if (int_returnvalue != 0)
                    {
                        return int_returnvalue;
                    }
                }

                int_returnvalue = 0; 
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defsavedefinition.save_process_param", "");
                int_returnvalue = -1;
            }
            return int_returnvalue;
        }

        /// <summary>
        /// Writes data fields as parameters of type 3 with mode 0 and no form. The fixed 1 after
        /// the multiple flag distinguishes them from save_process_param's 0 in that slot.
        /// int_isglobal is 0 for process data fields and 1 for definition-level ones from save_def,
        /// where the definition id is passed in place of the process id. ifcustom becomes 1 or 0.
        /// </summary>
        int save_data_param(ref defdatafieldlist obj_parametercol, string str_processid, int int_isglobal)
        {
            int int_type;
            int int_custom = 0;

            int int_returnvalue = 0;

            try
            {
                foreach (defdatafield obj_parameter in obj_parametercol)
                {
                    // Type and custom flag are reset per field so that one custom field does not
                    // mark the fields after it.
                    int_type = 3;
                    int_custom = 0;
                    if (obj_parameter.ifcustom == true)
                    {
                        int_custom = 1;
                    }

                    if (obj_parameter.ismultiple == true)
                    {
                        int_returnvalue = obj_function.def_addparameter(str_processid, obj_parameter.parameterid, 0, obj_parameter.datatype,
                        obj_parameter.index, int_type, "", 1,1, int_isglobal, obj_parameter.initialvalue,int_custom);
                    }
                    else
                    {
                        int_returnvalue = obj_function.def_addparameter(str_processid, obj_parameter.parameterid, 0, obj_parameter.datatype,
                        obj_parameter.index, int_type, "", 0, 1, int_isglobal, obj_parameter.initialvalue,int_custom);
                    }
                    obj_parameter.Dispose();
                    if (int_returnvalue != 0)
                    {
                        return int_returnvalue;
                    }
                }
                int_returnvalue = 0;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defsavedefinition.save_data_param", "");
                int_returnvalue = -1;
            }

            return int_returnvalue;
        }


        /// <summary>
        /// Links forms to a process with 1-based positions in list order. Here the position
        /// advances before the failure check, but a failure returns immediately, so the extra step
        /// never reaches a write.
        /// </summary>
        int save_process_form(ref defformlist obj_formcol, string str_processid)
        {
            int int_index = 1;

            int int_returnvalue = 0;

            try
            {
                foreach (defform obj_form in obj_formcol)
                {
                    int_returnvalue = obj_function.def_addform(str_processid, obj_form.formid, int_index);
                    int_index += 1;
                    obj_form.Dispose();
                    if (int_returnvalue != 0)
                    {
                        return int_returnvalue;
                    }

                }
                int_returnvalue = 0;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defsavedefinition.save_process_form", "");
                int_returnvalue = -1;
            }

            return int_returnvalue;
        }

        void save_process_prv_form()
        {
        }

        /// <summary>
        /// Writes the process-level scripts with an empty activity id, which is how the script row
        /// is tied to the process instead of an activity; nothing is written unless the script
        /// object reports ifexists.
        /// </summary>
        int save_process_scripts(ref defscript obj_scripts, string str_processid)
        {
            int int_returnvalue = 0;
            try
            {
                if (obj_scripts.ifexists == true)
                {
                    int_returnvalue = obj_function.def_addscripts(str_processid,
                    "",
                    obj_scripts.pre_script,
                    obj_scripts.pre_language,
                    obj_scripts.post_script,
                    obj_scripts.post_language,
                    obj_scripts.dur_script,
                    obj_scripts.dur_language,
                    obj_scripts.postactivation_script,
                    obj_scripts.postactivation_lang);

                }
                int_returnvalue = 0;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defsavedefinition.save_process_scripts", "");
                int_returnvalue = -1;
            }
            return int_returnvalue;
        }

        /// <summary>
        /// Saves all parts of one process in a fixed order: formal parameters, data fields, forms,
        /// participants, transitions, applications, mails, exceptions, deadlines, activities,
        /// groups, scripts and invisible parameters. The process type is used only for transitions.
        /// Process-level exceptions, deadlines and invisible parameters reuse the activity helpers
        /// with an empty activity id. The first nonzero code is returned unchanged.
        /// </summary>
        int saveprocess(ref defprocess obj_process, string str_processid, int int_processtype)
        {
            defparameterlist obj_parameterlist = null;

            defdatafieldlist obj_datafieldlist = null;

            defformlist obj_formlist = null;

            defparticipantlist obj_participantlist = null;

            deftransitionlist obj_transitionlist = null;

            defapplicationlist obj_defapplicationlist = null;

            defmaillist obj_defmaillist = null;

            defexceptionlist obj_defexceptionlist = null;

            defdeadlinelist obj_defdeadlinelist = null;

            defactivitylist obj_defactivitylist = null;

            defactivitygrouplist obj_groupcol = null;

            defscript obj_defscript = null;

            definvisibleparamlist obj_invisibleparamcol = null;

            int int_returnvalue = 0;

            try
            {


                // Some parts come back through out parameters and others as return values; each
                // may be null, and a null part is simply not saved.
                obj_process.getparameters(out obj_parameterlist);

                if (obj_parameterlist != null)
                {
                    int_returnvalue = save_process_param(ref obj_parameterlist, str_processid);
                    obj_parameterlist.Dispose();
                    obj_parameterlist = null;
                    if (int_returnvalue != 0)
                    {
                        return int_returnvalue;
                    }
                }

                obj_datafieldlist = obj_process.getdatafields();

                if (obj_datafieldlist != null)
                {
                    int_returnvalue = save_data_param(ref obj_datafieldlist, str_processid, 0);
                    obj_datafieldlist.Dispose();
                    obj_datafieldlist = null;
                    if (int_returnvalue != 0)
                    {
                        return int_returnvalue;
                    }
                }


                obj_process.getforms(out obj_formlist);

                if (obj_formlist != null)
                {
                    int_returnvalue = save_process_form(ref obj_formlist, str_processid);
                    obj_formlist.Dispose();
                    obj_formlist = null;
                    if (int_returnvalue != 0)
                    {
                        return int_returnvalue;
                    }
                }



                obj_participantlist = obj_process.getparticipants();

                if (obj_participantlist != null)
                {
                    int_returnvalue = save_participants(ref obj_participantlist, str_processid);
                    obj_participantlist.Dispose();
                    obj_participantlist = null;
                    if (int_returnvalue != 0)
                    {
                        return int_returnvalue;
                    }
                }

                obj_transitionlist = obj_process.gettransitions();

                if (obj_transitionlist != null)
                {
                    int_returnvalue = save_transitions(ref obj_transitionlist, str_processid, int_processtype);
                    obj_transitionlist.Dispose();
                    obj_transitionlist = null;
                    if (int_returnvalue != 0)
                    {
                        return int_returnvalue;
                    }
                }


                obj_process.getapplications(out obj_defapplicationlist);

                if (obj_defapplicationlist != null)
                {
                    int_returnvalue = save_application(ref obj_defapplicationlist, str_processid);
                    obj_defapplicationlist.Dispose();
                    obj_defapplicationlist = null;
                    if (int_returnvalue != 0)
                    {
                        return int_returnvalue;
                    }
                }

                // Mails are saved before exceptions, which link to mails only by mailid.
                obj_defmaillist = obj_process.getmails();

                if (obj_defmaillist != null)
                {
                    int_returnvalue = save_mails(ref obj_defmaillist, str_processid);
                    obj_defmaillist.Dispose();
                    obj_defmaillist = null;

                    if (int_returnvalue != 0)
                    {
                        return int_returnvalue;
                    }
                }

                obj_defexceptionlist = obj_process.getexceptions();

                if (obj_defexceptionlist != null)
                {
                    int_returnvalue = save_exceptions(ref obj_defexceptionlist, str_processid, "");
                    obj_defexceptionlist.Dispose();
                    obj_defexceptionlist = null;

                    if (int_returnvalue != 0)
                    {
                        return int_returnvalue;
                    }
                }

                obj_defdeadlinelist = obj_process.getdeadlines();

                if (obj_defdeadlinelist != null)
                {
                    int_returnvalue = save_deadline(ref obj_defdeadlinelist, str_processid, "");
                    obj_defdeadlinelist.Dispose();
                    obj_defdeadlinelist = null;

                    if (int_returnvalue != 0)
                    {
                        return int_returnvalue;
                    }
                }



                obj_defactivitylist = obj_process.getactivities();

                if (obj_defactivitylist != null)
                {
                    int_returnvalue = save_activity(ref obj_defactivitylist, str_processid);
                    obj_defactivitylist.Dispose();
                    obj_defactivitylist = null;

                    if (int_returnvalue != 0)
                    {
                        return int_returnvalue;
                    }
                }


                obj_groupcol = obj_process.getgroups();

                if (obj_groupcol != null)
                {
                    int_returnvalue = save_activitygroup(ref obj_groupcol, str_processid);
                    obj_groupcol.Dispose();
                    obj_groupcol = null;
                    if (int_returnvalue != 0)
                    {
                        return int_returnvalue;
                    }
                }

                obj_defscript = obj_process.getscripts();

                if (obj_defscript != null)
                {
                    int_returnvalue = save_process_scripts(ref obj_defscript, str_processid);
                    obj_defscript.Dispose();
                    obj_defscript = null;
                    if (int_returnvalue != 0)
                    {
                        return int_returnvalue;
                    }
                }


                obj_invisibleparamcol=obj_process.getinvisibleparameters();

                if (obj_invisibleparamcol != null)
                {
                    int_returnvalue = save_activity_param(ref obj_invisibleparamcol, "", str_processid);
                    obj_invisibleparamcol.Dispose();
                    obj_invisibleparamcol = null;
                    if (int_returnvalue != 0)
                    {
                        return int_returnvalue;
                    }
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defsavedefinition.saveprocess", "");
                int_returnvalue = -1;
            }
            finally
            {
                // Each list is nulled after normal use, so this block only disposes the one being
                // processed when an early return or exception left the try.
                if (obj_parameterlist != null)
                {
                    obj_parameterlist.Dispose();
                }
                obj_parameterlist = null;

                if (obj_datafieldlist != null)
                {
                    obj_datafieldlist.Dispose();
                }
                obj_datafieldlist = null;


                if (obj_formlist != null)
                {
                    obj_formlist.Dispose();
                }
                obj_formlist = null;

                if (obj_participantlist != null)
                {
                    obj_participantlist.Dispose();
                }
                obj_participantlist = null;

                if (obj_transitionlist != null)
                {
                    obj_transitionlist.Dispose();
                }
                obj_transitionlist = null;

                if (obj_defapplicationlist != null)
                {
                    obj_defapplicationlist.Dispose();
                }
                obj_defapplicationlist = null;

                if (obj_defmaillist != null)
                {
                    obj_defmaillist.Dispose();
                }
                obj_defmaillist = null;

                if (obj_defexceptionlist != null)
                {
                    obj_defexceptionlist.Dispose();
                }

                obj_defexceptionlist = null;

                if(obj_defdeadlinelist != null)
                {
                    obj_defdeadlinelist.Dispose();
                }

                obj_defdeadlinelist = null;


                if (obj_defactivitylist != null)
                {
                    obj_defactivitylist.Dispose();
                }

                obj_defactivitylist = null;

                if(obj_groupcol != null)
                {
                    obj_groupcol.Dispose();
                }
                obj_groupcol = null;

                if (obj_defscript != null)
                {
                    obj_defscript.Dispose();
                }
                obj_defscript = null;

                if (obj_invisibleparamcol != null)
                {
                    obj_invisibleparamcol.Dispose();
                }
                obj_invisibleparamcol = null;

            }
            return int_returnvalue;
        }

        /// <summary>
        /// Loads the stored definition to read its version number. It returns 0 with the number
        /// when the definition exists. A missing definition returns -1 with a version of 0, and
        /// save then rolls back. An exception is logged and also yields -1.
        /// </summary>
        int defversion(string str_definitionid, out int int_defversion){

            int int_returnvalue = -1;
            int_defversion = 0;

            definition obj_definition = null;

            try
            {
                obj_definition = new definition();
                obj_definition.db = obj_db;
                obj_definition.loggedinuser = obj_user;
                obj_definition.load(str_definitionid);
                if (obj_definition.ifexists)
                {
                    int_defversion = obj_definition.defversionno;
                    int_returnvalue = 0;
                }

                if (obj_definition != null)
                {
                    obj_definition.Dispose();
                }
                // Nulling after disposal keeps the finally block from disposing the definition a
                // second time.
                obj_definition = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defsavedefinition.defversion", "");
            }
            finally
            {
                if (obj_definition != null)
                {
                    obj_definition.Dispose();
                }
                obj_definition = null;
            }
            return int_returnvalue;
        }

        /// <summary>
        /// Builds a defprocesslist that shares this object's deffunction, loads its processes, and
        /// for each one writes the process row (name, type and access level) before saving its
        /// parts through saveprocess. The first nonzero code from either step is returned at once.
        /// A list with no processes writes nothing and returns 0.
        /// </summary>
        int getprocesses()
        {
            defprocesslist obj_processlist = null;

            string str_processid;

            int int_returnvalue= 0;

            try
            {

                obj_processlist = new defprocesslist();
                obj_processlist.db = obj_db;

                obj_processlist.loggedinuser = obj_user;
                obj_processlist.definitionid = definitionid;
                obj_processlist.functions = obj_function;

                // initialise_processs must run before getprocess, which fills the list that the
                // loop enumerates.
                obj_processlist.initialise_processs();
                obj_processlist.getprocess();


                foreach (defprocess obj_process in obj_processlist)
                {
                    str_processid = obj_process.processid;

                    int_returnvalue = obj_function.def_addprocess(definitionid, str_processid, obj_process.name, obj_process.process_type, obj_process.accesslevel);
                    if (int_returnvalue != 0)
                    {
                        return int_returnvalue;
                    }

                    // The iteration variable is copied into a local because it cannot be passed by
                    // ref to saveprocess.
                    defprocess obj_saveprocess = obj_process;
                    int_returnvalue = saveprocess(ref obj_saveprocess, str_processid, obj_process.process_type);
                    obj_saveprocess.Dispose();
                    obj_saveprocess = null;
                    obj_process.Dispose();
                    if (int_returnvalue != 0)
                    {
                        return int_returnvalue;
                    }

                }
                obj_processlist.Dispose();
                obj_processlist = null;

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defsavedefinition.getprocesses", "");
                int_returnvalue = -1;
            }
            finally
            {
                if (obj_processlist != null)
                {
                    obj_processlist.Dispose();
                }
                obj_processlist = null;
            }
            return int_returnvalue;
        }

        /// <summary>
        /// First write step inside save's transaction, run before anything is rewritten for
        /// definitionid. An exception is logged and leaves the initial -1, so save rolls back.
        /// </summary>
        int cleardefinition()
        {
            int int_returnvalue=-1;

            try
            {
                int_returnvalue=obj_function.def_cleardefinition(definitionid);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defsavedefinition.cleardefinition", "");
            }
            return int_returnvalue;
        }

        /// <summary>
        /// Loads the definition package and stores its name, category and display type. It then
        /// writes the definition-level data fields as global parameters (int_isglobal 1), keyed by
        /// the definition id. The result of that data-field save is what the method returns when
        /// nothing throws.
        /// </summary>
        int save_def()
        {
            definitionpackage obj_definitionpackage = null;

            defdatafieldlist obj_datafieldlist = null;

            int int_returnvalue = 0;

            try {
                obj_definitionpackage = new definitionpackage();
                obj_definitionpackage.db = obj_db;
                obj_definitionpackage.loggedinuser = obj_user;
                obj_definitionpackage.definitionid = definitionid;
                obj_definitionpackage.functions = obj_function;
                obj_definitionpackage.load();

                int_returnvalue =obj_function.def_savedetail(definitionid, obj_definitionpackage.package_name, obj_definitionpackage.category, obj_definitionpackage.display_type);

                if (int_returnvalue != 0)
                {
                    return int_returnvalue;
                }

                obj_datafieldlist = obj_definitionpackage.getdatafields();

                if (obj_datafieldlist != null)
                {
                    int_returnvalue = save_data_param(ref obj_datafieldlist, definitionid, 1);
                }

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defsavedefinition.save_def", "");
                int_returnvalue = -1;
            }
            finally
            {
                if (obj_definitionpackage != null)
                {
                    obj_definitionpackage.Dispose();
                }
                obj_definitionpackage = null;

                if (obj_datafieldlist != null)
                {
                    obj_datafieldlist.Dispose();
                }
                obj_datafieldlist = null;

            }

            return int_returnvalue;
        }

        /// <summary>
        /// Public entry that save does not call. It creates a defcalculate for this definition with
        /// version number 1, sharing the same database handle, user and deffunction. It returns
        /// whatever update_definition reports.
        /// </summary>
        public int save_schedule(string str_definitionversionid)
        {
            int int_returnvalue=0;

            defcalculate obj_scheduldefinition = null;

            try
            {
                obj_scheduldefinition = new defcalculate();
                obj_scheduldefinition.db = obj_db;
                obj_scheduldefinition.loggedinuser = obj_user;
                obj_scheduldefinition.definitionid = definitionid;
                obj_scheduldefinition.versionno = 1;
                obj_scheduldefinition.functions = obj_function;
                obj_scheduldefinition.functions = obj_function;
                // The calculator is disposed and nulled on the normal path so that the finally
                // block only disposes it after an exception.
                int_returnvalue = obj_scheduldefinition.update_definition();

                obj_scheduldefinition.Dispose();
                obj_scheduldefinition = null;
            }
            catch(Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defsavedefinition.save_schedule","");
            }
            finally
            {
                if (obj_scheduldefinition != null)
                {
                    obj_scheduldefinition.Dispose();
                }
                obj_scheduldefinition = null;
            }
            return int_returnvalue;
        }

        /// <summary>
        /// Builds the definition assembly into a version-specific folder under the configured
        /// storage path. For example, a storage path S, definition A and version V give
        /// S\definition\A\Release\V\. The folder is created if absent and removed again when
        /// defcreatedll reports a nonzero code. Exceptions here go to errorlogger rather than
        /// obj_db and return -1.
        /// </summary>
        int createdll(string str_definitionid, string str_definitionversionid)
        {
            int int_returnvalue = 0;

            try
            {
                string str_definitionfolder = "";

                // The path comes from the database's server configuration, so db must be set
                // before this runs.
                str_definitionfolder = obj_db.serverconfig.storagefolderpath();

                str_definitionfolder = str_definitionfolder + "\\definition\\" + str_definitionid + "\\Release\\" + str_definitionversionid + "\\";

                if (!System.IO.Directory.Exists(str_definitionfolder))
                    System.IO.Directory.CreateDirectory(str_definitionfolder);

                defcreatedll obj_createdll = new defcreatedll();

                obj_createdll.db = obj_db;
                obj_createdll.loggedinuser = obj_user;
                obj_createdll.functions = obj_function;
                obj_createdll.refererddllpath = refererddllpath;


                int_returnvalue = obj_createdll.createdll(str_definitionfolder, str_definitionid, str_definitionversionid);

                obj_createdll.Dispose();

                if (int_returnvalue != 0)
                {
                    System.IO.Directory.Delete(str_definitionfolder);
                }
            }
            catch (Exception ex)
            {
               errorlogger.logerror(ex);
               int_returnvalue = -1;
            }
            return int_returnvalue;
        }

        /// <summary>
        /// Main entry point. It produces a new version id, validates, and then inside one
        /// transaction clears the definition, saves its details, processes, version check, optional
        /// assembly and version row, committing only if every step returns 0. A failing step rolls
        /// back and its code is returned. An exception rolls back only when the transaction had
        /// begun.
        /// </summary>
        public int save(out string str_definitionversionid)
        {
            str_definitionversionid = "";

            bool bool_validate = false;

            bool bool_begintran = false;

            int int_defversion = 0;
            int int_returnvalue = 0;

            try
            {
                // With no deffunction nothing is validated or written, and the method returns 0
                // while the out id stays empty.
                if (obj_function != null)
                {
                    // The version id is generated before validation, so the caller receives an id
                    // even when validation fails and nothing is stored. A null user throws here,
                    // inside the try, and yields -1 with no transaction to roll back.
                    str_definitionversionid = glbfunctions.getuniquenumber(obj_user.user_kid);

                    int_returnvalue = validate_check(out bool_validate);

                    if (int_returnvalue != 0)
                    {
                        return int_returnvalue;
                    }

                    // When the definition does not pass validation the transaction is never
                    // opened, and the method returns the 0 that validate_check produced.
                    if (bool_validate == true)
                    {
                        obj_db.begintran();
                        bool_begintran = true;

                        int_returnvalue = cleardefinition();

                        if (int_returnvalue != 0)
                        {
                            obj_db.rollbacktran();
                            return int_returnvalue;
                        }

                        int_returnvalue = save_def();
                        if (int_returnvalue != 0)
                        {
                            obj_db.rollbacktran();
                            return int_returnvalue;
                        }

                        int_returnvalue = getprocesses();

                        if (int_returnvalue != 0)
                        {
                            obj_db.rollbacktran();
                            return int_returnvalue;
                        }


                        int_defversion = 0;

                        // The version number is read after the processes are written and within
                        // the same transaction, so it reflects the state seen by the current
                        // database connection.
                        int_returnvalue = defversion(definitionid,out int_defversion);

                        if (int_returnvalue != 0)
                        {
                            obj_db.rollbacktran();
                            return int_returnvalue;
                        }

                        // The assembly is built only when the stored version number exceeds 3: a
                        // value of 3 skips createdll, and 4 runs it.
                        if (int_defversion > 3)
                        {
                            int_returnvalue = createdll(definitionid, str_definitionversionid);

                            if (int_returnvalue != 0)
                            {
                                obj_db.rollbacktran();
                                return int_returnvalue;
                            }
                        }
                        
                        // The version row is written last, so any earlier failure rolls back
                        // before a version is ever recorded.
                        int_returnvalue = obj_function.def_saveversion(definitionid, str_definitionversionid);
                        if (int_returnvalue != 0)
                        {
                            obj_db.rollbacktran();
                            return int_returnvalue;
                        }

                        obj_db.committran();
                        // Cleared right after the commit so that the catch block does not try to
                        // roll back a transaction that is already committed.
                        bool_begintran = false;
                    }
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defsavedefinition.save", "");
                // An exception thrown before begintran, such as during validation or id
                // generation, is logged without a rollback.
                if (bool_begintran)
                {
                    obj_db.rollbacktran();
                }
                int_returnvalue = -1;
            }
            return int_returnvalue;
        }

        /// <summary>
        /// Standard dispose entry; after the managed cleanup the finalizer is suppressed because
        /// the finalizer path performs no work.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// On the managed path the deffunction is disposed only when initialise_function created
        /// it. The function, user and database references are then dropped, but the database handle
        /// itself is not disposed here. The unmanaged path, with disposedStatus false, changes
        /// nothing and leaves IsDisposed false.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    if(initialisation == true)
                    {
                        if (obj_function != null)
                        {
                            obj_function.Dispose();
                        }
                    }
                    obj_function = null;
                    obj_user = null;

                    obj_db = null;
                    this.IsDisposed = true;
                }
            }
        }

        /// <summary>
        /// Runs only if Dispose was never called, and because Dispose(false) skips all cleanup, the
        /// object's references are simply left for the garbage collector.
        /// </summary>
        ~defsavedefinition()
        {
            Dispose(false);
        }
    }
}
