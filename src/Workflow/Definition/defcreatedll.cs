using System;
using System.IO;

namespace Fendetec.Workflow.Definition
{
	/// <summary>
	/// Builds system.cs from a definition's scripts and compiles it, together with custom.cs, into
	/// a library. db, with its serverconfig, must be set before createdll. refererddllpath is
	/// optional.
	/// </summary>
	public class defcreatedll: System.IDisposable
	{
		private bool IsDisposed = false;
		private Fendetec.Workflow.Definition.deffunction obj_function;
		private Fendetec.Util.karomidb obj_db;
		private Fendetec.Security.user obj_user;
		private string str_refereddllpath = "";

		public defcreatedll()
		{
		}

		#region Properties exposed by the object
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
		#endregion
		#region "Function to create dll"

		/// <summary>
		/// Writes &lt;storage&gt;\definition\&lt;id&gt;\SystemClass\system.cs from the template.
		/// Returns 0 on success, GetDataSet's non-zero status if a query fails, and -1 on an
		/// exception. For process 10 and activity 3 the generated methods are activity_10_3_pre,
		/// activity_10_3_post, activity_10_3_postactive and, if there is a replicate row,
		/// activity_10_3_replicate.
		/// </summary>
		private int CreateReleaseScript(string str_definitionid)
		{
			int int_returnvalue = 0;
			string str_sqlstmt = "";
			string str_filecontent = "";
			System.Data.DataSet obj_dataset = null;
			string str_diffcontent = "";
			string str_processid = "";
			string str_activity = "";
			string str_activityid = "";
			string str_script_text = "";

			string str_placeholderpath = obj_db.serverconfig.installdir + @"workflow\scriptsv4\SystemScriptTemplate.txt";

			try
			{
				//code to get prerequistes pre_script ,post_script of activity
				str_diffcontent = "";
				// The left outer join keeps activities that have no script row, and coalesce turns
				// their text into empty strings. So every activity still gets its three void
				// methods, with empty bodies.
				str_sqlstmt = "select wf_definition_activity.process_id,wf_definition_activity.activity_id,coalesce(pre_script_text,'') as 'pre_script_text',coalesce(post_script_text,'') as 'post_script_text',coalesce(post_active_text,'') as 'post_active_text' from  " + obj_db.configdb + "wf_definition_process wf_definition_process " + obj_db.nolock + " inner join " +  obj_db.configdb + "wf_definition_activity wf_definition_activity "+ obj_db.nolock + " on wf_definition_process.definition_id='" + str_definitionid.Replace("'","''") +  "'  and wf_definition_process.process_id=wf_definition_activity.process_id left outer join " + obj_db.configdb + "wf_definition_scripts wf_definition_scripts " + obj_db.nolock + " on wf_definition_activity.process_id=wf_definition_scripts.process_id and wf_definition_activity.activity_id=wf_definition_scripts.activity_id";
				int_returnvalue = obj_db.GetDataSet(str_sqlstmt, out obj_dataset);
				if (int_returnvalue != 0)
				{
					return int_returnvalue;
				}

				//loop thru records and form the content
				if (obj_dataset != null)
				{
					if (obj_dataset.Tables[0].Rows.Count > 0)
					{
						for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
						{
							//get all the data
							str_processid = obj_dataset.Tables[0].Rows[i]["process_id"].ToString();
							str_activityid = obj_dataset.Tables[0].Rows[i]["activity_id"].ToString();
							str_activity = string.Format("activity_{0}_{1}", str_processid, str_activityid);
							
							//code to add the pre-script
							str_script_text = obj_dataset.Tables[0].Rows[i]["pre_script_text"].ToString();
							if (str_script_text == null)
							{
								str_script_text = "";
							}
							
							//function name
							string str_function_text = "";
							str_function_text = str_activity + "_pre";
                            
							//assign this pre-script to the public class
							str_diffcontent = str_diffcontent + @"public void " + str_function_text + @"(){" +
								Environment.NewLine + str_script_text + Environment.NewLine + @"}";
							str_diffcontent = str_diffcontent + Environment.NewLine;

							//code to add the post-script
							str_script_text = obj_dataset.Tables[0].Rows[i]["post_script_text"].ToString();
							if (str_script_text == null)
							{
								str_script_text = "";
							}
							
							//function name
							string str_function_text1 = "";
							str_function_text1 = str_activity + "_post";
                            
							//assign this post-script to the public class
							str_diffcontent = str_diffcontent + @"public void " + str_function_text1 + @"(){" +
								Environment.NewLine + str_script_text + Environment.NewLine + @"}";
							str_diffcontent = str_diffcontent + Environment.NewLine;

							//code to add the post-active-script
							str_script_text = obj_dataset.Tables[0].Rows[i]["post_active_text"].ToString();
							if (str_script_text == null)
							{
								str_script_text = "";
							}
							
							//function name
							string str_function_text2 = "";
							str_function_text2 = str_activity + "_postactive";
                            
							//assign this post-active-script to the public class
							str_diffcontent = str_diffcontent + @"public void " + str_function_text2 + @"(){" +
								Environment.NewLine + str_script_text + Environment.NewLine + @"}";
							str_diffcontent = str_diffcontent + Environment.NewLine;

						}
					}

					if (obj_dataset != null)
					{
						obj_dataset.Clear();
						obj_dataset.Dispose();
					}
				}
				obj_dataset = null;

				//code to add replicate key script in script
				str_sqlstmt = "select wf_def_activity_replicate.process_id,wf_def_activity_replicate.activity_id,wf_def_activity_replicate.replicate_cond from  " + obj_db.configdb + "wf_def_activity_replicate wf_def_activity_replicate " + obj_db.nolock + " inner join " + obj_db.configdb + "wf_definition_process wf_definition_process " + obj_db.nolock + " on   wf_definition_process.definition_id='" + str_definitionid.Replace("'","''") + "' and wf_definition_process.process_id=wf_def_activity_replicate.process_id  and wf_def_activity_replicate.rep_key=2";
				int_returnvalue = obj_db.GetDataSet(str_sqlstmt, out obj_dataset);
				if (int_returnvalue != 0)
				{
					return int_returnvalue;
				}

				//loop thru records and form the content
				if (obj_dataset != null)
				{
					if (obj_dataset.Tables[0].Rows.Count > 0)
					{
						for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
						{
							//get all the data
							str_processid = obj_dataset.Tables[0].Rows[i]["process_id"].ToString();
							str_activityid = obj_dataset.Tables[0].Rows[i]["activity_id"].ToString();
							str_activity = string.Format("activity_{0}_{1}", str_processid, str_activityid);

							//code to add replicate
							str_script_text = obj_dataset.Tables[0].Rows[i]["replicate_cond"].ToString();
							if (str_script_text == null)
							{
								str_script_text = "";
							}

							//function name
							string str_function_text3 = "";
							str_function_text3 = str_activity + "_replicate";

							//assign this replicate condition to the public class
							str_diffcontent = str_diffcontent + "public bool " 
								+ str_function_text3 + @"(){" +
								Environment.NewLine + str_script_text + Environment.NewLine + @"}";
							str_diffcontent = str_diffcontent + Environment.NewLine;
						}
					}

					if (obj_dataset != null)
					{
						obj_dataset.Clear();
						obj_dataset.Dispose();
					}
				}
				obj_dataset = null;

				//read file 
				str_filecontent = System.IO.File.ReadAllText(str_placeholderpath);
				
				//add the actiivty content in the content
				if (str_diffcontent != "")
				{
					// The marker is replaced only when there is content. Otherwise it stays in the
					// file as a comment, which still compiles.
					str_filecontent = str_filecontent.Replace("//{#ACTIVITYSCRIPTS#}", str_diffcontent);
				}

				//second section
				//code to get prerequstes transiton-script
				string str_diffcontent1 = "";
				// Transitions with a null or empty script are filtered out here, so each remaining
				// row yields one method. For example, transition 7 in process 10 becomes
				// transition_10_7_condition, which must return a bool.
				str_sqlstmt = "select wf_definition_transition.process_id,wf_definition_transition.transition_id,coalesce(transition_script,'') as 'transition_script' from  " + obj_db.configdb + "wf_definition_process wf_definition_process " + obj_db.nolock + " inner join " + obj_db.configdb + "wf_definition_transition wf_definition_transition "+ obj_db.nolock +" on wf_definition_process.definition_id='" + str_definitionid.Replace("'","''") +  "'  and wf_definition_process.process_id=wf_definition_transition.process_id and transition_script is not null and transition_script<>''";
				int_returnvalue = obj_db.GetDataSet(str_sqlstmt, out obj_dataset);
				if (int_returnvalue != 0)
				{
					return int_returnvalue;
				}

				//loop thru records and form the content
				if (obj_dataset != null)
				{
					if (obj_dataset.Tables[0].Rows.Count > 0)
					{
						for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
						{
							//get all the data
							str_processid = obj_dataset.Tables[0].Rows[i]["process_id"].ToString();
							str_activityid = obj_dataset.Tables[0].Rows[i]["transition_id"].ToString();
							str_activity = string.Format("transition_{0}_{1}_condition", str_processid, str_activityid);
							
							//code to add the transition script
							str_script_text = obj_dataset.Tables[0].Rows[i]["transition_script"].ToString();
							if (str_script_text != "" && str_script_text != null)
							{
								//assign this transition script to the public class
								str_diffcontent1 = str_diffcontent1 + Environment.NewLine;
								str_diffcontent1 = str_diffcontent1 + @"public bool " + str_activity + @"(){" +
									Environment.NewLine + str_script_text + Environment.NewLine + @"}";
								str_diffcontent1 = str_diffcontent1 + Environment.NewLine;
							}
						}
					}

					if (obj_dataset != null)
					{
						obj_dataset.Clear();
						obj_dataset.Dispose();
					}
				}
				obj_dataset = null;

				//add the activity condiiton content in the content
				if (str_diffcontent1 != "")
				{
					str_filecontent = str_filecontent.Replace("//{#TRANSITIONSCRIPTS#}", str_diffcontent1);
				}

				//check whether directory exist or not
				string str_fullpath = obj_db.serverconfig.storagefolderpath() + @"\definition\" + str_definitionid + @"\SystemClass\";
				string str_scriptfilename = str_fullpath + "system.cs";
				// The folder is created on demand, and WriteAllText replaces any system.cs left
				// from an earlier build.
				if (!System.IO.Directory.Exists(obj_db.serverconfig.storagefolderpath() + @"\definition\" + str_definitionid + @"\SystemClass\"))
				{
					//create directory
					System.IO.Directory.CreateDirectory(obj_db.serverconfig.storagefolderpath() + @"\definition\" + str_definitionid + @"\SystemClass\");
				}
				System.IO.File.WriteAllText(str_scriptfilename, str_filecontent);
			}
			catch (Exception e)
			{
				obj_db.logerror(e, "CreateReleaseScript", "");
				Fendetec.Util.errorlogger.logerror(e);
				int_returnvalue = -1;
			}
			return int_returnvalue;
		}
		/// <summary>
		/// Compiles to str_outputassembly. Returns CompileScript's status, or -1 on an exception.
		/// The provider is disposed on both paths.
		/// </summary>
		private int CreateDLLonFly(string str_outputassembly, string str_definitionid)
		{
			//NOTE:
			//*****--------make sure you have sufficient size inside IIS for code acces security in case of windows2003 server--- ******
			System.CodeDom.Compiler.CodeDomProvider objCS = null;
			int int_returnvalue = 0;
			try
			{
				//code to create object of cs compiler
				//remove the restriction on version
				objCS = new Microsoft.CSharp.CSharpCodeProvider(new
						System.Collections.Generic.Dictionary<string, string>()
						{{ "CompilerVersion", "v4.0" }});
				

				objCS = new Microsoft.CSharp.CSharpCodeProvider();
				//*****--------make sure you have sufficient size inside IIS for code acces security in case of windows2003 server--- ******

				//call the function to compile the res
				int_returnvalue = CompileScript(str_definitionid, str_outputassembly , objCS);

				objCS.Dispose();
				objCS = null;
			}
			catch (Exception e)
			{
				obj_db.logerror(e, "CreateDLLonFly", "");
				Fendetec.Util.errorlogger.logerror(e);
				if (objCS != null)
				{
					objCS.Dispose();
				}
				objCS = null;
				int_returnvalue = -1;
			}
			return int_returnvalue;
		}
		/// <summary>
		/// code to copy all directories from dir to another 
		/// </summary>
		/// <param name="source">reference directory</param>
		/// <param name="destination">destination directory</param>
		private void CopyDirectory(DirectoryInfo source, DirectoryInfo destination)
		{
			
        	try
		    {
		        if (!destination.Exists)
		        {
			        destination.Create();
			    }
		        
		    	// Copy all files.
		        FileInfo[] files = source.GetFiles();
		        foreach (FileInfo file in files)
		        {
		            file.CopyTo(Path.Combine(destination.FullName, file.Name));
		        }

				// Process subdirectories.
				DirectoryInfo[] dirs = source.GetDirectories();
				foreach (DirectoryInfo dir in dirs)
				{
					// Get destination directory.
					string destinationDir = Path.Combine(destination.FullName, dir.Name);
					// Call CopyDirectory() recursively.
					CopyDirectory(dir, new DirectoryInfo(destinationDir));
				}

		    }
		    catch (Exception ex)
		    {
		        Fendetec.Util.errorlogger.logerror(ex);   
		    }    
		}
		/// <summary>
		/// function to copy standard version 4 folder to workflow sourcce folder if customcs
		/// file does not exist
		/// </summary>
		/// <param name="str_definitionid">definition id</param>
		/// <param name="str_customcspath">path of the custom cs file</param>
		private void copyv4scripts(string str_definitionid, string str_customcspath)
		{
			string str_sourcepath = obj_db.serverconfig.storagefolderpath() + @"\definition\" + @"sample";
			string str_workflowpath = obj_db.serverconfig.storagefolderpath() + @"\definition\" + str_definitionid;
			DirectoryInfo Source = new DirectoryInfo(str_sourcepath);
			DirectoryInfo Target = new DirectoryInfo(str_workflowpath);

			try
			{
				//check whether workflow directory exist or not
				if (System.IO.Directory.Exists(str_workflowpath) == true)
				{
					//check whether custom cs file exist or not
					if (!System.IO.File.Exists(str_customcspath))
					{
						//get custom folder from source folder
						//find the folder core and copy it
						DirectoryInfo Source1 =
							new DirectoryInfo(str_sourcepath + @"\Class");

						//create directory of courss
						DirectoryInfo Target1 =
							new DirectoryInfo(str_workflowpath + @"\Class");

						//Copy directories from source folder to targert folder
						CopyDirectory(Source1, Target1);
					}
				}
				else
				{
					CopyDirectory(Source, Target);
				}

			}
			catch (Exception e)
			{
				Fendetec.Util.errorlogger.logerror(e);
			}
		}
		/// <summary>
		/// Returns 0 when compilation produces no entries in Errors, and -1 otherwise or on an
		/// exception.
		/// </summary>
		public int CompileScript(string str_definitionid, string str_outputassembly, System.CodeDom.Compiler.CodeDomProvider Provider)
		{
			//code to compile script
			System.CodeDom.Compiler.ICodeCompiler objICC = Provider.CreateCompiler();
			System.CodeDom.Compiler.CompilerParameters objCompilerPara = new System.CodeDom.Compiler.CompilerParameters();
			System.CodeDom.Compiler.CompilerResults objCompRes = null;
			int int_returnvalue = 0;
			try
			{
				string str_coredllfilepath = "";
				//path of external referenced dll
					//get path of fendetec.dll
				str_coredllfilepath = obj_db.serverconfig.getkaromidllpath();

				// The second entry is empty. The loop below adds only non-empty entries, so it is
				// skipped.
				string[] str_refAssemblies = new string[2]{ str_coredllfilepath,
					""};
				////end of external references

				// will not generate an exe will in memory and will add in TEMP folder 
				// of VPS
				objCompilerPara.GenerateExecutable = false;
				objCompilerPara.GenerateInMemory = true;
				objCompilerPara.IncludeDebugInformation = false;

				//name of the dll assembly
				objCompilerPara.OutputAssembly = str_outputassembly;

				//add default assembly references
				//NOTE:
				//---- Make sure in iis for 2003 you have given enough size in machine.config to
				//include everykind of option required for security ----
				objCompilerPara.ReferencedAssemblies.Add("System.dll");
				objCompilerPara.ReferencedAssemblies.Add("System.Data.dll");
				objCompilerPara.ReferencedAssemblies.Add("System.XML.dll");
				objCompilerPara.ReferencedAssemblies.Add("mscorlib.dll");

				//code to add external reference from the referenced dll folder

				if (str_refereddllpath != null && str_refereddllpath != "")
				{
					string str_folderfullpath = obj_db.serverconfig.karomienterprisedirectory() + str_refereddllpath;

					//get all reference in DLL folder and add it
					if (System.IO.Directory.Exists(str_folderfullpath))
					{
						System.IO.DirectoryInfo objdir = new System.IO.DirectoryInfo(str_folderfullpath);
						foreach (System.IO.FileInfo child in objdir.GetFiles())
						{
							// The extension test ignores case but the name test does not. Only a
							// file named exactly "fendetec.dll" is left out, and the core library
							// comes from getkaromidllpath instead.
							if (child.Extension.ToLower() == ".dll" && child.Name != "fendetec.dll")
							{
								string str_fullpath = str_folderfullpath + @"\" + child.Name;
								//add them in count
								objCompilerPara.ReferencedAssemblies.Add(str_fullpath);
							}
						}
					}
				}

				//add user references
				foreach (string str_refDLL in str_refAssemblies)
				{
					if (str_refDLL != null)
                        {
                            if (str_refDLL != "")
                            {
                                objCompilerPara.ReferencedAssemblies.Add(str_refDLL);
                            }
                        }
				}
                
                //create a file called custom class which will be always in new format
                string str_customclass = obj_db.serverconfig.storagefolderpath() + @"\definition\" + str_definitionid + @"\Class\custom.cs";
                
                //if the file does not exist then copy it from the source folder
                if (File.Exists(str_customclass) == false)
                {
                    // Runs before the file list is built, so a freshly copied custom.cs is
                    // compiled.
                    copyv4scripts(str_definitionid, str_customclass);
                }

                //array of paths of source and custom c# files to be compiled
				string[] str_sourcepath = new string[]{
					obj_db.serverconfig.storagefolderpath() + @"\definition\" + str_definitionid + @"\SystemClass\system.cs",
					str_customclass
				};

				//array list (because of this weird  behavior for files that do not exist
				System.Collections.ArrayList objarrlist = new System.Collections.ArrayList();

				//add them to this list
				objarrlist.Add(str_sourcepath[0]);
				objarrlist.Add(str_sourcepath[1]);

                //loop thru complete list and removed the entry which does not exists
                for (int l = 0; l < objarrlist.Count; l++)
				{
					if (File.Exists(objarrlist[l].ToString()) == false)
					{
						objarrlist.RemoveAt(l);
						// Steps back after RemoveAt so the entry that shifts into this index is
						// still checked.
						l--;
					}
				}

                //code to convert arraylist to string array
                str_sourcepath = objarrlist.ToArray(typeof(string)) as string[];

				//code to convert it into dll
				objCompRes = objICC.CompileAssemblyFromFileBatch(objCompilerPara, str_sourcepath);   

				//code to check the error
				string str_errors = "";
				// Errors also holds warnings, so a warning alone makes this return -1. Each entry
				// is logged with its file, line, number and text.
				if (objCompRes.Errors.Count>0) 
				{
					foreach(System.CodeDom.Compiler.CompilerError err in objCompRes.Errors) {
						str_errors = str_errors + "Source " + err.FileName + "Line number " + err.Line 
							+ ", Error Number: " 
							+ err.ErrorNumber + ", '" + err.ErrorText 
							+ ";" + Environment.NewLine + Environment.NewLine;
				    }
					obj_db.logmessage(str_errors);
					int_returnvalue = -1;
				}
				else 
				{
					int_returnvalue = 0;
				}

				//code to dispose object
				objCompRes = null;
				objCompilerPara = null;
			}
			catch (Exception e)
			{
				obj_db.logerror(e, "CreateDLLonFly", "");
				Fendetec.Util.errorlogger.logerror(e);
				int_returnvalue = -1;
			}
			return int_returnvalue;
		}

		#endregion
		#region "Function to inetrface to create dll"
        
		/// <summary>
		/// str_storagepath is joined directly to the file name, so it must end with a separator.
		/// For example, "D:\store\" gives "D:\store\workflowscripts.dll". system.cs must be written
		/// before compiling, and a non-zero status from either step is returned at once.
		/// </summary>
		public int createdll(string str_storagepath, string str_definitionid, string str_definitionversionid)
		{
			int int_returnvalue = 0;
			//path to workflow output file path
			string str_workflowoutputpath = "";

			try
			{

				//create output assembly path--workflowscripts.dll
				str_workflowoutputpath = str_storagepath + "workflowscripts.dll";
				//code to create releaseversion.cs file in storage
				int_returnvalue = CreateReleaseScript(str_definitionid);
				if (int_returnvalue != 0) { return int_returnvalue; }

                //call the function to create dll dynamically
                int_returnvalue = CreateDLLonFly(str_workflowoutputpath, str_definitionid);
                if (int_returnvalue != 0) { return int_returnvalue; }
            }
			catch (Exception e)
			{
                Fendetec.Util.errorlogger.logerror(e);
				int_returnvalue = -1;
			}
            return int_returnvalue;

		}
		#endregion

		#region IDisposable Members
		/// <summary>Dispose of the object</summary>
		/// <remarks>
		/// <para>If this object is being disposed (<c>disposedStatus==true</c>), 
		/// discard references to the custom objects
		/// as <tt>null</tt>.</para>	
		/// <para>If this object is not being disposed - avoid attempts to dispose 
		/// of any resources that belong to the garbage collector.</para>
		/// </remarks>
		/// <param name="disposedStatus"><tt>true</tt> if this is a direct call; 
		/// <tt>false</tt> if this is part of the garbageCollector process.</param>
		protected virtual void Dispose(bool disposedStatus)
		{
			// Don't do this twice.
			if (!IsDisposed)
			{
				// If this is a call from Dispose and not the garbage collector.
				if (disposedStatus)
				{
					// Only references are dropped here. The database and function objects are not
					// disposed.
					obj_function = null;
					obj_user = null;
					obj_db = null;
					//mark disposed
					IsDisposed = true;
				}
			}
		}
		/// <summary>Handle disposal without an explicit call to the public Dispose</summary>
		/// <remarks>Called only by the garbage collector, not by user code.</remarks>
		~defcreatedll()
		{
			Dispose(false);
		}
		public void Dispose()
		{
			// Dispose of the Business Objects
			Dispose(true);
			// tell the garbage collector not to worry anymroe
			System.GC.SuppressFinalize(this);  
		}
		#endregion
	}
}
