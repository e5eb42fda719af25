/*
 * Loads, creates, edits and deletes rows of wf_def_associations, which link a workflow definition
 * to an associated definition, together with the parameter-mapping and initiator rows kept for
 * each association. An association object holds the loaded row in a private one-table DataSet.
 * Each getter reads a fixed column ordinal of row 0, and edit, delete and the child-table methods
 * key on the loaded id, so db and loggedinuser must be set and load (or datarow) must run first.
 * associationlist runs the list query and wraps each result row in its own association.
 * checkdbparemeter merges a submitted form XML with an older copy, putting back elements treated
 * as read-only.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Xml;
using System.Web.Configuration;
using System.Web.UI;

using Fendetec;
using Fendetec.Util;
using Fendetec.Security;
using Fendetec.Workflow;

namespace Fendetec.Workflow
{
    /// <summary>
    /// Holds at most one association row. Every property checks ifexists first, so with nothing
    /// loaded it returns null or 0 instead of throwing.
    /// </summary>
    public class association : IDisposable
    {
        /// <summary>
        /// Supplies the configdb prefix put before table names, the nolock and rowlock hints put
        /// after them, tenantid, and the query, execute and logging calls. It must be set through
        /// db before any method here runs.
        /// </summary>
        Fendetec.Util.karomidb obj_db;
        /// <summary>
        /// The user_kid of this user seeds the ids generated in add and saveDefinitionInitiators.
        /// </summary>
        Fendetec.Security.user obj_user;
        /// <summary>
        /// The loaded association row. Table 0 has its columns in selectedcolumns order, and every
        /// getter depends on those ordinals.
        /// </summary>
        DataSet obj_dataset;
        /// <summary>
        /// Set by the first explicit Dispose so that later calls do nothing.
        /// </summary>
        private bool IsDisposed = false;
        public Fendetec.Util.karomidb db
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
        public Fendetec.Security.user loggedinuser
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
        /// Fills this object from a list result without running a query. Clone copies the parent's
        /// schema but no rows, and ImportRow then copies just this one row, so Rows[0] is always
        /// that row. The parent set can be disposed afterwards.
        /// </summary>
        internal void datarow(ref System.Data.DataSet obj_parentdataset, ref System.Data.DataRow obj_row)
        {
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }
        public association()
        {
        }
        /// <summary>
        /// Column 0, association_id. It is the key that edit, delete and the child-table methods
        /// put into their SQL filters.
        /// </summary>
        public string id
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Column 1, the definition_id of the owning definition; edit uses it to scope its
        /// duplicate-name check.
        /// </summary>
        public string definitionId
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][1].ToString();
                }
                else
                {
                    return null;
                }
            }

        }
        /// <summary>
        /// Column 2, association_name.
        /// </summary>
        public string name
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][2].ToString();
                }
                else
                {
                    return null;
                }
            }

        }
        /// <summary>
        /// Column 3, confirm_msg.
        /// </summary>
        public string confirmationMsg
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][3].ToString();
                }
                else
                {
                    return null;
                }
            }

        }
        /// <summary>
        /// Column 4, asoc_definitionid. mappedParameters uses it to find the parameters of the
        /// associated definition.
        /// </summary>
        public string associatedDefID
        {

            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][4].ToString();
                }
                else
                {
                    return null;
                }
            }

        }
        /// <summary>
        /// Column 5, param_mapping. A DBNull value turns into an empty string, and Convert.ToInt32
        /// on that throws FormatException.
        /// </summary>
        public int parameterMapping
        {
            get
            {
                if (ifexists)
                {
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][5].ToString());
                }
                else
                {
                    return 0;
                }
            }

        }
        /// <summary>
        /// Column 6, activity_id.
        /// </summary>
        public string activityId
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][6].ToString();
                }
                else
                {
                    return null;
                }
            }

        }
        /// <summary>
        /// Column 7, the definition_name from alias a, the owning definition that load inner-joins.
        /// </summary>
        public string definitionName
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][7].ToString();
                }
                else
                {
                    return null;
                }
            }

        }
        /// <summary>
        /// Column 8, the definition_name from alias b, reached through a left outer join. It is an
        /// empty string when no associated definition row matches.
        /// </summary>
        public string associatedDefName
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][8].ToString();
                }
                else
                {
                    return null;
                }
            }

        }
        /// <summary>
        /// Column 9, creator, parsed as an int.
        /// </summary>
        public int creator
        {
            get
            {
                if (ifexists)
                {
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][9].ToString());
                }
                else
                {
                    return 0;
                }
            }

        }
        /// <summary>
        /// Parses column 9, the same creator column that creator reads.
        /// </summary>
        public int onlycreator
        {
            get
            {
                if (ifexists)
                {
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][9].ToString());
                }
                else
                {
                    return 0;
                }
            }

        }
        /// <summary>
        /// Column 10, administrator.
        /// </summary>
        public int onlyadministrator
        {
            get
            {
                if (ifexists)
                {
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][10].ToString());
                }
                else
                {
                    return 0;
                }
            }


        }

        /// <summary>
        /// Column 12, def_status. Column 11, def_initiators, is selected but has no property.
        /// </summary>
        public int defstatus
        {
            get
            {
                if (ifexists)
                {
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][12].ToString());
                }
                else
                {
                    return 0;
                }
            }


        }

        /// <summary>
        /// Column 13, custom_status, which the column list names without a table prefix.
        /// </summary>
        public string customstatus
        {
            get
            {

                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][13].ToString();
                }
                else
                {
                    return null;
                }

            }
        }

        /// <summary>
        /// True only when a DataSet has been loaded and its first table has at least one row. When
        /// load matches nothing, this is false and every getter falls back to null or 0.
        /// </summary>
        public bool ifexists
        {
            get
            {
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// The column list shared by load and associationlist.getitems. Its order defines the
        /// ordinals the getters read, so moving or inserting a column shifts every property. Any
        /// query using it must define the aliases a and b.
        /// </summary>
        public string selectedcolumns
        {
            get
            {
                return " wf_def_associations.association_id,wf_def_associations.definition_id,wf_def_associations.association_name,wf_def_associations.confirm_msg,wf_def_associations.asoc_definitionid,wf_def_associations.param_mapping,wf_def_associations.activity_id,a.definition_name,b.definition_name,wf_def_associations.creator,wf_def_associations.administrator,wf_def_associations.def_initiators,wf_def_associations.def_status,custom_status ";
            }
        }
        /// <summary>
        /// Loads one association by id into obj_dataset, replacing any earlier row, and returns the
        /// code from GetDataSet. The owning definition is inner-joined as a, so an association
        /// whose definition row is missing is not found. The associated definition is left-joined
        /// as b, so a missing one only blanks column 8. Exceptions are logged with the SQL and
        /// rethrown.
        /// </summary>
        public int load(string str_id)
        {
            string str_sqlselect;
            int int_actionresult;
            str_sqlselect = "";
            int_actionresult = -1;

            try
            {
                //single query executed for getting association table data and definition table name in single query
                str_sqlselect = " select " + selectedcolumns + " from " + obj_db.configdb + "wf_def_associations wf_def_associations " + obj_db.nolock + " inner join " + obj_db.configdb + "wf_definition  a " + obj_db.nolock;
                // The id and tenant filters sit in the ON clause of the inner join, which
                // restricts rows just as a WHERE would. Quotes in the id are doubled, and a null
                // id becomes an empty string.
                str_sqlselect += " on wf_def_associations.association_id='" + (str_id ?? "").Replace("'", "''") + "' and wf_def_associations.tenant_id='" + obj_db.tenantid + "' and wf_def_associations.definition_id=a.definition_id ";
                str_sqlselect += " left outer join " + obj_db.configdb + "wf_definition b " + obj_db.nolock + " on wf_def_associations.asoc_definitionid=b.definition_id";

                int_actionresult = obj_db.GetDataSet(str_sqlselect, out obj_dataset);
            }
            catch (Exception ex)
            {
                //log the error
                obj_db.logerror(ex, "Fendetec.Workflow.association.load", str_sqlselect);
                // throw without an argument rethrows the same exception object after logging.
                throw;
            }

            return int_actionresult;
        }

        /// <summary>
        /// Generates a new id from the logged-in user's user_kid, hands it back through str_id, and
        /// delegates to the overload that takes an explicit id. obj_user must be set beforehand.
        /// Any exception is logged and rethrown.
        /// </summary>
        public int add(string str_definitionId, string str_asoctedDefId, string str_name, string str_confirmmsg, int int_paramMapping, string str_activityId, int int_creator, int int_defstatus, string str_customstatus, out string str_id)
        {
            int int_actionresult = -1;
            try
            {
                str_id = glbfunctions.getuniquenumber(obj_user.user_kid);
                int_actionresult = add(str_id, str_definitionId, str_asoctedDefId, str_name, str_confirmmsg, int_paramMapping, str_activityId, int_creator, int_defstatus, str_customstatus);
            }
            catch (Exception exc)
            {
                //Log the error
                obj_db.logerror(exc, "Fendetec.Workflow.association.Add(out str_id)", "");
                throw;
            }
            return int_actionresult;
        }
        /// <summary>
        /// Validates the inputs, rejects a name already used under the same definition, then
        /// inserts one row stamped with obj_db.tenantid. A failed validation or duplicate check
        /// returns a glberror code instead of throwing. Database exceptions are logged with the SQL
        /// and rethrown. The new row is not loaded into this object.
        /// </summary>
        public int add(string str_id, string str_definitionId, string str_asoctedDefId, string str_name, string str_confirmmsg, int int_paramMapping, string str_activityId, int int_creator, int int_defstatus, string str_customstatus)
        {
            int int_actionresult = -1;
            string str_sqlselect = "";
            string str_op = "";
            try
            {

                //Validate properties
                if (!glbfunctions.ValidateParameter(str_asoctedDefId, true, true, true, 30))
                {
                    return (int)glberror.Enumerrorcodes.ASSOCIATION_ASSOCCIATED_DEFINITION_ID_IS_INVALID;
                }
                if (!glbfunctions.ValidateParameter(str_name, true, true, true, 200))
                {
                    return (int)glberror.Enumerrorcodes.ASSOCIATION_ASSOC_DEFN_NAME_IS_INVALID;
                }
                if (!glbfunctions.ValidateParameter(str_confirmmsg, false, false, false, 500))
                {
                    return (int)glberror.Enumerrorcodes.ASSOCIATION_CONFIRMATION_MESSAGE_IS_INVALID;
                }

                // Integer inputs go through the same string validator after ToString.
                if (!glbfunctions.ValidateParameter(int_paramMapping.ToString(), true, false, true, 1))
                {
                    return (int)glberror.Enumerrorcodes.ASSOCIATION_PARAMETERMAPPING_IS_INVALID;
                }
                if (!glbfunctions.ValidateParameter(str_activityId, true, false, true, 30))
                {
                    return (int)glberror.Enumerrorcodes.ASSOCIATION_ACTIVITY_ID_IS_INVALID;
                }
                // A creator value that fails validation returns
                // LOCALUSERGROUPSELECTIONTYPE_IS_INVALID, not an ASSOCIATION_ code.
                if (!glbfunctions.ValidateParameter(int_creator.ToString(), true, false, true, 1))
                {
                    return (int)glberror.Enumerrorcodes.LOCALUSERGROUPSELECTIONTYPE_IS_INVALID;
                }

                //Check for duplicate record with same same of name for the same definition id

                str_sqlselect = "select count(association_name) from " + obj_db.configdb + "wf_def_associations " + obj_db.nolock + " where association_name = '" + str_name.Replace("'", "''") + "' and definition_id =  '" + (str_definitionId ?? "").Replace("'", "''") + "'";
                // Only the returned text is used; the status code is overwritten by the insert
                // below. Convert.ToInt32 throws if the text is not numeric.
                int_actionresult = obj_db.GetSingleValue(str_sqlselect, 0, out str_op);
                if (Convert.ToInt32(str_op) > 0)
                {
                    //duplicate record found
                    return (int)Fendetec.Util.glberror.Enumerrorcodes.ASSOCIATION_DUPLICATE;
                }

                // Text fields use N'' literals so Unicode text is stored intact. Integers are
                // concatenated directly, and creator is quoted even though it is numeric.
                // str_definitionId, str_confirmmsg, str_asoctedDefId and str_activityId have no
                // null guard here, so a null throws NullReferenceException, which is logged and
                // rethrown.
                str_sqlselect = " insert into " + obj_db.configdb + "wf_def_associations " + obj_db.rowlock + "(association_id,definition_id,association_name,confirm_msg,asoc_definitionid,param_mapping,activity_id,creator,def_status,custom_status,tenant_id) values  ('" + str_id.Replace("'", "''") + "','" + str_definitionId.Replace("'", "''") + "',N'" + str_name.Replace("'", "''") + "',N'" + str_confirmmsg.Replace("'", "''") + "','" + str_asoctedDefId.Replace("'", "''") + "'," + int_paramMapping + ",'" + str_activityId.Replace("'", "''") + "','" + int_creator + "'," + int_defstatus + ",N'" + (str_customstatus ?? "").Replace("'", "''") + "','" + obj_db.tenantid + "')";
                // Elsewhere in this class a non-zero Execute result is treated as failure; this
                // result is returned unchanged.
                int_actionresult = obj_db.Execute(str_sqlselect);
            }
            catch (Exception ex)
            {
                //log the error
                obj_db.logerror(ex, "Fendetec.Workflow.association.Add", str_sqlselect);
                throw;
            }
            return int_actionresult;
        }
        /// <summary>
        /// Updates the loaded association and returns ASSOCIATION_DOES_NOT_EXIST if nothing is
        /// loaded. definition_id and tenant_id are never changed. The in-memory row is not
        /// refreshed, so the getters keep the old values until load is called again.
        /// </summary>
        public int edit(string str_asoctedDefId, string str_name, string str_confirmmsg, int int_paramMapping, string str_activityId, int int_creator, int int_defstatus, string str_customstatus)
        {

            int int_actionresult = -1;
            string str_sqlupdate = "";
            string str_op = "";

            try
            {
                //check if the record is loaded into the app memory
                if (!ifexists)
                {
                    return (int)glberror.Enumerrorcodes.ASSOCIATION_DOES_NOT_EXIST;
                }
                //Validate properties
                if (!glbfunctions.ValidateParameter(str_asoctedDefId, true, true, true, 30))
                {
                    return (int)glberror.Enumerrorcodes.ASSOCIATION_ASSOCCIATED_DEFINITION_ID_IS_INVALID;
                }
                if (!glbfunctions.ValidateParameter(str_name, true, true, true, 200))
                {
                    return (int)glberror.Enumerrorcodes.ASSOCIATION_ASSOC_DEFN_NAME_IS_INVALID;
                }
                if (!glbfunctions.ValidateParameter(str_confirmmsg, false, false, false, 500))
                {
                    return (int)glberror.Enumerrorcodes.ASSOCIATION_CONFIRMATION_MESSAGE_IS_INVALID;
                }

                if (!glbfunctions.ValidateParameter(int_paramMapping.ToString(), true, false, true, 1))
                {
                    return (int)glberror.Enumerrorcodes.ASSOCIATION_PARAMETERMAPPING_IS_INVALID;
                }
                if (!glbfunctions.ValidateParameter(str_activityId, true, false, true, 30))
                {
                    return (int)glberror.Enumerrorcodes.ASSOCIATION_ACTIVITY_ID_IS_INVALID;
                }
                if (!glbfunctions.ValidateParameter(int_creator.ToString(), true, false, true, 1))
                {
                    return (int)glberror.Enumerrorcodes.LOCALUSERGROUPSELECTIONTYPE_IS_INVALID;
                }
                //Check for duplicate record with the same name for the same definition id
                str_sqlupdate = "select count(association_name) from " + obj_db.configdb + "wf_def_associations " + obj_db.nolock + " where association_name = '" + str_name.Replace("'", "''") + "' and association_id != '" + id + "'  and definition_id =  '" + definitionId + "'";
                int_actionresult = obj_db.GetSingleValue(str_sqlupdate, 0, out str_op);
                if (Convert.ToInt32(str_op) > 0)
                {
                    //duplicate record found
                    return (int)Fendetec.Util.glberror.Enumerrorcodes.ASSOCIATION_DUPLICATE;
                }

                // Only the row with the loaded association_id is updated.
                str_sqlupdate = " update " + obj_db.configdb + "wf_def_associations " + obj_db.rowlock + " set association_name=N'" + str_name.Replace("'", "''") + "',confirm_msg=N'" + str_confirmmsg.Replace("'", "''") + "',asoc_definitionid='" + str_asoctedDefId.Replace("'", "''") + "', param_mapping=" + int_paramMapping + ",activity_id='" + str_activityId.Replace("'", "''") + "',creator='" + int_creator + "',def_status =" + int_defstatus + ",custom_status=N'" + (str_customstatus ?? "").Replace("'", "''") + "' where association_id='" + id.Replace("'", "''") + "'";
                int_actionresult = obj_db.Execute(str_sqlupdate);
                if (int_actionresult != 0)
                {
                    return int_actionresult;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.association.edit", str_sqlupdate);
                throw;
            }
            return int_actionresult;
        }
        /// <summary>
        /// Deletes the loaded association and its child rows in dependency order: initiators, then
        /// parameter mappings, then the association row. Each step must return 0 for the next to
        /// run. A failure stops the sequence and returns that code, leaving the later rows in
        /// place.
        /// </summary>
        public int delete()
        {
            int int_actionresult = -1;
            string str_sqldelete = "";
            try
            {
                //check if the record is loaded into the app memory
                if (!ifexists)
                {
                    return (int)glberror.Enumerrorcodes.ASSOCIATION_DOES_NOT_EXIST;
                }

                //delete initiators
                int_actionresult = deleteInitiators();
                if (int_actionresult != 0)
                {
                    return int_actionresult;
                }
                //delete parameters
                int_actionresult = delAssociationParameters();
                if (int_actionresult != 0)
                {
                    return int_actionresult;
                }
                //delete record
                str_sqldelete = "delete from " + obj_db.configdb + "wf_def_associations " + obj_db.rowlock + " where association_id='" + id + "'";
                int_actionresult = obj_db.Execute(str_sqldelete);
                if (int_actionresult != 0)
                {
                    return int_actionresult;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.association.delete", str_sqldelete);
                throw;
            }
            return int_actionresult;
        }
        /// <summary>
        /// Lists the parameters of the associated definition that a mapping can fill, each paired
        /// with the mapping stored for this association, if any. The out parameter shadows the
        /// obj_dataset field, so the loaded row is untouched. Only processes with access_type 1 and
        /// parameters with parameter_type 1 and ismultiple 0 qualify. The left outer join gives a
        /// null assoc_param for a parameter not yet mapped.
        /// </summary>
        public int mappedParameters(out DataSet obj_dataset)
        {
            obj_dataset = null;
            int int_actionresult = -1;
            string str_sqlselect = "";
            try
            {
                str_sqlselect = "  select wf_definition_parameter.parameter_id,wf_def_assoc_param.assoc_param";
                str_sqlselect += "   from " + obj_db.configdb + "wf_definition_parameter wf_definition_parameter " + obj_db.nolock;
                str_sqlselect += "  inner join " + obj_db.configdb + "wf_definition_process wf_definition_process " + obj_db.nolock + " on wf_definition_process.definition_id='" + associatedDefID + "' ";
                str_sqlselect += "  and wf_definition_process.process_id=wf_definition_parameter.process_id   ";
                str_sqlselect += " and wf_definition_process.access_type=1 and wf_definition_parameter.parameter_type=1   ";
                str_sqlselect += " and ismultiple=0   ";
                str_sqlselect += "  left outer join " + obj_db.configdb + "wf_def_assoc_param wf_def_assoc_param " + obj_db.nolock + " ";
                str_sqlselect += " on wf_def_assoc_param.association_id='" + id + "'  ";
                str_sqlselect += "  and wf_definition_parameter.parameter_id=wf_def_assoc_param.parameter_id ";

                
                int_actionresult = obj_db.GetDataSet(str_sqlselect, out obj_dataset);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.association.mappedParameters", str_sqlselect);
                throw;
            }

            return int_actionresult;
        }
        /// <summary>
        /// This function will return the associated process activities
        /// </summary>
        public int loadAssociatedActivity(string str_templateid, out DataSet obj_actDataset)
        {
            int int_actionresult = -1;
            string str_sqlselect = "";
            obj_actDataset = null;
            try
            {

                str_sqlselect = "select activity_id,activity_name from " + obj_db.configdb + "wf_definition_activity wf_definition_activity " + obj_db.nolock + " where process_id=(select process_id from " + obj_db.configdb + "wf_definition_process wf_definition_process " + obj_db.nolock + " where definition_id='" + (str_templateid ?? "").Replace("'", "''") + "' and access_type=1)";
                int_actionresult = obj_db.GetDataSet(str_sqlselect, out obj_actDataset);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.association.loadAssociatedActivity", str_sqlselect);
                throw;
            }
            return int_actionresult;

        }
        /// <summary>
        /// This function will delete all parameters stored in wf_def_assoc_param
        /// </summary>
        public int delAssociationParameters()
        {
            int int_actionresult = -1;
            string str_sqldel = "";
            try
            {
                str_sqldel = "delete from " + obj_db.configdb + "wf_def_assoc_param " + obj_db.rowlock + "where association_id='" + id + "'";
                int_actionresult = obj_db.Execute(str_sqldel);
                if (int_actionresult != 0)
                {
                    return int_actionresult;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.association.delAssociationParameters", str_sqldel);
                throw;
            }
            return int_actionresult;
        }
        /// <summary>
        /// This function will add parameters if mapped to wf_def_assoc_param
        /// </summary>
        public int addAssociationParameters(string str_defparameterid, string str_assocdefparameterid)
        {
            int int_actionresult = 0;
            string str_sqlselect = "";
            try
            {
                str_sqlselect = "insert into " + obj_db.configdb + "wf_def_assoc_param "+ obj_db.rowlock +"(association_id,parameter_id,assoc_param) values ('" + id + "',N'" + (str_defparameterid ?? "").Replace("'", "''") + "',N'" + (str_assocdefparameterid ?? "").Replace("'", "''") + "')";
                int_actionresult = obj_db.Execute(str_sqlselect);
                if (int_actionresult != 0)
                {
                    return int_actionresult;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.association.addAssociationParameters", str_sqlselect);
                throw;
            }

            return int_actionresult;
        }
        /// <summary>
        /// This function will delete initiators
        /// </summary>
        public int deleteInitiators()
        {
            int int_actionresult;
            string str_sqldelete = "";
            int_actionresult = -1;

            try
            {

                //check if the record is loaded into the app memory
                if (!ifexists)
                {
                    return (int)glberror.Enumerrorcodes.ASSOCIATION_DOES_NOT_EXIST;
                }
                //delete participant
                str_sqldelete = "delete from " + obj_db.configdb + "wf_association_initiators " + obj_db.rowlock + " where association_id = '" + id + "' ";
                int_actionresult = obj_db.Execute(str_sqldelete);
                if (int_actionresult != 0)
                {
                    return int_actionresult;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.association.deleteInitiators", str_sqldelete);
            }
            return int_actionresult;
        }

        /// <summary>
        /// Runs a caller-built SQL statement as given and returns the Execute code. An exception is
        /// logged with the statement and not rethrown, and the method then returns -1.
        /// </summary>
        public int addparticipant(string str_sqlinsert)
        {
            int int_actionresult = -1;
            try
            {
                int_actionresult = obj_db.Execute(str_sqlinsert);
                if (int_actionresult != 0)
                {
                    return int_actionresult;
                }
            }
            catch (Exception ex)
            {
                //log the error
                obj_db.logerror(ex, "Fendetec.Workflow.association.addparticipant", str_sqlinsert);
            }
            return int_actionresult;

        }

        /// <summary>
        /// Replaces the initiators of the loaded association with those listed in str_xml. The
        /// existing rows are deleted first, outside the try, and that result is ignored. Any
        /// exception, including a missing attribute, is logged twice, and the method returns -1
        /// after any earlier items have already been inserted.
        /// </summary>
        public int saveDefinitionInitiators(string str_xml)
        {
            XmlNode obj_currnode;
            XmlNodeList obj_rowlist;
            XmlDocument obj_xmldoc = new XmlDataDocument();

            string str_usertype;
            string str_participant = "";
            string str_sqlinsert;
            int int_actionresult = -1;

            deleteInitiators();
            string str_columnsname, str_columnsval, str_primarykeyvalue;
            string str_sqllst;
            usermodulelist obj_module = new Security.usermodulelist();
            try
            {
                obj_module.db = obj_db;
                obj_module.loggedinuser = obj_user;
                // getmodules fills items. Their order fixes the order of the extra columns, and
                // the same collection is enumerated again for each row so the values line up with
                // the column list.
                obj_module.getmodules();
                System.Collections.ICollection obj_modulelist = obj_module.items;
                // Each module adds its columnprimary as an extra column, and every item element
                // must carry an attribute of that same name.
                str_sqllst = "Insert into " + obj_db.configdb + "wf_association_initiators " + obj_db.rowlock + " (association_id,user_group_id,user_type,instance_id";
                if (obj_modulelist != null)
                {
                    foreach (Security.usermodules obj_item in obj_modulelist)
                    {
                        str_sqllst += "," + obj_item.columnprimary;
                    }
                }
                str_sqllst += ",tenant_id) values ";
                // A null resolver keeps the parser from fetching external DTDs or entities that
                // the XML refers to.
                obj_xmldoc.XmlResolver = null;
                obj_xmldoc.LoadXml(str_xml);
                // Expects a root items element with item children. Any other shape yields no nodes
                // and nothing is inserted, but the delete above has already run.
                obj_rowlist = obj_xmldoc.SelectNodes("items/item");  //get the main node
                if (obj_rowlist.Count > 0)
                {
                    for (int int_index = 0; int_index < obj_rowlist.Count; int_index++)
                    {
                        obj_currnode = obj_rowlist.Item(int_index);

                        // Each row gets its own generated value for instance_id, seeded by the
                        // user's user_kid.
                        str_primarykeyvalue = glbfunctions.getuniquenumber(obj_user.user_kid);
                        str_usertype = obj_currnode.Attributes["type"].Value;
                        str_participant = obj_currnode.Attributes["value"].Value;

                        // Example: for association A1, an item with type="1", value="G7" and, for
                        // one module whose columnprimary is X, X="D2" gives ('A1','G7','1','<new
                        // number>','D2','<tenantid>').
                        str_columnsval = "('" + id.Replace("'", "''") + "','" + str_participant.Replace("'", "''") + "','" + str_usertype.Replace("'", "''") + "',";
                        str_columnsval += "'" + str_primarykeyvalue + "'";
                        if (obj_modulelist != null)
                        {
                            foreach (usermodules obj_item in obj_modulelist)
                            {
                                str_columnsval += ",'" + obj_currnode.Attributes[obj_item.columnprimary].Value.Replace("'", "''") + "'";
                            }
                        }
                        str_columnsval += ",'"+obj_db.tenantid+"')";

                        str_sqlinsert = str_sqllst + str_columnsval;

                        //initiator
                        if (str_participant != "")
                        {
                            int_actionresult = addparticipant(str_sqlinsert);

                        }
                    }
                }
                // Disposes the module list on success and sets obj_module to null so the finally
                // block does not dispose it again.
                obj_modulelist = null;
                obj_module.Dispose();
                obj_module = null;
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                obj_db.logerror(ex, "Fendetec.Workflow.association.saveDefinitionInitiators", "");
                int_actionresult = -1;
            }
            finally
            {
                // obj_module is still set here only when an exception skipped the dispose above.
                if (obj_module != null)
                {
                    obj_module.Dispose();
                }
                obj_module = null;
                obj_currnode = null;
                obj_rowlist = null;
                obj_xmldoc = null;

            }
            return int_actionresult;

        }
        #region Disposable
        /// <summary>
        /// Only an explicit Dispose (disposedStatus true) disposes the cached DataSet and drops the
        /// references. The finalizer path does nothing, since managed objects may already have been
        /// finalized. IsDisposed is set only on the explicit path.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    //Free the child objects
                    obj_user = null;
                    obj_db = null;
                    if (obj_dataset != null)
                    {
                        obj_dataset.Dispose();
                    }
                    obj_dataset = null;
                    IsDisposed = true;
                }
            }
        }
        public void Dispose()
        {
            Dispose(true);
            // Cleanup is already done, so the finalizer is skipped.
            GC.SuppressFinalize(this);
        }
        ~association()
        {
            Dispose(false);
        }
        #endregion
    }
    /// <summary>
    /// An ordered collection of association objects, filled by getitems(string). Each element owns
    /// a one-row copy of its result row and shares the list's db and user.
    /// </summary>
    public class associationlist : System.Collections.CollectionBase, IDisposable
    {
        Fendetec.Util.karomidb obj_db;
        Fendetec.Security.user obj_user;
        private bool IsDisposed = false;
        public Fendetec.Util.karomidb db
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
        public Fendetec.Security.user loggedinuser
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
        public associationlist()
        {
        }

        /// <summary>
        /// Returns the index at which the item was added.
        /// </summary>
        public int Add(association item)
        {
            return List.Add(item);
        }
        public void Remove(definition item)
        {
            List.Remove(item);
        }
        public bool Contains(definition item)
        {
            return List.Contains(item);
        }
        public int IndexOf(definition item)
        {
            return List.IndexOf(item);
        }
        public void CopyTo(definition[] array, int index)
        {
            List.CopyTo(array, index);
        }


        public association this[int index]
        {
            get
            {
                return (association)List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        /// <summary>
        /// Exposes the underlying list as an ICollection. Enumerating it yields association
        /// objects.
        /// </summary>
        public System.Collections.ICollection items
        {
            get
            {
                return List;
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Appends to this list one association per row whose name contains str_search, without
        /// clearing existing items. It passes an empty definition id, so the filter is
        /// definition_id=''. A non-zero query code is returned and nothing is added. Exceptions are
        /// logged and not rethrown.
        /// </summary>
        public int getitems(string str_search)
        {
            DataSet obj_dataset = null;
            DataRow obj_row;
            association obj_item;
            int int_actionresult = -1;
            try
            {
                int_actionresult = getitems("", str_search, out obj_dataset);
                if (int_actionresult != 0)
                {
                    return int_actionresult;
                }
                if (obj_dataset.Tables[0].Rows.Count > 0)
                {
                    for (int int_index = 0; int_index < obj_dataset.Tables[0].Rows.Count; int_index++)
                    {
                        obj_item = new association();
                        obj_row = obj_dataset.Tables[0].Rows[int_index];
                        obj_item.db = obj_db;
                        obj_item.loggedinuser = obj_user;
                        // datarow copies the row into the item's own DataSet, which is why the
                        // shared set can be disposed below.
                        obj_item.datarow(ref obj_dataset, ref obj_row);
                        this.Add(obj_item);
                        obj_row = null;
                        obj_item = null;
                    }
                }
                // Setting the set to null here keeps the finally block from disposing it a second
                // time.
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }

            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.associationlist.getitems", "");
            }
            finally
            {
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }

            return int_actionresult;
        }

        /// <summary>
        /// Runs the list query for one definition and the current tenant, optionally filtered by a
        /// substring of association_name and sorted by name ascending. The caller owns the returned
        /// DataSet. An empty str_search adds no filter. A null one throws inside and is logged, and
        /// the method then returns -1.
        /// </summary>
        public int getitems(string str_definitionid, string str_search, out DataSet obj_dataset)
        {
            string str_sqlselect = "";
            string str_searchquery = "";
            int int_actionresult = -1;
            obj_dataset = null;

            try
            {
                if (str_search != "")
                {
                    // Example: the search O'Neil becomes like N'%O''Neil%', which matches any name
                    // containing O'Neil.
                    str_searchquery = " where ( association_name like N'%" + str_search.Replace("'", "''") + "%')";
                }
                //Single query executed for getting association table data,definition table name and assoc definition name in single query
                association obj_ass = new association();
                obj_ass.db = obj_db;
                obj_ass.loggedinuser = obj_user;
                // Unlike load, this query has no association_id filter. The tenant and definition
                // filters sit in the inner join's ON clause, and the search clause is appended
                // after the joins as a WHERE.
                str_sqlselect = " select " + obj_ass.selectedcolumns + " from " + obj_db.configdb + "wf_def_associations wf_def_associations " + obj_db.nolock + " inner join " + obj_db.configdb + "wf_definition a " + obj_db.nolock + " on wf_def_associations.tenant_id='" + obj_db.tenantid + "' and wf_def_associations.definition_id='" + (str_definitionid ?? "").Replace("'", "''") + "' and wf_def_associations.definition_id=a.definition_id left outer join " + obj_db.configdb + "wf_definition b " + obj_db.nolock + " on wf_def_associations.asoc_definitionid=b.definition_id ";
                if (str_searchquery != "")
                {
                    str_sqlselect += str_searchquery;
                }
                str_sqlselect += " order by wf_def_associations.association_name asc  ";
                obj_ass.Dispose();
                obj_ass = null;
                int_actionresult = obj_db.GetDataSet(str_sqlselect, out obj_dataset);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.associationlist.getitems", str_sqlselect);
            }
            return int_actionresult;
        }
        /// <summary>
        /// Removes items from the end backwards so that the remaining indexes stay valid. It only
        /// removes them from the list and does not call Dispose on them.
        /// </summary>
        private void disposechilds()
        {

            if (List.Count > 0)
            {
                if (List.Count > 0)
                {
                    for (int int_index = List.Count - 1; int_index >= 0; int_index--)
                    {
                        List.Remove(List[int_index]);
                    }
                }
            }
        }
        #region Disposable
        /// <summary>
        /// As in association, only explicit disposal clears the items and drops the db and user
        /// references.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    //Free the child objects

                    disposechilds();
                    obj_user = null;
                    obj_db = null;
                    IsDisposed = true;
                }
            }
        }
        ~associationlist()
        {
            Dispose(false);
        }
        #endregion
    }

    /// <summary>
    /// Holds only db and loggedinuser. setreadonly uses the two private move helpers to restore
    /// protected parts of a submitted form from an older copy.
    /// </summary>
    public class checkdbparemeter : System.IDisposable
    {
        Fendetec.Util.karomidb obj_db;
        Fendetec.Security.user obj_user;
        private bool IsDisposed = false;
        public Fendetec.Util.karomidb db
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
        public Fendetec.Security.user loggedinuser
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
        /// Replaces row int_index of a repeating element in the new document with the same row from
        /// the old document, keeping it in front of row int_index+1. Nothing changes if the old
        /// document lacks that row. Errors are logged and swallowed, which can leave the document
        /// partly changed.
        /// </summary>
        private void moverepeatrowelement(ref XmlDocument obj_xmldoc, ref XmlDocument obj_existdoc, string str_formname, string str_elementid, int int_index)
        {
            try
            {
                // The paths are built by concatenating the form name, element name and index. A
                // quote in the form name breaks the XPath, and the method ends in the catch.
                XmlNode obj_exist = obj_existdoc.SelectSingleNode("//instance[@id='" + str_formname + "']/" + str_elementid + "/row[@id='" + int_index + "']");
                if (obj_exist != null)
                {
                    XmlNode obj_existparentnode = obj_xmldoc.SelectSingleNode("//instance[@id='" + str_formname + "']/" + str_elementid);
                    XmlNode obj_moverow = obj_xmldoc.SelectSingleNode("//instance[@id='" + str_formname + "']/" + str_elementid + "/row[@id='" + int_index + "']");
                    // The following row is captured before the removal so the restored row can be
                    // put back in its original slot.
                    XmlNode obj_currentnextnode = obj_xmldoc.SelectSingleNode("//instance[@id='" + str_formname + "']/" + str_elementid + "/row[@id='" + (int_index + 1) + "']");
                    if (obj_moverow != null)
                    {
                        obj_moverow.ParentNode.RemoveChild(obj_moverow);
                    }
                    obj_moverow = null;
                    XmlNode obj_appendedno = null;
                    xmlutil.appendnode(null, obj_existparentnode, obj_exist, out obj_appendedno);
                    // This lookup expects appendnode to have added a row with the same id under
                    // the parent. The original row was removed above, so only the added one can
                    // match.
                    XmlNode obj_appnode = obj_xmldoc.SelectSingleNode("//instance[@id='" + str_formname + "']/" + str_elementid + "/row[@id='" + (int_index) + "']");
                    // With no next row, obj_currentnextnode is null and InsertBefore appends at
                    // the end, which keeps the last row last.
                    obj_existparentnode.InsertBefore(obj_appnode, obj_currentnextnode);
                    obj_appnode = null;
                    obj_appendedno = null;
                    obj_currentnextnode = null;
                    obj_existparentnode = null;
                }
                obj_exist = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Workflow4wrapper.moverepeatrowelement", "");
            }
        }
        /// <summary>
        /// Replaces a direct child element of a form instance in the new document with the old
        /// document's version, placed through appendnode under the instance. Nothing changes if the
        /// old document lacks that element. Errors are logged and swallowed.
        /// </summary>
        private void movenormalelement(ref XmlDocument obj_xmldoc, ref XmlDocument obj_existdoc, string str_formname, string str_elementid)
        {
            try
            {
                XmlNode obj_exist = obj_existdoc.SelectSingleNode("//instance[@id='" + str_formname + "']/" + str_elementid);
                if (obj_exist != null)
                {
                    XmlNode obj_existparentnode = obj_xmldoc.SelectSingleNode("//instance[@id='" + str_formname + "']");
                    XmlNode obj_moverow = obj_xmldoc.SelectSingleNode("//instance[@id='" + str_formname + "']/" + str_elementid);
                    if (obj_moverow != null)
                    {
                        obj_moverow.ParentNode.RemoveChild(obj_moverow);
                    }
                    obj_moverow = null;
                    XmlNode obj_appendedno = null;
                    xmlutil.appendnode(null, obj_existparentnode, obj_exist, out obj_appendedno);
                    obj_appendedno = null;
                    obj_existparentnode = null;
                    obj_moverow = null;
                }
                obj_exist = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Workflow4wrapper.movenormalelement", "");
            }
        }

        /// <summary>
        /// Takes the submitted form XML and the previously saved XML, copies the old version back
        /// for each read-only element, and returns the merged XML. Read-only elements come from
        /// obj_dbreadonly rows naming form_name and element_id, and from nodes marked
        /// dontupdate='1'. The markers are only processed when obj_dbreadonly has at least one row.
        /// The out value starts as the unchanged input.
        /// </summary>
        public void setreadonly(DataSet obj_dbreadonly, string str_formxml, string str_oldxml, out string str_updatedxml)
        {
            str_updatedxml = str_formxml;
            string str_form = "";
            string str_element = "";
            XmlDocument obj_xml = null;
            XmlDocument obj_oldxml = null;
            try
            {
                //get the readonly set for this form
                if (obj_dbreadonly != null)
                {
                    if (obj_dbreadonly.Tables[0].Rows.Count > 0)
                    {
                        obj_xml = new XmlDocument();
                        obj_xml.XmlResolver = null;
                        obj_xml.LoadXml(str_formxml);
                        obj_oldxml = new XmlDocument();
                        obj_oldxml.XmlResolver = null;
                        obj_oldxml.LoadXml(str_oldxml);
                        //get all non repeat row elemnts

                        for (int int_index = 0; int_index < obj_dbreadonly.Tables[0].Rows.Count; int_index++)
                        {
                            str_form = obj_dbreadonly.Tables[0].Rows[int_index]["form_name"].ToString();
                            str_element = obj_dbreadonly.Tables[0].Rows[int_index]["element_id"].ToString();
                            movenormalelement(ref obj_xml, ref obj_oldxml, str_form, str_element);
                        }


                        // Matches any element, at any depth, whose dontupdate attribute equals 1.
                        XmlNodeList obj_xmllist = obj_xml.SelectNodes("//*[@dontupdate[.='1']]");
                        string str_form1;
                        int id;
                        if (obj_xmllist != null)
                        {
                            if (obj_xmllist.Count > 0)
                            {
                                str_form1 = "";
                                id = 0;
                                foreach (XmlNode obj_node in obj_xmllist)
                                {
                                    XmlNode obj_parentnode = obj_node.ParentNode;

                                    // A marked element directly under an instance is a plain field
                                    // and is restored whole. A marked row is a repeat-table row:
                                    // it is restored by its numeric id, taking the form id from
                                    // the instance two levels up. Marked nodes elsewhere are
                                    // ignored.
                                    if (obj_parentnode.Name == "instance")
                                    {
                                        str_form1 = obj_parentnode.Attributes["id"].Value;
                                        movenormalelement(ref obj_xml, ref obj_oldxml, str_form1, obj_node.Name);
                                    }
                                    else if (obj_node.Name == "row")
                                    {
                                        str_form1 = obj_node.ParentNode.ParentNode.Attributes["id"].Value;
                                        string str_index = obj_node.Attributes["id"].Value;
                                        string str_element1 = obj_node.ParentNode.Name;
                                        // A non-numeric row id maps to -1 and the row is skipped.
                                        // For example, id='3' restores row 3, while id='x' does
                                        // nothing.
                                        if (!int.TryParse(str_index, out id))
                                        {
                                            id = -1;
                                        }
                                        if (id > -1)
                                        {
                                            moverepeatrowelement(ref obj_xml, ref obj_oldxml, str_form1, str_element1, id);
                                        }
                                    }
                                    obj_parentnode = null;
                                }

                            }
                        }
                        obj_xmllist = null;
                        // The XML is serialized only after all the moves. An exception earlier
                        // leaves the out value as the submitted XML.
                        str_updatedxml = obj_xml.OuterXml;

                        obj_xml = null;
                        obj_oldxml = null;
                    }
                }

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.checkdbparemeter.setreadonly", "");
            }
        }

        #region Disposable
        /// <summary>
        /// Explicit disposal only clears the db and user references; nothing else is held.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    //Free the child objects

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
        ~checkdbparemeter()
        {
            Dispose(false);
        }
        #endregion
    }
}
