/*
 * Holds the participants of one workflow process, read from a loaded workflow definition.
 * initialise_function builds a deffunction from db, loggedinuser, definitionid and versionno and
 * loads the definition. The list then fills itself with defparticipant objects, one for each
 * Participant under the process whose Id equals processid, or one for each id in a comma-separated
 * performer string. getparticipant_byname searches the same Participant elements by name and type,
 * and for roles also by location, department and module parameters. Every created participant
 * shares this list's deffunction, and most methods log exceptions through db instead of rethrowing
 * them.
 */
using system = System;
using ksfunction = Fendetec.Util.glbfunctions;
using ksxmlutil = Fendetec.Util.xmlutil;
using kmsecurity = Fendetec.Security.user;

namespace Fendetec.Workflow.Definition
{
    /// <summary>
    /// A typed wrapper over CollectionBase. Disposing the list disposes each participant it holds
    /// and then empties it.
    /// </summary>
    public class defparticipantlist : System.Collections.CollectionBase, system.IDisposable
    {
        /// <summary>
        /// The definition reader handed to every participant this list creates. This list disposes
        /// it only if initialise_function created it.
        /// </summary>
        deffunction obj_function = null;
        string str_definitionid = "";
        string str_processid = "";
        /// <summary>
        /// Cached Participants element of the process. It stays null until a lookup finds it, so a
        /// failed lookup is retried on the next ifexists or getprocessparticipants call.
        /// </summary>
        System.Xml.XmlNode obj_xmlparticipants = null;
        Fendetec.Util.karomidb obj_db;
        Fendetec.Security.user obj_user;
        bool IsDisposed = false;
        /// <summary>
        /// Set only by initialise_function. Dispose checks it to decide whether this list owns
        /// obj_function.
        /// </summary>
        bool initialisation = false;
        int int_versionno = 0;

        public defparticipantlist()
        {
        }

        public Fendetec.Util.karomidb db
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

        public Fendetec.Security.user loggedinuser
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
        /// Assigning a deffunction here does not set initialisation, so the list will not dispose a
        /// reader supplied this way.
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
        /// Copied into the deffunction only when initialise_function runs, so a later change does
        /// not affect a definition already loaded.
        /// </summary>
        public int versionno
        {
            get
            {
                return int_versionno;
            }
            set
            {
                int_versionno = value;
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

        public string processid
        {
            set
            {
                str_processid = value;
            }
            get
            {
                return str_processid;
            }
        }

        /// <summary>
        /// No duplicate check is made; List.Add returns the index of the new entry.
        /// </summary>
        public int Add(defparticipant item)
        {
            return List.Add(item);
        }

        public void Remove(defparticipant item)
        {
            List.Remove(item);
        }

        public bool Contains(defparticipant item)
        {
            return List.Contains(item);
        }

        public int IndexOf(defparticipant item)
        {
            return List.IndexOf(item);
        }

        public void CopyTo(defparticipant[] array, int index)
        {
            List.CopyTo(array, index);
        }

        public defparticipant this[int index]
        {
            get
            {
                return (defparticipant)List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        /// <summary>
        /// Returns the underlying list itself, so changes made through it change this collection.
        /// </summary>
        public System.Collections.ICollection items
        {
            get
            {
                return List;
            }

        }

        #region For Loading Participant
        /// <summary>
        /// db, loggedinuser, definitionid and versionno must be set before this call, because their
        /// values are copied here. No try block wraps this method, so a failure in loaddefinition
        /// reaches the caller.
        /// </summary>
        public void initialise_function()
        {
            obj_function = new deffunction();
            obj_function.db = obj_db;
            obj_function.loggedinuser = obj_user;
            obj_function.definitionid = definitionid;
            obj_function.versionno = int_versionno;
            obj_function.loaddefinition();
            initialisation = true;
        }
        private void loadparticipants()
        {
            // Without a loaded reader nothing is looked up, and obj_xmlparticipants stays null.
            if (obj_function != null)
            {
                obj_function.getxmlnode("/Package/WorkflowProcesses/WorkflowProcess[@Id='" + processid + "']/Participants", out obj_xmlparticipants);
            }
        }
        /// <summary>
        /// Reading this may trigger the lookup. It is true only when the process has a Participants
        /// element.
        /// </summary>
        public bool ifexists
        {
            get
            {
                bool iexits = false;
                if (obj_xmlparticipants == null)
                {
                    loadparticipants();
                }
                if (obj_xmlparticipants != null)
                {
                    iexits = true;
                }
                return iexits;
            }
        }
        /// <summary>
        /// If loadparticipant throws, the error is logged and this participant is left out. The
        /// caller's loop goes on with the remaining ids.
        /// </summary>
        private void add_collection(string str_participantid)
        {
            defparticipant obj_participant = null;
            try
            {
                obj_participant = new defparticipant();
                obj_participant.definitionid = definitionid;
                obj_participant.processid = processid;
                obj_participant.functions = obj_function;
                obj_participant.loadparticipant(str_participantid);
                Add(obj_participant);
                obj_participant = null;
            }
            catch (system.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defparticipantlist.add_collection", "");
            }
        }
        /// <summary>
        /// Appends one participant for each Participant child, in document order. The list is not
        /// cleared first, so a second call adds every participant again.
        /// </summary>
        public void getprocessparticipants()
        {
            string str_id = "";
            try
            {
                if (obj_xmlparticipants == null)
                {
                    loadparticipants();
                }
                if (obj_xmlparticipants != null)
                {
                    foreach (System.Xml.XmlNode obj_xmlparticipant in obj_xmlparticipants.SelectNodes("Participant"))
                    {
                        str_id = "";
                        ksxmlutil.getattribute(null, obj_xmlparticipant, "Id", out str_id);
                        add_collection(str_id);
                    }
                }
            }
            catch (system.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.workflow.Definition.defparticipantlist.getprocessparticipants", "");
            }
        }
        /// <summary>
        /// Works from ids rather than the Participants node. For example, "P1,,P2" adds P1 and P2.
        /// Empty pieces are skipped, but spaces are not trimmed, so "P1, P2" passes " P2". Nothing
        /// happens when no reader is set.
        /// </summary>
        public void getperformers(string str_performer)
        {
            try
            {
                if (obj_function != null)
                {
                    if (str_performer != "" && str_performer != null)
                    {
                        foreach (string id in str_performer.Split(','))
                        {
                            if (id != "" && id != null)
                            {
                                add_collection(id);
                            }
                        }
                    }
                }
            }
            catch (system.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.workflow.Definition.defparticipantlist.getperformers", "");
            }
        }
        /// <summary>
        /// XPath 1.0 string literals have no escape character, so the quote style is chosen to suit
        /// the value. O'Brien becomes "O'Brien" in double quotes. The value a'b"c holds both quote
        /// kinds, so it becomes concat('a',"'",'b"c'). A null value becomes ''.
        /// </summary>
        private static string xpathliteral(string str_value)
        {
            if (str_value == null) str_value = "";
            if (str_value.IndexOf('\'') < 0) return "'" + str_value + "'";
            if (str_value.IndexOf('"') < 0) return "\"" + str_value + "\"";
            return "concat('" + str_value.Replace("'", "',\"'\",'") + "')";
        }
        private string getrolelocation_department(string str_participantlocation, string str_participantdepartment, string str_modulexml)
        {
            string str_rolelocation = "";
            string str_xpath = "";
            string str_atrname = "";
            string str_atrvalue = "";
            try
            {
                str_rolelocation = "[@Location=" + xpathliteral(str_participantlocation);
                str_rolelocation += "][@Department=" + xpathliteral(str_participantdepartment);
                str_rolelocation += "]";
                system.Xml.XmlDocument obj_xmlmodule = new system.Xml.XmlDocument();
                obj_xmlmodule.LoadXml(str_modulexml);
                foreach (system.Xml.XmlNode obj_xmlnode in obj_xmlmodule.SelectNodes("/Parameters/Parameter"))
                {
                    ksxmlutil.getattribute(null, obj_xmlnode, "name", out str_atrname);
                    ksxmlutil.getattribute(null, obj_xmlnode, "value", out str_atrvalue);
                    // The parameter name becomes an attribute name in the XPath as it is, without
                    // encoding. Only the value is quoted as an XPath literal.
                    str_rolelocation += "[@" + str_atrname + "=" + xpathliteral(str_atrvalue);
                    str_rolelocation += "]";
                }
                str_xpath = "ExtendedAttributes/ExtendedAttribute/Role" + str_rolelocation;
            }
            catch (system.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.workflow.Definition.defparticipantlist.getrolelocation_department", "");
            }
            return str_xpath;
        }
        /// <summary>
        /// Converts the numeric participant type into the text used in the Type attribute of
        /// ParticipantType. A value not listed here yields an empty string.
        /// </summary>
        private string getparticipanttype(int int_participanttype)
        {
            string str_participanttype = "";
            try
            {
                if (int_participanttype == (int)Fendetec.Workflow.Master.mwprtp.HUMAN)
                {
                    str_participanttype = "HUMAN";
                }
                else if (int_participanttype == (int)Fendetec.Workflow.Master.mwprtp.ORGANIZATION)
                {
                    str_participanttype = "ORGANIZATIONAL_UNIT";
                }
                else if (int_participanttype == (int)Fendetec.Workflow.Master.mwprtp.RESOURCE_SET)
                {
                    str_participanttype = "RESOURCE_SET";
                }
                else if (int_participanttype == (int)Fendetec.Workflow.Master.mwprtp.RESOURCE)
                {
                    str_participanttype = "RESOURCE";
                }
                else if (int_participanttype == (int)Fendetec.Workflow.Master.mwprtp.ROLE)
                {
                    str_participanttype = "ROLE";
                }
                else if (int_participanttype == (int)Fendetec.Workflow.Master.mwprtp.SYSTEM)
                {
                    str_participanttype = "SYSTEM";
                }
                else if (int_participanttype == (int)Fendetec.Workflow.Master.mwprtp.MAILID)
                {
                    str_participanttype = "MAILID";
                }
            }
            catch (system.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.workflow.Definition.defparticipantlist.participant_type", "");
            }
            return str_participanttype;
        }

        /// <summary>
        /// Builds the participant straight from the given element instead of loading it by id. The
        /// result is not added to this list.
        /// </summary>
        private defparticipant get_participant(System.Xml.XmlNode obj_xmlparticipant)
        {
            defparticipant obj_participant = null;
            try
            {
                obj_participant = new defparticipant();
                obj_participant.definitionid = definitionid;
                obj_participant.functions = obj_function;
                obj_participant.processid = processid;

                obj_participant.xmlparticipant = obj_xmlparticipant;
            }
            catch (system.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.workflow.Definition.defparticipantlist.get_participant", "");
            }
            return obj_participant;
        }
        /// <summary>
        /// Returns the first matching participant, or null when none matches. The result is not
        /// added to the collection. Location, department and module XML are used only when the type
        /// maps to ROLE.
        /// </summary>
        public defparticipant getparticipant_byname(string str_participantname, int int_participanttype, string str_participantlocation, string str_participantdepartment, string str_modulexml)
        {
            defparticipant obj_participant = null;
            System.Xml.XmlNodeList obj_xmlparticipants = null;
            string str_particpantype = "";
            string str_xpath = "";
            string str_attrvalue = "";
            string str_xrolelocation = "";
            int int_resourceorg = 0;
            try
            {
                str_particpantype = getparticipanttype(int_participanttype);
                str_xpath = "/Package/WorkflowProcesses/WorkflowProcess[@Id='" + processid + "']/Participants/Participant";
                // Queries the definition again instead of using the cached field. This local
                // variable hides the field of the same name.
                obj_function.parsexml_collection(str_xpath, out obj_xmlparticipants);
                if (obj_xmlparticipants != null)
                {
                    if (str_particpantype == "ROLE")
                    {
                        str_xrolelocation = getrolelocation_department(str_participantlocation, str_participantdepartment, str_modulexml);
                    }
                    foreach (system.Xml.XmlNode obj_xmlparticipant in obj_xmlparticipants)
                    {
                        ksxmlutil.getattribute(null, obj_xmlparticipant, "Name", out str_attrvalue);
                        // A participant qualifies only if it has at least one ParticipantType
                        // child of the requested type. An unmapped type searches for Type=''
                        // instead.
                        int_resourceorg = obj_xmlparticipant.SelectNodes("ParticipantType[@Type='" + str_particpantype + "']").Count;
                        if (str_attrvalue == str_participantname && int_resourceorg > 0)
                        {
                            if (str_particpantype == "ROLE")
                            {
                                // For roles, name and type are not enough. The participant's Role
                                // element must also match the location, the department and every
                                // module parameter.
                                if (obj_xmlparticipant.SelectNodes(str_xrolelocation).Count > 0)
                                {
                                    obj_participant = get_participant(obj_xmlparticipant);
                                    break;
                                }
                            }
                            else
                            {
                                obj_participant = get_participant(obj_xmlparticipant);
                                break;
                            }
                        }
                    }
                }
                // Clears only the local node list; the cached field is not touched.
                obj_xmlparticipants = null;
            }
            catch (system.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.workflow.Definition.defparticipantlist.getparticipant_byname", "");
            }
            return obj_participant;
        }
        #endregion
        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            system.GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Walks backwards so that each removal does not shift the entries still to be visited.
        /// Null entries are removed without being disposed.
        /// </summary>
        void disposechilds()
        {
            if (List.Count > 0)
            {
                for (int iloopcontrol = List.Count - 1; iloopcontrol >= 0; iloopcontrol--)
                {
                    if (this[iloopcontrol] != null)
                    {
                        this[iloopcontrol].Dispose();
                    }
                    List.Remove(List[iloopcontrol]);
                }
            }
        }
        /// <summary>
        /// The finalizer passes false, which releases nothing. Participants and the reader are
        /// therefore freed only by an explicit Dispose. IsDisposed is set only on the true path, so
        /// a second explicit call does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    disposechilds();
                    if (initialisation)
                    {
                        // Only a reader created by initialise_function is disposed here. One
                        // assigned through the functions property is just dropped.
                        if (obj_function != null)
                        {
                            obj_function.Dispose();
                        }
                    }
                    obj_function = null;
                    obj_user = null;
                    obj_db = null;
                    IsDisposed = true;
                }

            }
        }
        ~defparticipantlist()
        {
            Dispose(false);
        }
        #endregion
    }
}
