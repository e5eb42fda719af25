using System;
using System.Data;
namespace Fendetec.Forms{
	/// <summary>
	/// Summary description for datasecurity.
	/// </summary>
	public class datasecurity:IDisposable
	{
		/// <summary>
		/// Wraps one access rule of a form version. The loaded rows sit in obj_dataset, and db and
		/// loggedinuser must be set before any database call.
		/// </summary>
		Fendetec.Util.karomidb obj_db=null;
		Fendetec.Security.user obj_user= null;
		DataSet obj_dataset=null;
		public  Fendetec.Util.karomidb db 
		{
			get {return obj_db;}
			set{obj_db =value;} 
		}
		/// <summary>
		///  logged in user
		/// </summary>
		public  Fendetec.Security.user loggedinuser 
		{
			get {return obj_user;}
			set{obj_user =value;} 
		}
		#region "populate"
		/// <summary>
		/// populate the current obj_dataset from the passed row and dataset: internal procedure
		/// </summary>
		/// <param name="obj_parentdataset">Populating Dataset</param>
		/// <param name="obj_row">Populating Datarow</param>
		internal void datarow(ref DataSet obj_parentdataset,ref DataRow obj_row)
		{
			// Clone copies the schema without rows, then ImportRow copies just this row, so the
			// object owns a one-row table apart from the parent dataset.
			obj_dataset =obj_parentdataset.Clone();
			obj_dataset.Tables[0].ImportRow( obj_row);
		}
		#endregion
		#region "properties"
		/// <summary>
		/// readonly: helps us to get the columns accessed while loading with the loadbytype,load,getitemsbyitemid
		/// </summary> 
		public string selectedcolumns
		{
			get 
			{
				// Getters read by position: 0 security_id, 1 security_name, 2 sec_type, 7
				// created_by. Reordering these columns changes what id, name, type and creator
				// return.
				return "form_data_secmaster.security_id,form_data_secmaster.security_name,form_data_secmaster.sec_type," + 
						 "  portal_user.user_lastname,"+
						"form_data_secmaster.created_date created_date,form_data_secmaster.form_version_id,sec_type,form_data_secmaster.created_by,form_data_secmaster.sec_action";
			}
		}
		/// <summary>
		///  checks if obj_dataset has rows or not
		/// </summary> 
		public bool ifexists
		{
			get 
			{
				// Every getter and write method checks this first. Only row 0 is ever read, even
				// when loadbytype returns several rules.
				if (obj_dataset!=null && obj_dataset.Tables[0].Rows.Count>0)
				{return true;}
				return false;
			}
		}
		#endregion
		#region "Datafunctions"
		/// <summary>
		/// loads the rows in the obj_dataset by form versionid and type, call the dataset property to get the dataset
		/// </summary>
		/// <param name="str_formversionid">Form Versionid</param>
		/// <param name="int_type">Type of security (1:Create,2:Update)</param>
		/// <returns>
		///       0 if successfull
		///       </returns>
		public  int loadbytype(string str_formversionid,int int_type)
		{
			string str_sql="";
			int ret= -1;
			try
			{
				// Replaces obj_dataset. A form version can hold several rules of one type, and the
				// getters see only the first. A null form version id throws here, whereas load
				// treats null as empty.
				str_sql=" select form_data_secmaster.security_id,form_data_secmaster.security_name,form_data_secmaster.sec_type,form_data_secmaster.sec_action " +
						"from " + obj_db.datadb + "form_data_secmaster form_data_secmaster "+ obj_db.nolock +
						" where form_data_secmaster.form_version_id='" + str_formversionid.Replace("'","''") + "' and sec_type=" + int_type + " and tenant_id='" + obj_db.tenantid + "'";
				ret =obj_db.GetDataSet(str_sql ,out obj_dataset);
			}
			catch(System.Exception e)
			{
				obj_db.logerror(e,"Fendetec.Forms.datasecurity.load",str_sql);
				throw;
			}
			return ret;
		}
		/// <summary>
		/// loads the rows in the obj_dataset by security id, call the dataset property to get the dataset
		/// </summary>
		/// <param name="str_securityid">security Id</param>
		/// <returns>
		///       0 if successfull
		///       </returns>
		public  int load(string str_securityid)
		{
			string str_sql="";
			int ret= -1;
			try
			{
				// A null id is sent as an empty string instead of throwing.
				str_sql=" select form_data_secmaster.security_id,form_data_secmaster.security_name,form_data_secmaster.sec_type,form_data_secmaster.sec_action" +
						" from " + obj_db.datadb + "form_data_secmaster form_data_secmaster "+ obj_db.nolock + 
						" where form_data_secmaster.security_id='" + (str_securityid ?? "").Replace("'","''") + "' and tenant_id='" + obj_db.tenantid + "'";
				ret =obj_db.GetDataSet(str_sql ,out obj_dataset);
			}
			catch(System.Exception e)
			{
				obj_db.logerror(e,"Fendetec.Forms.datasecurity.load",str_sql);
				throw;
			}
			return ret;
		}
		#endregion
		#region "metadata properties"
		/// <summary>
		/// returns the security id (key)
		/// </summary> 
		public  string id 
		{
			get 
			{	
				if (ifexists)
				return obj_dataset.Tables[0].Rows[0][0].ToString();
				return null;
			}
		}
		/// <summary>
		/// returns the sec name
		/// </summary> 
		public string name 
		{
			get 
			{	
				if (ifexists)
					return obj_dataset.Tables[0].Rows[0][1].ToString();
				return null;
			}
		}
		/// <summary>
		/// returns the sec type
		/// </summary> 
		public string type 
		{
			get 
			{	
				if (ifexists)
					return obj_dataset.Tables[0].Rows[0][2].ToString();
				return null;
			}
		}
		/// <summary>
		/// returns the sec action
		/// </summary> 
		public int action 
		{
			get 
			{	
				if (ifexists)
				{
					int sec_action = 0;
					// DBNull or non-numeric text parses to 0, so 0 means either nothing is loaded
					// or the action is unreadable.
					int.TryParse(obj_dataset.Tables[0].Rows[0]["sec_action"].ToString(), out sec_action);
					return sec_action;
				}
				return 0;
			}
		}

		/// <summary>
		/// returns the creator username (key) - read only
		/// </summary> 
		public string creator 
		{
			get 
			{	
				// Position 7 is created_by only in the selectedcolumns order. Rows loaded by load
				// or loadbytype have four columns, so this getter returns null unless the row was
				// taken from the list query.
				if (ifexists && obj_dataset.Tables[0].Columns.Count>7)
					return obj_dataset.Tables[0].Rows[0][7].ToString();
				return null;
			}
		}
		#endregion
		#region "Crud"
		/// <summary>
		/// Saves the new security rule, properties must be set before calling this method
		/// </summary>
		/// <param name="security_name">security name</param>
		/// <param name="form_versionid">Form versionid</param>
		/// <param name="cr_by">created by</param>
		/// <param name="int_sectype">security type, 1:create, 2:update</param>
		/// <param name="str_securityid">Passes in  a new security id ,don't load</param>
		/// <param name="obj_result">Out param: created object reference</param>
		/// <returns> 
		/// 0 if successfull
		///		non zero: if not 
		///	Localstrings returned:
		///		172254:invalid name
		///		172255:invalid form version id
		///		172256:invalid created by
		///</returns>
		public int add(string security_name,string form_versionid,string cr_by,int int_sectype,string str_securityid,int int_secaction,out datasecurity obj_result)
		{
			string str_sql="";
			obj_result=null;
			int ret=-1;
			try
			{
				// Inputs are checked before any SQL, so a bad value returns its code with nothing
				// inserted.
				if (!Fendetec.Util.glbfunctions.ValidateParameter(security_name,true,true,true,30)){return 172254;}//invalid name
				if (!Fendetec.Util.glbfunctions.ValidateParameter(form_versionid,true,true,true,30)){return 172255;}//invalid form version id
				if (!Fendetec.Util.glbfunctions.ValidateParameter(cr_by,true,true,true,30)){return 172256;}//invalid created by
				
                // A null security id is stored as an empty string. created_date comes from the
                // database server's getdate().
                str_sql = "insert into  " + obj_db.datadb + "form_data_secmaster " + obj_db.rowlock + " (security_id,security_name,form_version_id,created_by,created_date,sec_type,sec_action,tenant_id) " +
                          "values('" + (str_securityid ?? "").Replace("'", "''") + "','" + security_name.Replace("'", "''") + "','" + (form_versionid ?? "").Replace("'", "''") + "','" + cr_by.Replace("'", "''") + "' ,getdate()," + int_sectype + "," + int_secaction + ",'" + obj_db.tenantid + "')";
				ret=obj_db.Execute(str_sql);
				if (ret!=0) {return ret;}
				
				// The result is a fresh object reloaded by id, so it carries what the table holds
				// rather than the arguments. It shares this object's db and user.
				obj_result=new datasecurity();
				obj_result.loggedinuser =obj_user;
				obj_result.db =obj_db;
				ret =obj_result.load(str_securityid);
				if (ret!=0) {return ret;}
				if (obj_result.ifexists)
					ret=0;
			}
			catch(System.Exception e)
			{
				obj_db.logerror(e,"Fendetec.Forms.datasecurity.add",str_sql);
				ret=-1;
				throw;
			}	
			return ret;
		}
		/// <summary>
		/// Saves the new security rule, properties must be set before calling this method
		/// </summary>
		/// <param name="security_name">security name</param>
		/// <param name="form_versionid">Form versionid</param>
		/// <param name="cr_by">created by</param>
		/// <param name="int_sectype">security type, 1:create, 2:update</param>
		/// <param name="obj_result">Out param: created object reference</param>
		/// <returns> 
		/// 0 if successfull
		///		non zero: if not 
		///	Localstrings returned:
		///		172254:invalid name
		///		172255:invalid form version id
		///		172256:invalid created by
		///</returns>
		public int add(string security_name,string form_versionid,string cr_by,int int_sectype,int int_secaction,out datasecurity obj_result)
		{
			int ret=-1;
			obj_result=null;
			try
			{
				// The new id is derived from the logged-in user's user_kid, so loggedinuser must
				// be set.
				string str_id=Fendetec.Util.glbfunctions.getuniquenumber(obj_user.user_kid);
				ret=add(security_name,form_versionid,cr_by,int_sectype,str_id,int_secaction,out obj_result);
			}
			catch(System.Exception e)
			{
				obj_db.logerror(e,"Fendetec.Forms.datasecurity.add","");
				ret=-1;
				throw;
			}
			return ret;
		}
		/// <summary>
		/// Saves the new rules for parameter, object id must be set before calling this method
		/// </summary>
		/// <param name="str_parameterid">Parameter Id</param>
		/// <param name="str_cond_operator">Condition type</param>
		/// <param name="str_cond_variable">Condition between(,),on,above,below</param>
		/// <param name="str_andor">And/Or</param>
		/// <param name="int_order">Order of condition</param>		
		/// <param name="str_customcondtion">Goes like 'on',Customers.CustomerName,>=,Current_date</param>
		/// <param name="int_isdefault">Default or custom</param>
		/// <param name="str_condsql">Condition</param>
		/// <param name="int_condtype">Context/Normal</param>
		/// <param name="map_id">Parameter object id</param>
		/// <returns> 
		/// 0 if successfull
		///		non zero: if not 
		///	Localstrings returned:
		///		172258:Insert Error 
		///</returns>
		public int adddataparameter(string str_parameterid,string str_cond_operator,string str_cond_variable,string str_andor,int int_order,string str_customcondtion,int int_isdefault, string str_condsql,int int_condtype,string map_id)
		{
            string str_sql = "";
            int ret = -1;
            try
            {
                // Only the parameter id is validated. A null in any other text argument throws
                // inside the try.
                if (!Fendetec.Util.glbfunctions.ValidateParameter(str_parameterid, true, true, true, 30)) { return 172258; }
                // id comes from the loaded row, so the rule must be loaded first. Text columns go
                // as N'' Unicode literals; security_id and map_id do not.
                str_sql = "Insert into " + obj_db.datadb + "form_data_secparam " + obj_db.rowlock + " (security_id,parameter_id,condition_type,condition_text,condition_extend,condition_order,cond_exttype,isdefault,cond_sql,cond_type,map_id,tenant_id) " +
                            "Values ('" + id + "',N'" + str_parameterid.Replace("'", "''") + "',N'" + str_cond_operator.Replace("'", "''") + "',N'" + str_cond_variable.Replace("'", "''") + "',N'" + str_andor.Replace("'", "''") + "'," + int_order + ",N'" + str_customcondtion.Replace("'", "''") + "'," + int_isdefault + ",N'" + str_condsql.Replace("'", "''") + "'," + int_condtype + ",'" + map_id.Replace("'", "''") + "','" + obj_db.tenantid + "')";
                ret = obj_db.Execute(str_sql);
                if (ret != 0)
                {
                    return ret;
                }
            }
            catch (System.Exception e)
            {
                // Unlike the other writers, failures here are logged and reported as -1 instead of
                // rethrown.
                obj_db.logerror(e, "Fendetec.Forms.datasecurity.adddataparameter", str_sql);
            }
			return ret;
		}
		/// <summary>
		/// Edits the security rule, properties must be set before calling this method
		/// </summary>
		/// <param name="security_name">security name</param>
		/// <returns> 
		/// 0 if successfull
		///		non zero: if not 
		///	Localstrings returned:
		///		172254:invalid name
		///</returns>
		public int edit(string security_name,int int_secaction)
		{
			string str_sql="";
			int ret=-1;
			try
			{
				if (!ifexists) {return 172259;}//object is not loaded
				if (!Fendetec.Util.glbfunctions.ValidateParameter(security_name,true,true,true,30)){return 172254;}//invalid name
				// Only the name and action change. obj_dataset is not refreshed, so name and
				// action return the old values until the rule is loaded again.
				str_sql="update " + obj_db.datadb +"form_data_secmaster " + obj_db.rowlock +" set security_name='"+security_name.Replace("'","''")+"',sec_action=" + int_secaction + " where security_id='" +id + "' and tenant_id='" + obj_db.tenantid + "'";
				ret=obj_db.Execute(str_sql);
			}
			catch(System.Exception e)
			{
				obj_db.logerror(e,"Fendetec.Forms.datasecurity.edit",str_sql);
				ret=-1;
				throw;
			}	
			return ret;
		}
		/// <summary>
		/// deletes the form data security
		/// </summary>
		/// <returns> 
		/// 0 if successfull
		///		non zero: if not 
		///</returns>
		public int delete()
		{
			string str_sql="";
			int ret=-1;
			try
			{
				if (!ifexists) {return 172259;}//object is not loaded
				
				//deleting the params
				str_sql="delete from " + obj_db.datadb +"form_data_secparam " + obj_db.rowlock + " where security_id='" + id + "' and tenant_id='" + obj_db.tenantid + "' ";
				// Child rows in form_data_secparam and form_data_secuser go before the master row.
				// A non-zero result stops the sequence, with the earlier deletes already applied.
				ret= obj_db.Execute(str_sql);
				if (ret!=0) {return ret;}

				//deleting the users
				str_sql="delete from " + obj_db.datadb +"form_data_secuser " + obj_db.rowlock + " where security_id='" + id + "' and tenant_id='" + obj_db.tenantid + "'";
				ret= obj_db.Execute(str_sql);
				if (ret!=0) {return ret;}
				//deleting the master row
				str_sql="delete from " + obj_db.datadb +"form_data_secmaster " + obj_db.rowlock + " where security_id='" + id + "' and tenant_id='" + obj_db.tenantid + "'";
				// The loaded row stays in obj_dataset, so ifexists is still true after this.
				ret=obj_db.Execute(str_sql);
				if (ret!=0) {return ret;}
			}
			catch(System.Exception e)
			{
				obj_db.logerror(e,"Fendetec.Forms.datasecurity.delete",str_sql);
				ret=-1;
				throw;
			}	
			return ret;
		}
		/// <summary>
		/// gets the securities for a form passed
		/// </summary>
		/// <param name="str_formversionid">Form Versionid</param>
		/// <param name="obj_dataset">Dataset which should contain the records</param>
		/// <returns> 
		/// 0 if successfull
		///		non zero: if not 
		///</returns>
		public int getsecuritylist(string str_formversionid,out DataSet obj_dataset)
		{
			obj_dataset=null;
			string str_sql="";
			int ret=-1;
			try
			{
				// The obj_dataset parameter hides the field, so the loaded rule is untouched. The
				// join on created_by drops rules whose creator has no portal_user row.
				str_sql= "select distinct " + selectedcolumns + 
						 "  from " + obj_db.datadb + "form_data_secmaster form_data_secmaster " + obj_db.nolock +"," + obj_db.sessiondb+ "portal_user portal_user " + obj_db.nolock + 
						 " where  form_data_secmaster.form_version_id='" + (str_formversionid ?? "").Replace("'","''") + "' and form_data_secmaster.tenant_id='" + obj_db.tenantid + "' and  portal_user.user_kid=form_data_secmaster.created_by ";
				ret=obj_db.GetDataSet(str_sql ,out obj_dataset);
			}
			catch(System.Exception e)
			{
				obj_db.logerror(e,"Fendetec.Forms.datasecurity.getsecuritylist",str_sql);
				ret=-1;
				throw;				
			}	
			return ret;
		}
		/// <summary>
		/// gets the parameters of the security
		/// </summary>
		/// <param name="obj_dataset">Dataset which should contain the records</param>
		/// <returns> 
		/// 0 if successfull
		///		non zero: if not 
		///</returns>
		public int getparameters(out DataSet obj_dataset)
		{
			obj_dataset=null;
			string str_sql="";
			int ret=-1;
			try
			{
				str_sql= "select security_id,parameter_id,condition_type,condition_text,condition_extend,map_id,cond_exttype from "+ obj_db.datadb +"form_data_secparam " + obj_db.nolock +
							" where  security_id = '"+ this.id  +"'";
				ret=obj_db.GetDataSet(str_sql ,out obj_dataset);
			}
			catch(System.Exception e)
			{
				obj_db.logerror(e,"Fendetec.Forms.datasecurity.getparameters",str_sql);
				ret=-1;
				throw;				
			}	
			return ret;
		}
		/// <summary>
		/// gets the Custom condition ids datatable of the security
		/// </summary>
		/// <param name="obj_dataset">Dataset which should contain the records</param>
		/// <returns> 
		/// 0 if successfull
		///		non zero: if not 
		///</returns>
		public int getcustomconditions(out DataSet obj_dataset)
		{
			obj_dataset=null;
			string str_sql="";
			int ret=-1;
			try
			{
				str_sql= "select security_id,parameter_id,cond_exttype from "+ obj_db.datadb +" form_data_secparam " + obj_db.nolock +
					" where  security_id = '"+ this.id  +"'";
				ret=obj_db.GetDataSet(str_sql ,out obj_dataset);
			}
			catch(System.Exception e)
			{
				obj_db.logerror(e,"Fendetec.Forms.datasecurity.getcustomconditions",str_sql);
				ret=-1;
				throw;				
			}	
			return ret;
		}
		/// <summary>
		/// returns the condition for the security
		/// </summary> 
		/// <param name="obj_dataset">Out parameter dataset which should contain the records</param>
		/// <returns> 
		/// 0 if successfull
		///		non zero: if not 
		///</returns>
		public  int getcondition(out DataSet obj_dataset)
		{
			obj_dataset=null;
			int ret=-1;
			string str_sql="";
			try
			{
				// Sorted by condition_order. getparameterxml reads these columns by position in
				// this order.
				str_sql="select parameter_id,condition_type,condition_text,cond_exttype,condition_extend " +
						"from " + obj_db.datadb + "form_data_secparam "+ obj_db.nolock +
						" where security_id = '" +id + "' order by condition_order";
				ret =obj_db.GetDataSet(str_sql ,out obj_dataset);
			}
			catch(System.Exception e)
			{
				obj_db.logerror(e,"Fendetec.Forms.datasecurity.getcondition",str_sql);
				ret=-1;
				throw;
			}
			return ret;
		}
		/// <summary>
		/// delete the rights on form if no rules are defined
		/// </summary> 
		/// <returns> 
		/// 0 if successfull
		///		non zero: if not 
		///</returns>
		public  int deleteformrights()
		{
			string str_sql="";
			string str_count="";
			int ret=-1;
			try
			{
				if (ifexists)
				{
					// Returns -1, not 172259, when nothing is loaded.
					str_sql="Select Count(*) from " +obj_db.datadb + "form_data_secuser " + obj_db.nolock + 
						" Where security_id ='" + id + "' and tenant_id='" + obj_db.tenantid + "'";
					ret=obj_db.GetSingleValue(str_sql,0,out str_count);
					if (ret!=0){return ret;}
										
					// Deletes every user row of the rule whenever at least one exists;
					// form_data_secparam is not consulted. A count that isn't an integer makes
					// Convert throw, and that is rethrown.
					if (System.Convert.ToInt32(ret)==0 && System.Convert.ToInt32(str_count)!=0)
					{
						//delete the rights here
						str_sql="Delete from " +obj_db.datadb + "form_data_secuser "+obj_db.rowlock + " Where security_id ='" + id + "' and tenant_id='" + obj_db.tenantid + "'";
						ret=obj_db.Execute(str_sql);
						if (ret!=0){return ret;}
					}
				}
			}
			catch(System.Exception e)
			{
				obj_db.logerror(e,"Fendetec.Forms.datasecurity.deleteformrights",str_sql);
				ret=-1;
				throw;
			}
			return ret;
		}
		/// <summary>
		/// truncate the contents of the security transaction tables for updating them again:this method is called before the update, 
		///		at that time, wrong user is added, parameters will be added later
		///		These tables are : form_data_secparam,form_data_secuser
		/// </summary> 
		/// <returns> 
		/// 0 if successfull
		///		non zero: if not 
		///</returns>
		public int truncate()
		{
			int ret=-1;
			string str_sql="";
			try
			{
				if (!ifexists){return 172259;}//object is not loaded
				// Only conditions and users go. The master row stays, so the rule can be refilled
				// through adddataparameter and saveusers.
				str_sql="delete from  " +obj_db.datadb + "form_data_secparam " + obj_db.rowlock +" where security_id = '" + id + "' and tenant_id='" + obj_db.tenantid + "'";
				ret=obj_db.Execute(str_sql);
				if (ret!=0){return ret;}
				str_sql="delete from  " +obj_db.datadb + "form_data_secuser " + obj_db.rowlock +" where security_id = '" + id + "' and tenant_id='" + obj_db.tenantid + "'";
				ret=obj_db.Execute(str_sql);
				if (ret!=0){return ret;}
			}
			catch(System.Exception e)
			{
				obj_db.logerror(e,"Fendetec.Forms.datasecurity.truncate",str_sql);
				ret=-1;
				throw;
			}
			return ret;
		}
		/// <summary>
		/// add the participants: users,roles etc that are allowed or denied this right, set the required private properties before calling this method
		/// </summary> 
		/// <returns> 
		/// 0 if successfull
		///		non zero: if not 
		///	Localstrings returned:
		///		172260:Could not add this user
		///</returns>
		public int addparticipants(string str_sqlinsert)
		{
			int ret=-1;
			try
			{
				// The statement runs as given. Any non-zero result becomes 172260, and the
				// original code is lost.
				ret=obj_db.Execute(str_sqlinsert);
				if (ret!=0){ret=172260;return ret;}//could not add the row
			}
			catch(System.Exception e)
			{
				obj_db.logerror(e,"Fendetec.Forms.datasecurity.addparticipants","");
				ret=-1;
				throw;
			}
			return ret;			 
		}
		#endregion
		#region »export«…
		/// <summary>
		/// export all the properties of the security with the rules and permissions etc as an xml
		/// </summary> 
		public void export(string str_allowxml,string str_denyxml,out string str_xml)
		{
			str_xml="";
			string str_params="";
			try
			{
				// A type other than "1" or "2" yields an empty Security element. Exceptions are
				// logged and swallowed, leaving str_xml as built so far.
				str_xml=str_xml+"<Security id =\"" + this.id + "\"  type=\"" + this.type + "\" name=\"" + this.name+ "\" creator=\"" + this.creator + "\" action=\"" + this.action + "\" >";
				if (this.type == "1")
				{
					str_xml=str_xml + "<Create>";
					str_xml=str_xml + "<Allow>";
					// The allow and deny fragments are inserted verbatim and must already be
					// well-formed, as getaccessxml produces them.
					str_xml=str_xml + str_allowxml;
					str_xml=str_xml + "</Allow>";
					str_xml=str_xml + "<Deny>";
					str_xml=str_xml + str_denyxml;
					str_xml=str_xml + "</Deny>";
					// Create rules carry no conditions, so an empty Parameters element is written.
					str_xml=str_xml + "<Parameters/>";
					str_xml=str_xml + "</Create>";
				}
				else if (this.type =="2")
				{
					str_xml=str_xml + "<Update>";
					str_xml=str_xml + "<Allow>";
					str_xml=str_xml + str_allowxml;
					str_xml=str_xml + "</Allow>";
					str_xml=str_xml + "<Deny>";
					str_xml=str_xml + str_denyxml;
					str_xml=str_xml + "</Deny>";
					this.getparameterxml(out str_params);
					str_xml=str_xml + str_params;
					str_xml=str_xml + "</Update>";
				}
				str_xml=str_xml + "</Security>";
			}
			catch(System.Exception e)
			{
				obj_db.logerror(e,"Fendetec.Forms.datasecurity.export","");
			}
		}
		/// <summary>
		/// get the xml of the conditions of the security
		/// </summary>
		/// <returns> 
		/// 0 if successfull
		///		non zero: if not 
		///</returns>
		private int getparameterxml(out string str_paramxml)
		{
			str_paramxml="";
			int ret=-1;
			DataSet obj_tempdataset=null;
			try
			{
				ret=getcondition(out obj_tempdataset);
				str_paramxml="<Parameters>";
				if (obj_tempdataset!=null)
				{
					for (int intctr=0;intctr<obj_tempdataset.Tables[0].Rows.Count;intctr++)
					{
						// Positions follow getcondition's select: parameter_id, condition_type,
						// condition_text, cond_exttype, condition_extend. A rule without
						// conditions gives "<Parameters></Parameters>".
						str_paramxml=str_paramxml + "<Parameter id=\"" + Fendetec.Util.glbfunctions.encodexml(obj_tempdataset.Tables[0].Rows[intctr][0].ToString())
										+ "\" condtype=\"" + Fendetec.Util.glbfunctions.encodexml(obj_tempdataset.Tables[0].Rows[intctr][1].ToString()) 
										+ "\" conditiontext=\"" + Fendetec.Util.glbfunctions.encodexml(obj_tempdataset.Tables[0].Rows[intctr][2].ToString())
										  + "\" conditionexttype=\"" + Fendetec.Util.glbfunctions.encodexml(obj_tempdataset.Tables[0].Rows[intctr][3].ToString())
										+ "\" conditionextend=\"" + Fendetec.Util.glbfunctions.encodexml(obj_tempdataset.Tables[0].Rows[intctr][4].ToString()) + "\"></Parameter>";
					}
					obj_tempdataset.Dispose();
				}
				str_paramxml=str_paramxml + "</Parameters>";
				obj_tempdataset=null;
			}
			catch(System.Exception e)
			{
				Fendetec.Util.errorlogger.logerror(e);
			}
			return ret;
		}
		#endregion	
		#region "special users"
		/// <summary>
		/// saves the xml of users who are eligible for the security, deny value will be set from autosequence
		///ie. if >0 then not a security user
		///else a security user
		///</summary>
		/// <returns>
		///     0: if sucessfull
		///     </returns>
		public int saveusers(string str_xml,int int_deny)
		{
			System.Xml.XmlNode obj_xmlnode=null;
			System.Xml.XmlNodeList obj_xmlnodelist=null;
			System.Xml.XmlDocument obj_xmldoc=new System.Xml.XmlDataDocument();
			string str_type="";
			string str_value="";
			string str_insert="";
			int ret=-1;
			string str_xmlvalues,str_xmlinsert,str_sec_instanceid,str_security;
			int int_deny_value;
			System.Collections.ICollection  obj_modulelist;
			Fendetec.Security.usermodulelist obj_usermodulelist= new Fendetec.Security.usermodulelist();
			try
			{
				obj_usermodulelist.db =obj_db;
				obj_usermodulelist.loggedinuser =obj_user;
				obj_usermodulelist.getmodules();	
				obj_modulelist=obj_usermodulelist.items ;
				// The column list here and the value list built at 719 both walk obj_modulelist in
				// the same order, so each module column lines up with its value. Changing one loop
				// without the other shifts every value after sec_instance_id.
				str_xmlinsert="Insert into " + obj_db.datadb + "form_data_secuser "+ obj_db.rowlock+ "(security_id,sec_user_group_id,sec_user_type,sec_instance_id";
				if (obj_modulelist!=null)
				{
					foreach (Fendetec.Security.usermodules obj_usermodule in obj_modulelist)
					{
						str_xmlinsert=str_xmlinsert + ","+ obj_usermodule.columnprimary+"";
					}
				}
				str_xmlinsert=str_xmlinsert + ",sec_value,sec_deny,tenant_id) values ";
				// With no resolver, LoadXml fetches no external DTDs or entities.
				obj_xmldoc.XmlResolver=null;
				obj_xmldoc.LoadXml(str_xml);
				// Expects input like <items><item type="u" value="..." security="2" .../></items>,
				// with one extra attribute per module, named by its columnprimary.
				obj_xmlnodelist=obj_xmldoc.SelectNodes("items/item");
				if (obj_xmlnodelist.Count>0)
				{
					for (int intctr=0;intctr<obj_xmlnodelist.Count;intctr++)
					{
						int_deny_value=0;
						obj_xmlnode=obj_xmlnodelist.Item(intctr);
						// Each item gets its own instance id. This needs loggedinuser set.
						str_sec_instanceid=Fendetec.Util.glbfunctions.getuniquenumber(obj_user.user_kid);
						//get the security type and id 
						Fendetec.Util.xmlutil.getattribute(null,obj_xmlnode,"type",out str_type);
						Fendetec.Util.xmlutil.getattribute(null,obj_xmlnode,"value",out str_value);
						Fendetec.Util.xmlutil.getattribute(null,obj_xmlnode,"security",out str_security);
						// An absent, empty or "0" security attribute leaves 0. Any other text must
						// be an integer, or Convert throws and the catch below ends the loop, so
						// later items are not inserted and -1 is returned.
						if (str_security!=null && str_security!="" && str_security!="0"){int_deny_value=System.Convert.ToInt32(str_security);}
						//insert into the security table
						str_xmlvalues="('" + id.Replace("'","''")  + "','" + str_value.Replace("'","''") +"','" + str_type.Replace("'","''")  +"','"   +str_sec_instanceid +   "'";
						if (obj_modulelist!=null)
						{
							string str_value2="";
							foreach (Fendetec.Security.usermodules obj_usermodule in obj_modulelist)
							{
								Fendetec.Util.xmlutil.getattribute(null,obj_xmlnode,obj_usermodule.columnprimary,out str_value2);
								str_xmlvalues= str_xmlvalues + ",'" + str_value2.Replace("'","''")+ "'";//for all modules + usermode
							}
						}
						// int_deny_value fills sec_value, and the int_deny argument fills
						// sec_deny, the same for every item in this call.
						str_xmlvalues= str_xmlvalues + ",'" + int_deny_value.ToString()+ "','"+ int_deny.ToString() + "','" + obj_db.tenantid + "')";
						str_insert=str_xmlinsert + str_xmlvalues;
						// The rule is reloaded for every item, so type reflects the stored row.
						// Afterwards this object holds the four-column row from load, not the list
						// shape.
						load(id);
						if (str_value!="")
						{
							
							// Create rules (type "1") take every item with a value. Update rules
							// (type "2") take only items whose security value is above 0. Items
							// with an empty value, and rules of any other type, insert nothing.
							if (type=="1")
							{
								ret=this.addparticipants(str_insert);
							}
							else if (type=="2" && int_deny_value>0)
							{
								ret=this.addparticipants(str_insert);
							}
						}
					}
				}
				// Nulled after disposing so the finally block doesn't dispose it a second time. On
				// an exception, the finally block does the disposing.
				obj_modulelist=null;
				obj_usermodulelist.Dispose();
				obj_usermodulelist=null;
			}
			catch(System.Exception e)
			{
				Fendetec.Util.errorlogger.logerror(e);
				ret=-1;
			}	
			finally
			{
				//decommission the memory : by unachoring the pointers
				if (obj_usermodulelist!=null){obj_usermodulelist.Dispose();} obj_usermodulelist=null;
				obj_xmlnode=null;
				obj_xmlnodelist=null;
				obj_xmldoc=null;
			}
			// Returns the result of the last insert only. It stays -1 when no item was inserted,
			// and an exception is logged, not rethrown, and returns -1.
			return ret;
		}
		/// <summary>
		/// add everyone as allowed users in the datasecurity
		/// </summary> 
		/// <param name="int_secvalue">User's user_kid</param>
		/// <returns>
		///     0: if sucessfull
		///       </returns>
		public int addeveryone(int int_secvalue)
		{
			int ret=0;
			string str_insert="";
			string str_groupid="";
			string str_instanceid="";
			try
			{
				Fendetec.Security.group obj_group=new Fendetec.Security.group();
				obj_group.db =obj_db;
				obj_group.loadglobal();
				str_groupid=obj_group.groupid;
				obj_group.Dispose();
				str_instanceid=Fendetec.Util.glbfunctions.getuniquenumber(obj_user.user_kid);
				// The tenant's global group is added as a group row ('g') with sec_deny 0, which
				// getaccessxml lists as allowed.
				str_insert="Insert into " + obj_db.datadb + "form_data_secuser " + obj_db.rowlock+ "(security_id,sec_user_group_id,sec_user_type,sec_instance_id,sec_value,sec_deny,tenant_id) values('" + id + "','" + str_groupid + "','g','" + str_instanceid + "'," + int_secvalue +",0,'" + obj_db.tenantid + "')";
				ret=this.addparticipants(str_insert);
			}
			catch(System.Exception e)
			{
				Fendetec.Util.errorlogger.logerror(e);
				ret=-1;
			}
			return ret;
		}
		/// <summary>
		/// add admin as allowed users in the datasecurity
		/// </summary> 
		/// <param name="int_secvalue">User's user_kid</param>
		/// <returns>
		///     0: if sucessfull
		///       </returns>
		public int addadmin(int int_secvalue)
		{
			int ret=0;
			string str_insert="";
			string str_userid="";
			string str_instanceid="";
			try
			{
				Fendetec.Security.user obj_admin=new Fendetec.Security.user();
				obj_admin.db =obj_db;
				obj_admin.loadadmin();
				str_userid=obj_admin.user_kid;
				obj_admin.Dispose();
				// When no admin user is found, nothing is inserted and 0 is returned.
				if (str_userid!="" && str_userid!=null)
				{
					str_instanceid=Fendetec.Util.glbfunctions.getuniquenumber(obj_user.user_kid);
					str_insert="insert into " + obj_db.datadb + "form_data_secuser " + obj_db.rowlock+ "(security_id,sec_user_group_id,sec_user_type,sec_instance_id,sec_value,sec_deny,tenant_id) values('" + id + "','" + str_userid + "','u','" + str_instanceid + "'," + int_secvalue +",0,'" + obj_db.tenantid + "')";
					ret=this.addparticipants(str_insert);
				}
			}
			catch(System.Exception e)
			{
				Fendetec.Util.errorlogger.logerror(e);
				ret=-1;
			}
			return ret;
		}
		#endregion
		#region "useridsettings"
		/// <summary>
		/// Returns the user id setting and deny setting
		/// </summary>
		/// <param name="str_allowxml">allow permission xml out parameter</param>
		/// <param name="str_denyxml">deny permission xml out parameter</param>
		/// <returns> 
		/// 0 if successfull
		///		non zero: if not 
		///</returns>
		public int getaccessxml(out string str_allowxml,out string str_denyxml)
		{
			str_allowxml="";
			str_denyxml="";
			int ret=-1;
			try
			{
				if (ifexists)
				{
					Fendetec.Security.usermodules obj_module=new Fendetec.Security.usermodules();
					obj_module.db =obj_db;
					obj_module.loggedinuser =obj_user;
					// The same query runs twice, filtered on sec_deny=0 for allowed and sec_deny=1
					// for denied participants. ret reflects only the second call.
					ret=obj_module.getsetsecurityxml(obj_db.datadb,"form_data_secmaster","form_data_secuser","sec_value as \"security\"",obj_db.datadb,"sec_user_group_id","sec_user_type","security_id",id,"sec_deny=0",out str_allowxml);					
					ret=obj_module.getsetsecurityxml(obj_db.datadb,"form_data_secmaster","form_data_secuser","sec_value as \"security\"",obj_db.datadb,"sec_user_group_id","sec_user_type","security_id",id,"sec_deny=1",out str_denyxml);					
					obj_module.Dispose();
				}
				else {ret=172259;}
			}
			catch(System.Exception e)
			{
				obj_db.logerror(e,"Fendetec.Forms.datasecurity.getaccessxml","");
			}
			return ret;
		}
		#endregion
		#region "IDisposable Members"
		/// <summary>
		/// call only from the caller which created it, internally not allowed
		/// </summary>
		public void Close()
		{
			// Close frees only the loaded rows. db and user stay set, so the object can load
			// again; Dispose clears them too.
			if (obj_dataset!=null){obj_dataset.Dispose();} 
			obj_dataset=null;
		}
		protected virtual void Dispose(bool disposedStatus)
		{ 
			if (!IsDisposed)
			{
				if (disposedStatus)
				{
					if (obj_dataset!=null){obj_dataset.Dispose();} 
					obj_dataset=null;
					obj_user=null;
					obj_db=null;
					IsDisposed=true; 
				}
			}
		}
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		~datasecurity()
		{
			// This path releases nothing. Cleanup happens only through Dispose().
			Dispose(false);
		}
		private bool IsDisposed;
		#endregion
	}
}
