/*
 * Loads one workflow definition row, exposes its columns, checks the current user's rights on it,
 * and creates, updates or advances workflow packages from form XML. A caller sets db and
 * loggedinuser first, then fills the single-row dataset with load or datarow. Most other members
 * read that row by position, guard with ifexists, and use id to scope their SQL. Creation runs
 * from createworkflow through createworkflowv4 into the client workflow definition. addorupdate
 * uses checkexist to choose between creating a package, saving its form, and completing or
 * activating a workitem. The relatedmodulexml overloads build start XML and fill its document and
 * user lookup rows.
 */
using System;
using System.Collections;
using System.Xml;
using System.Data;
using Fendetec.Util;

namespace Fendetec.Workflow
{
  /// <summary>
  /// This class does the data functions for the table
  /// </summary>
  public class definition : IDisposable
  {
    #region instance variables

    /// <summary>
    /// Database wrapper used for every query, transaction and error log in this class; it must be
    /// set through db before load, the rights checks or any query method, since nearly all of them
    /// dereference it.
    /// </summary>
    private karomidb obj_db = null;
    /// <summary>
    /// Logged-in user; selectedcolumns reads its localeid, and the rights, edit mode and creation
    /// paths read user_kid, so it must be set before load.
    /// </summary>
    private Fendetec.Security.user obj_user = null;
    /// <summary>
    /// Single-table dataset filled by load or datarow; every column getter reads only Rows[0] of
    /// Tables[0], by position, so the column order of selectedcolumns is what gives each index its
    /// meaning.
    /// </summary>
    private DataSet obj_dataset = null;
    
		//local variables
		private string str_formversionid = "";
		/// <summary>
		/// Copied into the client workflowdefinition by createworkflowv4 and startactivityxmlv4, so
		/// it has to be set before those calls to take effect.
		/// </summary>
		private string str_defaultxml = "";
		/// <summary>
		/// Set only by Dispose(true), so a second Dispose call does nothing.
		/// </summary>
		private bool IsDisposed = false;

    /// <summary>
    /// Handed to the client workflowdefinition only in createworkflowv4; startactivityxmlv4 does
    /// not pass it on.
    /// </summary>
    private int int_linkparent = 0;

    #endregion
    
    /// <summary>
    /// Database oject instance.
    /// </summary>
    public karomidb db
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

    /// <summary>
    /// Logged in user.
    /// </summary>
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
    /// Write-only; the value is read once, when createworkflowv4 configures the client workflow
    /// definition.
    /// </summary>
    public int linkparent
    {
      set
      {
        int_linkparent = value;
      }
    }

    /// <summary>
    /// This will set the datarow value to   the dataset.
    /// </summary>
    /// <param name="obj_parentdataset"></param>
    /// <param name="obj_row"></param>
    internal void datarow(ref DataSet obj_parentdataset,ref DataRow obj_row)
    {
      // Clone copies only the schema, so the new dataset starts empty and then holds just the
      // imported row; the parent must have the selectedcolumns column order for the positional
      // getters to read the right fields.
      obj_dataset=obj_parentdataset.Clone();
      obj_dataset.Tables[0].ImportRow(obj_row);
    }
    
    /// <summary>
    /// This will set the form versionid  value to   the dataset.
    /// </summary>
    public string form_versionid
    {
      set
      {
        str_formversionid = value;
      }
    }

    /// <summary>
    /// This will set the default xml used when the workflow is created.
    /// </summary>
    public string defaultxml
    {
      set
      {
        str_defaultxml = value;
      }
    }


    /// <summary>
    /// This will return the value of "definition_name" from the dataset.
    /// </summary>
    public string name
    {
      get
      {
        if(ifexists)
        {
          // Index 0 is the coalesced localized name from selectedcolumns, so it holds the tag text
          // in the user's language when one exists and definition_name otherwise; null comes back
          // when no row is loaded.
          return(obj_dataset.Tables[0].Rows[0][0].ToString());
        }
        else
        {
          return(null);
        }
      }
    }

    /// <summary>
    /// For getting the definitionid
    /// </summary>
    public string id
    {
      get
      {
        if(ifexists)
        {
          // Index 1 is definition_id; methods below splice this value into their SQL, and a null
          // id concatenates as an empty string when nothing is loaded.
          return(obj_dataset.Tables[0].Rows[0][1].ToString());
        }
        else
        {
          return(null);
        }
      }
    }

    /// <summary>
    /// This will return the value of "definition_createdate" from the dataset.
    /// </summary>
    public string createddate
    {
      get
      {
        if(ifexists)
        {
          return(obj_dataset.Tables[0].Rows[0][2].ToString());
        }
        else
        {
          return(null);
        }
      }
    }

    /// <summary>
    /// This will return the value of "definition_creator" from the dataset.
    /// </summary>
    public string creator
    {
      get
      {
        if(ifexists)
        {
          // Index 3, the creator's user id, which load also joins to portal_user.
          return(obj_dataset.Tables[0].Rows[0][3].ToString());
        }
        else
        {
          return(null);
        }
      }
    }

    /// <summary>
    /// This will return the value of "definition_mode" from the dataset.
    /// </summary>
    public int mode
    {
      get
      {
        if(ifexists)
        {
          // Index 4 is definition_mode. The value goes through its string form, so a null column
          // becomes an empty string and Convert.ToInt32 throws a FormatException; the same holds
          // for the other integer getters. Example: a stored 2 returns 2.
          return(Convert.ToInt32(obj_dataset.Tables[0].Rows[0][4].ToString()));
        }
        else
        {
          return(0);
        }
      }
    }

    /// <summary>
    /// This will return the value of "definition_limit" from the dataset.
    /// </summary>
    public int limit
    {
      get
      {
        if(ifexists)
        {
          return(Convert.ToInt32(obj_dataset.Tables[0].Rows[0][5].ToString()));
        }
        else
        {
          return(0);
        }
      }
    }

    /// <summary>
    /// This will return the value of "definition_duration" from the dataset.
    /// </summary>
    public int duration
    {
      get
      {
        if(ifexists)
        {
          return(Convert.ToInt32(obj_dataset.Tables[0].Rows[0][6].ToString()));
        }
        else
        {
          return(0);
        }
      }
    }
    
    /// <summary>
    /// This will return the value of "definition_duration_unit"  from the dataset.
    /// </summary>
    public int durationunit
    {
      get
      {
        if(ifexists)
        {
          return(Convert.ToInt32(obj_dataset.Tables[0].Rows[0][7].ToString()));
        }
        else
        {
          return(0);
        }
      }
    }

    /// <summary>
    /// This will return the value of  "definition_editedby" from the dataset.
    /// </summary>
    public string editedby
    {
      get
      {
        if(ifexists)
        {
          // Index 8, the user recorded by definition_editmode when it last took edit mode, as held
          // in the cached row.
          return(obj_dataset.Tables[0].Rows[0][8].ToString());
        }
        else
        {
          return(null);
        }
      }
    }

    /// <summary>
    /// This will return the value of  "definition_xml" from the dataset.
    /// </summary>
    public string definitionxml
    {
      get
      {
        if(ifexists)
        {
          return(obj_dataset.Tables[0].Rows[0][9].ToString());
        }
        else
        {
          return(null);
        }
      }
    }

    /// <summary>
    /// This will return the value of "definition_version" from the dataset.
    /// </summary>
    public int version
    {
      get
      {
        if(ifexists)
        {
          // Index 10 is definition_version, which is separate from defversionno at index 20;
          // createworkflow and startactivityxml test defversionno, not this value.
          return(Convert.ToInt32(obj_dataset.Tables[0].Rows[0][10].ToString()));
        }
        else
        {
          return(0);
        }
      }
    }

    /// <summary>
    /// This will return the value of "def_category" from the dataset.
    /// </summary>
    public string category
    {
      get
      {
        if(ifexists)
        {
          return(obj_dataset.Tables[0].Rows[0][11].ToString());
        }
        else
        {
          return(null);
        }
      }
    }

    /// <summary>
    /// This will return the value of "module_linked" from the dataset.
    /// </summary>
    public int modulelinked
    {
      get
      {
        if(ifexists)
        {
          // Index 12; allobjectscolumn exposes the same column converted to int for the object
          // lists.
          return(Convert.ToInt32(obj_dataset.Tables[0].Rows[0][12].ToString()));
        }
        else
        {
          return(0);
        }
      }
    }
    
    /// <summary>
    /// This will return the value of "display_type" from the dataset.
    /// </summary>
    public int displaytype
    {
      get
      {
        if(ifexists)
        {
          return(Convert.ToInt32(obj_dataset.Tables[0].Rows[0][13].ToString()));
        }
        else
        {
          return(0);
        }
      }
    }
    
    /// <summary>
    /// This will return the value of "ishidden" from the dataset.
    /// </summary>
    public int ishidden
    {
      get
      {
        if(ifexists)
        {
          // Index 14, returned as an int rather than a bool.
          return(Convert.ToInt32(obj_dataset.Tables[0].Rows[0][14].ToString()));
        }
        else
        {
          return(0);
        }
      }
    }
    
    /// <summary>
    /// This will return the value of "image_path" from the dataset.
    /// </summary>
    public string imagepath
    {
      get
      {
        if(ifexists)
        {
          return(obj_dataset.Tables[0].Rows[0][15].ToString());
        }
        else
        {
          return(null);
        }
      }
    }
    
    /// <summary>
    /// This will return the value of "def_description" from the dataset.
    /// </summary>
    public string description
    {
      get
      {
        if(ifexists)
        {
          return(obj_dataset.Tables[0].Rows[0][16].ToString());
        }
        else
        {
          return(null);
        }
      }
    }

    /// <summary>
    /// This will return the value of "custom_scriptpath" from the dataset.
    /// </summary>
    public string scriptpath
    {
      get
      {
        string str_path="";
        if(ifexists)
        {
          // Index 17 is custom_scriptpath; the raw value is returned without the install
          // directory, and an unloaded definition gives an empty string rather than null.
          string str_scriptpath=obj_dataset.Tables[0].Rows[0][17].ToString();
          if(str_scriptpath!=null)
          {
            str_path=str_scriptpath;
          }
        }
        return(str_path);
      }
    }

    /// <summary>
    /// This will return the value of "custom_scriptpath" prefixed with the install directory.
    /// </summary>
    public string customscriptpath
    {
      get
      {
        string str_path="";
        if(ifexists)
        {
          string str_scriptpath=obj_dataset.Tables[0].Rows[0][17].ToString();
          if(str_scriptpath!=null&&str_scriptpath!="")
          {
            // Plain concatenation with no separator added, so the stored path must match the form
            // of installdir; an installdir ending in a slash and a stored a.js yield that
            // directory followed by a.js. An empty stored path stays empty instead of becoming
            // installdir alone.
            str_path=obj_db.serverconfig.installdir+str_scriptpath;
          }
        }
        return(str_path);
      }
    }

    /// <summary>
    /// This will return the value of "def_type" from the dataset.
    /// </summary>
    public int deftype
    {
      get
      {
        if(ifexists)
        {
          // Index 18 is def_type; relatedmodulexml treats 0 as meaning users are set whatever the
          // lookup filled.
          return(Convert.ToInt32(obj_dataset.Tables[0].Rows[0][18].ToString()));
        }
        else
        {
          return(0);
        }
      }
    }

    /// <summary>
    /// This will return the value of "cur_versionid" from the dataset.
    /// </summary>
    public string cur_versionno
    {
      get
      {
        if(ifexists)
        {
          // Index 19 is cur_versionid, returned as a string; sinkworkflow passes it to the stored
          // procedure.
          return(obj_dataset.Tables[0].Rows[0][19].ToString());
        }
        else
        {
          return(null);
        }
      }
    }

    /// <summary>
    /// This will return the value of "def_versionno"
    /// </summary>
    public int defversionno
    {
      get
      {
        if(ifexists)
        {
          // Index 20 is def_versionno; createworkflow and both startactivityxml overloads refuse a
          // value of 3 by throwing, and an unloaded definition returns 0, which lets them go on.
          return(Convert.ToInt32(obj_dataset.Tables[0].Rows[0][20].ToString()));

        }
        else
        {
          return(0);
        }
      }

    }

    public string refered_dllpath
		{
			get
			{				
				if (ifexists) 
				{					
					// Index 21, the last column of selectedcolumns; unlike the other string
					// getters this one returns an empty string, not null, when nothing is loaded.
					return this.obj_dataset.Tables[0].Rows[0][21].ToString();
				}
				return "";
			}			
		}

    /// <summary>
    /// Used to identify weather  the loaded dataset is empty or not.
    /// This will be useful to avoid unwanted execution and error  messages will be handled
    /// Returns Boolean
    /// </summary>
    public bool ifexists
    {
      get
      {
        // Only checks the first table's row count; a dataset filled with no matching row, for
        // example after load with an unknown id, gives false and every getter falls back to its
        // default.
        if(obj_dataset!=null && obj_dataset.Tables[0].Rows.Count>0)
        {
          return(true);
        }
        else
        {
          return(false);
        }
      }
    }
    #region all columns

    public string selectedcolumns
    {
      get
      {
        string str_detail=string.Empty;
        // The name column is chosen per locale: with a localeid of 3 the expression reads
        // portal_tags.lang_3 and falls back to definition.definition_name when that tag column is
        // null.
        str_detail="coalesce(portal_tags.lang_"+obj_user.localeid+",definition.definition_name) as 'definition_name',";
        // The order of the columns below fixes the indices the getters read, from 1 for
        // definition_id to 21 for refered_dllpath; inserting or moving a column shifts every
        // getter after it.
        str_detail+="definition.definition_id,";
        str_detail+="definition.definition_createdate,";
        str_detail+="definition.definition_creator,";
        str_detail+="definition.definition_mode,";
        str_detail+="definition.definition_limit,";
        str_detail+="definition.definition_duration,";
        str_detail+="definition.definition_duration_unit,";
        str_detail+="definition.definition_editedby,";
        str_detail+="definition.definition_xml,";
        str_detail+="definition.definition_version,";
        str_detail+="definition.def_category,";
        str_detail+="definition.module_linked,";
        str_detail+="definition.display_type,";
        str_detail+="definition.ishidden,";
        str_detail+="definition.image_path,";
        str_detail+="definition.def_description,";
        str_detail+="definition.custom_scriptpath,";
        str_detail+="definition.def_type,";
        str_detail+="definition.cur_versionid,";
        str_detail+="definition.def_versionno,";
        str_detail+="definition.refered_dllpath";
        return (str_detail);
      }
    }

    public string allobjectscolumn
    {
      get
      {
        // Maps wf_definition columns onto the generic object shape used by getobjects, getobject
        // and getallobjects: id twice, name twice, an empty createdby, mode and module_linked as
        // int, and fixed objecttype 9001 and moduleid 9 strings. The objecttype matches the value
        // getpageconfig passes to loadbyobjecttype.
        return("definition_id \"primaryid\",definition_id \"objectid\",definition_name \"objectname\",definition_name \"displayname\",'' \"createdby\",definition_createdate \"createddate\",convert(int,definition_mode) \"mode\",convert(int,module_linked) \"module_linked\",cast('9001' as varchar(20)) \"objecttype\",cast('9' as varchar(20)) \"moduleid\"");
      }
    }
    #endregion


    /// <summary>
    /// Retrrives the page config
    /// </summary>
    /// <returns></returns>
    public Fendetec.Global.pageconfig getpageconfig
    {
      get
      {
        if(ifexists)
        {
          // A new page config is built on each call with this object's db and user and looked up
          // by the definition id and the same 9001 object type; null is returned when nothing is
          // loaded.
          Fendetec.Global.pageconfig obj_page =new Fendetec.Global.pageconfig();
          obj_page.db=obj_db;
          obj_page.loggedinuser= obj_user;
          obj_page.loadbyobjecttype(this.id,"9001");
          return(obj_page);
        }
        else
        {
          return(null);
        }
      }
    }
    /// <summary>
    /// This function will put the definition in edit mode
    /// </summary>
    /// <returns></returns>
    public bool definition_editmode()
    {
      DataSet obj_checkinouttds=null;
      bool bool_return=false;
      String str_checkinout="";
      String str_editedby="";
      int int_editmode=0;

      try
      {
        // Reads the stored mode and editor again from wf_definition instead of the cached row, so
        // the check sees changes made since load.
        str_checkinout="select wf_definition.definition_mode,wf_definition.definition_editedby from "+obj_db.configdb+"wf_definition wf_definition"+obj_db.nolock+"where wf_definition.definition_id='"+this.id+"'";
        obj_db.GetDataSet(str_checkinout,out obj_checkinouttds);
        if(obj_checkinouttds!=null&&obj_checkinouttds.Tables[0].Rows.Count>0)
        {
          // If the mode is not a number, TryParse leaves 0, which the check below treats like mode
          // 0.
          int.TryParse(obj_checkinouttds.Tables[0].Rows[0][0].ToString(), out int_editmode);
          str_editedby=obj_checkinouttds.Tables[0].Rows[0][1].ToString();

          // Because && binds tighter than ||, this grants edit mode when the stored mode is 0 or 1
          // and the stored editor is the current user, or whenever the mode is 2. Example: mode 1
          // held by another user fails this test; mode 2 passes for anyone.
          if((int_editmode==0||int_editmode==1)&&str_editedby==obj_user.user_kid||int_editmode==2)
          {
            // Sets mode 1 and records the current user as editor; this is the only branch that
            // executes an update and sets the return to true.
            str_checkinout="update "+obj_db.configdb+"wf_definition set definition_mode=1,definition_editedby='"+obj_user.user_kid+"' where definition_id='"+this.id+"'";
            obj_db.Execute(str_checkinout);
            bool_return=true;
          }
          else if(obj_user.kusertype==5||obj_user.kusertype==1)
          {
            str_checkinout="update "+obj_db.configdb+"wf_definition set definition_mode=1,definition_editedby='"+obj_user.user_kid+"' where definition_id='"+this.id+"'";
          }
        }
      }
      catch(Exception e)
      {
        // Any failure is logged with the last SQL text and the method reports false.
        obj_db.logerror(e,"Fendetec.Workflow.definition.definition_editmode",str_checkinout);
      }
      return(bool_return);
    }

    /// <summary>
    /// This will load the data into the dataset
    /// </summary>
    /// <param name="str_definitionid"></param>
    /// <returns></returns>
    public int load(string str_definitionid)
    {
      String str_sql=String.Empty;
      // The inner join on portal_user drops a definition whose creator has no user row, so
      // ifexists is then false; the left join to portal_tags on tag DEFINITION_NAME supplies the
      // localized name read at index 0.
      str_sql="Select "+selectedcolumns+" from "+obj_db.configdb+"wf_definition definition inner join "+obj_db.sessiondb+" portal_user portal_user "+obj_db.nolock+" on  definition.definition_id = '"+sqlescape(str_definitionid)+"' and definition.definition_creator=portal_user.user_kid   left outer join "+obj_db.configdb+"portal_tags "+obj_db.dbalias+" portal_tags "+obj_db.nolock+" on portal_tags.object_id=definition.definition_id and portal_tags.tag_name='DEFINITION_NAME'";
      // Returns the status code of GetDataSet and replaces obj_dataset with the result, so later
      // getters read the new row.
      return(obj_db.GetDataSet(str_sql,out obj_dataset));
    }

    /// <summary>
    /// Doubles the quotes of a value placed inside a quoted sql literal.
    /// </summary>
    /// <param name="str_value"></param>
    /// <returns></returns>
    private static string sqlescape(string str_value)
    {
      // Null passes through unchanged.
      if(str_value==null)
      {
        return(null);
      }
      // Example: a'b becomes a''b, so the value stays inside one single-quoted SQL literal.
      return(str_value.Replace("'","''"));
    }

    /// <summary>
    /// For querying on the user rights.
    /// </summary>
    /// <param name="str_userid"></param>
    /// <param name="int_sectype"></param>
    /// <param name="bool_access"></param>
    /// <returns></returns>
    private int userright(string str_userid,int int_sectype,out bool bool_access)
    {
      String str_sql="";
      bool_access=false;
      int int_rows=0;
      try
      {
        Fendetec.Security.usermodules obj_usermodule=new Fendetec.Security.usermodules();
        obj_usermodule.db=obj_db;
        obj_usermodule.loggedinuser=obj_user;

        // securitysql builds the rights query for the logged-in user over wf_definition_rights,
        // filtered to this definition and to security types at or above the requested level, so
        // levels are cumulative: a right stored as 3 satisfies requests for 1, 2 and 3.
        obj_usermodule.securitysql(obj_user.user_kid,"wf_definition_rights","user_security_type",obj_db.datadb,"user_group_id","user_type","wf_definition_rights.definition_id='"+this.id+"' and wf_definition_rights.user_security_type>="+int_sectype,out  str_sql);
        obj_usermodule.Dispose();
        obj_usermodule=null;

        DataSet obj_checkrightds;
        int_rows=obj_db.GetDataSet(str_sql,out obj_checkrightds);
        // Access is granted only when the query status is 0 and at least one row matched.
        if(int_rows==0&&obj_checkrightds.Tables[0].Rows.Count>0)
        {
          bool_access=true;
        }
        if(obj_checkrightds!=null)
        {
          obj_checkrightds.Dispose();
          
        }
        obj_checkrightds=null;
    
      }
      catch(Exception e)
      {
        obj_db.logerror(e,"Fendetec.Workflow.definition.userright",str_sql);
        // On failure the status is -1 and access stays false.
        int_rows=-1;
      }
      return(int_rows);
    }

    /// <summary>
    /// For querying on the  rights.
    /// </summary>
    /// <param name="bool_access"></param>
    /// <returns></returns>
    public bool hasviewights
    {
      get
      {
        bool bool_access=false;
        // Requests level 1 or higher; the status from userright is ignored, so a failed query
        // reads as no rights.
        userright(obj_user.user_kid,1,out bool_access);
        return(bool_access);
      }
    }

    /// <summary>
    /// For querying on the  rights.
    /// </summary>
    /// <param name="bool_access"></param>
    /// <returns></returns>
    public bool hascreaterights
    {
      get
      {
        bool bool_access=false;
        // Requests level 2 or higher, with the same handling of a failed query.
        userright(obj_user.user_kid,2,out bool_access);
        return(bool_access);
      }
    }

    /// <summary>
    /// For querying on the  rights.
    /// </summary>
    /// <param name="bool_access"></param>
    /// <returns></returns>
    public bool fullcontrol
    {
      get
      {
        bool bool_access=false;
        // Requests level 3 or higher, the highest level asked for in this class.
        userright(obj_user.user_kid,3,out bool_access);
        return(bool_access);
      }
    }
    
		
    /// <summary>
		/// This will return the forms associated with one activity
    /// </summary>
		/// <returns></returns>
		public int getactivityforms(string str_activityid,out DataSet obj_ds)
		{
			obj_ds=null;
			String str_sql=String.Empty;
			int int_ret=0;
			if(this.ifexists)
			{
				 // Besides the form version id, name and display name, the query adds four
				 // constant columns, 0 and empty master_id, model_xml and data_versionid, so each
				 // row has seven columns.
				 str_sql="select ";
				str_sql+="wf_definition_form.form_version_id,";
				str_sql+="form_master.form_name,";
				str_sql+="form_master.display_name,";
				str_sql+="0,";
				str_sql+="''"+" master_id,";
				str_sql+="'' as 'model_xml',";
				str_sql+="'' as 'data_versionid'";
				str_sql+=" from ";
				str_sql+=obj_db.configdb+"wf_definition_form"+obj_db.dbalias+" wf_definition_form "+obj_db.nolock;
				// wf_definition_form.process_id is matched against the definition id itself, and
				// the activity filter and form version join tie each form to the requested
				// activity.
				str_sql+=" inner join "+obj_db.configdb+"wf_def_activity_form "+obj_db.dbalias+" wf_def_activity_form "+obj_db.nolock+" on wf_definition_form.process_id='"+this.id+"'";
				str_sql+=" and wf_definition_form.process_id=wf_def_activity_form.process_id and wf_def_activity_form.activity_id='"+sqlescape(str_activityid)+"' and wf_definition_form.form_version_id=wf_def_activity_form.form_version_id";
				str_sql+=" inner join ";
				str_sql+=obj_db.configdb+"form_version "+obj_db.dbalias+" form_version "+obj_db.nolock+" on wf_definition_form.form_version_id=form_version.version_id";
				str_sql+=" inner join ";
				str_sql+=obj_db.configdb+"form_master "+obj_db.dbalias+" form_master "+obj_db.nolock+" on form_version.form_id=form_master.form_id";
				// Rows come back in the activity's configured form order.
				str_sql+=" order by wf_def_activity_form.form_orderid";
				int_ret=obj_db.GetDataSet(str_sql,out obj_ds);
			}
			// With no loaded definition the method returns 0 and leaves the dataset null, so
			// callers must check the dataset rather than the status.
			return(int_ret);

		}

    /// <summary>
    /// This will return the disabled parameters of one activity
    /// </summary>
    /// <returns></returns>
    public int getdisabledelement(string str_activityid, out DataSet obj_ds)
    {
      obj_ds = null;
      String str_sql = String.Empty;
      int int_ret = 0;
      if (this.ifexists)
      {
        // Lists parameter ids recorded for the activity under this definition's id; returns 0 with
        // a null dataset when nothing is loaded.
        str_sql = "select parameter_id from " + obj_db.configdb + "wf_def_activity_parameter " + obj_db.nolock + " where wf_def_activity_parameter.process_id='" + this.id + "' and wf_def_activity_parameter.activity_id='" + sqlescape(str_activityid) + "'";
        int_ret = obj_db.GetDataSet(str_sql, out obj_ds);
      }
      return (int_ret);
    }

    /// <summary>
    /// This will return the document lookup elements of the forms of one activity
    /// </summary>
    /// <returns></returns>
    public int getdocumentlookup(string str_templateid,string str_activityid, out DataSet obj_ds)
    {
      obj_ds = null;
      String str_sql = String.Empty;
      int int_ret = 0;
      if (this.ifexists)
      {
        // Finds form parameters of element type doclook in the forms linked to the activity; the
        // process is given by str_templateid rather than this.id, though a loaded definition is
        // still required.
        str_sql = "select element_id from " + obj_db.configdb + "form_parameter form_parameter " + obj_db.nolock + " inner join " + obj_db.configdb + "wf_def_activity_form wf_def_activity_form " + obj_db.nolock + " on ";
        str_sql += " wf_def_activity_form.process_id='" + str_templateid.Replace("'","''") + "' and wf_def_activity_form.activity_id='" + str_activityid.Replace("'","''") + "' ";
        str_sql += " and wf_def_activity_form.form_version_id=form_parameter.form_version_id and form_parameter.element_type='doclook'";
        int_ret = obj_db.GetDataSet(str_sql, out obj_ds);
      }
      return (int_ret);
    }

		private int getdefmodel(string str_modelxml,ref DataSet obj_disabledds, bool bool_isassociated)
		{
			return 0;
		}

    /// <summary>
    /// For querying on the form parameters
    /// </summary>
    /// <param name="str_versionid"></param>
    /// <param name="obj_dataset"></param>
    /// <returns></returns>
    public  int getparameters(string str_versionid, out DataSet obj_dataset)
    {
      String str_sql=string.Empty;
      obj_dataset=null;
      int int_ret=0;
      try
      {
	      // The out parameter shares its name with the field, so this assignment fills the
	      // caller's dataset and leaves the loaded definition untouched.
	      str_sql="select parameter_id,display_name,element_id,parameter_datatype from "+obj_db.configdb+"form_parameter "+obj_db.nolock+" where form_version_id='"+sqlescape(str_versionid)+"'";
	      int_ret=obj_db.GetDataSet(str_sql,out obj_dataset);
      }
      catch(Exception e)
      {
        // Errors are logged without the SQL, and the method then returns 0 with a null dataset.
        Fendetec.Util.errorlogger.logerror(e);
      }
      return (int_ret);
    }

    /// <summary>
    /// For quering on the given definitions
    /// </summary>
    /// <param name="obj_ds"></param>
    /// <param name="obj_formds"></param>
    /// <returns></returns>
    public int getobjects(ref DataSet obj_ds,out DataSet obj_formds)
    {
      //declaring variables
      int int_row=0;
      String str_sql="";
      string str_obj="";
      obj_formds=null;
      try
			{
			if(obj_ds.Tables[0].Rows.Count>0)
			{
				// Builds a quoted, escaped, comma-separated list from the first column of each
				// input row; rows a and b'c give 'a' , 'b''c'.
				for(int i=0;i<System.Convert.ToInt32(obj_ds.Tables[0].Rows.Count);i++)
				{
					if(i==0)
					{
						str_obj="'"+ sqlescape(obj_ds.Tables[0].Rows[i][0].ToString())+"'";
					}
					else if(i!=0)
					{
						str_obj=str_obj +" , "+"'"+ sqlescape(obj_ds.Tables[0].Rows[i][0].ToString())+"'";
					}
				}
			}
      if(obj_ds.Tables[0].Rows.Count>0)
      {
        if (obj_user.isadmin)
        {
					// Selects the generic object columns for the listed ids, ordered by definition
					// name.
					str_sql="select "+allobjectscolumn+" from "+obj_db.configdb+"wf_definition wf_definition "+obj_db.nolock+" where definition_id in ("+str_obj+")"+" order by definition_name ";
        }
        else
        {
					str_sql="select "+allobjectscolumn+" from "+obj_db.configdb+"wf_definition wf_definition "+obj_db.nolock+" where definition_id in ("+str_obj+")"+" order by definition_name ";
        }
      
        int_row=obj_db.GetDataSet(str_sql,out obj_formds);
      }
      else
      {
        // An empty input returns -1 and leaves obj_formds null; a failure before the query returns
        // 0.
        int_row=-1;
      }
      }
      catch(Exception e)
			{
        Fendetec.Util.errorlogger.logerror(e);
      }
      return(int_row);
    }

    /// <summary>
    /// For quering on one definition
    /// </summary>
    /// <param name="obj_ds"></param>
    /// <returns></returns>
    public int getobject(string str_objectid,out DataSet obj_wfds)
    {
      //declaring variables
      int int_row=0;
      String str_sql="";
        
      obj_wfds=null;
      try
			{
      // A null or empty id returns 0 and leaves the dataset null without querying.
      if(str_objectid!=null && str_objectid!="")
      {
			  
			  if (obj_user.isadmin)
			  {
				  // The inner join keeps the definition only when its creator exists in
				  // portal_user.
				  str_sql="select "+allobjectscolumn+" from "+
				  obj_db.configdb+"wf_definition wf_definition "+obj_db.nolock+
				  " inner join "+obj_db.sessiondb+"portal_user portal_user "+obj_db.nolock+
				  " on "+
				  "definition_id ='"+sqlescape(str_objectid)+"' "+
				  "and "+
				  "portal_user.user_kid = wf_definition.definition_creator order by definition_name ";
			  }
			  else
			  {
				  str_sql="select "+allobjectscolumn+" from "+
				  obj_db.configdb+"wf_definition wf_definition "+obj_db.nolock+" "+
				  "inner join "+obj_db.sessiondb+"portal_user portal_user "+obj_db.nolock+" "+
				  "on "+
				  "definition_id = '"+sqlescape(str_objectid)+"' "+
				  "and "+
				  "portal_user.user_kid = wf_definition.definition_creator order by definition_name ";
			  }
			  int_row=obj_db.GetDataSet(str_sql,out obj_wfds);
      }
			}
			catch(Exception e)
			{
  			Fendetec.Util.errorlogger.logerror(e);
			}
      return(int_row);
    }

    /// <summary>
    /// For quering on all the definitions
    /// </summary>
    /// <param name="obj_ds"></param>
    /// <returns></returns>
    public int getallobjects(out DataSet obj_wfds)
    {
      //declaring variables
      int int_row=0;
      String str_sql="";
        
      obj_wfds=null;
			try
			{

      // Lists definitions of the tenant of obj_db, again only those whose creator exists in
      // portal_user, ordered by name.
      str_sql="select "+allobjectscolumn+" from "+obj_db.configdb+"wf_definition wf_definition "+obj_db.nolock+" "+
          "inner join "+obj_db.sessiondb+"portal_user portal_user "+obj_db.nolock+" "+
          "on "+
          "portal_user.user_kid = wf_definition.definition_creator and wf_definition.tenant_id='"+this.db.tenantid+"' order by definition_name ";
			  int_row=obj_db.GetDataSet(str_sql,out obj_wfds);
			}
			catch(Exception e)
			{
  			 Fendetec.Util.errorlogger.logerror(e);
			}
      return(int_row);
    }

    /// <summary>
    /// For creating a workflow for the given definition.
    /// </summary>
    /// <returns></returns>
    public int createworkflow(string str_definitionid, string str_name, string str_formxml,string str_transitionid, string str_externalxml,string str_externalobjectid,string str_externalobjecttype, short int_calulateplanned, string str_associationid, string str_parentid, out string str_packageid, out int int_workflowstatus)
    {

      int int_ret=0;
      
			str_packageid="";
			int_workflowstatus=0;

      try
      {
          
				str_packageid="";
				int_workflowstatus=0;

				bool bool_parselookup=false;
				// Definitions of version number 3 are rejected by throwing; the catch below logs
				// it and returns -1. An unloaded definition reads 0 here, so the check passes.
				if (this.defversionno == 3)
				{
					throw new Exception ("No longer supported");
				}
				// Creation itself happens in createworkflowv4, which also reports whether a
				// package was produced.
				int_ret=createworkflowv4(str_definitionid,str_name,str_formxml,str_transitionid,str_externalxml,str_externalobjectid,str_externalobjecttype,int_calulateplanned,str_associationid,str_parentid,out str_packageid,out int_workflowstatus,out bool_parselookup);
				if (int_ret!=0)
				{
					// A non-zero status is returned at once and skips document lookup parsing.
					return int_ret;
				}
				if (str_packageid!="" & bool_parselookup)
				{
					// Runs only when a package id came back; its status replaces the creation
					// status, so a parse failure shows in the result even though the package
					// exists.
					int_ret= this.parsedocumentlookup(str_packageid);
				}
				
      }
      catch(Exception e)
      {

        obj_db.logerror(e,"Fendetec.Workflow.definition.createworkflow","");
        int_ret=-1;
      }
        
      return(int_ret);
    }

		private int createworkflowv4(string str_definitionid, string str_name, string str_formxml,string str_transitionid, string str_externalxml,string str_externalobjectid,string str_externalobjecttype, short int_calulateplanned, string str_associationid, string str_parentid, out string str_packageid, out int int_workflowstatus, out bool bool_parselookup)
    {
			str_packageid="";
			int_workflowstatus=0;
      int int_ret=0;
			Fendetec.Workflow.Client.workflowdefinition obj_wf=null;
			Fendetec.Workflow.Client.workflowpackage obj_pkg=null;
			string str_activityid="";
			bool_parselookup=false;
			bool bool_trastart=false;
			string str_creator=obj_user.user_kid;

      try
      {
        // The client definition gets completepackage true by default, plus this object's
        // defaultxml and linkparent, before load and initialise_workfunction; these values must be
        // in place before createworkflow below.
        obj_wf=new  Fendetec.Workflow.Client.workflowdefinition();
        obj_wf.db=obj_db;
        obj_wf.loggedinuser=obj_user;
				obj_wf.completepackage=true;
				obj_wf.defaultxml=this.str_defaultxml;
				obj_wf.linkparent=this.int_linkparent;
				obj_wf.load(str_definitionid);
				obj_wf.initialise_workfunction();


				// A transition id of exactly "0" switches completepackage off for this creation.
				if(str_transitionid=="0")
				{
					obj_wf.completepackage=false;
				}
				// A transaction is opened here only when none is running; if the caller already
				// has one, commit and rollback are left to it.
				if (obj_db.transactionstatus!=1)
				{
					bool_trastart=true;
					obj_db.begintran();
				}
				// The activity id is passed empty, the second argument is an empty string, and
				// str_creator is the logged-in user's id.
				int_ret=obj_wf.createworkflow(str_name,"",str_creator,str_formxml,str_parentid,str_activityid,str_associationid,str_externalxml,out obj_pkg);
				if (bool_trastart)
				{
					if (int_ret==0)
					{
						obj_db.committran();
					}
					else
					{
						obj_db.rollbacktran();
					}
					// Cleared so the catch does not roll back a transaction that was already
					// ended.
					bool_trastart=false;
				}
			
				if (obj_pkg!=null)
				{
					if(obj_pkg.ifexists)
					{
						// A package id is reported only when the package object found its row, and
						// that is what enables lookup parsing in createworkflow.
						str_packageid=obj_pkg.packageid;
						bool_parselookup=true;
					}
					obj_pkg.Dispose();
				}
				obj_pkg=null;

				obj_wf.Dispose();
				obj_wf=null;
        
      }
			catch(Exception e)
			{
      
				obj_db.logerror(e,"Fendetec.Workflow.definition.createworkflowv4","");
				// Rolls back only a transaction this method opened and has not yet ended.
				if (bool_trastart)
				{
					obj_db.rollbacktran();
				}
				int_ret=-1;
			}
        
      return(int_ret);
    }

    /// <summary>
    /// For parsing the document lookups of the given package.
    /// </summary>
    /// <param name="str_packageid"></param>
    /// <returns></returns>
		private int parsedocumentlookup(string str_packageid)
		{
			int int_ret=0;
			try
			{
				package obj_pkg=null;
				obj_pkg=new package();
				obj_pkg.db=obj_db;
				obj_pkg.loggedinuser=obj_user;
				// Loads the new package by id and lets it parse its own document lookups; on an
				// exception the error is logged and the status held so far is returned.
				obj_pkg.load(str_packageid);
				int_ret=obj_pkg.parsedoclookup();
				obj_pkg.Dispose();
			}
			catch(Exception e)
			{

				obj_db.logerror(e,"Fendetec.Workflow.definition.parsedocumentlookup","");
			}
			return (int_ret);
		}

		private int getlinkdata(out string str_versionid, out string str_objecttype)
		{
			str_versionid=string.Empty;
			str_objecttype=string.Empty;
			int int_ret=-1;
			string str_sql=string.Empty;
			DataSet obj_ds=null;
			try
			{
				// Looks up the link row keyed by this definition id and outputs its version id and
				// object type, both empty when no row exists; the GetDataSet status is returned,
				// or -1 when an exception comes first.
				str_sql="Select version_id,object_type from "+obj_db.configdb+"appl_link_data "+obj_db.nolock+" Where link_data = '"+this.id+"'";
				int_ret=obj_db.GetDataSet(str_sql,out obj_ds);
				if(obj_ds!=null)
				{
					if(obj_ds.Tables[0].Rows.Count>0)
					{
						str_versionid = obj_ds.Tables[0].Rows[0][0].ToString();
						str_objecttype = obj_ds.Tables[0].Rows[0][1].ToString();
					}
					obj_ds.Clear();
					obj_ds.Dispose();

				}
				obj_ds=null;
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.Workflow.definition.getlinkdata",str_sql);
			}			
			return (int_ret);	
		}


        /// <summary>
        /// For getting the default creator for the given user.
        /// </summary>
        /// <param name="str_userid"></param>
        /// <returns></returns>
        private string checkUserId(string str_userid)
        {
            //declaring variables
            string str_validuserid = "";

            try
            {
                // Delegates to the user object; on an exception the error is logged and an empty
                // string is returned.
                str_validuserid = obj_user.getdefaultcreator(str_userid);
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
            }

            return str_validuserid;
        }

    /// <summary>
    /// For quering on all the forms
    /// </summary>
    /// <param name="obj_ds"></param>
    /// <returns></returns>
    public int getformsbyid( out DataSet obj_ds)
    {

			obj_ds=null;
			string str_sql="";
      int int_row=-1;


			try
			{

        // Collects distinct form version ids across all processes of this definition; -1 is
        // returned if an exception comes before the query completes.
        str_sql=" select distinct form_version_id from "+obj_db.configdb+"wf_definition_form wf_definition_form "+obj_db.nolock+" where process_id in (select process_id from "+obj_db.configdb+"wf_definition_process wf_definition_process "+obj_db.nolock+" where wf_definition_process.definition_id='"+this.id+"')";

				int_row=obj_db.GetDataSet(str_sql,out obj_ds);
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.Workflow.definition.getformsbyid",str_sql);
			}
			return(int_row);   
    }

		private ICollection getforms()
		{
			Fendetec.Workflow.Definition.defformlist obj_list=new Fendetec.Workflow.Definition.defformlist();
			obj_list.db=obj_db;
			obj_list.loggedinuser=obj_user;
			// Both the definition and process ids are set to this definition's id, and the
			// activity is left empty before loadparent fills the list.
			obj_list.definitionid=this.id;
			obj_list.processid=this.id;
			obj_list.activityid="";
			obj_list.initialise_function();

			obj_list.loadparent();
			return obj_list;

		}

    /// <summary>
		/// This returns the model xml based on the the latest version of the associated forms
    /// </summary>
		public string modelxml
		{
			get
			{
				string str_forms="";
				if(ifexists)
				{
					XmlDocument obj_doc=new XmlDocument();
					XmlDocument obj_formdoc=new XmlDocument();
					// Starts from an empty model root and appends one instance per associated form
					// version.
					obj_doc.LoadXml("<model/>");					
					DataSet obj_ds=null;
					string str_sql="select form_version.form_model from "+obj_db.configdb+"form_version form_version "+obj_db.nolock+" where form_version.version_id in ";
					str_sql+="(select distinct form_version_id from "+obj_db.configdb+"wf_definition_process wf_definition_process "+obj_db.nolock+"";
					str_sql+=" inner join "+obj_db.configdb+"wf_definition_form wf_definition_form "+obj_db.nolock+" ";
					// Form versions come from every process of this definition through
					// wf_definition_form.
					str_sql+=" on wf_definition_process.definition_id='"+this.id+"' and wf_definition_process.process_id=wf_definition_form.process_id)";
					obj_db.GetDataSet(str_sql,out obj_ds);

					if (obj_ds!=null && obj_ds.Tables[0].Rows.Count>0)
					{
						for(int i=0;i<obj_ds.Tables[0].Rows.Count;i++)
						{
							obj_formdoc.LoadXml(obj_ds.Tables[0].Rows[i][0].ToString());									
							// Only the first instance node of each form model is copied; the rest
							// are ignored.
							XmlNodeList obj_list=obj_formdoc.SelectNodes("//instance");
							if(obj_list.Count>0)
							{
								// The no attribute is set to 0 on that node before its outer XML
								// is appended to the model root.
								xmlutil.setattribute(null,obj_list[0],"no","0");
								xmlutil.appendnode(null,(XmlNode)obj_doc.DocumentElement,obj_list[0].OuterXml,"",false);
							}
							obj_list=null;
						}
					}
					obj_formdoc=null;
					str_forms=obj_doc.OuterXml;						
				}
				// An unloaded definition yields an empty string rather than an empty model.
				return(str_forms);
			}
		}


    /// <summary>
    /// This will construct the definition xml and outputs the xml. This xml will be the default xml to be sent in at the time of creating the process
    /// </summary>
    /// <param name="str_defaultvaluexml"></param>
    /// <returns></returns>
    private int startactivityxmlv4(out string str_defaultvaluexml)
    {
			int int_ret=0;
			str_defaultvaluexml="";
			Fendetec.Workflow.Client.workflowdefinition obj_wf=null;
			string str_creator=obj_user.user_kid;
			
      try
      {
        obj_wf=new Fendetec.Workflow.Client.workflowdefinition();
        obj_wf.db=obj_db;
        obj_wf.loggedinuser=obj_user;
				obj_wf.defaultxml=this.str_defaultxml;
				// Loads the client definition by this object's id, applies defaultxml, and after
				// initialise_workfunction takes its model_xml as the start XML.
				obj_wf.load(this.id);
				obj_wf.initialise_workfunction();
				str_defaultvaluexml=obj_wf.model_xml;
				obj_wf.Dispose();
				obj_wf=null;
        
      }
			catch(Exception e)
			{
      
				obj_db.logerror(e,"Fendetec.Workflow.definition.startactivityxmlv4","");
				// On failure -1 is returned after logging, and the out value may still be empty.
				int_ret=-1;
			}
        
      return(int_ret);
    }

		/// <summary>
    /// This will construct the definition xml and outputs the xml. This xml will be the default xml to be sent in at the time of creating the process
    /// </summary>
    /// <param name="str_defaultvaluexml"></param>
    /// <returns></returns>
    public int startactivityxml(string str_definitionid,out string str_defaultvaluexml)
    {
			int int_ret=0;
			str_defaultvaluexml="";

      try
      {
				// Version number 3 is refused as in createworkflow; both overloads then produce
				// the start XML of the loaded definition via startactivityxmlv4.
				if (this.defversionno == 3)
				{
					throw new Exception ("No longer supported");
				}
				int_ret=startactivityxmlv4(out str_defaultvaluexml);
				
      }
			catch(Exception e)
			{
      
				obj_db.logerror(e,"Fendetec.Workflow.definition.startactivityxml","");
				int_ret=-1;
			}
        
      return(int_ret);
    }

		/// <summary>
		/// This will construct the definition xml and outputs the xml. This xml will be the default xml to be sent in at the time of creating the process
		/// </summary>
		/// <param name="str_defaultvaluexml"></param>
		/// <returns></returns>
		public int startactivityxml(out string str_defaultvaluexml)
		{
			int int_ret=0;
			str_defaultvaluexml="";

			try
			{
				// Same check and delegation as the overload above; relatedmodulexml calls this
				// form.
				if (this.defversionno == 3)
				{
					throw new Exception ("No longer supported");
				}
				int_ret=startactivityxmlv4(out str_defaultvaluexml);
				
			}
			catch(Exception e)
			{
      
				obj_db.logerror(e,"Fendetec.Workflow.definition.startactivityxml","");
				int_ret=-1;
			}
        
			return(int_ret);
		}

    /// <summary>
    /// For removing the ui values from the instance
    /// </summary>
    /// <param name="str_modelxml"></param>
    private void 
		wf_def_getformxml(string str_modelxml,out string str_formlxml)
    {
      str_formlxml="";
      if(str_modelxml!=""&&str_modelxml!=null)
      {
        XmlDocument obj_doc=new XmlDocument();
        obj_doc.LoadXml(str_modelxml);
        if(obj_doc.HasChildNodes)
        {
          // Only a direct instance child of model whose id is workflow is looked for.
          XmlNodeList obj_list=obj_doc.SelectNodes("/model/instance[@id='workflow']");
          // Removed only when exactly one such instance exists; with none or several the XML is
          // returned as loaded.
          if(obj_list.Count==1)
          {
            obj_list.Item(0).ParentNode.RemoveChild(obj_list.Item(0));
          }
          obj_list=null;
        }

        // Returns InnerXml of the document; a null or empty input gives an empty string without
        // parsing.
        str_formlxml=obj_doc.InnerXml;
        obj_doc=null;
      }
     
    }

		public int sinkworkflow(string str_workflowid)
		{
			int  int_return=-1;

			try
			{
				// Passes three quoted arguments: the escaped workflow id, cur_versionno and the
				// config database prefix; with nothing loaded cur_versionno is null and
				// concatenates as an empty string.
				int_return = obj_db.ExecuteProcedure(obj_db.datadb+"wf_sinkuppackage","'"+sqlescape(str_workflowid)+"','"+cur_versionno+"','"+obj_db.configdb+"'");
				if (int_return != 0)
				{
					return (int_return);
				}
			}
			catch(Exception e)
			{
				// An exception is logged and -1 is returned.
				obj_db.logerror(e,"Fendetec.Workflow.definition.sinkworkflow","");
			}

			return (int_return);
		}
		
		public int relatedmodulexml(string str_name, string str_objectid, out string str_formxml)
		{
			int ret = 0;
			str_formxml = "";
			try
			{
				bool bool_usersset = false;
				 // Discards the users-set flag that the fuller overload reports.
				 ret = relatedmodulexml(str_name, str_objectid,out str_formxml,out bool_usersset);
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.Workflow.workflowlistener.relatedmodulexml","");
				ret=-1;
			}
			return (ret);
		}

    /// <summary>
    /// For creating the default xml for the related moduile linking
    /// </summary>
		public int relatedmodulexml(string str_name, string str_objectid,out string str_formxml, out bool bool_usersset)
    {
      int ret = 0;
			bool_usersset = false;
			str_formxml = "";
      try
      {
				string str_xml = "";
				// Gets the start XML of the loaded definition; on failure its status is returned
				// and str_formxml keeps whatever start XML came back.
				ret = startactivityxml(out str_xml);
				str_formxml=str_xml;
				if (ret == 0)
				{				
				 ret = relatedmodulexml(str_name, str_objectid, str_xml,out str_formxml,out bool_usersset);
				}
      }
      catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.Workflow.workflowlistener.relatedmodulexml","");
				ret=-1;
			}
        
      return (ret);
    }

    /// <summary>
    /// For creating the default xml for the related moduile linking
    /// This involves parsing the model xml, setting the documentlookup and userslookup values
    /// </summary>
    public int relatedmodulexml(string str_name, string str_objectid, string str_startxml,out string str_formxml, out bool bool_usersset)
    {
      //declaring the variables
      int ret = 0;
      bool_usersset = false;
			str_formxml = "";

      try
      {
        string str_xml="";
        DataSet obj_paradataset=null;
        string str_doclookupid="";
        string str_doclookupelementname="";
				string str_doclookupelementmodule = "";
        string str_userlookupid="";
        string str_userslookupelementname="";
				string str_userslookupelementmodule = "";

        //formxml
				str_formxml = str_startxml;
        //modelxml
        str_xml=str_startxml;


        Fendetec.Global.objects classobjs = new Fendetec.Global.objects();
        classobjs.db=obj_db;
        classobjs.loggedinuser=obj_user;
        // Loads all workflow parameters of this definition; its status becomes this method's
        // return value unless a later exception sets -1.
        ret = classobjs.getallwfparameters(this.id,out obj_paradataset);
        classobjs.Dispose();
        classobjs=null;

        if (obj_paradataset != null)
        {
          //get the doclook id
          string str_filter="element_type='doclook'";
          // Only the first doclook parameter is used; its param_module names the form instance and
          // element_id the lookup element.
          DataRow[] obj_rows= obj_paradataset.Tables[0].Select(str_filter,"");
          if (obj_rows.Length > 0)
          {
            str_doclookupid=obj_rows[0]["parameter_id"].ToString();
            str_doclookupelementname = obj_rows[0]["element_id"].ToString();
						str_doclookupelementmodule = obj_rows[0]["param_module"].ToString();
          }
          obj_rows=null;

          //get the userslook id
          str_filter = "element_type='userlookup'";
          // Likewise only the first userlookup parameter is used.
          obj_rows = obj_paradataset.Tables[0].Select(str_filter, "");
          if (obj_rows.Length > 0)
          {
            str_userlookupid = obj_rows[0]["parameter_id"].ToString();
            str_userslookupelementname = obj_rows[0]["element_id"].ToString();
						str_userslookupelementmodule = obj_rows[0]["param_module"].ToString();
          }
          obj_rows = null;
          obj_paradataset.Clear();
          obj_paradataset.Dispose();
        }
        obj_paradataset = null;

        if ((str_doclookupid != "" && str_doclookupid!=null) || (str_userlookupid!="" &&str_userlookupid!=null))
        {
          if (str_doclookupid != "" && str_doclookupid != null)
          {
						// The document lookup is filled with the object id, the given name and the
						// file's current version.
						str_xml=updatelookup(str_xml, str_doclookupelementmodule, str_doclookupelementname, str_name, str_objectid);
          }
          if (str_userlookupid != "" && str_userlookupid != null)
          {
						// The user lookup is filled from the approver list of the object; the flag
						// turns true only if a user was added.
						str_xml=updateuserlookup(str_xml, str_userslookupelementmodule, str_userslookupelementname,str_objectid,out bool_usersset);
          }
        }
        str_formxml = str_xml;

        // For def_type 0, users count as set whatever the lookups produced.
        if (this.deftype == 0)
        {
          bool_usersset = true;
        }
      }
      catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.Workflow.workflowlistener.relatedmodulexml","");
				ret=-1;
			}
        
      return (ret);
    }

    /// <summary>
    /// For checking weather the model xml contains the form already and returns the status.
    /// </summary>
    /// <param name="str_modelxml"></param>
    /// <param name="str_formname"></param>
    /// <returns></returns>
    private bool modelexist(string str_modelxml, string str_formname)
    {
      bool bool_return = false;
      XmlDocument obj_xmldoc = new XmlDocument();
      obj_xmldoc.LoadXml(str_modelxml);
      // Looks for any instance, at any depth, whose id equals the form name.
      if (obj_xmldoc.SelectNodes("//instance[@id='" + str_formname + "']").Count > 0)
      {
        bool_return = true;
      }
      return bool_return;
    }

		/// <summary>
    /// For updating the user lookup with the approver list users
    /// </summary>
    private string updateuserlookup(string str_modelxml, string str_formname, string str_elementid, string str_objectid, out bool bool_usersset)
    {
			bool_usersset = false;
      int int_ret = 0;
      DataSet obj_version = null;
      XmlDocument obj_xmldoc = new XmlDocument();
			string str_versionid = "";
      obj_xmldoc.LoadXml(str_modelxml);
			// The lookup is filled only when the model holds an instance named after the
			// parameter's module; otherwise the XML comes back reserialised but unchanged.
			if (obj_xmldoc.SelectNodes("//instance[@id='" + str_formname + "']").Count > 0)
      {
        int_ret = this.getapproverslistusers(str_objectid, out obj_version);
        DataSet obj_resolvedusers = null;
        DataRow obj_row;
        string str_usertype = string.Empty;
        string str_usergroupid = string.Empty;
        string str_userid = "";
        string str_username = "";
        if (obj_version != null)
        {
          for (int i = 0; i < obj_version.Tables[0].Rows.Count; i++)
          {
            obj_row = obj_version.Tables[0].Rows[i];
            str_usertype = obj_row["user_type"].ToString();
            str_usergroupid = obj_row["user_group_id"].ToString();
            Fendetec.Security.resolveuser obj_resolve = new Fendetec.Security.resolveuser();
            obj_resolve.db = obj_db;
            obj_resolve.loggedinuser = obj_user;
            // Each approver row is resolved to a set of users; a row whose resolution fails or
            // returns no dataset is skipped.
            int_ret = obj_resolve.resolve(obj_row, "", 3, 4, out obj_resolvedusers, out str_versionid);
            obj_resolve.Dispose();
            if (obj_resolvedusers != null && int_ret == 0)
            {

              for (int j = 0; j < obj_resolvedusers.Tables[0].Rows.Count; j++)
              {
                // Column 0 of a resolved user is taken as the id and column 2 as the display name.
                str_userid = obj_resolvedusers.Tables[0].Rows[j][0].ToString();
                str_username = obj_resolvedusers.Tables[0].Rows[j][2].ToString();
								bool_usersset = true;
                addusertolookup(ref obj_xmldoc, str_elementid, str_userid, str_username);
              }
              obj_resolvedusers.Clear();
              obj_resolvedusers.Dispose();
            }
            obj_resolvedusers = null;
            obj_row = null;
          }
        }
      }
      return obj_xmldoc.OuterXml.ToString();
    }

    /// <summary>
    /// For getting the latest approver list users
    /// </summary>
    /// <param name="str_objectid"></param>
    /// <returns></returns>
    private int getapproverslistusers(string str_objectid, out DataSet obj_dstousers)
    {
			obj_dstousers=null;
      int int_rows = -1;
      string str_sql = string.Empty;
      try
      {
        // The approver list is found through the file's folder: kb_file.folderid must equal
        // kb_approverlist.object_id, and all user rows of matching lists are returned.
        str_sql = "select kb_approverlist_user.* from " + obj_db.datadb + "kb_file kb_file " + obj_db.nolock + " inner join " + obj_db.datadb + "kb_approverlist kb_approverlist " + obj_db.nolock + " on";
        str_sql += " kb_file.fileid='" + str_objectid.Replace("'", "''") + "' and kb_file.folderid = kb_approverlist.object_id";
        str_sql += " inner join " + obj_db.datadb + "kb_approverlist_user kb_approverlist_user " + obj_db.nolock + " on";
        str_sql += " kb_approverlist_user.approver_id = kb_approverlist.approver_id";
        int_rows = obj_db.GetDataSet(str_sql, out obj_dstousers);
      }
      catch (Exception e)
      {
        obj_db.logerror(e,"Fendetec.Workflow.definition.getapproverslist",str_sql);
      }

      // Returns -1 when an exception is logged before the query status is known.
      return int_rows;
    }

    /// <summary>
    /// For setting  the userid and username against the lookup elements
    /// </summary>
    /// <param name="obj_xmldoc"></param>
    /// <param name="str_userlookupid"></param>
    /// <param name="str_userid"></param>
    /// <param name="str_username"></param>
    private void addusertolookup(ref XmlDocument obj_xmldoc, string str_userlookupid, string str_userid, string str_username)
    {
      XmlNode obj_element = null;
      XmlNodeList obj_rowlist = null;
      // Takes the first element anywhere in the document named after the lookup id.
      xmlutil.getnode(null, obj_xmldoc.DocumentElement, "//" + str_userlookupid, out obj_element);
      //check if empty row is present
      if (obj_element != null)
      {
        // An existing row whose <id>_userid child is empty is filled first, so blank template rows
        // are reused before new ones are added.
        xmlutil.getnodelist(null, obj_element, "row[" + str_userlookupid + "_userid[.='']]", out obj_rowlist);
        bool bool_putnew = true;
        if (obj_rowlist != null && obj_rowlist.Count > 0)
        {
          obj_rowlist[0].SelectNodes(str_userlookupid + "_userid")[0].InnerText = str_userid;
          obj_rowlist[0].SelectNodes(str_userlookupid + "_label")[0].InnerText = str_username;
          bool_putnew = false;
        }
        //put new user row
        if (bool_putnew)
        {
          XmlNodeList obj_rows;
          XmlDocument obj_rowdoc;
          string str_row = "";
          // This counts rows under every element with that name in the document, while the new row
          // is appended to the first one only.
          xmlutil.getnodelist(null, obj_xmldoc.DocumentElement, "//" + str_userlookupid + "/row", out obj_rows);
          if (obj_rows != null)
          {
            int int_count = obj_rows.Count;
            // With no existing row there is no template, and nothing is added.
            if (int_count > 0)
            {
              // The first row is copied as a template, so all its children, not just the user id
              // and label, carry over into the new row.
              str_row = obj_rows[0].OuterXml;
              obj_rowdoc = new XmlDocument();
              obj_rowdoc.LoadXml(str_row);
              if (obj_rowdoc.HasChildNodes)
              {
                XmlElement xml_row = obj_rowdoc.DocumentElement;
                // The new row's id is the row count plus one; with rows 1 and 2 already filled,
                // the copy gets id 3.
                xml_row.SetAttribute("id", (int_count + 1).ToString());
                xml_row.SelectNodes(str_userlookupid + "_userid")[0].InnerText = str_userid;
                xml_row.SelectNodes(str_userlookupid + "_label")[0].InnerText = str_username;
                str_row = obj_rowdoc.OuterXml;
                xmlutil.appendnode(null, obj_element, str_row, "", false);
              }
              obj_rowdoc = null;
            }
          }
          obj_rows = null;
        }
      }
      obj_element = null;
      obj_rowlist = null;

    }

    /// <summary>
    /// For getting the current versionid and version number
    /// </summary>
    /// <param name="str_fileid"></param>
    /// <param name="str_versionid"></param>
    /// <param name="str_versionno"></param>
    private void getcurrentversion(string str_fileid, out string str_versionid, out string str_versionno)
    {
      str_versionno = "";
      str_versionid = "";
      Fendetec.DMS.SqlStorage.sqlfileversion obj_version=null;
      Fendetec.DMS.SqlStorage.sqlfile obj_parent = new Fendetec.DMS.SqlStorage.sqlfile();
      obj_parent.db = obj_db;
      obj_parent.loggedinuser = obj_user;
      // Loads the file by id and reads its current version id and number; both stay empty when the
      // file or a current version is missing.
      obj_parent.load(str_fileid);
      if (obj_parent.ifexists)
      {
        obj_version = obj_parent.currentversion;
        if (obj_version != null)
        {
          str_versionid = obj_version.id;
          str_versionno = obj_version.versionno;
          obj_version.Dispose();
        }
        obj_version = null;

      }
      obj_parent.Dispose();
      obj_parent = null;
    }

    private void setnodevalue(XmlNode obj_element,string str_name, string str_value)
    {
      XmlNodeList obj_list = null;
      // Sets only the first matching child and does nothing when there is none, which lets _vid
      // and _vno be absent from a row, unlike _id and _label, which are indexed directly.
      obj_list = obj_element.SelectNodes(str_name);
      if (obj_list.Count > 0)
      {
        obj_list[0].InnerText = str_value;
      }
      obj_list = null;
    }

    /// <summary>
    /// For updating the document lookup with the latest versioninformation
    /// </summary>
    private string updatelookup(string str_modelxml, string str_formname,string str_elementid, string str_name, string str_objectid)
    {
      string str_versionid = "";
      string str_versionno = "";
      // The version is fetched before parsing, so filled and new rows get the same id and number.
      getcurrentversion(str_objectid, out str_versionid, out str_versionno);

      XmlDocument obj_xmldoc = new XmlDocument();
      obj_xmldoc.LoadXml(str_modelxml);
      XmlNode obj_element = null;
      XmlNodeList obj_rowlist = null;
      xmlutil.getnode(null, obj_xmldoc.DocumentElement, "//" + str_elementid, out obj_element);
      //check if empty row is present
      if (obj_element != null)
      {
        // As in addusertolookup, a row with an empty <element>_id is reused before a copy of the
        // first row is appended with id count plus one.
        xmlutil.getnodelist(null, obj_element, "row[" + str_elementid + "_id[.='']]", out obj_rowlist);
        bool bool_putnew = true;
        if (obj_rowlist != null && obj_rowlist.Count > 0)
        {
          obj_rowlist[0].SelectNodes(str_elementid + "_id")[0].InnerText = str_objectid;
          obj_rowlist[0].SelectNodes(str_elementid + "_label")[0].InnerText = str_name;
          setnodevalue(obj_rowlist[0],str_elementid + "_vid", str_versionid);
          setnodevalue(obj_rowlist[0], str_elementid + "_vno", str_versionno);
          bool_putnew = false;
        }
        //put new file row
        if (bool_putnew)
        {
          XmlNodeList obj_rows;
          XmlDocument obj_rowdoc;
          string str_row = "";
          xmlutil.getnodelist(null, obj_xmldoc.DocumentElement, "//" + str_elementid + "/row", out obj_rows);
          if (obj_rows != null)
          {
            int int_count = obj_rows.Count;
            if (int_count > 0)
            {
              str_row = obj_rows[0].OuterXml;
              obj_rowdoc = new XmlDocument();
              obj_rowdoc.LoadXml(str_row);
              if (obj_rowdoc.HasChildNodes)
              {
                XmlElement xml_row = obj_rowdoc.DocumentElement;
                xml_row.SetAttribute("id", (int_count + 1).ToString());
                xml_row.SelectNodes(str_elementid + "_id")[0].InnerText = str_objectid;
                xml_row.SelectNodes(str_elementid + "_label")[0].InnerText = str_name;
                setnodevalue(xml_row, str_elementid + "_vid", str_versionid);
                setnodevalue(xml_row, str_elementid + "_vno", str_versionno);
                str_row = obj_rowdoc.OuterXml;
                xmlutil.appendnode(null, obj_element, str_row, "", false);
              }
              obj_rowdoc = null;
            }
          }
          obj_rows = null;
        }
      }
      obj_element = null;
      obj_rowlist = null;
      string str_resultxml = obj_xmldoc.OuterXml;
      obj_xmldoc = null;
      return str_resultxml;
    }

    /// <summary>
    /// To setup the final definition xml
    /// </summary>
    /// <param name="str_modelxml"></param>
    /// <param name="str_definitionxml"></param>
    private string updatemodelxml(string str_modelxml, string str_definitionxml)
    {
      XmlDocument obj_xmldoc=new XmlDocument();
      if(str_modelxml==""||str_modelxml==null)
      {
        // A null or empty model starts from an empty model root.
        obj_xmldoc.LoadXml("<model/>");
      }
      else
      {
        obj_xmldoc.LoadXml(str_modelxml);
      }
      XmlNodeList obj_nodeinstance=null;

      XmlDocument obj_defxmldoc=new XmlDocument();
		  obj_defxmldoc.LoadXml(str_definitionxml);

      // Every instance in the definition XML, at any depth, is appended to the model root in
      // document order.
      obj_nodeinstance=obj_defxmldoc.SelectNodes("//instance");
	    if(obj_nodeinstance.Count>0)
	    {
        for(int i=0;i<obj_nodeinstance.Count;i++)
		    {
          XmlNode obj_createnode;
		      xmlutil.appendnode(null, (XmlNode)obj_xmldoc.DocumentElement,obj_nodeinstance[i].OuterXml,"",false,out  obj_createnode);
          obj_createnode=null;
		    }
	    }

      obj_nodeinstance=null;
      string str_return=obj_xmldoc.OuterXml;
      obj_xmldoc=null;
      return(str_return);
    }

    /// <summary>
    /// To set result such as weather file exist or not
    /// </summary>
    private int checkexist(string str_formversionid, string str_activityid, string str_modelxml, out string str_packageid, out string str_instanceid, out string str_forminstancexml, out string str_workitemid, out int int_workitemstatus, out int int_instancestatus,out bool bool_exist)
    {
			Fendetec.Forms.updateform obj_update=null;
			string str_schemaid="";
			string str_forminstance="";
			bool_exist=false;
			str_forminstancexml="";
			int int_rows=0;
		    str_packageid="";
			str_instanceid="";
			str_workitemid="";
			int_workitemstatus=-1;
			int_instancestatus=-1;
			int int_ret = -1;
    		
			try
			{
				 obj_update=new Fendetec.Forms.updateform();
				 obj_update.db=obj_db;
				 obj_update.loggedinuser=obj_user;
				
				 // The form updater checks the model against the form version and reports a
				 // status, a schema id, a form instance id and a row count.
				 int_ret=obj_update.checkexist(str_modelxml,str_formversionid,"",out str_schemaid, out str_forminstance, out int_rows);
				// Statuses other than 0 and 172507 are returned unchanged, with nothing found.
				switch(int_ret)
				{
					case 0:
					case 172507:
						// Several matches return 172507 and no match returns 0, both with
						// bool_exist false; only exactly one match goes on.
						if(int_rows>1)
						{
							int_ret=172507;
							break;
						}
						else if(int_rows==0)
						{
							int_ret=0;
							break; 
						}
						if (str_forminstance!="" && str_forminstance!=null)
						{
							//check if the file is in a worklfow
							DataSet obj_wf=null;
							string str_sql="";
					
							// Finds the workflow package linked to this form instance through
							// wf_formdatalink, taking only instances of type 1, and reads the
							// first match.
							str_sql="select wf_formdatalink.item_id,wf_instance.instance_id,wf_instance.instance_status from"+
							" "+obj_db.datadb+"wf_formdatalink wf_formdatalink "+obj_db.nolock+" inner join "+obj_db.datadb+"wf_instance wf_instance "+obj_db.nolock+" on"+
							" wf_formdatalink.master_id='"+sqlescape(str_forminstance)+"' "+
							" and wf_formdatalink.item_id=wf_instance.package_id and wf_instance.instance_type=1";

							obj_db.GetDataSet(str_sql,out obj_wf);
							if (obj_wf!=null)
							{
								if (obj_wf.Tables[0].Rows.Count>0)
								{
									str_packageid=obj_wf.Tables[0].Rows[0][0].ToString();
									str_instanceid=obj_wf.Tables[0].Rows[0][1].ToString();
									// Instance status is parsed from its string form; the default
									// -1 remains when no link row exists.
									int_instancestatus=Convert.ToInt32(obj_wf.Tables[0].Rows[0][2].ToString());
									if (str_packageid!="" && str_packageid!=null)
									{
										if (str_activityid!="" && str_activityid!=null)
										{
											DataSet obj_workitem=null;
											// With an activity id, the workitem of that activity
											// inside the package's instances of status 1 is looked
											// up; without one, the workitem id stays empty and its
											// status -1.
											str_sql="select workitem_id,workitem_status from "+obj_db.datadb+"wf_workitem wf_workitem "+obj_db.nolock+" where ";
											str_sql+="instance_id in (select instance_id from "+obj_db.datadb+"wf_instance wf_instance "+obj_db.nolock+" where package_id='"+sqlescape(str_packageid)+"' and instance_status=1) ";
											str_sql+="and activity_id='"+str_activityid.Replace("'","''")+"'";
											obj_db.GetDataSet(str_sql,out obj_workitem);
											if (obj_workitem!=null)
											{
												if (obj_workitem.Tables[0].Rows.Count>0)
												{
													str_workitemid=obj_workitem.Tables[0].Rows[0][0].ToString();
													int_workitemstatus=Convert.ToInt32(obj_workitem.Tables[0].Rows[0][1].ToString());
												}
												obj_workitem.Dispose();
											}
											obj_workitem=null;
										
										}
										// Reaching here means one form instance is linked to a
										// package, so the result is 0 even when the updater first
										// returned 172507.
										bool_exist=true;
										int_ret=0;
										Fendetec.Forms.formdata obj_formdata=new Fendetec.Forms.formdata();
										obj_formdata.db=obj_db;
										obj_formdata.loggedinuser=obj_user;
										obj_formdata.load(str_forminstance);
										if (obj_formdata.ifexists)
										{
											// The returned form XML is the model of the last
											// checked-in version of that form instance.
											str_forminstancexml=obj_formdata.lastcheckedinversion.modelxml;
										}
										obj_formdata.Dispose();
										obj_formdata=null;
									}
								}
							}
						}

					break;
				}
			}
			catch (Exception e)
			{
				// Exceptions are logged and the status at that point is returned; the updater is
				// disposed in the finally block either way.
				obj_db.logerror(e, "Fendetec.Workflow.definition.checkexist", "");
			}
			finally
			{
				if (obj_update != null)
				{
					obj_update.Dispose();
				}
				obj_update=null;
			} 

      return(int_ret);
    }

    public int checkexist(string str_definitionid, string str_activityid, string str_inputxml, out string str_packageid, out string str_forminstancexml, out string str_workitemid, out bool bool_exist)
    {
	    int ret=-1;
	    String str_formversionid="";
	    str_packageid="";
	    str_workitemid="";
	    str_forminstancexml="";
	    int int_instancestatus=-1;
	    int int_workitemstatus=-1;
	    bool_exist=false;
      try
      {
        String str_sql="select distinct wf_definition_form.form_version_id from "+obj_db.configdb+"wf_definition_process wf_definition_process "+obj_db.nolock+" inner join "+obj_db.configdb+"wf_definition_form wf_definition_form "+obj_db.nolock+" on "+
        " wf_definition_process.definition_id='"+str_definitionid.Replace("'","''")+"' and wf_definition_process.process_id=wf_definition_form.process_id";
        // Takes column 0 of the first row returned; with several form versions, which one comes
        // first is left to the database.
        obj_db.GetSingleValue(str_sql,0,out str_formversionid);
        // With no form version the status stays -1.
        if (str_formversionid!="")
        {
          string str_instanceid="";
          ret=checkexist(str_formversionid,str_activityid,str_inputxml,out str_packageid,out str_instanceid,out str_forminstancexml,out str_workitemid,out int_workitemstatus,out int_instancestatus,out bool_exist);        
        }        
      }
      catch(Exception e)
      {
        obj_db.logerror(e,"Fendetec.Workflow.definition.checkexist","");
      }
      return(ret);
    }

        /// <summary>
        /// To create a workflow for the given xml or to update the workitem of the existing one
        /// </summary>
        /// <returns></returns>
    public int addorupdate(string str_definitionid, string str_activityid, string str_xml, int int_requestedaction, out int int_actionperformed,out string str_packageid,out string str_workitemid,out int int_workflowstatus)
        {
	        int int_ret=0;
	        String str_formversionid="";
	        str_packageid="";
	        str_workitemid="";
	        int_actionperformed=0;
	        int int_instancestatus=-1;
	        int int_workitemstatus=-1;
	        int_workflowstatus=0;
          bool bool_exists=false;
            
            try
            {
                    //we need to get the first forms version for the workflow
              String str_sql="select distinct wf_definition_form.form_version_id from "+obj_db.configdb+"wf_definition_process wf_definition_process "+obj_db.nolock+" inner join "+obj_db.configdb+"wf_definition_form wf_definition_form "+obj_db.nolock+" on "+
              " wf_definition_process.definition_id='"+str_definitionid.Replace("'","''")+"' and wf_definition_process.process_id=wf_definition_form.process_id";
              // As in the public checkexist, only the first form version returned is used.
              obj_db.GetSingleValue(str_sql,0,out str_formversionid);
              // With no form version nothing happens, and 0 is returned with no action performed.
              if (str_formversionid!="")
              {
                    string str_existingpackageid="";
                    string str_forminstancexml="";
                    string str_instanceid="";
                    int_ret=checkexist(str_formversionid,str_activityid,str_xml,out str_existingpackageid,out str_instanceid,out str_forminstancexml,out str_workitemid,out int_workitemstatus,out int_instancestatus,out bool_exists);        
                    if (int_ret==0)      
		                {
                        Fendetec.Util.Log.Debug("package requested action "+int_requestedaction+" status is "+bool_exists.ToString()+" and id is "+str_existingpackageid);
                        if(bool_exists)
			                  {
				                    // Requested actions 2 and 3 act on an existing package; 1 does
				                    // not, so with a package present it returns 0 and action 0.
				                    if (int_requestedaction ==2 ||int_requestedaction ==3)
				                    {
               		              // The form is saved in place when there is no workitem for the
               		              // activity or the instance or workitem has status 2; status 1
               		              // completes the workitem; any other status activates it.
               		              // Example: workitem status 0 leads to activateactivity.
               		              if(str_workitemid==""||str_workitemid==null||int_instancestatus==2 || int_workitemstatus==2)
					                    {
                            
						                      Fendetec.Util.Log.Debug("package id is "+str_existingpackageid+" updating the form");
						                        //update
                            package obj_pkg=new package();
                            obj_pkg.db=obj_db;
                            obj_pkg.loggedinuser=obj_user;
                            obj_pkg.load(str_existingpackageid);
						                    int_ret=obj_pkg.saveform(str_definitionid,str_existingpackageid,str_formversionid,"0",str_instanceid,"1",str_xml);
						                    if (obj_pkg!=null)
						                    {
							                      obj_pkg.Dispose();
						                    }
						                    obj_pkg=null;
						                    // Action 2 is reported for each of the three update
						                    // branches, whatever status they return.
						                    int_actionperformed=2;
					                    }
					                    else if(int_workitemstatus==1)
					                    {
                              Fendetec.Util.Log.Debug("package id is "+str_existingpackageid+" trying to complete activity "+str_workitemid+" and xml is "+str_xml);
                              package obj_pkg=new package();
                              obj_pkg.db=obj_db;
                              obj_pkg.loggedinuser=obj_user;
                              obj_pkg.load(str_existingpackageid);
						                    int_ret=obj_pkg.completeactivity(str_workitemid, "", str_xml);
						                    if (obj_pkg!=null)
						                    {
							                      obj_pkg.Dispose();
						                    }
						                    obj_pkg=null;

						                    int_actionperformed=2;
					                    }
					                    else
					                    {
                              Fendetec.Util.Log.Debug("package id is "+str_existingpackageid+" trying to activate activity "+str_workitemid+" and xml is "+str_xml);
                              package obj_pkg=new package();
                              obj_pkg.db=obj_db;
                              obj_pkg.loggedinuser=obj_user;
                              obj_pkg.load(str_existingpackageid);
						                    int_ret=obj_pkg.activateactivity(str_workitemid,  str_xml);
						                    if (obj_pkg!=null)
						                    {
							                      obj_pkg.Dispose();
						                    }
						                    obj_pkg=null;
						                    int_actionperformed=2;
					                    }
					                    // The existing package id is reported only for the update
					                    // branches.
					                    str_packageid=str_existingpackageid;
				                    }
			                  }
			 		              else
			                  {
                        
		                          // Without an existing package, requested actions 1 and 2 create
		                          // one; 3 does nothing and reports action 0.
		                          if (int_requestedaction ==1 ||int_requestedaction ==2)
		                          {
                    		    
			                          //insert
                                    Fendetec.Util.Log.Debug("created new workflow definition id is "+str_definitionid+" and xml is "+str_xml);
                                    // Creation uses only the definition id and XML with the
                                    // calculate flag 1; its status and package id become this
                                    // method's results, and action 1 is reported.
                                    int_ret=createworkflow(str_definitionid,"",str_xml,"","","","",1,"","",out str_packageid,out int_workflowstatus);
                                    Fendetec.Util.Log.Debug("created workflow id is "+str_packageid);
							                  int_actionperformed=1;
		                          }
                    		      
			 		              }
                    }
              }
            }
            catch(Exception e)
            {
              // An exception is logged and the last status is returned.
              obj_db.logerror(e,"Fendetec.Workflow.definition.addorupdate","");
            }
            return(int_ret);
        }


    /// <summary>
    /// For implemnting the dispose object
    /// </summary>
    protected virtual void Dispose(bool disposedStatus)
    {
      // Runs once; a call with false changes nothing and leaves IsDisposed unset.
      if (! IsDisposed) 
      {
        if (disposedStatus) 
        {
					// Drops the db and user references and clears and disposes the cached dataset,
					// after which ifexists is false and the getters return their defaults.
					obj_user=null;
					obj_db=null;
					if(obj_dataset!=null)
					{
						obj_dataset.Clear();
						obj_dataset.Dispose();
					}
					obj_dataset=null;
          IsDisposed=true;
        }
      }
    }

    /// <summary>
    /// For implemnting the dispose object
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      // Suppresses the finalizer since the cleanup has already run.
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// For implemnting the dispose object
    /// </summary>
    ~definition()
    {
      // The finalizer passes false, which the method above treats as nothing to do.
      Dispose(false);
    } 

  }
}
