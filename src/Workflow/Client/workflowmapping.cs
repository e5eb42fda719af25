/*
 * Translates between a workflow instance's parameters and the XML model that an external
 * application reads and writes. get_inputxml groups the mapping rows of a DataSet by form name and
 * creates one instance node per form under a fresh model root. It then copies each mapped
 * parameter's XML into that node. setoutputxml walks the same kind of rows over the XML the
 * application returns and writes each matched node back into its parameter. Both need the instance
 * and functions properties set first, and each logs any exception through functions and reports
 * -1.
 */
using System;
using System.Data;
using System.Xml;
using LantaNia;
using Fendetec.Util;
using Fendetec.Security;


#pragma warning disable 162,219,78,414

namespace Fendetec.Workflow.Client
{
	public class workflowmapping : IDisposable
	{
		private bool IsDisposed;


		private karomidb obj_db;
		/// <summary>
		/// The instance whose parameters are read by get_inputxml and written by setoutputxml; it
		/// must be set before either is called.
		/// </summary>
		private workflowinstance obj_instance;
        private workflowscripts obj_scripts;
		private user obj_user;

		private workfunction obj_workfunction;
		// wf_defver_appl_parameter.parameter_mode.
		public enum parametermode { InOut = wfconstants.MODE_INOUT, In = wfconstants.MODE_IN, Out = wfconstants.MODE_OUT }

		/// <summary>
		/// Appends str_valuexml under obj_parent only when no node already matches str_elementid
		/// used as an XPath, so a mapping row repeated for the same target adds the element once. A
		/// null parent or an existing match returns 0 with obj_childelement left null.
		/// </summary>
		private int addelement(XmlNode obj_parent, string str_valuexml, string str_elementid, out XmlNode obj_childelement)
		{
			int retval=0;
			obj_childelement=null;
			try
			{
				if(obj_parent==null)
				{
					return retval;
				}
				if(obj_parent.SelectNodes(str_elementid).Count==0)
				{
					XmlNamespaceManager namespacemanager=null;
					xmlutil.appendnode(namespacemanager,obj_parent,str_valuexml, "",false, out obj_childelement);
				}
			}
			catch(Exception e)
			{
				obj_workfunction.logerror(e,"");
				retval=-1;
			}
			return retval;
		}

		private int addinstance(XmlNode obj_model, string str_instancename, out XmlNode obj_instance)
		{
			int retval=0;
            obj_instance = null;
			try
			{
                 XmlNodeList obj_nodelist = null;
				obj_nodelist=obj_model.SelectNodes("instance[@id=\""+str_instancename+"\"]");
				if(obj_nodelist.Count==0)
				{
					XmlNamespaceManager namespacemanager=null;
					xmlutil.appendnode(namespacemanager,obj_model,"<instance id=\"" +str_instancename+"\"  no=\"0\"/>","",false, out obj_instance);
				}
				else
				{
					obj_instance=obj_nodelist[0];
				}
                obj_nodelist=null;
				return retval;
			}
			catch(Exception e)
			{
				obj_workfunction.logerror(e,"");
				retval=-1;
			}
			return retval;
		}

		private void Class_Terminate()
		{
			obj_scripts = null;
			obj_instance=null;
			obj_workfunction=null;
		}



		public void Dispose()
		{
			Dispose(true);
			// remove me from the Finalization queue 
			// since I have already been disposed
			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// Only drops references; none of the held objects is disposed here, so their lifetimes
		/// stay with whoever supplied them through the properties.
		/// </summary>
		protected virtual void Dispose(bool disposedStatus)
		{
			if(!IsDisposed)
			{
				if(disposedStatus)
				{
					// Release any other objects owned by this object.
					obj_instance=null;
					obj_workfunction=null;
					obj_scripts = null;
					obj_db=null;
					obj_user=null;
					// Declare that the dispose method has been invoked.
					IsDisposed = true;
				}
			}
		}

		//destructor
		~workflowmapping()
		{
			Dispose(false);
		}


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

		public workfunction functions
		{
			get
			{
				return obj_workfunction;
			}
			set
			{
				obj_workfunction=value;
			}
		}

		public workflowinstance instance
		{
			get
			{
				return obj_instance;
			}
			set
			{
				obj_instance=value;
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
				obj_user=value;
			}
		}


        public workflowscripts scripts
		{
			get
			{
				return obj_scripts;
			}
			set
			{
				obj_scripts=value;
			}
		}




		public int get_inputxml(DataSet obj_dataset, out string str_inputopxml)
		{
			int retval=0;
			str_inputopxml="";
			XmlDocument obj_xmldataset=null;
			XmlNode obj_modelnode=null;
			XmlNode obj_instancenode=null;
			XmlNode obj_objectnode=null;

			string instance_name="",element_name="",input_smaref="",str_createxml="";
			int relativeid=0;
			try
			{
				// Seeded before parsing so that an early return or an exception still leaves the
				// caller a valid empty model.
				str_inputopxml="<model />";
				obj_xmldataset=new XmlDocument();
				obj_xmldataset.LoadXml(str_inputopxml);
				obj_modelnode=obj_xmldataset.DocumentElement;
				DataTable obj_datatable=new DataTable();
				// ToTable with distinct set to true keeps one row per form_name, so the outer loop
				// visits each form once even when many parameters map to it.
				obj_datatable=obj_dataset.Tables[0].DefaultView.ToTable(true,new string[] {"form_name"});
				if(obj_datatable.Rows.Count>0)
				{
					for(int i=0; i<obj_datatable.Rows.Count;i++)
					{
						instance_name=obj_datatable.Rows[i][0].ToString();
						retval=addinstance(obj_modelnode, instance_name, out obj_instancenode);
						if(retval!=0) return retval;
						if(obj_instancenode!=null)
						{
							// Quotes in the form name are doubled for the DataTable filter
							// expression, e.g. sales'q1 becomes 'sales''q1'.
							DataRow[] obj_rows=obj_dataset.Tables[0].Select("form_name='"+instance_name.Replace("'","''") +"'","");
							if(obj_rows.Length>0)
							{
								for(int j=0; j<obj_rows.Length;j++)
								{
                                    // Columns are read by position: 1 the parameter name, 2 a
                                    // number parsed with Convert.ToInt32, so a non-numeric value
                                    // throws and the method returns -1, and 3 the XPath of the
                                    // target node inside the instance.
                                    element_name = obj_rows[j][1].ToString();
                                    relativeid = Convert.ToInt32(obj_rows[j][2].ToString());
                                    input_smaref = obj_rows[j][3].ToString();
									if(element_name!="" && element_name!=null)
									{
										// Takes the parameter's current XML from the bound
										// instance; e.g. rows (order, amount, 0, amount) and
										// (order, qty, 0, qty) produce one instance node with id
										// order holding both parameters' XML.
										str_createxml=obj_instance.parameters(element_name).param_xml;
                                        retval = addelement(obj_instancenode, str_createxml, input_smaref, out obj_objectnode);
										if(retval!=0) return retval;
										obj_objectnode=null;
									}
								}
							}
							obj_rows=null;
						}
						obj_instancenode=null;
					}
				}
				str_inputopxml=obj_xmldataset.OuterXml;
				obj_xmldataset=null;
				obj_datatable=null;
			}
			catch(Exception e)
			{
				obj_workfunction.logerror(e,"");
				retval=-1;
			}
			return retval;
		}

		/// <summary>
		/// Returns the XML of one element of the named form held by obj_scripts1, with spaces
		/// trimmed from the element name; a missing form or element throws inside the try and
		/// yields -1 with an empty str_return.
		/// </summary>
		private int retereive_returnvalue(workflowscripts obj_scripts1, string str_formname,  string str_elementname, string str_outputxml,out string str_return)
		{
			str_return="";
            int retval = 0;
			try
			{
                str_return = obj_scripts1.formbyname(str_formname, "", "").elements[str_elementname.Trim(' ')].xml;
			}
			catch(Exception e)
			{
				obj_workfunction.logerror(e,"");
				retval=-1;
			}
			return retval;
		}
	
		/// <summary>
		/// Reverse of get_inputxml: per row, column 0 names the instance, 1 the parameter and 3 the
		/// XPath under that instance, and the first matching node's outer XML replaces the
		/// parameter's param_xml. Rows are handled in order, so a row that finds no node stops the
		/// loop with earlier parameters already updated and -1 returned.
		/// </summary>
		public int setoutputxml(DataSet obj_dataset, string str_outputxml)
		{
			int retval=0;
			XmlDocument obj_xmldataset=null;
			XmlNode obj_modelnode=null;
			XmlNodeList obj_nodelist =null;

			string instance_name="",element_name="",output_smaref="",str_xml="";
            int relativeid = 0;
			try
			{
				obj_xmldataset=new XmlDocument();
				obj_xmldataset.LoadXml(str_outputxml);
				obj_modelnode=obj_xmldataset.DocumentElement;
				if(obj_dataset.Tables[0].Rows.Count>0)
				{
					for(int i=0; i<obj_dataset.Tables[0].Rows.Count;i++)
					{
                        instance_name = obj_dataset.Tables[0].Rows[i][0].ToString();
                        element_name = obj_dataset.Tables[0].Rows[i][1].ToString();
                        // A non-numeric value in column 2 throws here and ends the method with -1.
                        relativeid = Convert.ToInt32(obj_dataset.Tables[0].Rows[i][2].ToString());
                        output_smaref = obj_dataset.Tables[0].Rows[i][3].ToString();
                        
						if(element_name!="" && element_name!=null)
						{
                            // E.g. instance order and XPath amount select
                            // instance[@id="order"]/amount in the returned document.
                            obj_nodelist = obj_modelnode.SelectNodes("instance[@id=\"" + instance_name + "\"]/" + output_smaref);

							if(obj_nodelist.Count <= 0)
							{
								// Thrown rather than returned so the catch below logs it together
								// with the whole output XML and the method returns -1.
								throw new Exception("Unable to retereive " + element_name + " from the output application xml" + str_outputxml);
							}
							str_xml=obj_nodelist[0].OuterXml;
							obj_instance.parameters(element_name).param_xml=str_xml;
						}
					}
				}
				obj_modelnode=null;
			}
			catch(Exception e)
			{
				obj_workfunction.logerror(e,"");
				retval=-1;
			}
			return retval;
		}
	}
}
