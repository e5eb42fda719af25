/*
 * Reads and writes artwork field metadata for one tenant through a shared database helper. It
 * answers three questions: which fields act as smart tags for a form version, which fields are
 * mandatory, and which fields each user shows in list, viewer and tile displays per document type.
 * Each public method builds SQL text, runs it through the db helper and passes back the helper's
 * status code, with its results in out parameters. The code treats 0 as success; other codes and
 * any caught exceptions are logged through errorlogger. Display writes go through
 * InsertSelectedDisplayField, and InsertDefaultDisplayField chains an existence check, a
 * primary-user lookup, field linking and three display-type writes. Reads join the stored rows
 * back into comma-separated field and position strings, grouped by document type.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Fendetec.Security;
using Fendetec.Util;
using System.Collections.Generic;
namespace Fendetec.Artwork
{ 
	/// <summary>
	/// Callers must assign db before calling any query method, because every one of them reads the
	/// helper's datadb, nolock, rowlock, sessiondb or tenantid while building its SQL text.
	/// </summary>
	public  class artworkmetadata
	{
		///<summary>
		///object for the class Fendetec.Util.karomidb
		///</summary>
		private karomidb obj_db;
		///<summary>
		///object for security(Default)
		///</summary>
		private user obj_loggedinuser;
		/// <summary>
		/// Set to true by the first Dispose(true) call and read only by the guard inside
		/// Dispose(bool).
		/// </summary>
		private bool IsDisposed;
	
        /// <summary>
        /// Leaves both helper fields null; they are filled only through the db and loggedinuser
        /// properties.
        /// </summary>
        public artworkmetadata()
		{}
		///<summary>
		///retreive and update db object
		///</summary>
		public karomidb db
		{
			// Until a helper is assigned this returns null, and each query method then fails
			// inside its try block, logs the exception and returns -1.
			get
			{
				return obj_db;
			}
			set
			{
				obj_db=value;
			}
		}

		///<summary>
		///retreive and update loggedinuser object
		///</summary>
		public user loggedinuser 
		{
			get
			{
				return obj_loggedinuser;
			}
			set
			{
				obj_loggedinuser=value;
			}
		}

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal; for example,
        /// O'Neil becomes O''Neil. A null value stays null, and C# concatenation then inserts it as
        /// empty text.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Method used to get all smart tags of a form version
        /// </summary>
        /// <param name="formVersionId"></param>
        /// <param name="smartTag"></param>
        /// <returns></returns>
        public int GetAllSmartTag(string formVersionId,out List < SmartTag > smartTag)
        {        
            // Starting at -1 means an exception thrown before the first query returns -1 rather
            // than a success code.
            int result = -1;
            // The list is created before the try block, so callers always receive a non-null list;
            // after an early failure it may hold only the rows gathered up to that point.
            smartTag = new List<SmartTag>();
            DataSet ds = null;            
            string smarttype=String.Empty;
            try
            {
                // Joins the form version's parameters to the field master by display name. Only
                // names linked to a smart-tag field for the helper's tenant, or names of system
                // fields, are kept; the union inside the IN subquery merges those two sets.
                string strquery = "select dataset_id, form_parameter.display_name, element_id, " +
                "element_type,parameter_datatype ,artwork_fieldsmaster.keyname,artwork_fieldsmaster.field_type,artwork_fieldsmaster.field_id,artwork_fieldsmaster.solr_fieldname from " + obj_db.datadb + "form_parameter " +
                " inner join " + obj_db.datadb + "artwork_fieldsmaster " + obj_db.nolock + "" +
                " on " +
                " form_parameter.display_name=artwork_fieldsmaster.display_name " +
                " where form_version_id='" + EscapeSql(formVersionId) + "' and " +
                " form_parameter.display_name in (select distinct artwork_fieldsmaster.display_name from " + obj_db.datadb + "artwork_fieldsmaster " + obj_db.nolock + "" +
                " inner join " + obj_db.datadb + "artwork_smarttagfields " + obj_db.nolock + "" +
                " on artwork_fieldsmaster.field_id=artwork_smarttagfields.fields" +
                " and artwork_smarttagfields.tenant_id='" + obj_db.tenantid + "' union " +
                " select artwork_fieldsmaster.display_name from " + obj_db.datadb + "artwork_fieldsmaster " + obj_db.nolock + ""+ 
                " where artwork_fieldsmaster.field_type ='system_field' )";
              
                // The code of this query decides the path: 0 lets the rows be read, and any other
                // value is logged and returned with an empty list.
                result = obj_db.GetDataSet(strquery, out ds);
                if (result == 0)
                {
                    // A successful query with no rows still returns 0, leaving the list empty.
                    if (ds != null && ds.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                        {
                            SmartTag smartTagObj = new SmartTag();  
                            string strIsMandatoryField = string.Empty; 
                            string strMandatoryQuery = string.Empty;
                            smartTagObj.Name = ds.Tables[0].Rows[i]["element_id"].ToString();
                            smartTagObj.DisplayName = ds.Tables[0].Rows[i]["display_name"].ToString();
                            smartTagObj.solrfield = ds.Tables[0].Rows[i]["solr_fieldname"].ToString();
                            smartTagObj.fieldId = ds.Tables[0].Rows[i]["field_id"].ToString();
                            smartTagObj.fieldType = ds.Tables[0].Rows[i]["field_type"].ToString();
                           
                            // System fields keep their mandatory flag in the master table, while
                            // other fields take it from the tenant's row in the link table, so the
                            // table this lookup reads depends on the field type.
                            if (smartTagObj.fieldType == "system_field")
                            {
                                strMandatoryQuery="select ismandatoryfield from artwork_fieldsmaster where field_id='"+EscapeSql(smartTagObj.fieldId)+"'";
                            }
                            else
                            {
                                strMandatoryQuery = "select ismandatoryfield from artwork_smarttagfields where fields='" + EscapeSql(smartTagObj.fieldId) + "' and tenant_id='"+obj_db.tenantid+"'";                           
                            }
                            // Each row costs one extra query. The first lookup that fails stops
                            // the loop and returns its code, leaving the rows already added in
                            // smartTag.
                            result = obj_db.GetSingleValue(strMandatoryQuery, 0, out strIsMandatoryField);
                            if (result != 0)
                            {
                                errorlogger.logmessage("GetAllSmartTag Getting Mandatory query :" + result.ToString());
                                return result;
                            }
                            // Only the exact lowercase text "true" marks a field mandatory;
                            // "True", "1" or an empty value all give false.
                            if(strIsMandatoryField == "true")
                            {
                                smartTagObj.isMandatory = true;
                            }
                            else
                            {
                                smartTagObj.isMandatory = false;
                            }
                            // When parameter_datatype equals the numeric value of
                            // enumFormDataType.Date written as text, the tag type becomes
                            // "datetime"; every other row takes element_type unchanged.
                            if (ds.Tables[0].Rows[i]["parameter_datatype"].ToString() == ((int)enumFormDataType.Date).ToString())
                                {
                                    smarttype = "datetime";
                                }
                                else
                                {
                                    smarttype = ds.Tables[0].Rows[i]["element_type"].ToString();
                                }
                                smartTagObj.Type = smarttype;
                                smartTag.Add(smartTagObj);
                            
                        }
                    }                    
                }
                else
                {
                    errorlogger.logmessage("GetAllSmartTag :" + result.ToString());
                    return result;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, and the method returns whatever value
                // result held when it was thrown.
                errorlogger.logerror(ex);
            }            
            return result;
        }
        /// <summary>
        /// To get all the custom extracted fieldnames(smarttag fields match with form smarttag fields)
        /// </summary>
        /// <param name="mandatoryFields"></param>
        /// <returns></returns>
        public int GetAllCustomFields(out List<SmartTag> mandatoryFields)
        {
            // Every field linked to the tenant in the link table is read, whatever its own
            // mandatory flag, yet each item is marked isMandatory. Name comes from
            // smarttag_fieldname here, while GetAllSmartTag takes it from element_id.
            int result = -1;
            mandatoryFields = new List<SmartTag>();
            DataSet ds = null;
            
            try
            {
                string query = "select  artwork_fieldsmaster.display_name,artwork_fieldsmaster.smarttag_fieldname,artwork_fieldsmaster.keyname,"
                               + "artwork_fieldsmaster.field_type,artwork_fieldsmaster.field_id,artwork_fieldsmaster.solr_fieldname from " + obj_db.datadb + " artwork_fieldsmaster " + obj_db.nolock + ""
                               + " join artwork_smarttagfields on artwork_fieldsmaster.field_id=artwork_smarttagfields.fields"
                               + " where artwork_smarttagfields.tenant_id='"+obj_db.tenantid+"'";

                // A non-zero code is logged and returned; on 0 each row becomes one SmartTag, in
                // the order the query returns them.
                result = obj_db.GetDataSet(query, out ds);
                if (result == 0)
                {
                    if (ds != null && ds.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                        {
                            SmartTag mandatoryFieldsObj = new SmartTag();
                            mandatoryFieldsObj.Name = ds.Tables[0].Rows[i]["smarttag_fieldname"].ToString();
                            mandatoryFieldsObj.isMandatory = true;
                            mandatoryFieldsObj.solrfield = ds.Tables[0].Rows[i]["solr_fieldname"].ToString();
                            mandatoryFieldsObj.DisplayName = ds.Tables[0].Rows[i]["display_name"].ToString();
                            mandatoryFieldsObj.fieldId = ds.Tables[0].Rows[i]["field_id"].ToString();
                            mandatoryFieldsObj.fieldType = ds.Tables[0].Rows[i]["field_type"].ToString();
                            mandatoryFields.Add(mandatoryFieldsObj);
                        }
                    }
                }
                else
                {
                    errorlogger.logmessage("GetCustomMandatoryFields:" + result.ToString());
                    return result;
                }
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
            }
            return result;
        }


        /// <summary>
        /// Counts the tenant's rows in the link table. count stays 0 when the query fails or
        /// returns text that is not an integer, so callers need the return code to tell a failure
        /// from an empty set.
        /// </summary>
        public int GetCountofAllCustomFields(out int count)
        {
            int result = -1;
            string strcount = string.Empty;
            count = 0;
            try
            {
                string query = "select count(*) from " + obj_db.datadb + " artwork_smarttagfields " + obj_db.nolock + "" +
                               "  where artwork_smarttagfields.tenant_id='" + obj_db.tenantid + "'"; 

                result = obj_db.GetSingleValue(query, 0, out strcount);
                if (result == 0)
                {
                    // TryParse leaves count at 0 when the text cannot be parsed, while the method
                    // still returns the query's 0.
                    int.TryParse(strcount, out count);
                }
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
            }
            return result;
        }
        /// <summary>
        /// I use to get Keyvalue based on the field id 
        /// </summary>
        /// <param name="fieldId"></param>
        /// <param name="keyName"></param>
        /// <returns></returns>
        public int GetKeyValue(string fieldId, out string keyName)
        {
            // keyName stays empty unless the lookup returns 0 with non-empty text, so a blank
            // keyname and a successful query that finds nothing both give an empty string with
            // code 0.
            int result = -1;            
            keyName = string.Empty;
            try
            {
                string mainresult=string.Empty;
                string query = "select  artwork_fieldsmaster.keyname from " + obj_db.datadb + " artwork_fieldsmaster " + obj_db.nolock + " where artwork_fieldsmaster.field_id='"+EscapeSql(fieldId)+"'";
              
              
                result = obj_db.GetSingleValue(query, 0, out mainresult);
               
                if (result == 0)
                {
                    // This guard keeps keyName an empty string rather than null when the helper
                    // hands back null.
                    if(mainresult!=null && mainresult!="")
                    {
                        keyName = mainresult;
                    }

                }
                else
                {
                    errorlogger.logmessage("GetCustomMandatoryFields:" + result.ToString());
                    return result;
                }
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
            }
            return result;
        
        
        }
        /// <summary>
        /// Method used to get all system mandatory fields
        /// </summary>
        /// <param name="mandatoryFields"></param>
        /// <returns></returns>
        public int GetSystemMandatoryFields(out List<SmartTag> mandatoryFields)
        {
            // Unlike the custom lookups, this reads the master table alone with no tenant filter,
            // so the same system fields come back for every tenant.
            int result = -1;            
            mandatoryFields = new List<SmartTag>();
            DataSet ds = null;            
            try
            {
                string query = "select  artwork_fieldsmaster.display_name,artwork_fieldsmaster.smarttag_fieldname,artwork_fieldsmaster.keyname,artwork_fieldsmaster.field_type,artwork_fieldsmaster.field_id,"
                                + "artwork_fieldsmaster.solr_fieldname from " + obj_db.datadb + " artwork_fieldsmaster " + obj_db.nolock + "" 
                                + "where artwork_fieldsmaster.field_type='system_field' and artwork_fieldsmaster.ismandatoryfield='true'";
                
                // Each matching row becomes a SmartTag marked mandatory; a failing query returns
                // its code with the list empty.
                result = obj_db.GetDataSet(query, out ds);
                if (result == 0)
                {
                    if (ds != null && ds.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                        {
                            SmartTag mandatoryFieldsObj = new SmartTag();
                            mandatoryFieldsObj.Name = ds.Tables[0].Rows[i]["smarttag_fieldname"].ToString();
                            mandatoryFieldsObj.isMandatory = true;
                            mandatoryFieldsObj.solrfield = ds.Tables[0].Rows[i]["solr_fieldname"].ToString();
                            mandatoryFieldsObj.DisplayName = ds.Tables[0].Rows[i]["display_name"].ToString();  
                            mandatoryFieldsObj.fieldId = ds.Tables[0].Rows[i]["field_id"].ToString();
                            mandatoryFieldsObj.fieldType = ds.Tables[0].Rows[i]["field_type"].ToString();                            
                            mandatoryFields.Add(mandatoryFieldsObj);
                        }
                    }                    
                }
                else
                {
                    errorlogger.logmessage("GetSystemMandatoryFields:" + result.ToString());
                    return result;
                }
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
            }
            return result;
        }
        /// <summary>
        /// To get all the custom extracted mandatory fields(smarttag fields match with form smarttag fields)
        /// </summary>
        /// <param name="mandatoryFields"></param>
        /// <returns></returns>
        public int GetCustomMandatoryFields(out List<SmartTag> mandatoryFields)
        {
            // Filters on the mandatory flag stored in the tenant's link-table row, not the flag in
            // the master table.
            int result = -1;
            mandatoryFields = new List<SmartTag>();
            DataSet ds = null;
            try
            {
                string query = "select  artwork_fieldsmaster.display_name,artwork_fieldsmaster.smarttag_fieldname,artwork_fieldsmaster.keyname,"
                               + "artwork_fieldsmaster.field_type,artwork_fieldsmaster.field_id,artwork_fieldsmaster.solr_fieldname from " + obj_db.datadb + " artwork_fieldsmaster " + obj_db.nolock + ""
                               + " join artwork_smarttagfields on artwork_fieldsmaster.field_id=artwork_smarttagfields.fields"
                               + " where artwork_smarttagfields.ismandatoryfield='true' and artwork_smarttagfields.tenant_id='" + obj_db.tenantid + "'";

                // The failure path logs and returns the code; on success every row is copied with
                // isMandatory set to true.
                result = obj_db.GetDataSet(query, out ds);
                if (result == 0)
                {
                    if (ds != null && ds.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                        {                            
                            SmartTag mandatoryFieldsObj = new SmartTag();
                            mandatoryFieldsObj.Name = ds.Tables[0].Rows[i]["smarttag_fieldname"].ToString();
                            mandatoryFieldsObj.isMandatory = true;
                            mandatoryFieldsObj.solrfield = ds.Tables[0].Rows[i]["solr_fieldname"].ToString();
                            mandatoryFieldsObj.DisplayName = ds.Tables[0].Rows[i]["display_name"].ToString();
                            mandatoryFieldsObj.fieldId = ds.Tables[0].Rows[i]["field_id"].ToString();
                            mandatoryFieldsObj.fieldType = ds.Tables[0].Rows[i]["field_type"].ToString();   
                            mandatoryFields.Add(mandatoryFieldsObj);
                        }
                    }                    
                }
                else
                {
                    errorlogger.logmessage("GetCustomMandatoryFields:" + result.ToString());
                    return result;
                }
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
            }
            return result;
        }
        /// <summary>
        /// To get all the (system+customextracted)mandatory fields
        /// </summary>
        /// <param name="mandatoryFields"></param>
        /// <returns></returns>
        public int GetAllMandatoryFields(out List<SmartTag> mandatoryFields)
        {
            // Builds one list with system fields first and custom fields after; no duplicates are
            // removed, so a field returned by both lookups appears twice.
            int result = -1;            
            mandatoryFields = new List<SmartTag>();
            List<SmartTag> systemMandatoryFields = new List<SmartTag>();
            List<SmartTag> customMandatoryFields = new List<SmartTag>();      
            try
            {
                // If the system lookup fails, its code is returned before the custom lookup runs,
                // and mandatoryFields stays empty.
                result = GetSystemMandatoryFields(out systemMandatoryFields);
                if (result == 0)
                {
                    foreach (var systemfields in systemMandatoryFields)
                    {
                        mandatoryFields.Add(systemfields);
                    }
                }
                else
                {
                    errorlogger.logmessage("GetAllMandatoryFields GetSystemMandatoryFields:" + result.ToString());
                    return result;
                }

                // A failure here returns its code while the system fields already sit in
                // mandatoryFields.
                result = GetCustomMandatoryFields(out customMandatoryFields);
                if (result == 0)
                {
                    foreach (var customfields in customMandatoryFields)
                    {
                        mandatoryFields.Add(customfields);
                    }
                }
                else
                {
                    errorlogger.logmessage("GetAllMandatoryFields GetCustomMandatoryFields:" + result.ToString());
                    return result;
                }
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
            }
            return result;
        }


        /// <summary>
        /// Writes one display row per field, per position and per document type for the user and
        /// display type. An existing row at the same slot is updated in place instead of a second
        /// row being inserted.
        /// </summary>
        public int InsertSelectedDisplayField(string userKid, List<string> documentTypeList, string smarttagfields, string position, string tenantId, string displayType)
        {
            // With an empty documentTypeList no write runs, and -1 comes back even when the counts
            // match.
            int result = -1;
            try
            {
                // The two comma lists pair up by index, field i going to position i; for example,
                // "1,3" with "1,2" places field 1 at position 1 and field 3 at position 2.
                string[] displayFields = smarttagfields.Split(',');
                string[] displayPositions = position.Split(',');
                int iDiplayName = displayFields.Length;
                int iDiplayPos = displayPositions.Length;             
                // Lists of different lengths are rejected before any write, returning -1.
                if (iDiplayName == iDiplayPos)
                {
                    // The pair count must also fit the display type, as
                    // MatchDisplayTypeCountandSmtagCount decides: two pairs for tileview and six
                    // for listview or viewer.
                    if (MatchDisplayTypeCountandSmtagCount(iDiplayName, displayType))
                    {
                        for (int srind = 0; srind < iDiplayName; srind++)
                        {
                            foreach (string doctypeid in documentTypeList)
                            {
                                bool isAlreadyExist;
                                // The slot is identified by user, position, tenant, display type
                                // and document type, but not by field id. Writing a different
                                // field to an occupied slot therefore takes the update branch and
                                // replaces the field.
                                result = IsAlreadyExist(userKid, doctypeid, displayFields[srind], displayPositions[srind], tenantId, displayType, out isAlreadyExist);
                                if (!isAlreadyExist)
                                {
                                    string query = "insert into " + obj_db.datadb + "artwork_displayfields " + obj_db.rowlock + "" +
                                        "(userkid,documenttypeid,smarttag_fieldid,position,tenantid,displaytype) values('" + EscapeSql(userKid) + "','" + EscapeSql(doctypeid) + "'"
                                        + ",'" + EscapeSql(displayFields[srind]) + "','" + EscapeSql(displayPositions[srind]) + "','" + EscapeSql(tenantId) + "','" + EscapeSql(displayType) + "')";
                                    // result is overwritten by each write, so the method returns
                                    // the code of the last insert or update, and the loop carries
                                    // on past earlier codes.
                                    result = obj_db.Execute(query);
                                }
                                else
                                {
                                    // Only smarttag_fieldid changes; the WHERE clause repeats the
                                    // same slot keys the existence check counted.
                                    string query = "update " + obj_db.datadb + " artwork_displayfields " + obj_db.rowlock + " set smarttag_fieldid='"+EscapeSql(displayFields[srind])+"' where userkid='" + EscapeSql(userKid) + "' and position='" + EscapeSql(displayPositions[srind]) + "'"
                                                   + " and tenantid='" + EscapeSql(tenantId) + "' and displaytype='" + EscapeSql(displayType) + "' and documenttypeid='"+EscapeSql(doctypeid)+"'";
                                    result = obj_db.Execute(query);
                                }
                            }
                        }
                    }
                    else
                    {
                        errorlogger.logmessage("InsertSelectedDisplayField: Type and Count Mismatch");
                        return result;
                    }
                }
                else
                {
                    errorlogger.logmessage("InsertSelectedDisplayField: Count Mismatch");
                    return result;                    
                }
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                return result;
            }
            return result;
        }


        /// <summary>
        /// Seeds default display rows for a tenant once. It stores them under document type "ALL"
        /// for the tenant's primary user, covering the listview, viewer and tileview layouts.
        /// </summary>
        public int InsertDefaultDisplayField(string tenantId)
        {
            int result = -1;
            DataSet ds = new DataSet();
            string primaryUserKid = string.Empty;
            string smarttagFields;
            List<string> documentTypeList = new List<string>();
            try
            {
                // Six field ids, one for each of the six positions that listview and viewer
                // require; tileview below gets its own two-id list.
                smarttagFields = "1,23,3,6,21,34";
                bool isExists=false;
                // Any existing "ALL" display row for the tenant makes the method return 0 without
                // writing anything, so repeated calls do not duplicate the defaults.
                result = DefaultDisplayField_Exists(tenantId, out isExists);
                if (result == 0)
                {
                    if (!isExists)
                    {
                        documentTypeList.Add("ALL");
                        // The primary user's kid becomes the owner of every default row; any
                        // non-zero code stops the seeding before a write.
                        result = GetPrimaryUserKid(out primaryUserKid);
                        if (result != 0)
                        {
                            errorlogger.logmessage("InsertDefaultDisplayField" + result.ToString());
                            return result;
                        }
                        // The six ids are linked to the tenant in the link table before the
                        // display rows are written, and a failure here stops all three display
                        // writes.
                        result = InsertDefaultSmarttagFields(tenantId, primaryUserKid, smarttagFields);
                        if (result != 0)
                        {
                            errorlogger.logmessage("InsertDefaultDisplayField" + result.ToString());
                            return result;
                        }
                        //tileview,listview,viewer
                        result = InsertSelectedDisplayField(primaryUserKid, documentTypeList, smarttagFields, "1,2,3,4,5,6", tenantId, "listview");
                        if (result != 0)
                        {
                            errorlogger.logmessage("InsertDefaultDisplayField" + result.ToString());
                            return result;
                        }
                        result = InsertSelectedDisplayField(primaryUserKid, documentTypeList, smarttagFields, "1,2,3,4,5,6", tenantId, "viewer");
                        if (result != 0)
                        {
                            errorlogger.logmessage("InsertDefaultDisplayField" + result.ToString());
                            return result;
                        }
                        // Tileview takes two ids at two positions, which matches the two-pair rule
                        // for that type.
                        result = InsertSelectedDisplayField(primaryUserKid, documentTypeList, "1,3", "1,2", tenantId, "tileview");
                        if (result != 0)
                        {
                            errorlogger.logmessage("InsertDefaultDisplayField" + result.ToString());
                            return result;
                        }
                    }
                }               
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                return result;
            }
            return result;
        }

        /// <summary>
        /// To check whether  we inserted default display fields or not
        /// </summary>
        /// <param name="tenantId"></param>
        /// <param name="isExists"></param>
        /// <returns></returns>
        private int DefaultDisplayField_Exists(string tenantId, out  bool isExists)
        {
            // isExists becomes true only when the query returns 0 with a count above zero; a
            // failed query leaves it false and returns the failure code.
            int result = -1;
            isExists = false;
            string strcount = string.Empty;
            int count = 0;

            try
            {
                // Only rows whose documenttypeid is "ALL" count, so display rows stored for
                // specific document types do not mark the defaults as present.
                string query = "select count(*) from " + obj_db.datadb + " artwork_displayfields " + obj_db.nolock + " where tenantid='" + EscapeSql(tenantId) + "' and "
                                + "documenttypeid='ALL'";
                result = obj_db.GetSingleValue(query, 0, out strcount);
                if (result == 0)
                {
                    int.TryParse(strcount, out count);
                    if (count > 0)
                    {
                        isExists = true;
                    }
                }
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                return result;
            }

            return result;
        }

        /// <summary>
        /// To get primary User kid
        /// </summary>
        /// <param name="userKid"></param>
        /// <returns></returns>
        private int GetPrimaryUserKid(out string userKid)
        {
            int result = -1;
            userKid = "";	
            try
            {
                // Reads from the session database rather than datadb, and filters by the helper's
                // own tenantid instead of a parameter, selecting the row whose kusertype is 1.
                string query = "select user_kid from " + obj_db.sessiondb + "portal_user " + obj_db.nolock + " where tenant_id='" + obj_db.tenantid.Replace("'", "''") + "' and kusertype=1";  
                result = obj_db.GetSingleValue(query, 0, out userKid);
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
            }
            return result;
        }

        /// <summary>
        /// To insert default Smarttag Fields
        /// </summary>
        /// <param name="tenantId"></param>
        /// <param name="primaryUserKid"></param>
        /// <param name="smarttagFields"></param>
        /// <returns></returns>
        private int InsertDefaultSmarttagFields(string tenantId, string primaryUserKid, string smarttagFields)
        {
            // Links each id that the tenant does not yet have in the link table. New rows get the
            // text 'false' for both flags and the database clock for addeddate; existing links are
            // left as they are.
            int result = -1;
            try
            {
                string[] smartTagFieldIds = smarttagFields.Split(',');
                for (int iLoop = 0; iLoop < smartTagFieldIds.Length; iLoop++)
                {
                    string countRecord = string.Empty;
                    int iCount = 0;
                    string selQuery = "select count(*) from " + obj_db.datadb + " artwork_smarttagfields " + obj_db.nolock + " where tenant_id='" + EscapeSql(tenantId) + "' and fields='" + EscapeSql(smartTagFieldIds[iLoop]) + "'";
                    // A count that cannot be parsed leaves iCount at 0, so that id is sent to the
                    // insert branch.
                    result = obj_db.GetSingleValue(selQuery, 0, out countRecord);
                    int.TryParse(countRecord, out iCount);

                    if (iCount == 0)
                    {
                        string insQuery = "insert into " + obj_db.datadb + " artwork_smarttagfields " + obj_db.rowlock + " " +
                                          "(tenant_id,fields,addedby,addeddate,ismandatoryfield,isdisplayfield) values('" + obj_db.tenantid + "','" + EscapeSql(smartTagFieldIds[iLoop]) + "',"
                                            + "'" + EscapeSql(primaryUserKid) + "', getdate(),'false','false')";
                        // result reflects the last query run: the final insert, or the final count
                        // when the last id was already linked.
                        result = obj_db.Execute(insQuery);
                    }
                }
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
            }
            return result;
        }

        /// <summary>
        /// I use to get the active document types
        /// </summary>
        /// <returns></returns>
        public int GetAllDocumentType(out DataSet docTypeDs)
        {
            // Reads active file types from a fixed table name with no datadb prefix and no tenant
            // filter, aliasing the columns to docTypeid, docType and docTypeLang for callers.
            int result = -1;
            docTypeDs=new DataSet();
            try
            {
                string query = "select filetype_id as docTypeid,filetype as docType,key_name as docTypeLang from f_artwork_filetype_v1 where filetype_status='Active'";

                    result = obj_db.GetDataSet(query, out docTypeDs);                                
                
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                return result;                
            }
            return result;
        }

        /// <summary>
        /// To Remove Display Field
        /// </summary>
        /// <param name="documentTypeList"></param>
        /// <param name="smarttagfields"></param>
        /// <param name="position"></param>
        /// <param name="tenantId"></param>
        /// <param name="displayType"></param>
        /// <returns></returns>
        public int RemoveDisplayField(string userKid, List<string> documentTypeList, string smarttagfields, string position, string tenantId, string displayType)
        {
            // Deletes display rows that match every key, field id included, so a slot whose field
            // has changed since the lists were built is left untouched.
            int result = -1;
            string query = string.Empty;
            try
            {
                string[] displayFields = smarttagfields.Split(',');
                string[] displayPositions = position.Split(',');

                int iDiplayName = displayFields.Length;
                int iDiplayPos = displayPositions.Length;                
                
                // Uses the same pairing and per-type count rules as InsertSelectedDisplayField,
                // but a mismatch returns -1 without a log entry.
                if (iDiplayName == iDiplayPos && MatchDisplayTypeCountandSmtagCount(iDiplayPos, displayType))
                {
                    for (int srind = 0; srind < iDiplayPos; srind++)
                    {   
                        foreach (string doctypeid in documentTypeList)
                        {
                            query = "delete from " + obj_db.datadb + "artwork_displayfields " + obj_db.rowlock + " where documenttypeid='" + EscapeSql(doctypeid) + "' and position='" + EscapeSql(displayPositions[srind]) + "'" +
                                            " and smarttag_fieldid='" + EscapeSql(displayFields[srind]) + "' and userKid='" + EscapeSql(userKid) + "' and tenantid='" + EscapeSql(tenantId) + "' and displaytype='" + EscapeSql(displayType) + "'";
                            // Like the insert path, only the code of the last delete is returned,
                            // and an empty documentTypeList leaves -1.
                            result = obj_db.Execute(query);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                return result;
            }
            return result;
        }


        /// <summary>
        /// Checks that a pair count fits a display type. Tileview needs 2, listview and viewer need
        /// 6, and null, empty or any other type gives false; for example, a count of 6 with
        /// tileview returns false.
        /// </summary>
        private bool MatchDisplayTypeCountandSmtagCount(int count, string displayType)
        {
            bool isMatch = false;
            try
            {
                if (displayType != null && displayType != "")
                {
                    switch (displayType)
                    {
                        case "tileview":
                            {
                                if (count == 2)
                                {
                                    isMatch = true;
                                }
                                break;
                            }
                        case "listview":
                            {
                                if (count == 6)
                                {
                                    isMatch = true;
                                }
                                break;
                            }
                        case "viewer":
                            {
                                if (count == 6)
                                {
                                    isMatch = true;
                                }
                                break;
                            }
                        default:
                            {
                                isMatch = false;
                                break;
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                return isMatch;
            }

            return isMatch;
        }

        /// <summary>
        /// Counts display rows at one slot, keyed without the field id, and reports true for any
        /// count other than zero.
        /// </summary>
        private int IsAlreadyExist(string userKid, string documentType, string smartTagFieldId, string position, string tenantId, string displayType, out bool isAlreadyExist)
        {
            isAlreadyExist = false;
            string countResult = string.Empty;
            string query = string.Empty;
            int result = -1;

            try
            {
                query = "select count(*) as displayFieldCount from " + obj_db.datadb + " artwork_displayfields " +
                           obj_db.nolock + " where userkid='" + EscapeSql(userKid) + "' and position='" + EscapeSql(position) + "' and tenantid='" + EscapeSql(tenantId) + "' and displaytype='" + EscapeSql(displayType) + "'" +
                           " and documenttypeid='" + EscapeSql(documentType) + "'";
                result = obj_db.GetSingleValue(query, 0, out countResult);
                if (result == 0)
                {
                    // int.Parse throws on text that is not an integer. The catch then returns
                    // result, which still holds 0 from the query, with isAlreadyExist left false.
                    if (int.Parse(countResult) != 0)
                    {
                        isAlreadyExist = true;
                    }
                }
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                return result;
            }
            return result;
        }

        /// <summary>
        /// To check presence of smarttagfieldid
        /// </summary>
        /// <param name="userKid"></param>
        /// <param name="tenantId"></param>
        /// <param name="displayType"></param>
        /// <param name="isDuplicateExist"></param>
        /// <returns></returns>
        private int DuplicateCheck(string userKid, string documentType, string smartTagFieldId, string tenantId, string displayType, out bool isDuplicateExist)
        {
            // Reports whether smartTagFieldId equals any entry in the stored field list exactly;
            // for example, "3" matches in "1,3,6" but not in "13".
            isDuplicateExist = false;            
            string smartTagFieldIds = string.Empty;
            string positions = string.Empty;   
            int result = -1;
            int duplicateCount = 0;

            try
            {
                result = GetDisplayFields(userKid, documentType, tenantId, displayType, out smartTagFieldIds, out positions);
                if (result == 0)
                {
                    // When no rows are stored, the list is empty text and Split yields one empty
                    // entry, so only an empty smartTagFieldId would count as a duplicate.
                    string[] smartTagFieldIdList = smartTagFieldIds.Split(',');
                    foreach (var id in smartTagFieldIdList)
                    {
                        if (id == smartTagFieldId)
                        {
                            duplicateCount++;
                        }
                    }

                    if (duplicateCount != 0)
                    {
                        isDuplicateExist = true;
                    }
                }
                else
                {
                    errorlogger.logmessage("GetDisplayFields:" + result.ToString());
                    return result;
                }
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                return result;
            }
            return result;
        }
        /// <summary>
        /// I use to Get the user's DisplayFields based on the document type
        /// </summary>
        /// <param name="userKid"></param>
        /// <param name="documentType"></param>
        /// <param name="tenantId"></param>
        /// <param name="displayType"></param>
        /// <param name="smartTagFieldId"></param>
        /// <param name="position"></param>
        /// <returns></returns>
        public int GetDisplayFields(string userKid, string documentType, string tenantId, string displayType, out string smartTagFieldId, out string position)
        {
            // Joins the user's rows for one document type and display type, in position order,
            // into two parallel comma lists. For example, rows (1, position 1) and (3, position 2)
            // give "1,3" and "1,2", the same shape that InsertSelectedDisplayField takes.
            int result = -1;
            smartTagFieldId = string.Empty;
            position=string.Empty;
            DataSet ds = new DataSet();
            
            try
            {
                string query = "select smarttag_fieldid ,position from " + obj_db.datadb + " artwork_displayfields " + obj_db.nolock + "" +
                                    " where userkid=? and tenantid='" + EscapeSql(tenantId) + "' and displaytype='" + EscapeSql(displayType) + "' and documenttypeid='" + EscapeSql(documentType) + "' order by position";
                // userkid is passed through dbparameters.getdataset as a bound value for the ?
                // placeholder, while the other filters are escaped literals in the text.
                result = dbparameters.getdataset(obj_db, query, out ds, userKid);
                if (result == 0)
                {
                    if (ds != null && ds.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                        {
                            // The empty check decides whether a separator is needed, so neither
                            // list starts with a comma.
                            if(smartTagFieldId==null || smartTagFieldId=="")
                            {
                                smartTagFieldId=ds.Tables[0].Rows[i]["smarttag_fieldid"].ToString();
                            }
                            else
                            {
                                smartTagFieldId = smartTagFieldId+"," + ds.Tables[0].Rows[i]["smarttag_fieldid"].ToString();
                            }

                            if (position == null || position == "")
                            {
                                position = ds.Tables[0].Rows[i]["position"].ToString();
                            }
                            else
                            {
                                position = position + "," + ds.Tables[0].Rows[i]["position"].ToString();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                return result;
            }
            return result;
        }




        /// <summary>
        /// Lists every document type the user has rows for under one display type. Types whose
        /// joined field and position strings are identical are merged into one DisplayField; for
        /// example, types A and B both holding "1,3" and "1,2" give one entry whose docTypeId holds
        /// A and B.
        /// </summary>
        public int GetDisplayFieldListByType(string userKid, string tenantId, string displayType, out List<DisplayField> displayFields)
        {
            int result = -1;
            displayFields = new List<DisplayField>();
            DataSet ds = null;
                       
            try
            {
                // Only distinct document types are read here; their field layouts are fetched one
                // at a time by GetDisplayFields below.
                string query = "select distinct documenttypeid from " + obj_db.datadb + " artwork_displayfields " + obj_db.nolock + " where userkid='" + EscapeSql(userKid) + "' and tenantid='" + EscapeSql(tenantId) + "' and displaytype='" + EscapeSql(displayType) + "'";
                result = obj_db.GetDataSet(query, out ds);
                
                if (ds != null && ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        string smartTagFieldIds = string.Empty;
                        string positions = string.Empty;
                        string docTypeId = ds.Tables[0].Rows[i]["documenttypeid"].ToString();

                        // A type whose fetch returns a non-zero code is skipped, and result then
                        // carries that code unless a later type succeeds.
                        result = GetDisplayFields(userKid, docTypeId, tenantId, displayType, out smartTagFieldIds, out positions);
                        
                        if (result == 0)
                        {
                            DisplayField displayField = new DisplayField();
                            if (displayFields.Count > 0)
                            {
                                int count1 = 0;
                                // Each existing entry whose strings match exactly receives this
                                // document type; count1 records whether any did.
                                foreach (DisplayField fieldsObj in displayFields)
                                {
                                    if (fieldsObj.fieldId == smartTagFieldIds && fieldsObj.position == positions)
                                    {
                                        fieldsObj.docTypeId.Add(docTypeId);
                                        count1++;
                                    }
                                }
                                // Only when no entry matched does the freshly built DisplayField
                                // join the list, starting a new group.
                                if (count1 == 0)
                                {
                                    displayField.docTypeId.Add(docTypeId);
                                    displayField.fieldId = smartTagFieldIds;
                                    displayField.position = positions;
                                    displayFields.Add(displayField);
                                }
                            }
                            else
                            {
                                displayField.docTypeId.Add(docTypeId);
                                displayField.fieldId = smartTagFieldIds;
                                displayField.position = positions;
                                displayFields.Add(displayField);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                return result;
            }
            return result;
        }

        /// <summary>
        /// position is 1-based: position 2 in "1,23,3" selects "23". A position above the list
        /// length leaves fieldId empty and the lookup runs with an empty id, while 0 or a negative
        /// value throws and returns -1 from the catch.
        /// </summary>
        public int GetDisplayFieldbyPosition(string smarttagfieldId, int position, out string fieldName,out string fieldDisplayName, out string fieldId)
        {
            int result = -1;            
            fieldId = string.Empty;
            fieldName=string.Empty;
            fieldDisplayName = string.Empty;
            DataSet ds = null;
            
            try
            {
                string[] fieldlistArry=smarttagfieldId.Split(',');
                int length= fieldlistArry.Length;
                if(position<=length)
                {
                    fieldId=fieldlistArry[position-1];
                }
                
                string query = "select smarttag_fieldname,display_name from " + obj_db.datadb + " artwork_fieldsmaster " + obj_db.nolock + " where field_id='" + EscapeSql(fieldId) + "'";
                result = obj_db.GetDataSet(query, out ds);
                // Only the first matching row is read; when none is found, both names stay empty
                // and the query's code is returned.
                if (ds != null && ds.Tables[0].Rows.Count > 0) 
                {
                     fieldName = ds.Tables[0].Rows[0]["smarttag_fieldname"].ToString();
                     fieldDisplayName = ds.Tables[0].Rows[0]["display_name"].ToString();
                }
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                return result;                
            }
            return result;
        }

        /// <summary>
        /// Returns one SmartTag per entry in the comma list, in the same order, so a list index
        /// matches a display position. An id of "0" gets an entry holding only fieldId and runs no
        /// query.
        /// </summary>
        public int GetDisplayFieldList(string smarttagfieldId,string formVersionId,out List<SmartTag> displayFieldList)
        {
            int result = -1;         
            displayFieldList = new List<SmartTag>();
            DataSet ds = null;            
            try
            {
                string[] smarttagField = smarttagfieldId.Split(',');
                int smarttagfieldIdcount = smarttagField.Length;
                for (int i = 0; i < smarttagfieldIdcount; i++)
                {  
                    SmartTag smartTagObj = new SmartTag();
                    smartTagObj.fieldId = smarttagField[i];
                    string smarttype = string.Empty;
                    if (smartTagObj.fieldId != "0")
                    {                        
                        string query = "select artwork_fieldsmaster.smarttag_fieldname,artwork_fieldsmaster.display_name,form_parameter.element_type,form_parameter.parameter_datatype from " + obj_db.datadb + "form_parameter " +
                        " inner join " + obj_db.datadb + "artwork_fieldsmaster " + obj_db.nolock + "" +
                        " on " +
                        " form_parameter.display_name=artwork_fieldsmaster.display_name " +
                        " where form_version_id='" + EscapeSql(formVersionId) + "' and field_id='" + EscapeSql(smartTagObj.fieldId) + "'";
                      
                        // When the field has no parameter in the form version, the entry keeps
                        // only its fieldId. result holds the code of the last query, so a list
                        // made only of "0" entries returns -1.
                        result = obj_db.GetDataSet(query, out ds);
                        if (ds != null && ds.Tables[0].Rows.Count >0)
                        {
                            smartTagObj.Name = ds.Tables[0].Rows[0]["smarttag_fieldname"].ToString();
                            smartTagObj.DisplayName = ds.Tables[0].Rows[0]["display_name"].ToString();

                            // Applies the same date rule as GetAllSmartTag: the Date enum value as
                            // text becomes "datetime", and anything else uses element_type.
                            if (ds.Tables[0].Rows[0]["parameter_datatype"].ToString() == ((int)enumFormDataType.Date).ToString())
                            {
                                smarttype = "datetime";
                            }
                            else
                            {
                                smarttype = ds.Tables[0].Rows[0]["element_type"].ToString();
                            }
                            smartTagObj.Type = smarttype;
                        }
                    }
                    displayFieldList.Add(smartTagObj);
                   
                    
                }  
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);               
                return result;
            }
            return result;
        }

        /// <summary>
        /// isDispField is true when any display row for the tenant uses this field id, across all
        /// users, document types and display types.
        /// </summary>
        public int IsDisplayField(string smarttagfieldId, string tenantId, out bool isDispField)
        {
            int result = -1;
            isDispField = false;
            string query = string.Empty;
            string countResult = string.Empty;
            int count = 0;

            try
            {
                query = "select count(*) as displayfield from " + obj_db.datadb + " artwork_displayfields " + obj_db.nolock + " where tenantid='" + EscapeSql(tenantId) + "' and smarttag_fieldid='" + EscapeSql(smarttagfieldId) + "'";
                result = obj_db.GetSingleValue(query, 0, out countResult);
                // Text that cannot be parsed leaves count at 0, so the flag stays false.
                int.TryParse(countResult, out count);
                if (count != 0)
                {
                    isDispField = true;
                }
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                return result;
            }
            return result;
        }

        /// <summary>
        /// Decides whether a field's display rows for the helper's tenant break a layout condition.
        /// A tileview row is reported at once. Otherwise listview document types and the viewer
        /// "ALL" type are checked for exactly five rows holding field id '0'.
        /// </summary>
        public int CheckDispFieldCondition(string smarttagfieldId, out DisplayFieldViolation violation)
        {
            int result = -1;
            string query = string.Empty;
            string countResult = string.Empty;
            DataSet displayTypeDs = new DataSet();
            violation = new DisplayFieldViolation();
            List<string> displayType = new List<string>();
            int listViewCount = 0;
            int viewerViewCount = 0;
            int listTypeCount=0;

            try
            {
                query = "select displaytype,documenttypeid from " + obj_db.datadb + " artwork_displayfields " + obj_db.nolock + " where tenantid='" + obj_db.tenantid + "' and smarttag_fieldid='" + EscapeSql(smarttagfieldId) + "'";
                result = obj_db.GetDataSet(query, out displayTypeDs);
                // When the first query fails, the block is skipped and its code is returned with
                // violation as constructed.
                if (result == 0 && displayTypeDs!=null)
                {
                    for (int i = 0; i < displayTypeDs.Tables[0].Rows.Count; i++)
                    {
                        // Any tileview row ends the scan immediately with the violation set to
                        // tileview, whatever the remaining rows hold.
                        if (displayTypeDs.Tables[0].Rows[i]["displaytype"].ToString() == "tileview")
                        {
                            violation.isConditionViolated = true;
                            violation.violatedType = displayTypeDs.Tables[0].Rows[i]["displaytype"].ToString();
                            return result;
                        }
                        else
                        {
                            if (displayTypeDs.Tables[0].Rows[i]["displaytype"].ToString() == "listview")
                            {
                                displayType.Add(displayTypeDs.Tables[0].Rows[i]["documenttypeid"].ToString());
                                listTypeCount++;
                            }
                            else
                            {
                                // Every row that is neither tileview nor listview, whether viewer
                                // or some other type, is counted here.
                                viewerViewCount++;
                            }
                        }
                    }
                    
                    // A field with no display rows at all reports "No Violation" without further
                    // queries.
                    if (listTypeCount == 0 && viewerViewCount == 0)
                    {
                        violation.isConditionViolated = false;
                        violation.violatedType = "No Violation";
                        return result;
                    }
                    if (listTypeCount != 0)
                    {                        
                        foreach (string type in displayType)
                        {
                            // Checks each listview document type in row order and stops at the
                            // first whose count of '0' rows is exactly 5; counts of 4 or 6 pass.
                            query = "select count(*) from " + obj_db.datadb + " artwork_displayfields " + obj_db.nolock + " where tenantid='" + obj_db.tenantid + "' and displaytype='listview' and documenttypeid='" + EscapeSql(type) + "' and smarttag_fieldid='0'";
                            result = obj_db.GetSingleValue(query, 0, out countResult);
                            if (result == 0)
                            {
                                int.TryParse(countResult, out listViewCount);
                                if (listViewCount == 5)
                                {
                                    violation.isConditionViolated = true;
                                    violation.violatedType = "listview";   
                                    return result;
                                }
                            }
                        }
                    }
                    if (viewerViewCount != 0)
                    {                        
                        // The viewer check looks only at document type "ALL", not at the document
                        // types of the viewer rows found above.
                        query = "select count(*) from " + obj_db.datadb + " artwork_displayfields " + obj_db.nolock + " where tenantid='" + obj_db.tenantid + "' and displaytype='viewer' and documenttypeid='ALL' and smarttag_fieldid='0'";

                        result = obj_db.GetSingleValue(query, 0, out countResult);
                        if (result == 0)
                        {
                            // listViewCount is reused to hold the viewer count; a non-zero code
                            // from this query skips the check and falls through to "No Violation".
                            int.TryParse(countResult, out listViewCount);
                            if (listViewCount == 5)
                            {
                                violation.isConditionViolated = true;
                                violation.violatedType = "viewer"; 
                                return result;
                            }
                        }
                    }
                    violation.isConditionViolated = false;
                    violation.violatedType = "No Violation";        
                    return result;
                }
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                return result;
            }
            return result;
        }
        #region Dispose
        /// <summary>
        /// There are no resources to release; an explicit Dispose only sets IsDisposed once, and
        /// the finalizer path passing false changes nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    IsDisposed = true;

                }
            }
        }

        public virtual void Dispose()
        {
            Dispose(true);
            // Stops the finalizer from running again after an explicit Dispose has already done
            // its work.
            GC.SuppressFinalize(this);
        }

        ~artworkmetadata()
        {
            // Passes false, so finalization leaves IsDisposed untouched.
            Dispose(false);
        }
        #endregion
    }
}
