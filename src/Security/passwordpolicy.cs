using System;
using System.Data;
using System.Text.RegularExpressions;
using Fendetec.Util;

namespace Fendetec.Security
{
	/// <summary>
	/// Holds one tenant's password policy as a single-row DataSet, filled by load or datarow. The
	/// getters read columns by position, so they depend on the order given in selectedcolumns.
	/// </summary>
	public class passwordpolicy : IDisposable
	{
		#region  Data Members
		private karomidb obj_db;
		
		private DataSet obj_dataset;
		private bool IsDisposed = false;
		#endregion
		
		#region  Constructors and Destructors	
		public passwordpolicy()
		{
		}
		#endregion
		#region  Properties
		public karomidb db
		{
			get
			{
				return obj_db;
			}
			set
			{
				obj_db=value;
			}
		}
		#endregion
		
		#region  Load Section (get, datarow, add and set Method)
 
		internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row){
			// Clone copies only the schema, and ImportRow then adds just this row. The policy
			// therefore owns a one-row table separate from the parent set.
			obj_dataset= obj_parentdataset.Clone();
			obj_dataset.Tables[0].ImportRow(obj_row);
		}

		#endregion
		#region  properties

		public bool ifexists
		{
			get{
				if(obj_dataset!=null && obj_dataset.Tables[0].Rows.Count>0){
					return true;
				}
				else{
					return false;
				}
			}
		}//eof ifexists

		public string companyid
		{
			get{
				if (ifexists)
				{
					return obj_dataset.Tables[0].Rows[0][0].ToString();
				}
				return null;
			}
		}//eof company name

		/// <summary>
		/// Returns -1 when no row is loaded, the value is not an integer, or it is zero or
		/// negative. "90" gives 90, and "0" gives -1.
		/// </summary>
		public int expirein
		{
			get{
				int i_temp=-1;
				if (ifexists)
				{
					if(int.TryParse(obj_dataset.Tables[0].Rows[0][1].ToString(),out i_temp))
					{
						if(i_temp>0)
							return i_temp;
					}
				}
				return  -1;
			}
		}//eof expirein

		/// <summary>
		/// Returns the stored text only when it parses as a positive integer, so "5" gives "5".
		/// "0", an empty value or no loaded row all give null. length and incorrectattempt follow
		/// the same rule.
		/// </summary>
		public string history
		{
			get{
				string str_temp="";
				int i_temp=-1;
				if (ifexists)
				{
					str_temp = obj_dataset.Tables[0].Rows[0][2].ToString();
					if(int.TryParse(str_temp, out i_temp))
					{
						if(i_temp>0)
						{
							return str_temp;
						}
						return null;
					}
					return null;
				}
				return null;
			}
		}//eof history

		public string length
		{
			get{
				string str_temp="";
				int i_temp=-1;
				if (ifexists)
				{
					str_temp = obj_dataset.Tables[0].Rows[0][3].ToString();
					if(int.TryParse(str_temp, out i_temp))
					{
						if(i_temp>0)
						{
							return str_temp;
						}
						return null;
					}
					return null;
				}
				return null;
			}
		}//eof length

		/// <summary>
		/// Returns -1 when no row is loaded, 0 when the value is empty or not an integer, and
		/// otherwise the stored number, negatives included. checkcomplexity enforces the rule only
		/// when this is exactly 1. uppercase and specialchar follow the same rule.
		/// </summary>
		public int alphanumeric
		{
			get{
				int i_temp=-1;
				if (ifexists)
				{
					if(int.TryParse(obj_dataset.Tables[0].Rows[0][4].ToString(),out i_temp))
					{
						return i_temp;
					}
					return 0;
				}
				return i_temp;
			}
		}//eof alphanumeric

		public int uppercase
		{
			get{
				int i_temp=-1;
				if (ifexists)
				{
					if(int.TryParse(obj_dataset.Tables[0].Rows[0][5].ToString(),out i_temp))
					{
						return i_temp;
					}
					return 0;
				}
				return i_temp;
			}
		}//eof uppercase

		public int specialchar
		{
			get{
				int i_temp=-1;
				if (ifexists)
				{
					if(int.TryParse(obj_dataset.Tables[0].Rows[0][6].ToString(),out i_temp))
					{
						return i_temp;
					}
					return 0;
				}
				return i_temp;
			}
		}//eof specialchar
		
		public string incorrectattempt
		{
			get{
				string str_temp="";
				int i_temp=-1;
				if (ifexists)
				{
					str_temp = obj_dataset.Tables[0].Rows[0][7].ToString();
					if(int.TryParse(str_temp, out i_temp))
					{
						if(i_temp>0)
						{
							return str_temp;
						}
						return null;
					}
					return null;
				}
				return null;
			}
		}//eof max failed attempt

		public string resetattempt
		{
			get{
				if (ifexists)
				{
					// Returned without any numeric check; a database null comes back as an empty
					// string.
					return  obj_dataset.Tables[0].Rows[0][8].ToString();
				}
				return null;
			}
		}//eof pwd reset attempset
		
		#endregion

		#region  Selected Columns
		/// <summary>
		/// Gets the Selected columns
		/// </summary>
		public string selectedcolumns
		{
			get
			{
				// Each getter reads a fixed position from 0 to 8 in this list. Reordering or
				// inserting a column shifts what every getter returns.
				return "tenant_id,password_expirein,password_history,password_length,password_alphanumeric,password_uppercase,password_special,password_incorrect,pwd_reset_attempt";
			}
		}//eof selectedcolumns
		#endregion

		#region  Numeric check
		/// <summary>
		/// Checks that every non-empty value is a whole number
		/// </summary>
		private static bool isnumeric(params string[] arr_values)
		{
			int i_temp=0;
			foreach(string str_value in arr_values)
			{
				if(str_value!=null && str_value!="" && !int.TryParse(str_value, out i_temp))
				{
					return false;
				}
			}
			return true;
		}//eof isnumeric
		#endregion
		
		#region  Load Method
		/// <summary>
		/// Load the passwordpolicy object
		/// </summary>
		/// <returns>Returns 0 on success. Non-zero on failure</returns>
		public int load()
		{
			string sqlstr="";
			int i_return=-1;
			try
			{
				// Prepare the SQL String
				sqlstr="select " + selectedcolumns 
					+  " from " + obj_db.sessiondb + "portal_passwordpolicy portal_passwordpolicy " + obj_db.nolock 
					+ "where tenant_id='" + obj_db.tenantid
					+ "'";
                
				i_return=obj_db.GetDataSet(sqlstr,out obj_dataset);	
			}
			catch(Exception nanahle)
			{
				obj_db.logerror(nanahle,"Fendetec.Security.passwordpolicy.load",sqlstr);
			}
			return  i_return;
		}//eof loadmethod
		#endregion

		
		#region  add Method
		/// <summary>
		/// Method to add a new password policy
		/// </summary>
		/// <returns>Returns 0 on success. Non-zero on failure</returns>
		public int add(string str_expirein, string str_history,string str_length,string str_alpanumeric,
			string str_uppercase,string str_specialchar, string str_incorrectattempt, string str_pwdresetattempts)
		{
			string sqlstr="";
			int i_result=-1;
			try
			{
				// Loading first makes ifexists reflect the database. A tenant that already has a
				// policy row gets -1 and nothing is inserted, which keeps one row per tenant.
				i_result=load();
				if(!ifexists)
				{
					if(!isnumeric(str_expirein, str_history, str_length, str_alpanumeric,
						str_uppercase, str_specialchar, str_incorrectattempt, str_pwdresetattempts))
					{
						return -1;
					}
					// The values appended below must follow the column order listed here.
					sqlstr="Insert into " + obj_db.sessiondb + "portal_passwordpolicy" + obj_db.rowlock 
						+ "(tenant_id,password_expirein,password_history,password_length,password_alphanumeric,password_uppercase,"
						+ "password_special,password_incorrect,pwd_reset_attempt" +
						") values ('" + obj_db.tenantid + "',";
					//Check if the expirein has a value or not
					if(str_expirein==null || str_expirein=="")
					{
						sqlstr+="null,";
					}
					else
					{
						sqlstr+= str_expirein + ",";
					}

					//Check if the history has a value or not
					if(str_history==null || str_history=="")
					{
						sqlstr+="null,";
					}
					else
					{
						sqlstr+= str_history + ",";
					}

					//Check if the length has a value or not
					if(str_length==null || str_length=="")
					{
						sqlstr+="null,";
					}
					else
					{
						sqlstr+= str_length + ",";
					}

					//Check if the alpanumeric has a value or not
					if(str_alpanumeric==null || str_alpanumeric=="")
					{
						sqlstr+="null,";
					}
					else
					{
						sqlstr+= str_alpanumeric + ",";
					}

					//Check if the uppercase has a value or not
					if(str_uppercase==null || str_uppercase=="")
					{
						sqlstr+="null,";
					}
					else
					{
						sqlstr+= str_uppercase + ",";
					}

					//Check if the specialchar has a value or not
					if(str_specialchar==null || str_specialchar=="")
					{
						sqlstr+="null,";
					}
					else
					{
						sqlstr+= str_specialchar + ",";
					}

					//Check if the incorrectattempt has a value or not
					if(str_incorrectattempt==null || str_incorrectattempt=="")
					{
						sqlstr+="null,";
					}
					else
					{
						sqlstr+= str_incorrectattempt + ",";
					}
					// Reset attempts default to 3 instead of null. Being the last value, it takes
					// no trailing comma.
					if(str_pwdresetattempts==null || str_pwdresetattempts == "")
					{
						sqlstr+="3";
					}
					else
					{
						sqlstr+=str_pwdresetattempts;
					}

					//Complete the string
					sqlstr+= ")";
    				// obj_dataset still holds the empty result of the earlier load, so ifexists
    				// stays false until load is called again.
    				i_result = obj_db.Execute(sqlstr);	
				}
				else
				{
					i_result=-1;
				}
			}
			catch(Exception nanahle)
			{
				obj_db.logerror(nanahle,"Fendetec.Security.passwordpolicy.add",sqlstr);
			}
			return  i_result;
		}//eof add
		#endregion

		
		#region  Set Method

		/// <summary>
		/// Method to Save the set 
		/// </summary>
		/// <returns>Returns 0 on success. Non-zero on failure</returns>
		public int edit(string str_expirein, string str_history,string str_length,string str_alpanumeric,
			string str_uppercase,string str_specialchar, string str_incorrectattempt, string str_pwdresetattempts)
		{
			string sqlstr="";
			int i_result=-1;
			try
			{
				// Depends on a prior load: without a loaded row nothing is written and -1 is
				// returned. The loaded values are not refreshed after the update.
				if(ifexists)//Check if the row exists
				{
					if(!isnumeric(str_expirein, str_history, str_length, str_alpanumeric,
						str_uppercase, str_specialchar, str_incorrectattempt, str_pwdresetattempts))
					{
						return -1;
					}
					// rowlock sits directly between the table name and "set", so it has to supply
					// the spacing on both sides.
					sqlstr="Update " + obj_db.sessiondb + "portal_passwordpolicy" + obj_db.rowlock 
						+ "set ";

					//Check if the expirein has a value or not
					if(str_expirein==null || str_expirein=="")
					{
						sqlstr+="password_expirein=null,";
					}
					else
					{
						sqlstr+= "password_expirein=" + str_expirein + ",";
					}

					//Check if the history has a value or not
					if(str_history==null || str_history=="")
					{
						sqlstr+="password_history=null,";
					}
					else
					{
						sqlstr+= "password_history=" + str_history + ",";
					}

					//Check if the length has a value or not
					if(str_length==null || str_length=="")
					{
						sqlstr+="password_length=null,";
					}
					else
					{
						sqlstr+= "password_length=" + str_length + ",";
					}

					//Check if the alpanumeric has a value or not
					if(str_alpanumeric==null || str_alpanumeric=="")
					{
						sqlstr+="password_alphanumeric=null,";
					}
					else
					{
						sqlstr+= "password_alphanumeric=" + str_alpanumeric + ",";
					}

					//Check if the uppercase has a value or not
					if(str_uppercase==null || str_uppercase=="")
					{
						sqlstr+="password_uppercase=null,";
					}
					else
					{
						sqlstr+= "password_uppercase=" + str_uppercase + ",";
					}

					//Check if the specialchar has a value or not
					if(str_specialchar==null || str_specialchar=="")
					{
						sqlstr+="password_special=null,";
					}
					else
					{
						sqlstr+= "password_special=" + str_specialchar + ",";
					}

					//Check if the incorrectattempt has a value or not
					if(str_incorrectattempt==null || str_incorrectattempt=="")
					{
						sqlstr+="password_incorrect=null,";
					}
					else
					{
						sqlstr+= "password_incorrect=" + str_incorrectattempt + ",";
					}
					if(str_pwdresetattempts==null || str_pwdresetattempts == "")
					{
						sqlstr+="pwd_reset_attempt=3";
					}
					else
					{
						sqlstr+="pwd_reset_attempt=" + str_pwdresetattempts;
					}
					// Limits the update to the current tenant's row.
					sqlstr+= " where tenant_id = '" + obj_db.tenantid+ "'";
					//EXECUTE THE query
					i_result=obj_db.Execute(sqlstr);
				}
			}
			catch(Exception nanahle)
			{
				obj_db.logerror(nanahle,"Fendetec.Security.passwordpolicy.edit",sqlstr);
			} 
			return  i_result;
		}//eof Set Method
		#endregion

		#region  Update Reset Attempt
		/// <summary>
		/// Update the pwd_reset_attempt
		/// </summary>
		/// <returns>Returns 0 on success. Non-zero on failure</returns>
		public int updateresetattempt(string str_pwdresetattempt)
		{
			int i_result=-1;
			string sqlstr="";
			try
			{
                // Same precondition as edit: a row must already be loaded, else -1 is returned. An
                // empty value sets the limit to 3.
                if (ifexists)//Check if the row exists
                {
                    if (!isnumeric(str_pwdresetattempt))
                    {
                        return -1;
                    }
                    sqlstr = "Update " + obj_db.sessiondb + "portal_passwordpolicy" + obj_db.rowlock
                        + "set ";
                    //Check if the reset attempt has a value or not
                    if (str_pwdresetattempt == null || str_pwdresetattempt == "")
                    {
                        sqlstr += "pwd_reset_attempt=3";
                    }
                    else
                    {
                        sqlstr += "pwd_reset_attempt=" + str_pwdresetattempt;
                    }
                    sqlstr += " where tenant_id = '" + obj_db.tenantid + "'";
                    //EXECUTE THE query
                    i_result = obj_db.Execute(sqlstr);
                }
            }
			catch(Exception nanahle)
			{
				obj_db.logerror(nanahle,"Fendetec.Security.passwordpolicy.updateresetattempt",sqlstr);
			}
			return  i_result;
		}//eof Set Method
		#endregion

		#region "Check the Complexity of the password"
		/// <summary>
		/// Returns 0 when the password meets every enabled rule. Otherwise it returns the code of
		/// the first rule broken, checked in this order: 81 length, 59 special character, 60
		/// uppercase, 58 letter and digit. With length "8" and specialchar 1, "abc" gives 81 and
		/// "abcdefgh" gives 59.
		/// </summary>
		public int checkcomplexity(string str_password)
		{
			int i_returncode=0;
			int i_pwdlength=0;
			try
			{
				if(this.length!="" && this.length!=null)
				{
					// length is either null or a positive integer string, so a value parsed here
					// is above zero.
					int.TryParse(this.length,out i_pwdlength);
					if(i_pwdlength>0)
					{
						if(str_password.Length>=i_pwdlength)
						{
							i_returncode=0;
						}
						else
						{
							i_returncode=81; //"Password Length must be at least "+ i_pwdlength + " characters.";
							return i_returncode;
						}
					}
				}
				if(this.specialchar==1)
				{
					// The lookahead needs at least one character from this set anywhere in the
					// password. Other symbols such as '-', '_' or '.' do not count.
					if(Regex.Match(str_password, @"^.*(?=.*[!`~@#$%^&*?+=|()]).*$").Success)
					{
						i_returncode=0;
					}
					else
					{
						i_returncode=59;  //"Please include atleast one Special Character";
						return i_returncode;
					}
				}
				if(this.uppercase==1)
				{
					// Only ASCII A-Z counts, so accented capitals do not satisfy this rule.
					if(Regex.Match(str_password, @"^.*(?=.*[A-Z]).*$").Success)
					{
						i_returncode=0;
					}
					else
					{
						i_returncode=60; //"Please include atleast one uppercase letter [A-Z]";
						return i_returncode;
					}
				}
				if(this.alphanumeric==1)
				{
					// Letters and digits are checked separately, but both failures report 58.
					if(Regex.Match(str_password, @"^.*(?=.*[a-zA-Z]).*$").Success)
					{
						i_returncode=0;
					}
					else
					{
						i_returncode=58; //"Your Password should have both letters and numbers";
						return i_returncode;
					}
					if(Regex.Match(str_password, @"^.*(?=.*[0-9]).*$").Success)
					{
						i_returncode=0;
					}
					else
					{
						i_returncode=58; //"Your Password should have both letters and numbers";
						return i_returncode;
					}
				}
				i_returncode=0;
			}
			catch(Exception nanahle)
			{
				obj_db.logerror(nanahle, "Fendetec.Security.passwordpolicy.checkcomplexity", "");
			}
			return i_returncode;
		}//eof checkcomplexity
		#endregion

		#region "Dispose section"
		/// <summary>
		/// Dispose objects
		/// </summary>
		public void Dispose() 
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}//eof Dispose
	
		/// <summary>
		/// Protected method to dispose objects
		/// </summary>
		/// <param name="disposedStatus">If disposed already</param>
		protected virtual void Dispose(bool disposedStatus) 
		{
			// Only an explicit Dispose releases the dataset; the finalizer path does nothing.
			// IsDisposed makes repeated calls no-ops.
			if (!IsDisposed) 
			{
				if (disposedStatus) 
				{
					// Dispose the managed objects 
					if(obj_dataset!=null)
					{
						obj_dataset.Dispose();
					}
					obj_dataset=null;
					obj_db=null;
					IsDisposed=true;
				}
			}
		}//eof Dispose
		#endregion

		#region "Destructor Section"
		/// <summary>
		/// Destructor
		/// </summary>
		~passwordpolicy()
		{
			Dispose(false);
		} //eof Destructor
		#endregion
	}
}
//eof pclass
