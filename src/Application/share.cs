/*
 * Copies an application version's setup into a tenant database. addobject opens the tenant
 * database, loads its admin user and makes sure appl_tenant_map links the version to the tenant.
 * It then calls addsecurity, which runs tab, form, workflow, report, view and search security, DMS
 * boxes and linked objects in that order and stops at the first non-zero code. Access XML is read
 * from source objects through getsecurityxml, using obj_db and the source admin, and written to
 * tenant objects as the tenant admin; allocateobject decides by tenant type and access type which
 * items qualify. Errors are logged and returned as codes, not thrown.
 */
using System;
using System.Data;
using System.Xml;
using Fendetec.Security;

namespace Fendetec.Application
{
	/// <summary>
	/// obj_db and loggedinuser must be set before addobject, because they form the source side of
	/// every export and every getsecurityxml lookup.
	/// </summary>
	public class share:IDisposable
	{
        private Fendetec.Util.karomidb obj_db;
		public Fendetec.Util.karomidb db
		{
			get{return obj_db;}
            set{obj_db=value;}
		}
        /// <summary>
        /// Acts as the logged-in user for source reads, and also for the version load in
        /// addsecurity and for group and list lookups in checkformsecurity.
        /// </summary>
        private user obj_sourceadminuser;
        public user loggedinuser
		{
            get { return obj_sourceadminuser; }
            set { obj_sourceadminuser = value; }
		}
        public share()
		{}

        private bool IsDisposed = false;

        /// <summary>
        /// Returns -1 unless both the version id and the tenant id are non-empty. Otherwise it
        /// returns the code of the first failing step or of addsecurity. Exceptions are logged on
        /// the source db and swallowed.
        /// </summary>
        public int addobject(string str_applversionid, string str_tenantid, string str_tenantdbid)
        {
            int int_retval = -1;
            string str_sql, str_tenantexists;
            str_sql="";
            try
            {
                // Opens a separate connection to the tenant database from the source connection's
                // company id and the given tenant db id; every write below goes through it.
                Fendetec.Util.karomidb obj_tenantdb = new Fendetec.Util.karomidb(obj_db.companyid, str_tenantdbid, obj_db.serverconfig.karomienterprisedirectory());
                obj_tenantdb.open(obj_tenantdb.sessionconn, obj_tenantdb.dbtype);
                obj_tenantdb.loadtenantdetails(str_tenantid);

                // The tenant's admin becomes the acting user for imports and for rights written in
                // the tenant database.
                user obj_tenantuser=new user();
                obj_tenantuser.db=obj_tenantdb;
                obj_tenantuser.loadadmin();

                if (str_applversionid != "" && str_applversionid != null && str_tenantid != "" && str_tenantid != null)
                {
                    str_sql = "select count(*) from  " + obj_tenantdb.configdb + "appl_tenant_map appl_tenant_map " + obj_tenantdb.nolock +
                                " where appl_versionid='" + str_applversionid.Replace("'", "''") + "' and tenant_id='" + str_tenantid.Replace("'", "''") + "'";

                    // GetSingleValue returns a status code and passes the count back as a string;
                    // a non-zero status ends the method with that code.
                    int_retval = obj_tenantdb.GetSingleValue(str_sql, 0, out str_tenantexists);
                    if (int_retval != 0)
                    {
                        return int_retval;
                    }

                    // The mapping is inserted only when the count is zero, so repeated calls for
                    // the same version and tenant add no duplicate row.
                    if (Convert.ToInt32(str_tenantexists) == 0)
                    {
                        str_sql = "insert into " + obj_tenantdb.configdb + "appl_tenant_map " + obj_tenantdb.rowlock + " (appl_versionid,tenant_id) " +
                                  " values ('" + str_applversionid.Replace("'", "''") + "','" + str_tenantid.Replace("'", "''") + "')";

                        int_retval = obj_tenantdb.Execute(str_sql);
                        if (int_retval != 0)
                        {
                            return int_retval;
                        }
                        // Counting again after the insert confirms the row exists; security is
                        // applied only when the final count is above zero.
                        str_sql = "select count(*) from  " + obj_tenantdb.configdb + "appl_tenant_map appl_tenant_map " + obj_tenantdb.nolock +
                                " where appl_versionid='" + str_applversionid.Replace("'", "''") + "' and tenant_id='" + str_tenantid.Replace("'", "''") + "'";

                        int_retval = obj_tenantdb.GetSingleValue(str_sql, 0, out str_tenantexists);
                        if (int_retval != 0)
                        {
                            return int_retval;
                        }

                    }
                    if (Convert.ToInt32(str_tenantexists) > 0)
                    {
                        // addsecurity receives the tenant connection and the tenant admin by ref
                        // and uses them for every write into the tenant.
                        int_retval = addsecurity(str_applversionid, ref obj_tenantdb, ref obj_tenantuser);
                    }
                }
                if (obj_tenantuser != null) obj_tenantuser.Dispose();obj_tenantuser=null;
                if (obj_tenantdb != null) obj_tenantdb.Dispose();obj_tenantdb = null;
            }
            catch (System.Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.share.addobject", str_sql);
            }
            return int_retval;
        }
        /// <summary>
        /// Each linked object of the version, with its id in column 0 and its type code in column
        /// 1, is exported from the source as the source admin. The XML is then imported into the
        /// tenant as the tenant admin. An empty export skips the import. Failures do not stop the
        /// loop, so the returned code is that of the last export or import.
        /// </summary>
        private int addlinkedobject(ref version obj_version, ref Fendetec.Util.karomidb obj_tenantdb, ref user obj_tenantuser)
        {
            int int_retval = -1;
            DataSet ds_item = null;
            string str_xml;
            str_xml="";

            try
            {
                //get a list of linked objects
                int_retval = obj_version.getlinkedobject("",out ds_item);
                if (ds_item != null)
                {
                    if (ds_item.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < ds_item.Tables[0].Rows.Count; i++)
                        {
                            string str_id=ds_item.Tables[0].Rows[i][0].ToString();
                            string str_objecttype=ds_item.Tables[0].Rows[i][1].ToString();

                            //export the object from source db
                            str_xml="";
                            // A fresh exportimport is made for each object and direction: the
                            // export one is bound to obj_db and the source admin, the import one
                            // to the tenant db and the tenant admin.
                            Fendetec.Global.exportimport obj_db_export = new Fendetec.Global.exportimport();
                            obj_db_export.db = obj_db;
                            obj_db_export.loggedinuser = obj_sourceadminuser;
                            int_retval = obj_db_export.export(str_id, str_objecttype, out str_xml);
                            obj_db_export.Dispose();

                            if (str_xml != "" && str_xml != null)
                            {
                                //import the object to the target db
                                Fendetec.Global.exportimport obj_db_import = new Fendetec.Global.exportimport();
                                obj_db_import.db = obj_tenantdb;
                                obj_db_import.loggedinuser = obj_tenantuser;
                                int_retval = obj_db_import.import(str_xml);
                                obj_db_import.Dispose();
                            }
                        }
                    }
                    ds_item.Dispose();ds_item = null;
                }
            }
            catch (System.Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.share.addobject", "");
            }
            return int_retval;
        }

        /// <summary>
        /// The version is loaded from the tenant database with the source admin as the logged-in
        /// user, and each step receives it along with the tenant db and the tenant admin. Steps run
        /// in a fixed order, and the first non-zero code is returned at once, so later steps do not
        /// run.
        /// </summary>
        private int addsecurity(string str_applversionid, ref Fendetec.Util.karomidb obj_tenantdb, ref user obj_tenantuser)
        {
            int int_retval = -1;
            try
            {
                //load an instance of version
                version obj_version = new version();
                obj_version.db = obj_tenantdb;
                obj_version.loggedinuser = obj_sourceadminuser;
                obj_version.load(str_applversionid);

                //add tab security
                int_retval = addtabsecurity(ref obj_version, ref obj_tenantdb, ref obj_tenantuser);
                if (int_retval != 0)
                {
                    return int_retval;
                }
                //add form security
                int_retval = addformsecurity(ref obj_version, ref obj_tenantdb, ref obj_tenantuser);
                if (int_retval != 0)
                {
                    return int_retval;
                }

                //add workflow security
                int_retval = addwfsecurity(ref obj_version, ref obj_tenantdb, ref obj_tenantuser);
                if (int_retval != 0)
                {
                    return int_retval;
                }

                //add report security
                int_retval = addreportsecurity(ref obj_version, ref obj_tenantdb, ref obj_tenantuser);
                if (int_retval != 0)
                {
                    return int_retval;
                }

                //add view security
                int_retval = addviewsecurity(ref obj_version, ref obj_tenantdb, ref obj_tenantuser);
                if (int_retval != 0)
                {
                    return int_retval;
                }
                //add search security
                int_retval = addsearchsecurity(ref obj_version, ref obj_tenantdb, ref obj_tenantuser);
                if (int_retval != 0)
                {
                    return int_retval;
                }
                //add dmsbox
                int_retval = adddmsbox(ref obj_version, ref obj_tenantdb, ref obj_tenantuser);
                if (int_retval != 0)
                {
                    return int_retval;
                }
                //add any linked object in the version
                int_retval = addlinkedobject(ref obj_version, ref obj_tenantdb, ref obj_tenantuser);
                if (int_retval != 0)
                {
                    return int_retval;
                }

                obj_version.Dispose();obj_version=null;
            }
            catch (System.Exception e)
            {
                obj_tenantdb.logerror(e, "", "");
            }
            return int_retval;
        }

        /// <summary>
        /// Follows the same export-import pattern as addlinkedobject for every tree of the version,
        /// exporting each with type code 2110; the result is the code of the last call.
        /// </summary>
        private int addtreeobject(ref version obj_version,ref Fendetec.Util.karomidb obj_tenantdb,ref user obj_tenantuser)
		{
			int int_retval=-1;
			treelist treelist=null;
			string str_xml="";
				
			try
			{
				//get a list of trees
				int_retval=obj_version.gettreelist(out treelist);
				if(treelist!=null)
				{
					if(treelist.items.Count>0)
					{
                        foreach (tree tree in treelist.items)
						{
							string str_id=tree.id;
                            string str_objecttype = "2110";

							//export the object from source db
							str_xml="";
							Fendetec.Global.exportimport obj_db_export=new Fendetec.Global.exportimport();
							obj_db_export.db=obj_db;
							obj_db_export.loggedinuser =obj_sourceadminuser;
							int_retval=obj_db_export.export(str_id,str_objecttype,out str_xml);
							obj_db_export.Dispose();
								
							if(str_xml!="" && str_xml!=null)
							{
								//import the object to the target db
                                Fendetec.Global.exportimport obj_db_import = new Fendetec.Global.exportimport();
								obj_db_import.db=obj_tenantdb;
								obj_db_import.loggedinuser =obj_tenantuser;
								int_retval=obj_db_import.import(str_xml);
								obj_db_import.Dispose();
							}
						}						
					}
					treelist=null;
				}                
			} 
			catch(Exception e)
			{
                obj_db.logerror(e, "Fendetec.Application.share.addobject", "");
			}
			return int_retval;
		}

        /// <summary>
        /// Reuses one search instance bound to the tenant database and reloads it for each id in
        /// the version's search list. Rights are added only when the search exists in the tenant
        /// and allocateobject accepts its access type. The rights XML comes from the same id on the
        /// source side. The first failing addrights ends the method with its code.
        /// </summary>
        private int addsearchsecurity(ref version obj_version, ref Fendetec.Util.karomidb obj_tenantdb, ref user obj_tenantuser)
		{
            int int_retval = -1;
            searchlist searchlist = null;
            
			try
			{	   
                // Both filters are empty; a non-zero code returns before anything is written.
                int_retval = obj_version.getsearchs("", "",out searchlist);
                if (int_retval != 0)
				{
					return int_retval;
				}

                if (searchlist != null)
				{
                    if (searchlist.items.Count > 0)
					{
                        //create instance of search
                        search objsearch = new search();
                        objsearch.db = obj_tenantdb;
                        objsearch.loggedinuser = obj_tenantuser;

                        foreach (search searchitem in searchlist)
						{
							// The id from the version's list is looked up in the tenant database,
							// and ifexists tells whether the tenant holds that search.
							int_retval=objsearch.load(searchitem.id);

                            if (objsearch.ifexists && allocateobject(obj_tenantdb.tenanttype, objsearch.accesstype) )
							{
                                int_retval = objsearch.addrights(getsecurityxml("2104", objsearch.id));
								if(int_retval!=0)
								{
									return int_retval;
								}                                
							}
						}
						objsearch.Dispose();objsearch=null;
					}
					searchlist.Dispose();
                }
                searchlist = null;
			} 
			catch(Exception e)
			{
                obj_tenantdb.logerror(e, "", "");
			}
			return int_retval;
		}
		/// <summary>
		/// Loads the object for the given type code from the source as the source admin and returns
		/// its access XML: 2101 view, 2102 report, 2104 search, 2112 dashboard, 9001 workflow
		/// template and 0001 tab. Any other code, or a workflow template that does not exist,
		/// returns the empty string. Exceptions are logged and not rethrown.
		/// </summary>
		private string getsecurityxml(string str_objecttype, string str_objectid)
		{
			string str_retval="";
			try
			{
                if (str_objecttype == "2101")
				{
                    view obj_view = new view();
                    obj_view.db = obj_db;
                    obj_view.loggedinuser = obj_sourceadminuser;
					obj_view.load(str_objectid);
					obj_view.getaccessxml(out str_retval);
					obj_view.Dispose();
				}
                else if (str_objecttype == "2102")
				{
                    report objreport = new report();
                    objreport.db = obj_db;
                    objreport.loggedinuser = obj_sourceadminuser;
					objreport.load(str_objectid);
					objreport.getaccessxml(out str_retval);
					objreport.Dispose();
				}
                else if (str_objecttype == "2104")
				{
                    search objsearch = new search();
                    objsearch.db = obj_db;
                    objsearch.loggedinuser = obj_sourceadminuser;
					objsearch.load(str_objectid);
					objsearch.getaccessxml(out str_retval);
					objsearch.Dispose();
				}
                else if (str_objecttype == "2112")
                {
                    dashboard objdashboard = new dashboard();
                    objdashboard.db = obj_db;
                    objdashboard.loggedinuser = obj_sourceadminuser;
                    objdashboard.load(str_objectid);
                    objdashboard.getaccessxml(out str_retval);
                    objdashboard.Dispose();
                }
                else if (str_objecttype == "9001")
				{
					Fendetec.Workflow.Definition.deftemplateclient objwf=new Fendetec.Workflow.Definition.deftemplateclient();
					objwf.db=obj_db;
					objwf.loggedinuser =obj_sourceadminuser;
					objwf.load(str_objectid);
					if(objwf.ifexists)
					{
						objwf.getaccessxml(out str_retval);
					}
					objwf.Dispose();objwf=null;
				}
                else if (str_objecttype == "0001")
                {
                    Fendetec.Portal.tab objtab = new Fendetec.Portal.tab();
                    objtab.db = obj_db;
                    objtab.loggedinuser = obj_sourceadminuser;
                    objtab.load(str_objectid);
                    objtab.getaccessxml(out str_retval);
                    objtab.Dispose();
                }
                
			}
			catch(Exception e)
			{
                obj_db.logerror(e, "", "");
			}
			return str_retval;
		}

		/// <summary>
		/// Loads each view by id into one tenant-bound instance and adds rights when allocateobject
		/// accepts its access type; here the call depends only on allocateobject. The source XML is
		/// looked up with the list item's id, and the first failing addrights ends the method.
		/// </summary>
		private int addviewsecurity(ref version obj_version, ref Fendetec.Util.karomidb obj_tenantdb, ref user obj_tenantuser)
		{
			int int_retval=-1;
			viewlist viewlist=null;
				
			try
			{	   
				int_retval=obj_version.getviewlist(out viewlist);
				if(int_retval!=0)
				{
					return int_retval;
				}
                if (viewlist != null)
				{
                    if (viewlist.items.Count > 0)
					{
                        //create instance of view
                        view objview = new view();
                        objview.db = obj_tenantdb;
                        objview.loggedinuser = obj_tenantuser;

                        foreach (view viewitem in viewlist)
						{
                            int_retval = objview.loadview(viewitem.id);
                            if (allocateobject(obj_tenantdb.tenanttype, objview.accesstype))
							{
                                int_retval = objview.addrights(getsecurityxml("2101", viewitem.id));
								if(int_retval!=0)
								{
									return int_retval;
								}

							}
						}
						objview.Dispose();objview=null;
					}
					viewlist.Dispose();
				}				
				viewlist=null;
			} 
			catch(Exception e)
			{
                obj_tenantdb.logerror(e, "", "");
			}
			return int_retval;
		}

        /// <summary>
        /// Uses the same pattern for reports: one tenant-bound report is reloaded for each id, and
        /// rights are added when allocateobject accepts its access type. The source XML is taken by
        /// the loaded report's id.
        /// </summary>
        private int addreportsecurity(ref version obj_version, ref Fendetec.Util.karomidb obj_tenantdb, ref user obj_tenantuser)
		{
			int int_retval=-1;
			reportlist reportlist=null;
				
			try
			{	   
				int_retval=obj_version.getreportlist(out reportlist);
				if(int_retval!=0)
				{
					return int_retval;
				}
				if(reportlist!=null)
				{
					if(reportlist.items.Count>0)
					{
                        //create instance of report
                        report objreport = new report();
                        objreport.db = obj_tenantdb;
                        objreport.loggedinuser = obj_tenantuser;

                        foreach (report reportitem in reportlist)
						{
							int_retval=objreport.loadreport(reportitem.id);

                            if (allocateobject(obj_tenantdb.tenanttype, objreport.accesstype))
							{
                                int_retval = objreport.addrights(getsecurityxml("2102", objreport.id));
								if(int_retval!=0)
								{
									return int_retval;
								}

							}
						}
						objreport.Dispose();objreport=null;
					}
					reportlist.Dispose();
				}				
				reportlist=null;
			} 
			catch(Exception e)
			{
                obj_tenantdb.logerror(e, "", "");
			}
			return int_retval;
		}
        /// <summary>
        /// Tenant type 5 accepts only access type 2, and other tenant types reject only access type
        /// 1. For example, (5, 3) gives false, (4, 3) gives true and (4, 1) gives false. This
        /// matches searchlist's tenant condition, where type 5 tenants see shared access_type 2
        /// rows and other tenants also see access_type 3.
        /// </summary>
        private bool allocateobject(int int_tenanttype, int int_accesstype)
        {
            bool bol_allocate = true;
            if (int_tenanttype == 5 && int_accesstype != 2)
            {
                bol_allocate = false;
            }
            else if (int_accesstype == 1)
            {
                bol_allocate = false;
            }
            return bol_allocate;
        }
        /// <summary>
        /// Form version ids come from column 1 of the version's objects with type code 1702. For
        /// each, checkformsecurity copies data security entries first, then the form version is
        /// loaded and addformsecurity is applied. Only addformsecurity's code can end the loop
        /// early, because the next assignment replaces checkformsecurity's code.
        /// </summary>
        private int addformsecurity(ref version obj_version, ref Fendetec.Util.karomidb obj_tenantdb, ref user obj_tenantuser)
		{
			int int_retval=-1;
			DataSet ds_forms =null;
			string str_id="";

			try
			{
                int_retval = obj_version.getobject("1702", out ds_forms);
				if(int_retval!=0)
				{
					return int_retval;
				}
				if(ds_forms!=null)
				{
					if(ds_forms.Tables[0].Rows.Count>0)
					{
						//create instance of form version
						Fendetec.Forms.formversion obj_formversion=new Fendetec.Forms.formversion();
						obj_formversion.db=obj_tenantdb;
						obj_formversion.loggedinuser =obj_tenantuser;
						for(int int_temp=0;int_temp < ds_forms.Tables[0].Rows.Count ; int_temp ++)
						{
							str_id=ds_forms.Tables[0].Rows[int_temp][1].ToString();
							int_retval=checkformsecurity(str_id, ref obj_tenantdb, ref obj_tenantuser);
							obj_formversion.load(str_id);
							int_retval=obj_formversion.addformsecurity(str_id);
							if(int_retval!=0)
							{
								return int_retval;
							}
						}
						obj_formversion.Dispose();obj_formversion=null;
					}

					ds_forms.Clear();
					ds_forms.Dispose();
				}
				ds_forms=null;
			} 
			catch(Exception e)
			{
                obj_tenantdb.logerror(e, "", "");
			}
			return int_retval;
		}

        /// <summary>
        /// Counts existing data security entries for the form version as the tenant admin.
        /// int_listcount stays 0 when loading fails, and the return value is getitemsbyitemid's
        /// code.
        /// </summary>
        private int getformsecuritycount(string str_formversionid, ref Fendetec.Util.karomidb obj_tenantdb, ref user obj_tenantuser, out int int_listcount)
        {
            int_listcount = 0;
            int int_retval = -1;
            Fendetec.Forms.datasecuritylist objlist = null;

            try
            {
                objlist = new Fendetec.Forms.datasecuritylist();
                objlist.db = obj_tenantdb;
                objlist.loggedinuser = obj_tenantuser;
                objlist.formversionid = str_formversionid;
                int_retval = objlist.getitemsbyitemid("");
                int_listcount = objlist.Count;
                objlist.Dispose();objlist = null;
            }
            catch (Exception e)
            {
                obj_tenantdb.logerror(e, "Fendetec.Application.share.getformsecuritycount", "");
            }
            return int_retval;
        }
        /// <summary>
        /// Copies a form version's data security entries only when getformsecuritycount finds none.
        /// Otherwise it lists the entries through the tenant db as the source admin, exports each
        /// one to XML, remaps its group and user items to tenant targets and saves them with
        /// saveusers. A failing step returns its code. Exceptions are logged, and finally disposes
        /// the list on any exit.
        /// </summary>
        private int checkformsecurity(string str_formversionid, ref Fendetec.Util.karomidb obj_tenantdb, ref user obj_tenantuser)
        {
            Fendetec.Forms.datasecuritylist objlist = null;
            string str_accesstype = "";
            string str_joinclause = "";
            string str_xml = "";
            int int_listcount = 0;
            int int_securitytype = 0;
            string str_xmltemp = "";
            string str_action = "";
            string strvalue = "";
            string strname = "";
            // The two branches under each action element of the exported XML; Allow is saved as 0
            // and Deny as 1.
            string[] strarray = new string[] { "Allow", "Deny" };
            int int_retval = -1;

            try
            {
                int_retval = getformsecuritycount(str_formversionid, ref obj_tenantdb, ref obj_tenantuser, out int_listcount);
                if (int_retval != 0)
                {
                    return int_retval;
                }

                // Any existing entry skips the copy, so running the share again adds no second set
                // of entries.
                if (int_listcount > 0)
                {
                    return int_retval;
                }

                objlist = new Fendetec.Forms.datasecuritylist();
                objlist.db = obj_tenantdb;
                objlist.loggedinuser = obj_sourceadminuser;
                objlist.formversionid = str_formversionid;
                
                int_retval = objlist.getitemsbyitemid("");

                foreach (Fendetec.Forms.datasecurity objsecurity in objlist.items)
                {
                    str_accesstype = "";
                    str_joinclause = "";
                    str_xml = "";
                    str_xmltemp = "";


                    // getaccessxml supplies the access type and join clause that export needs to
                    // build the Security XML.
                    int_retval = objsecurity.getaccessxml(out str_accesstype, out str_joinclause);
                    if (int_retval != 0) { return int_retval; }

                    objsecurity.export(str_accesstype, str_joinclause, out str_xml);

                    int_securitytype = 0;
                    str_action = "";
                    strvalue = "";
                    strname = "";

                    XmlDocument xmldoc_temp = new XmlDocument();
                    // The root type attribute picks the action element: 1 gives Create and 2 gives
                    // Update, while any other value is used unchanged as the element name.
                    xmldoc_temp.LoadXml(str_xml);
                    XmlNode xmlnode_securitynode = xmldoc_temp.SelectSingleNode("//Security");
                    Fendetec.Util.xmlutil.getattribute(null, xmlnode_securitynode, "id", out strvalue);
                    Fendetec.Util.xmlutil.getattribute(null, xmlnode_securitynode, "name", out strname);
                    Fendetec.Util.xmlutil.getattribute(null, xmlnode_securitynode, "type", out str_action);

                    // TryParse leaves the type at 0 when the attribute is missing or not a number,
                    // so str_action keeps the raw text.
                    int.TryParse(str_action, out int_securitytype);

                    if (int_securitytype == 1) { str_action = "Create"; }
                    else if (int_securitytype == 2) { str_action = "Update"; }

                    Fendetec.Forms.datasecurity objsecurity_target = null;
                    Fendetec.Forms.datasecurity objsecurity_temp = null;

                    objsecurity_target = new Fendetec.Forms.datasecurity();
                    objsecurity_target.db = obj_tenantdb;
                    objsecurity_target.loggedinuser =obj_tenantuser;
                    if (int_retval != 0) { return int_retval; }

                    foreach (string str_acessvalue in strarray)
                    {
                        int int_allow_deny = 0;
                        if (str_acessvalue == "Allow") int_allow_deny = 0;
                        else if (str_acessvalue == "Deny") int_allow_deny = 1;

                        // For type 2 and Deny the path is //Security/Update/Deny/items/item. Items
                        // of type g and u are handled, and any other type is skipped.
                        string str_xpath = "//Security/" + str_action + "/" + str_acessvalue + "/items/item";

                        foreach (XmlNode xmlnode_item in xmldoc_temp.SelectNodes(str_xpath))
                        {
                            string str_itemname = "";
                            string str_itemvalue = "";
                            string str_itemtype = "";

                            Fendetec.Util.xmlutil.getattribute(null, xmlnode_item, "name", out str_itemname);
                            Fendetec.Util.xmlutil.getattribute(null, xmlnode_item, "value", out str_itemvalue);
                            Fendetec.Util.xmlutil.getattribute(null, xmlnode_item, "type", out str_itemtype);

                            // A group is remapped only when it exists and is global. The tenant's
                            // global group takes its place, and that group's id is written into
                            // the item's value before the item is saved on its own.
                            if (str_itemtype == "g")
                            {
                                Fendetec.Security.group objgroup = new group();
                                objgroup.db = obj_tenantdb;
                                objgroup.loggedinuser = obj_sourceadminuser;
                                objgroup.loadbyid(str_itemvalue);
                                if (objgroup.ifexists)
                                {
                                    if (objsecurity_target != null)
                                    {
                                        Fendetec.Security.group objgroup_target = new group();
                                        objgroup_target.db = obj_tenantdb;
                                        objgroup_target.loggedinuser = obj_tenantuser; ;
                                        if (objgroup.groupglobal == 1)
                                        {
                                            objgroup_target.loadglobal();
                                        }
                                        if (objgroup_target.ifexists)
                                        {
                                            Fendetec.Util.xmlutil.setattribute(null, xmlnode_item, "value", objgroup_target.groupid);

                                            // saveusers receives the single remapped item wrapped
                                            // in an items element, with the Allow or Deny flag of
                                            // the current branch.
                                            string str_xmltemps = "";
                                            str_xmltemps = "<items>";
                                            str_xmltemps = str_xmltemps + xmlnode_item.OuterXml;
                                            str_xmltemps = str_xmltemps + "</items>";

                                            int_retval = objsecurity_target.saveusers(str_xmltemps, int_allow_deny);
                                            if (int_retval != 0) { return int_retval; }
                                        }
                                        objgroup_target.Dispose();objgroup_target=null;
                                    }
                                }
                                objgroup.Dispose();objgroup=null;
                            }
                            else if (str_itemtype == "u")
                            {
                                // The user is looked up in the tenant db. A user of kusertype 1 or
                                // 5 is replaced by the tenant admin, whose id and last name
                                // overwrite the value and name attributes. Other users are not
                                // saved.
                                user objuser = new user();
                                objuser.db = obj_tenantdb;
                                objuser.loaduser(str_itemvalue);
                                if (objuser.ifexists)
                                {
                                    if (objuser.kusertype == 1 || objuser.kusertype == 5)
                                    {
                                        if (objsecurity_target != null)
                                        {
                                            user objuser_target = new user();
                                            objuser_target.db = obj_tenantdb;
                                            objuser_target.loadadmin();
                                            if (objuser_target.ifexists)
                                            {
                                                Fendetec.Util.xmlutil.setattribute(null, xmlnode_item, "value", objuser_target.user_kid);
                                                Fendetec.Util.xmlutil.setattribute(null, xmlnode_item, "name", objuser_target.lastname);

                                                string str_xmltemps = "";
                                                str_xmltemps = "<items>";
                                                str_xmltemps = str_xmltemps + xmlnode_item.OuterXml;
                                                str_xmltemps = str_xmltemps + "</items>";

                                                int_retval = objsecurity_target.saveusers(str_xmltemps, int_allow_deny);
                                                if (int_retval != 0) { return int_retval; }
                                            }
                                           objuser_target.Dispose();objuser_target=null;

                                        }
                                    }
                                }
                                objuser.Dispose();objuser=null;


                            }
                        }
                    }
                    if (objsecurity_target != null)
                    {
                        objsecurity_target.Dispose();
                    }
                    objsecurity_target=null;
                    if (objsecurity_temp != null)
                    {
                        objsecurity_temp.Dispose();
                    }
                    objsecurity_temp=null;      

                    // Each source entry is disposed at the end of its pass, and the parsed
                    // document is dropped with it.
                    objsecurity.Dispose();
                    xmlnode_securitynode = null;
                    xmldoc_temp = null;

                }
                objlist.Dispose();objlist = null;
            }
            catch (Exception e)
            {
                obj_tenantdb.logerror(e, "Fendetec.Application.share.checkformsecurity", "");
            }
            finally
            {
                // Disposes the list when an early return or an exception skipped the dispose
                // inside the try.
                if (objlist != null) { objlist.Dispose(); }
                objlist = null;
            }
            return int_retval;
        }

		/// <summary>
		/// Workflow template ids come from column 1 of the version's objects with code 9001. Each
		/// template that exists in the tenant gets the access XML of the template with the same id
		/// on the source side, and the first failing addsecurity ends the method.
		/// </summary>
		private int addwfsecurity(ref version obj_version, ref Fendetec.Util.karomidb obj_tenantdb, ref user obj_tenantuser)
		{
			int int_retval=-1;
			DataSet ds_objects =null;

			try
			{
                int_retval = obj_version.getobject("9001", out ds_objects);
				if(int_retval!=0)
				{
					return int_retval;
				}
				if(ds_objects!=null)
				{
					if(ds_objects.Tables[0].Rows.Count>0)
					{
						//create instance of workflow template
						Fendetec.Workflow.Definition.deftemplateclient obj_template=new Fendetec.Workflow.Definition.deftemplateclient();
						obj_template.db=obj_tenantdb;
						obj_template.loggedinuser =obj_tenantuser;

						for(int int_temp=0;int_temp<ds_objects.Tables[0].Rows.Count;int_temp++)
						{
							string str_id=ds_objects.Tables[0].Rows[int_temp][1].ToString();
							// One template instance is reused and reloaded for every id.
							obj_template.load(str_id);
							if (obj_template.ifexists)
							{
                                int_retval = obj_template.addsecurity(getsecurityxml("9001", obj_template.id));

								if(int_retval!=0)
								{
									return int_retval;
								}
							}
						}
						obj_template.Dispose();obj_template=null;
					}

					ds_objects.Clear();
					ds_objects.Dispose();
				}
                ds_objects = null;
			} 
			catch(Exception e)
			{
                obj_tenantdb.logerror(e, "", "");
			}
			return int_retval;
		}

        /// <summary>
        /// Lists the version's tabs through a tenant-bound tablist, takes ids from column 1 and
        /// adds rights to each tab that exists, using the source tab's access XML. A failing
        /// addrights does not stop the loop, so the returned code is the last tab's.
        /// </summary>
        private int addtabsecurity(ref version obj_version, ref Fendetec.Util.karomidb obj_tenantdb, ref user obj_tenantuser)
        {
            int int_retval = -1;
            string str_id = "";
            DataSet ds_objects = null;

            try
            {
                Fendetec.Portal.tablist objlist = new Fendetec.Portal.tablist();
                objlist.db = obj_tenantdb;
                objlist.loggedinuser = obj_tenantuser;
                int_retval = objlist.getallitems(obj_version.id, out ds_objects);

                if (ds_objects != null)
                {
                    if (ds_objects.Tables[0].Rows.Count > 0)
                    {
                        for (int int_temp = 0; int_temp < ds_objects.Tables[0].Rows.Count; int_temp++)
                        {
                            str_id = ds_objects.Tables[0].Rows[int_temp][1].ToString();
                            Fendetec.Portal.tab objtab= new Fendetec.Portal.tab();
                            objtab.db = obj_tenantdb;
                            objtab.loggedinuser = obj_tenantuser;
                            objtab.load(str_id);
                            if (objtab.ifexists)
                            {
                                int_retval = objtab.addrights(getsecurityxml("0001", objtab.id));
                            }
                            objtab.Dispose();
                            objtab = null;
                        }
                    }
                    ds_objects.Clear();
                    ds_objects.Dispose();
                }
                ds_objects = null;
                objlist.Dispose();
                objlist = null;
            }
            catch (Exception e)
            {
                obj_tenantdb.logerror(e, "", "");
            }
            return int_retval;
        }
        /// <summary>
        /// DMS
        /// </summary>
        private int adddmsbox(ref version obj_version, ref Fendetec.Util.karomidb obj_tenantdb, ref user obj_tenantuser)
        {
            int int_retval = -1;
            string str_id = "";
            DataSet ds_boxes = null;

            try
            {
                // Repositories come from column 1 of the version's objects with code 2001. Each
                // one with no box for this tenant gets one from addbox, named after the tenant and
                // placed under the repository's storage path; storage path D:\store and tenant
                // name t1 give D:\store\t1. A failing addbox ends the method with its code.
                int_retval = obj_version.getobject("2001", out ds_boxes);
                if (int_retval != 0)
                {
                    return int_retval;
                }
                if (ds_boxes != null)
                {
                    if (ds_boxes.Tables[0].Rows.Count > 0)
                    {
                        //create instance of repository
                        Fendetec.DMS.SqlStorage.sqlrepository objrepository = new Fendetec.DMS.SqlStorage.sqlrepository();
                        objrepository.db = obj_tenantdb;
                        objrepository.loggedinuser = obj_tenantuser;
                        Fendetec.DMS.SqlStorage.sqlbox objbox=null;

                        for (int int_temp = 0; int_temp < ds_boxes.Tables[0].Rows.Count; int_temp++)
                        {
                            str_id = ds_boxes.Tables[0].Rows[int_temp][1].ToString();
                            // The same repository instance is reloaded for each id, so storagepath
                            // and storagetype belong to the current row.
                            objrepository.load(str_id);
                            string str_boxidintenant = "";
                            // An empty or null box id means the tenant has no box in this
                            // repository yet.
                            objrepository.getboxidintenant(obj_tenantdb.tenantid, out str_boxidintenant);
                            if (str_boxidintenant == "" || str_boxidintenant == null)
                            {
                                string str_boxpath = objrepository.storagepath + "\\" + obj_tenantdb.serverconfig.tenantname;
                                int_retval = objrepository.addbox(obj_tenantdb.serverconfig.tenantname, str_boxpath, objrepository.storagetype, out objbox);
                                if (int_retval != 0)
                                {
                                    return int_retval;
                                }
                                objbox = null;
                            }
                        }
                        objrepository.Dispose();
                        objrepository = null;

                    }
                    ds_boxes.Clear();
                    ds_boxes.Dispose();
                }
                ds_boxes = null;
            }
            catch (Exception e)
            {
                obj_tenantdb.logerror(e, "", "");
            }
            return int_retval;
        }
		#region __destructors__

        /// <summary>
        /// Only a true argument releases the user and db references, so the finalizer's false call
        /// does nothing, and IsDisposed keeps repeated calls from running again.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_sourceadminuser = null;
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

        ~share()
        {
            Dispose(false);
        }
        #endregion
    }
}
