/*
 * Manages department records in the tenant's portal_department table. It loads one department by
 * id or name into a one-row DataSet, adds departments with uniqueness checks, renames, deletes
 * (optionally after removing user links), and exports to or imports from a small XML document. The
 * db property must be set before any call. loggedinuser is used by the id-generating add and when
 * events are raised. The id, departmentname and tenantid accessors read the first row of
 * obj_dataset, so edit, delete, export and raisevent act on whatever was last loaded. Successful
 * add, edit, delete and import each raise an event through eventms.
 */
using System;
using System.Data;
using System.Xml;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Fendetec.Messaging;
using Fendetec.Security;
using Fendetec.Util;

namespace Fendetec.Portal
{
	public class department : IDisposable
	{
		#region member variables
		private karomidb obj_db;
		private user obj_loggedinuser;
		/// <summary>
		/// Current department as row 0 of table 0. It is filled by load, loadbyname or datarow and
		/// is null until one of them runs.
		/// </summary>
		private DataSet obj_dataset;
		private bool IsDisposed = false; 
		#endregion
		#region constructor function
		public department(){}
		#endregion
		#region properties
		public karomidb db
		{
			get
			{
				return this.obj_db;
			}
			set
			{
				this.obj_db=value;
			}
		}

		public user loggedinuser
		{
			get
			{
				return this.obj_loggedinuser;
			}
			set
			{
				this.obj_loggedinuser=value;
			}
		}
		#endregion

		#region data assignment function
		/// <summary>
		/// Clones only the parent's schema and then imports the single row, so each department
		/// holds its own one-row DataSet.
		/// </summary>
		internal void datarow(ref DataSet obj_parentdataset,ref DataRow obj_row)
		{
			obj_dataset=obj_parentdataset.Clone();
			obj_dataset.Tables[0].ImportRow(obj_row);
		}

		#endregion
        #region Access Properties
		public bool ifexists
		{
			get
			{
                // Guards every accessor below. A null dataset or zero rows, such as after loading
                // an unknown id, makes them return null.
                if (this.obj_dataset != null && this.obj_dataset.Tables[0].Rows.Count > 0)
				{
					return true;
				}
				return false;	
			}
		}
		public string id
		{
			get
			{
				if (this.ifexists == true)
				{
					return this.obj_dataset.Tables[0].Rows[0][0].ToString();
				}
				return null;
			}
		}
		public string departmentname
		{
			get
			{
				if (this.ifexists == true)
				{
					return this.obj_dataset.Tables[0].Rows[0][1].ToString();
				}
				return null;
			}
		}
        #endregion
        public string tenantid
        {
            get
            {
                if (this.ifexists == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][2].ToString();
                }
                return null;
            }
        }    
        
            /// <summary>
            /// id, departmentname and tenantid read columns by position 0, 1 and 2, so this order
            /// must match them.
            /// </summary>
            public string selectedcolumns
		{
            get
            {
                return " department_id,department_name,tenant_id";
			}
		}
		#region load function
		/// <summary>
		/// After a zero status, check ifexists to learn whether the id matched. import relies on
		/// this to choose between replacing a department and creating one.
		/// </summary>
		public int load(string str_departmentid)
		{
			string str_sql="";
			int int_status=-1;
			try
			{
				// Quotes in the id are doubled before it is placed in the literal, so ab'c is sent
				// as ab''c.
				str_sql="select "+selectedcolumns+" from "+obj_db.datadb+"portal_department portal_department" +obj_db.nolock+" where portal_department.department_id = '"+str_departmentid.Replace("'","''")+"' and tenant_id='"+obj_db.tenantid+"'";
				int_status=obj_db.GetDataSet(str_sql,out obj_dataset);
			}
			catch(Exception err)
			{
				obj_db.logerror(err,"Fendetec.Portal.department.load",str_sql);
			}
			return int_status;
		}
		
		/// <summary>
		/// Same as load, but it matches department_name as an N'' literal so Unicode names compare
		/// correctly.
		/// </summary>
		public int loadbyname(string str_departmentname)
		{
			string str_sql="";
			int int_status=-1;
			try
			{
				str_sql="select "+selectedcolumns+" from "+obj_db.datadb+"portal_department portal_department" +obj_db.nolock+" where portal_department.department_name = N'"+str_departmentname.Replace("'","''")+"' and tenant_id='"+obj_db.tenantid+"'";
				int_status=obj_db.GetDataSet(str_sql,out obj_dataset);
			}
			catch(Exception err)
			{
				obj_db.logerror(err,"Fendetec.Portal.department.load",str_sql);
			}
			return int_status;
		}

		#endregion

		#region Add department function
		/// <summary>
		/// The name is validated first with a maximum length of 100. One count query then rejects
		/// the call if either the name or the id already exists in the tenant, and both cases
		/// return CS_DEPTNAMEEXIST (1001). After the insert the new row is loaded so raisevent has
		/// a row to convert. If that load fails, its status is returned and no event is raised.
		/// </summary>
		public int add(string str_name,string str_id)
		{
			string str_status="";
			string str_sql="";
			int int_records=0;
			int int_status=-1;
			try
			{
				//validate department name
				if(!glbfunctions.ValidateParameter(str_name,true,true,false,100))
				{
					return csconstants.CS_DEPTNAMEINVALID; 
				}		

				//check if department name and id is unique
				str_sql="select count(*) from "+obj_db.datadb+"portal_department "+obj_db.nolock
					+" where  (department_name = N'"+str_name.Replace("'","''")+"' or department_id = '"+str_id.Replace("'","''")+"') and tenant_id='"+obj_db.tenantid+"'";
				int_status=obj_db.GetSingleValue(str_sql,0,out str_status);
				if(int_status!=0)
				{
					return int_status;
				}
				// If the count cannot be parsed, the condition is false and the insert proceeds.
				if ((int.TryParse(str_status,out int_records) && (int_records>0)))
				{
					return csconstants.CS_DEPTNAMEEXIST;
				}

				str_sql="insert into  "+obj_db.datadb+"portal_department "+obj_db.rowlock+"(department_id,department_name,tenant_id) "
					+"values ('"+str_id.Replace("'","''")+"',N'"+str_name.Replace("'","''")+"','"+obj_db.tenantid+"')";

				int_status=obj_db.Execute(str_sql);
				if (int_status==0)
				{
					int_status=load(str_id);
					if(int_status!=0)
					{
						return int_status;
					}
					int_status=raisevent("00E0016");
				}
			}
			catch (Exception err)
			{
				obj_db.logerror(err,"Fendetec.Portal.department.add",str_sql);
				int_status=-1;
			}
			return int_status;
		}

		/// <summary>
		/// The name is validated before getuniquenumber runs, so no id is generated for a bad name.
		/// The id is built from loggedinuser.user_kid, which must be set. str_id is still handed
		/// back when the inner add fails.
		/// </summary>
		public int add(string str_name,out string str_id)
		{
			str_id="";
			int int_status=-1;
			try
			{
				if(!glbfunctions.ValidateParameter(str_name,true,true,false,100))
				{
					return csconstants.CS_DEPTNAMEINVALID; 
				}		
				str_id=glbfunctions.getuniquenumber(obj_loggedinuser.user_kid);
				int_status=add(str_name,str_id);
			}
			catch (Exception err)
			{
				obj_db.logerror(err,"Fendetec.Portal.department.add","");
				int_status=-1;
			}
			return int_status;
		}
		#endregion

		#region Edit Department 
		/// <summary>
		/// Renames the loaded department. The id property supplies both the row to skip in the
		/// duplicate check and the row to update, so a prior load is required. Renaming to the
		/// department's own current name passes the check. obj_dataset is not reloaded, so the
		/// event model carries the name held before the edit.
		/// </summary>
		public int edit(string str_departmentname)
		{
			int int_status=-1;
			string str_sql="";
			string str_records="";
			int int_records=0;

			try
			{
				//validate department name
				if(!glbfunctions.ValidateParameter(str_departmentname,true,true,false,100)) 
				{
					return csconstants.CS_DEPTNAMEINVALID; 
				}

				str_sql="select count(*) from "+obj_db.datadb+"portal_department "+obj_db.nolock+" where  department_id<>'"+id+"' and  department_name = N'"+str_departmentname.Replace("'","''")+"' and tenant_id='"+obj_db.tenantid+"'";

				int_status=obj_db.GetSingleValue(str_sql,0,out str_records);
				if(int_status!=0)
				{
					return int_status;
				}
				// A count that cannot be parsed returns -1 without updating.
				if (int.TryParse(str_records,out int_records))
				{
					if (int_records==0)
					{  
						str_sql="Update  "+obj_db.datadb+"portal_department "+obj_db.rowlock+" "
							+" Set department_name = N'"+str_departmentname.Replace("'","''")+"' "
							+" Where department_id = '"+id+"' and tenant_id='"+obj_db.tenantid+"'";

						int_status=obj_db.Execute(str_sql);
						if (int_status==0)
						{
							int_status=raisevent("00E0017");
						}
					}
					else
					{
						int_status=csconstants.CS_DEPTNAMEEXIST;			
					}
				}
				else
				{
					int_status=-1;
				}
			}
			catch(Exception err)
			{
				obj_db.logerror(err,"Fendetec.Portal.department.edit",str_sql);
				int_status=-1;
			}
			return int_status;		
		}
		#endregion
		
		#region function to delete department 

		/// <summary>
		/// Requires a loaded department; without one it returns CS_DEPTNOTEXIST (1002). obj_dataset
		/// still holds the removed row afterwards, which lets raisevent describe it.
		/// </summary>
		public int delete()
		{
			string str_sql="";
			string strValue="";
			int int_status=-1;

			try
			{
				str_sql="select count(*) from "+obj_db.datadb+"portal_department "+obj_db.nolock
					+" where  department_id <> '"+id+"' and tenant_id='"+obj_db.tenantid+"'";
				int_status= obj_db.GetSingleValue(str_sql,0,out strValue);
				if(int_status!=0)
				{
					return int_status;
				}
				if(ifexists)
				{
					str_sql="Delete from "+obj_db.datadb+"portal_department "+obj_db.rowlock
						+" where department_id='"+id+"' and tenant_id='"+obj_db.tenantid+"'";
					int_status=obj_db.Execute(str_sql);
					if(int_status==0)
					{
						int_status=raisevent("00E0018");
					}
				}
				else
				{
					int_status=csconstants.CS_DEPTNOTEXIST;
				}
			}
			catch(Exception err)
			{
				obj_db.logerror(err,"Fendetec.Tenant.department.delete",str_sql);
				int_status=-1;
			}
			return int_status;
		}
		
		/// <summary>
		/// Deletes the department's portal_userdepartment rows first and then calls delete. If
		/// delete then fails, the link rows have already been removed.
		/// </summary>
		public int deletedepartusers()
		{
			string str_sql="";
			int int_status=-1;
			try
			{
                if (ifexists)
				{
					str_sql="Delete from "+obj_db.datadb+"portal_userdepartment "+obj_db.rowlock
						+" where department_id='"+id+"' and tenant_id='"+obj_db.tenantid+"' ";
					int_status=obj_db.Execute(str_sql);
					if(int_status==0)
					{
						int_status=delete();
					}
				}
				else
				{
					int_status=csconstants.CS_DEPTNOTEXIST;
				}				
			}
			catch(Exception err)
			{
				obj_db.logerror(err,"Fendetec.Tenant.location.deletedepartusers",str_sql);
				int_status=-1;
			}
			return int_status;
		}

		#endregion function to delete department
		#region function to export a department xml to specified path
		/// <summary>
		/// Writes the output of export(out) to &lt;path&gt;\&lt;id&gt;.xml. With path C:\out and id
		/// 42, the file is C:\out\42.xml. It returns 0 whatever addfile reports, and exceptions are
		/// only logged.
		/// </summary>
		public int export(string str_path)
		{
			string str_xml="";
			string str_filename="";

			try
			{
				//export department	
				this.export(out str_xml);

				//save the xml in file
				str_filename=str_path+"\\"+id+".xml";

				//add file
				this.addfile(str_filename,str_xml);
			}
			catch(Exception err)
			{
				obj_db.logerror(err,"Fendetec.Portal.department.export(path)","");
			}
			return 0;
		}
		#endregion
		#region function to export a department xml to an output xml string
		/// <summary>
		/// Builds &lt;Object id="…" type="0006"&gt;&lt;Department departmentname="…"
		/// &gt;&lt;/Department&gt;&lt;/Object&gt;. "0006" is the same object type that raisevent
		/// passes to addevent. import reads back exactly these node and attribute names.
		/// </summary>
		public int export(out string str_xml)
		{
			str_xml="";
			int int_status=-1;

			string str_departmentxml="";

			try
			{
				//department outer node
				str_xml="<Object id=\""+glbfunctions.encodexml(id)+"\" type=\""+glbfunctions.encodexml("0006")+"\">";
			
				//get department xml
				this.getdepartmentxml(out str_departmentxml);
				str_xml+=str_departmentxml;

				str_xml+="</Object>";
				int_status=0;
			}
			catch(Exception err)
			{
				obj_db.logerror(err,"Fendetec.Portal.department.export(xml)","");
				int_status=-1;
			}
			return int_status;
		}

		#endregion function to export a department xml to an output xml string

		#region function to export department details xml

		private int getdepartmentxml(out string str_rolexml)
		{
			str_rolexml="";
			int int_status=0;

			//form department xml
			str_rolexml="<Department departmentname=\""+glbfunctions.encodexml(departmentname)+"\" >"
				+"</Department>";
			
			return int_status;
		}
		#endregion 

		#region function to add xml to file

		/// <summary>
		/// Any existing file is deleted first because FileMode.CreateNew throws when the file
		/// already exists. A null or empty xml writes nothing and returns 0.
		/// </summary>
		private int addfile(string str_filename,string str_xml)
		{
			int int_status=0;
			try
			{
				if(str_xml!=null && str_xml!="")
				{
					//delete the file if already exists
					if (System.IO.File.Exists(str_filename))
					{
						System.IO.File.Delete(str_filename);
					}

					FileStream obj_fs=new FileStream(str_filename,FileMode.CreateNew,FileAccess.Write);
					StreamWriter obj_file=new StreamWriter(obj_fs);
					obj_file.BaseStream.Seek(0,SeekOrigin.End);

					obj_file.Write(str_xml);
					obj_file.Flush();
					obj_file.Close();

					obj_file.Dispose();
					obj_fs.Close();
					obj_fs.Dispose();
				}
			}
			catch(Exception err)
			{
				obj_db.logerror(err,"Fendetec.Portal.department.addfile","");
				int_status=-1;
			}
			return int_status;
		}

		#endregion function to add xml to file

		#region function to add an department based on xml string

		/// <summary>
		/// Reads the id from //Object and loads it. If the department already exists, the new name
		/// from //Object/Department is validated and checked against the tenant's other
		/// departments. The old row is then deleted and the department is re-added from the xml
		/// under the same id. Because the name check runs before the delete, a clash returns
		/// CS_DEPTNAMEEXIST and leaves the existing department intact.
		/// </summary>
		public int import(string str_xml)
		{
			int int_status=-1;

			try
			{
				//variable to hold the department name
				string str_departmentid="";

				//load xml into xmldocument
				System.Xml.XmlDocument xmldoc = new System.Xml.XmlDocument();
				// With a null resolver, LoadXml does not fetch external DTDs or entities
				// referenced by the input.
				xmldoc.XmlResolver=null;
				xmldoc.LoadXml(str_xml);

				//get the object node
				XmlNode oNode=xmldoc.SelectSingleNode("//Object");

				//get the department id
				xmlutil.getattribute(null,oNode,"id",out str_departmentid);
				
				//load the department 
				int_status=load(str_departmentid);
				if(int_status!=0)
				{
					return int_status;
				}
				

				//check for department existence 
				if(ifexists)
				{
					//check the name from the xml before the existing department is removed
					string str_newname="";
					DataSet obj_names=null;
					xmlutil.getattribute(null,xmldoc.SelectSingleNode("//Object/Department"),"departmentname",out str_newname);
					if(!glbfunctions.ValidateParameter(str_newname,true,true,false,100))
					{
						return csconstants.CS_DEPTNAMEINVALID;
					}
					// The three ? placeholders are given id, str_newname and tenantid in that
					// order. Rows[0][0] is the single count value.
					dbparameters.getdataset(obj_db,"select count(*) from "+obj_db.datadb+"portal_department "+obj_db.nolock+" where department_id<>? and department_name=? and tenant_id=?",out obj_names,id,str_newname,obj_db.tenantid);
					int int_records=Convert.ToInt32(obj_names.Tables[0].Rows[0][0]);
					obj_names.Dispose();
					if(int_records>0)
					{
						return csconstants.CS_DEPTNAMEEXIST;
					}

					//delete the department
					int_status=delete();
					if(int_status!=0)
					{
						return int_status;
					}
				}

				//add the department  
				int_status=adddepartment(xmldoc,str_departmentid);
				if (int_status!=0)
				{
					return int_status;
				}
				#region Raise Event
				
				// This event follows the delete event (when replacing) and the 00E0016 add event
				// that add has already raised.
				int_status=raisevent("00E0026");
				if (int_status!=0)
				{
					return int_status;
				}
				#endregion

				xmldoc=null;
				oNode=null;
			}
			catch(Exception err)
			{
				obj_db.logerror(err,"Fendetec.Portal.department.import(xml)","");
				int_status=-1;
			}
			return int_status;
		}

		/// <summary>
		/// Only wraps getdepartmentdetails and logs any exception it throws.
		/// </summary>
		private int adddepartment(XmlDocument obj_xmldoc, string str_departmentid)
		{
			int int_status=-1;
			try
			{
				//get the department details 
				int_status=getdepartmentdetails(obj_xmldoc,str_departmentid);
				if(int_status!=0)
				{
					return int_status;
				}
			}
			catch(Exception err)
			{
				obj_db.logerror(err,"Fendetec.Portal.department.adddepartment","");
				int_status=-1;
			}
			return int_status;
		}

		#endregion function to add an department based on xml string

		#region function to retreive department collection details from xml

		/// <summary>
		/// Passes the id taken from the xml to add, so the imported department keeps its original
		/// id. It then reloads it so the accessors reflect the new row.
		/// </summary>
		private int getdepartmentdetails(XmlDocument obj_xmldoc, string str_departmentid)
		{
			int int_status=-1;
			string str_departmentdescription="";
			try
			{
				//set the department node 
				XmlNode Node=obj_xmldoc.SelectSingleNode("//Object/Department");

				//get department description
				xmlutil.getattribute(null,Node,"departmentname",out str_departmentdescription);
			
				Node=null;

				//add department
				int_status=add(str_departmentdescription,str_departmentid);
				if(int_status!=0)
				{
					return int_status;
				}

				//load the department
				int_status=load(str_departmentid);
			}
			catch(Exception err)
			{
				obj_db.logerror(err,"Fendetec.Portal.department.getdepartmentdetails","");
				int_status=-1;
			}
			return int_status;
		}
		#endregion function to retreive department collection details from xml

		#region Raise Event function
		/// <summary>
		/// Converts row 0 of obj_dataset into an xform, so a loaded or freshly inserted row must be
		/// present. The model wraps that xform with the object id, type 0006 and the action code.
		/// Any nonzero status from addevent is replaced by 221071 and returned immediately, before
		/// the event objects are disposed.
		/// </summary>
		public int raisevent(string str_actionid)
		{
			int int_status = -1;
			string str_xform;
			bool blnIsLocalEvent=false;

			//get the xform
			xform.converttoxform(this.obj_dataset.Tables[0].Rows[0],"department",out str_xform);

			//form the model xml with xform data
			string str_model="<Event>" 
				+"<source>"
				+"<objectid>"+id+"</objectid>"
				+"<objecttype>"+"0006"+"</objecttype>"
				+"<actionid>"+str_actionid+"</actionid>"
				+"<model>"+str_xform+"</model>"
				+"</source>"
				+"</Event>";

			//raise the event
			eventms obj_event=null;
			eventms obj_eventms=new eventms();
			obj_eventms.db=obj_db;
			obj_eventms.loggedinuser=obj_loggedinuser;

			int_status=obj_eventms.addevent("0",id,"0006",str_actionid,3,"",str_model,out obj_event,out blnIsLocalEvent);
			if(int_status!=0)
			{
				int_status=221071; 
				return int_status;
			}

			if(obj_event !=null)
			{
				obj_event.Dispose();
			}
			obj_event=null;

			obj_eventms.Dispose();
			obj_eventms=null;

			//return
			return int_status;
		}
		#endregion

		#region overridden dispose functions
        
            /// <summary>
            /// Only a call with true clears the db and user references and sets the flag. The
            /// finalizer's call with false changes nothing.
            /// </summary>
            protected virtual void Dispose(bool disposedStatus) 
		{
			if(!this.IsDisposed)
			{
				if(disposedStatus)
				{
					this.obj_loggedinuser=null;
					this.obj_db=null;
                    
					this.IsDisposed=true;
				}
			}
		}

        public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

        ~department()
        {
            Dispose(false);
        }

		#endregion
	}
}
