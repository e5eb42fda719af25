using System;
using System.Collections;
using System.Collections.Generic;
using Fendetec;
using Fendetec.Util;
using Fendetec.Security;
using LantaNia;

#pragma warning disable 162,219,78,414

namespace Fendetec.Workflow.Client
{
    /// <summary>
    /// A collection of workflowmailto recipients for one workflow mail, filled from the "mailto"
    /// instances of the scripts model. It disposes the workfunction and scripts only when it
    /// created them through initialise_workfunction or initialise_scripts. Ones set through the
    /// properties are left to the caller.
    /// </summary>
    public class workflowmailtolist : CollectionBase,IDisposable
	{
		private karomidb obj_db;

		private user obj_user;

		private bool IsDisposed;


		private workfunction obj_workfunction;

		private ICollection mCol;
		private workflowmail obj_mail;
        private workflowscripts obj_scripts;

		private bool bool_functioninit;
		private bool bool_scriptinit;

		private string str_instanceid="";
        private string str_mailid = "";

		public workflowmailtolist()
		{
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

		public string modelxml
		{
			get
			{
                string str = "";
                if (obj_scripts != null)
                {
                    str = obj_scripts.model_xml;
                }
                return str;
			}
		}


        public string mailid
        {
            set
            {
                str_mailid = value;
            }
        }

        public string instanceid
        {
            set
            {
                str_instanceid = value;
            }
        }



		public workfunction workfunction
		{
			set
			{
				obj_workfunction=value;
			}
		}

		public workflowmail mail
		{
			set
			{
				obj_mail=value;
			}
		}



		/// <summary>
		/// Set db and loggedinuser first, because the new workfunction takes them here. The flag
		/// makes Dispose release it. Returns 0 on success, or -1 after logging the exception.
		/// </summary>
		public int initialise_workfunction()
		{
			int retval=0;
			try
			{
				obj_workfunction=new workfunction();
				obj_workfunction.db=obj_db;
				obj_workfunction.loggedinuser=obj_user;
				bool_functioninit=true;
			}
			catch(Exception e)
			{
				obj_workfunction.logerror(e,"");
				retval=-1;
			}
			return retval;
		}

        /// <summary>
        /// Needs a workfunction already in place, because the scripts take it and errors are logged
        /// through it. The flag makes Dispose release these scripts.
        /// </summary>
        public int initialise_scripts(string str_definitionid, string str_defversionid)
		{
			int retval=0;
			try
			{
                obj_scripts = new workflowscripts(str_definitionid, str_defversionid);
				obj_scripts.db=obj_db;
				obj_scripts.functions=obj_workfunction;
				obj_scripts.loggedinuser=obj_user;
				obj_scripts.loadxml("");
				bool_scriptinit=true;
			}
			catch(Exception e)
			{
				obj_workfunction.logerror(e,"");
				retval=-1;
			}
			return retval;
		}


       
        /// <summary>
        /// Without overwrite, if the model already holds a mailto instance for this mail id, the
        /// list is built from it without querying. Otherwise the query result is added to the model
        /// and the list is built from that. When the query finds nothing, 0 is returned and the
        /// list is left as it was. A nonzero code from a step is returned unchanged.
        /// </summary>
        public int load_bymail(bool bool_overwrite)
        {
            int retval = 0;
            string str_xml=null;
            bool ifexist=false;
            form obj_parambyname = null;
            try
            {
                if (bool_overwrite == false && obj_scripts != null)
                {
                    retval = obj_scripts.instanceexist("mailto", "mailid", str_mailid,out ifexist);
                    if (retval != 0) return retval;
                    if (ifexist)
                    {
                        retval = initmails();
                        return retval;
                    }
                }
                retval = get_mailto(str_mailid, out str_xml, out ifexist);
                if (retval != 0) return retval;
                if (ifexist)
                {
                    // The form is keyed by mail id under /model, which is the key initmails reads
                    // back through formsbyname.
                    retval = obj_scripts.addform("/model/instance[@id='mailto' and  mailid[.='" + str_mailid + "']]", str_xml,"/model",false,"",out obj_parambyname);
                    if (retval != 0) return retval;
                    retval = initmails();
                    // Nulled after disposal so the finally block does not dispose it a second
                    // time.
                    if (obj_parambyname != null) obj_parambyname.Dispose();
                    obj_parambyname = null;
                }
            }
            catch (Exception e)
            {
                obj_workfunction.logerror(e, "");
                retval = -1;
            }
            finally
            {
                if (obj_parambyname != null) obj_parambyname.Dispose();
                obj_parambyname = null;
            }
            return retval;
        }

       
        
        /// <summary>
		/// Adds a workflowmailto to the end of the collection.
		/// </summary>
		/// <param name="item">
		///		The workflowmailto to be added to the end of the collection.
		/// </param>
		/// <returns>
		///  The index at which the workflowmailto has been added.
		/// </returns>
		public int Add(workflowmailto item)
		{
			return List.Add(item);
		}

		/// <summary>
		/// Removes the first occurrence of a specific workflowmailto from this collection.
		/// </summary>
		/// <param name="item">
		/// The workflowmailto to remove from the collection.
		/// </param>
		public void Remove(workflowmailto item)
		{
			List.Remove(item);
		}

		/// <summary>
		/// Determines whether the collection contains the specified workflowmailto.
		/// </summary>
		/// <param name="item">
		/// The workflowmailto to search for.
		/// </param>
		/// <returns>
		/// True if the collection contains the specified value; otherwise, false.
		/// </returns>
		public bool Contains(workflowmailto item)
		{
			return List.Contains(item);
		}

		/// <summary>
		/// Returns the zero-based index of the specified workflowmailto in the collection.
		/// </summary>
		/// <param name="item">
		/// The workflowmailto to search for.
		/// </param>
		/// <returns>
		///  The zero-based index of the specified workflowmailto in the collection, if value is found; otherwise, -1.
		/// </returns>
		public int IndexOf(workflowmailto item)
		{
			return List.IndexOf(item);
		}

		/// <summary>
		/// Copies the collection to a one-dimensional instance of the Array class, starting at the specified destination array index.
		/// </summary>
		/// <param name="array">
		/// The one-dimensional Array that is the destination of the elements copied from the collection. The Array must have zero-based indexing.
		/// </param>
		/// <param name="index">
		/// The zero-based index in array at which copying begins.
		/// </param>
		public void CopyTo(workflowmailto[] array, int index)
		{
			List.CopyTo(array, index);
		}

		/// <summary>
		/// Gets or sets the workflowmailto at the given index in this collection.
		/// </summary>
		/// <param name="index">
		/// The index of the workflowmailto to get or set.
		/// </param>
		/// <returns>
		/// The workflowmailto at the specified index.
		/// </returns>
		public workflowmailto this[int index]
		{
			get { return (workflowmailto)List[index]; }
			set { List[index] = value; }
		}

		/// <summary>
		/// Gets the items in this collection.
		/// </summary>
		/// <returns>
		/// Returns an ICollection representing the collection of workflowmailto items.
		/// </returns>
		public ICollection items
		{
			get
			{
				return List;
			}
		}





		/// <summary>
		/// Builds one recipient bound to this list's db, user, scripts, instance and mail. It is
		/// added only when loadmailto_instance returns 0; otherwise that code is returned and
		/// nothing is added.
		/// </summary>
		private int add_collection(string mailto_id)
		{
			int retval=0;
			workflowmailto obj_newmail=null;
			try
			{
                obj_newmail = new workflowmailto();
				obj_newmail.db=obj_db;
				obj_newmail.loggedinuser=obj_user;
				obj_newmail.scripts=obj_scripts;
				obj_newmail.instanceid=str_instanceid;
                 obj_newmail.mail_instanceid=str_mailid;
                 obj_newmail.mailtoid = mailto_id;
				obj_newmail.functions=obj_workfunction;
				obj_newmail.mail=obj_mail;
				retval=obj_newmail.loadmailto_instance();
				if(retval!=0) return retval;
				Add(obj_newmail);
				return 0;
			}
			catch(Exception e)
			{
				obj_workfunction.logerror(e,"");
				retval=-1;
			}
			return retval;
		}

		/// <summary>
		/// Adds one recipient for each mailto form whose mailid matches, taking the recipient id
		/// from its mailtoid element. With no matching forms the list stays empty and 0 is
		/// returned.
		/// </summary>
		private int initmails()
		{
			int retval=0;
            string business_object_id = null;
			int i=0;
			int count=0;
            form obj_byname = null;
			try
			{
                obj_byname = obj_scripts.formsbyname("mailto","mailid",str_mailid,"");
                if (obj_byname != null)
                {
                    count = obj_byname.items.Count;
                    if (count > 0)
                    {
                        for (i = 0; i < count; i++)
                        {
                            business_object_id = obj_byname.items[i].elements["mailtoid"].value;
                            int ret_item = add_collection(business_object_id);
                            if (retval == 0) retval = ret_item;
                            // Each item is disposed once its mailtoid has been read.
                            obj_byname.items[i].Dispose();
                        }
                    }
                    obj_byname.Dispose();
                }
                obj_byname = null;
			}
			catch(Exception e)
			{
				obj_workfunction.logerror(e,"");
				retval=-1;
			}
			return retval;
		}

         /// <summary>
         /// Joins the instance to its package and then to the mailto rows of this mail in the
         /// package's current definition version. Each mailto row is joined to its participant in
         /// that same version.
         /// </summary>
         private int get_mailto(string str_mailid, out string str_xml, out bool bool_exist)
        {
            int retval = 0;
            string str_sql = "";
            str_xml = "";
            bool_exist = false;
            try
            {
                // A temporary workflowmailto supplies the column list, so the query returns the
                // columns that workflowmailto reads.
                workflowmailto obj_mailto = new workflowmailto();
                string selectedcolumns=obj_mailto.selectedcolumns;
                obj_mailto.Dispose();
                str_sql = "select " + selectedcolumns + " from " + obj_db.datadb + "wf_instance wf_instance " + obj_db.nolock + " inner join " + obj_db.datadb + "wf_package wf_package " + obj_db.nolock + " on ";
                str_sql += "wf_instance.instance_id='" + sqlvalue(str_instanceid) + "' and wf_instance.package_id=wf_package.package_id  ";
                str_sql += "inner join " + obj_db.configdb + "wf_defver_mailto wf_defver_mailto " + obj_db.nolock + " on wf_package.cur_versionid=wf_defver_mailto.def_versionid  and wf_defver_mailto.mail_id='" + sqlvalue(str_mailid) + "'   ";

                str_sql += "inner join " + obj_db.configdb + "wf_defver_participant wf_defver_participant " + obj_db.nolock + " on wf_defver_mailto.participant_id=wf_defver_participant.participant_id and wf_package.cur_versionid=wf_defver_participant.def_versionid ";
                retval = obj_db.getmodelxml(str_sql, "mailto", out str_xml, out bool_exist);
            }
            catch (Exception e)
            {
                obj_workfunction.logerror(e, "");
                retval = -1;
            }
            return retval;
        }

        /// <summary>
        /// Doubles single quotes so the value fits inside a quoted SQL literal, e.g. a'b becomes
        /// a''b. A null value becomes empty text.
        /// </summary>
        private static string sqlvalue(string value)
        {
            if (value == null) return "";
            return value.Replace("'", "''");
        }

        public void Dispose()
		{
			Dispose(true);
			// remove me from the Finalization queue 
			// since I have already been disposed
			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// Only the helpers flagged as created here are disposed; the others are only dereferenced.
		/// When called with false from the finaliser, nothing is touched and IsDisposed stays
		/// false.
		/// </summary>
		protected virtual void Dispose(bool disposedStatus)
		{
			if(!IsDisposed)
			{
				if(disposedStatus)
				{
					//cleanup managed objects by calling their dispose methods
					if(bool_functioninit && obj_workfunction!=null)
					{
						obj_workfunction.Dispose();
					}
					if(bool_scriptinit && obj_scripts!=null)
					{
						obj_scripts.Dispose();
					}
					obj_mail=null;
					obj_scripts=null;
					obj_workfunction=null;
					obj_db=null;
					obj_user=null;
					IsDisposed=true;
				}
			}
		}

		//destructor
		~workflowmailtolist()
		{
			Dispose(false);
		}


	}
}
