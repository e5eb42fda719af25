/*
 * Imports one workflow package from an XML document, replacing the stored package row and the rows
 * of its related tables with the items the document carries; it also exposes the loaded package's
 * fields and can raise an event about it. Callers set db, plus loggedinuser for events or page
 * settings, then call import. import loads the package row into the shared obj_dataset, whose id
 * keys every table step's delete through load_delete before the step inserts its items as SQL text
 * built with doubled quotes and numbers checked by sqlnumber. Each step logs its own exceptions
 * and returns a code, so import carries on past failures.
 */
using System;
using System.Data;
using System.Globalization;
using System.Xml;
using Fendetec.Util;
using Fendetec.Global;
using Fendetec.Security;
using Fendetec.Messaging;
namespace Fendetec.Workflow
{
    /// <summary>
    /// One instance holds at most one loaded package row at a time, and that row decides which
    /// stored rows the table steps remove, so import's load calls have to come before its table
    /// steps. The class opens no connection itself; all database work goes through the karomidb
    /// object assigned to db. After Dispose the database, user and loaded row are cleared.
    /// </summary>
    public class packageimport: IDisposable
    {
          #region Variables
                /// <summary>
                /// Database object behind every select, insert, delete and error log in this class,
                /// including the catch blocks, which log through it. Only the db setter assigns it,
                /// so it must be set before import, load or raisevent runs. Its datadb, logdb,
                /// sessiondb and configdb strings are prefixed to table names in the statements.
                /// </summary>
                karomidb obj_db = null;
                /// <summary>
                /// User handed on to eventms in raisevent and to the pageconfig built by
                /// getpageconfig; the import path never reads it.
                /// </summary>
                user obj_user = null;
                /// <summary>
                /// Package row from the most recent load call, with columns in the order of load's
                /// select list. The properties read its first row by position, and the id property
                /// taken from it is the parameter of every table step's select and delete. load
                /// overwrites it on each call; load_delete declares a local of the same name, so
                /// its selects leave this field untouched.
                /// </summary>
                DataSet obj_dataset = null;
                /// <summary>
                /// Becomes true only in Dispose(true), after the cleanup has run, so later Dispose
                /// calls skip the cleanup.
                /// </summary>
                bool IsDisposed;     
                #endregion

          #region Properties
                 /// <summary>
                 /// Setting this is the first step for any caller; the same object is handed to the
                 /// eventms and pageconfig objects this class creates.
                 /// </summary>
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
                 /// <summary>
                 /// Needed only where raisevent or getpageconfig run; import works with it left
                 /// null.
                 /// </summary>
                 public user loggedinuser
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
                 /// Column 0 of load's select, package_name. This property and the ones after it
                 /// index the row by position, so they stay right only while load's select keeps
                 /// its column order; the string ones return null and the int ones 0 when no row is
                 /// loaded.
                 /// </summary>
                 public string name
                 {
                     get
                     {
                         if(ifexists) return  obj_dataset.Tables[0].Rows[0][0].ToString();
                         return null;
                     }
                 }
                 /// <summary>
                 /// Column 1, package_description. A DBNull cell gives an empty string through
                 /// ToString, so an empty result does not tell a null column from an empty one.
                 /// </summary>
                 public string description
                 {
                     get
                     {
                         if (ifexists) return obj_dataset.Tables[0].Rows[0][1].ToString();
                         return null;
                     }
                 }
                 /// <summary>
                 /// Column 2, package_createddate, turned into text with ToString; when the DataSet
                 /// types the column as DateTime, the text follows the current culture's date
                 /// format. Rows written by wf_package hold the server time of the import here, not
                 /// the XML's date.
                 /// </summary>
                 public string createddate
                 {
                     get
                     {
                         if (ifexists) return obj_dataset.Tables[0].Rows[0][2].ToString();
                         return null;
                     }
                 }
                 /// <summary>
                 /// Column 3, package_completeddate, converted the same way as createddate;
                 /// wf_package also writes getdate() into this column.
                 /// </summary>
                 public string completeddate
                 {
                     get
                     {
                         if (ifexists) return obj_dataset.Tables[0].Rows[0][3].ToString();
                         return null;
                     }
                 }
                 /// <summary>
                 /// Column 4, package_creator, the value load matches against portal_user.user_kid;
                 /// firstname and lastname describe that matched user.
                 /// </summary>
                 public string creator
                 {
                     get
                     {
                         if (ifexists) return obj_dataset.Tables[0].Rows[0][4].ToString();
                         return null;
                     }
                 }
                 /// <summary>
                 /// Column 5, converted by turning the cell into text and the text into an int, so
                 /// a stored 2 comes back as 2. With no row loaded the result is 0, which looks the
                 /// same as a stored 0; ifexists tells the two apart.
                 /// </summary>
                 public int status
                 {
                     get
                     {
                         if (ifexists) return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][5].ToString());
                         return 0;
                     }
                 }
                 /// <summary>
                 /// load_delete passes this value as the ? parameter of every table step's select
                 /// and delete. Before load() finds a row it is null, which is passed as an empty
                 /// string.
                 /// </summary>
                 public string id
                 {
                     get
                     {
                         if (ifexists) return obj_dataset.Tables[0].Rows[0][6].ToString();
                         return null;
                     }
                 }
                 /// <summary>
                 /// Column 7, package_workflowtype, converted like status; 0 also stands for no row
                 /// loaded.
                 /// </summary>
                 public int workflowtype
                 {
                     get
                     {
                         if (ifexists) return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][7].ToString());
                         return 0;
                     }
                 }
                 /// <summary>
                 /// Column 8, from the portal_user row joined on the creator; because load uses an
                 /// inner join, it is present whenever any row is loaded.
                 /// </summary>
                 public string firstname
                 {
                     get
                     {
                         if (ifexists) return obj_dataset.Tables[0].Rows[0][8].ToString();
                         return null;
                     }
                 }
                 /// <summary>
                 /// Column 9, the creator's last name from the same joined portal_user row.
                 /// </summary>
                 public string lastname
                 {
                     get
                     {
                         if (ifexists) return obj_dataset.Tables[0].Rows[0][9].ToString();
                         return null;
                     }
                 }
                 /// <summary>
                 /// Column 10, from the left join on wf_definition. When no definition matches, the
                 /// cell is DBNull and the result is an empty string rather than null;
                 /// getpageconfig passes this value to loadbyobjecttype.
                 /// </summary>
                 public string definitionid
                 {
                     get
                     {
                         if (ifexists) return obj_dataset.Tables[0].Rows[0][10].ToString();
                         return null;
                     }
                 }
                 /// <summary>
                 /// Column 11, definition_name, also from the left join: empty when the definition
                 /// is absent, null only when no package row is loaded.
                 /// </summary>
                 public string definitionname
                 {
                     get
                     {
                         if( ifexists) return obj_dataset.Tables[0].Rows[0][11].ToString();
                         return null;
                     }
                 }
                 /// <summary>
                 /// display_type also comes from the left join. A DBNull cell gives 0, as when no
                 /// row is loaded.
                 /// </summary>
                 public int displaytype
                 {
                     get
                     {
                         if (ifexists && obj_dataset.Tables[0].Rows[0][12] != DBNull.Value) return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][12].ToString());
                         return 0;
                     }
                 }
                 /// <summary>
                 /// True once load has stored a dataset whose first table has a row. It reads
                 /// Tables[0] directly, so it relies on each dataset GetDataSet returns having at
                 /// least one table. import checks it after its second load and runs the child
                 /// table steps only when it is true.
                 /// </summary>
                 public bool ifexists
                 {
                     get
                     {
                         if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0) return true;
                         return false;
                     }
                 }
                 /// <summary>
                 /// Each read constructs a new pageconfig, gives it this object's database and
                 /// user, and loads it by definitionid with the object type string "9001", so two
                 /// reads mean two objects and two loads. With no package loaded, definitionid is
                 /// null and loadbyobjecttype receives that null.
                 /// </summary>
                 public pageconfig getpageconfig
                 {
                     get
                     { 
                         pageconfig obj_pc= new pageconfig();
                         obj_pc.db = obj_db;
                         obj_pc.loggedinuser = obj_user;   
                         obj_pc.loadbyobjecttype(definitionid, "9001");
                         return obj_pc;
                     }
                     
                 }

          #endregion

          #region Eevents
                 /// <summary>
                 /// Records an event for the loaded package through eventms. Returns 0 when
                 /// addevent succeeds and 221071 when addevent reports any nonzero code. It reads
                 /// obj_dataset.Tables[0].Rows[0] without checking ifexists, so a package row must
                 /// be loaded first, and since there is no catch block, a missing row or an
                 /// exception inside converttoxform or addevent reaches the caller.
                 /// </summary>
                 public int raisevent(string str_actionid)
                 {
                     int n = -1;
                     string XMLScript;
                     bool blnisfeedback=false;
                     eventms obj_karoevent;
                     // Serialises the whole loaded row, with every column of load's select, under
                     // the name "package"; the resulting text becomes the model element of the
                     // event XML.
                     xform.converttoxform(obj_dataset.Tables[0].Rows[0], "package", out XMLScript);
                     // Built by concatenation: for id P1 and action A2 it reads
                     // <Event><source><objectid>P1</objectid><objecttype>9011</objecttype><actionid>A2</actionid><model>…</model></source></Event>,
                     // with XMLScript inside model.
                     string xmlsource = "<Event><source><objectid>" + id + "</objectid><objecttype>9011</objecttype><actionid>" + str_actionid + "</actionid><model>" + XMLScript + "</model></source></Event>";
                     eventms obj_event = null;
                     // The event object gets the same database and user as this object before
                     // addevent is called on it.
                     obj_karoevent = new eventms();
                     obj_karoevent.db = obj_db;
                     obj_karoevent.loggedinuser = obj_user;
                     // The package id and action go in both as arguments and inside xmlsource.
                     // obj_event receives the created event, which is disposed below once the call
                     // has returned 0.
                     n = obj_karoevent.addevent("9", id, "9011", str_actionid, 3, "",xmlsource, out obj_event,out blnisfeedback);
                     // A nonzero result becomes 221071 and the method returns at once, before the
                     // disposal steps below.
                     if (n != 0) { n = 221071; return n; }
                     if (obj_event != null) obj_event.Dispose();
                     obj_event = null;
                     obj_karoevent.Dispose();
                     obj_karoevent = null;
                     // Reached only when addevent returned 0, so the result here is 0.
                     return n;
                 }    
          #endregion

          #region Methods
                 /// <summary>
                 /// Reads one package by id, joined to its creator's portal_user row and to its
                 /// wf_definition row, and stores the result in obj_dataset, where the properties
                 /// and id read it. Returns GetDataSet's code, or -1 when an exception is caught
                 /// and logged. import calls it twice: once with the XML's id before wf_package,
                 /// and once with the id wf_package reports.
                 /// </summary>
                 private int load(string str_packageid)
                 {
                     string sqlstr = string.Empty;
                     int n = -1;
                     try
                     {
                       // The package id is the only value placed in the text; its quotes are
                       // doubled, so ab'c becomes 'ab''c', and a null id becomes ''. The package
                       // filter sits in the inner join's ON clause with the creator match, so a
                       // package whose creator has no portal_user row returns no row and ifexists
                       // is false. The left join keeps packages whose definition is missing,
                       // leaving columns 10 to 12 DBNull. This column order fixes the positions
                       // the properties read.
                       sqlstr="select package_name,package_description,package_createddate package_createddate,package_completeddate package_completeddate,package_creator,package_status,package_id,package_workflowtype,portal_user.user_firstname,portal_user.user_lastname,wf_definition.definition_id,wf_definition.definition_name,wf_definition.display_type from "+ obj_db.datadb + "wf_package "+ obj_db.dbalias + " wf_package  "+ obj_db.nolock + "  inner join "+ obj_db.sessiondb+ "portal_user "+ obj_db.dbalias + " portal_user "+ obj_db.nolock + " on wf_package.package_id='" + (str_packageid ?? "").Replace("'", "''") + "' and wf_package.package_creator=portal_user.user_kid  left outer join "+ obj_db.configdb+ "wf_definition "+ obj_db.dbalias + " wf_definition "+ obj_db.nolock + " on wf_package.definition_id=wf_definition.definition_id ";
                         // GetDataSet writes straight into the obj_dataset field, replacing
                         // whatever an earlier load stored.
                         n = obj_db.GetDataSet(sqlstr, out obj_dataset);
                     }
                     catch (Exception e)
                     {
                         // The SQL logged is the statement built above, or an empty string when
                         // building it threw.
                         obj_db.logerror(e, "Fendetec.Workflow.packageexport.load", sqlstr);

                     }
                     // n is still -1 when an exception was caught before GetDataSet returned its
                     // code.
                     return n;
                 }
                 /// <summary>
                 /// Imports one package document. Each step's failure is written to errorlogger
                 /// and the later steps still run. The return value is the last failed step's
                 /// code, or else the result of the last step that ran: wf_formdatalink, or load
                 /// when the package row is missing. If the XML is malformed, LoadXml throws before
                 /// any table is touched, and n is still -1.
                 /// </summary>
                 public int import( string str_xml)
                 {
                     XmlDocument  obj_xmldoc=null ;
                     string strpackageid="";
                     // n carries each call's own code in turn, while int_res keeps the code of the
                     // latest failure. Example: if wf_mail returns -1 and every later step returns
                     // 0, n ends at 0 but int_res is -1, so import returns -1.
                     int n=-1, int_res=0;
                     try
                     {
                         obj_xmldoc=new XmlDocument();
                         // A malformed document makes LoadXml throw straight into the outer catch,
                         // which logs it with an empty SQL string.
                         obj_xmldoc.LoadXml(str_xml);
                         // load() first reads the stored row of the package the XML carries, so
                         // `id` is set and wf_package replaces that row instead of adding a second
                         // one. wf_package hands the XML's package id back through strpackageid.
                         XmlNode obj_packageid = obj_xmldoc.SelectSingleNode("(//Object/Table[@name='wf_package']/items/item)[last()]/@package_id");
                         // load's return code is ignored here; what matters is the row it leaves
                         // in obj_dataset, read through id by wf_package's select and delete.
                         load(obj_packageid == null ? "" : obj_packageid.Value);
                         n=wf_package(ref obj_xmldoc,out strpackageid);
                         // A failed wf_package is logged and kept in int_res. load() still runs
                         // with whatever id came back.
                         if (n != 0)
                         {
                             // When an exception caused the failure, the step has already logged
                             // it with its SQL through obj_db.logerror; this line records which
                             // step of import failed.
                             errorlogger.logmessage("Import Failed in wf_package");
                             int_res = n;
                         }
                         // This second load reads the package as the XML defined it, so the child
                         // steps key their deletes on the imported id and not on the one found
                         // before. When the first lookup found no row, this is what gives id a
                         // value. Its code replaces wf_package's code in n.
                         n=load(strpackageid);
                         // The child steps run only when the imported package can be read back
                         // through load's joins. Otherwise n holds load's code, 0 when the query
                         // ran but found nothing, and only a failed wf_package, through int_res,
                         // changes that result.
                         if (n == 0 && ifexists)
                         {
                              // wf_instance goes first because every later step except
                              // wf_formdatalink reaches its rows through wf_instance rows whose
                              // package_id is id. Once this step has run, those subqueries see the
                              // instance rows just inserted from the XML, as long as their
                              // package_id equals id, and no longer the ones stored before.
                              n=wf_instance(ref obj_xmldoc);
                         if (n != 0)
                         {
                             errorlogger.logmessage("Import Failed in wf_instance");
                             int_res = n;
                         }
                         // wf_mail runs before wf_mailto, so wf_mailto's delete reaches recipients
                         // through the mail rows this step has just inserted.
                         n=wf_mail(ref obj_xmldoc);
                         if (n != 0)
                         {
                             errorlogger.logmessage("Import Failed in wf_mail");
                             int_res = n;
                         }
                         n=wf_mailto(ref obj_xmldoc);
                         if (n != 0)
                         {
                             errorlogger.logmessage("Import Failed in wf_mailto");
                             int_res = n;
                         }
                         // wf_application runs before wf_application_parameter, which finds its
                         // old rows through the application rows inserted here.
                         n=wf_application(ref obj_xmldoc);
                         if (n != 0)
                         {
                             errorlogger.logmessage("Import Failed in wf_application");
                             int_res = n;
                         }
                         n=wf_application_parameter(ref obj_xmldoc);
                         if (n != 0)
                         {
                             errorlogger.logmessage("Import Failed in wf_application_parameter");
                             int_res = n;
                         }
                         // wf_workitem runs before every step whose delete goes through
                         // wf_workitem: tools, deadlines, work item forms, participants and
                         // subflows, so those deletes match the work item ids inserted here.
                         n=wf_workitem(ref obj_xmldoc);
                         if (n != 0)
                         {
                             errorlogger.logmessage("Import Failed in wf_workitem");
                             int_res = n;
                         }
                         n=wf_workitem_tools(ref obj_xmldoc);
                         if (n != 0)
                         {
                             errorlogger.logmessage("Import Failed in wf_workitem_tools");
                             int_res = n;
                         }
                         // wf_deadline_history is the first step writing under logdb; the history
                         // steps reach their rows through wf_instance, or, for history forms and
                         // participants, through wf_workitem_history.
                         n=wf_deadline_history(ref obj_xmldoc);
                         if (n != 0)
                         {
                             errorlogger.logmessage("Import Failed in wf_deadline_history");
                             int_res = n;
                         }
                         n=wf_instance_transition(ref obj_xmldoc);
                         if (n != 0)
                         {
                             errorlogger.logmessage("Import Failed in wf_instance_transition");
                             int_res = n;
                         }
                         // wf_exception runs before wf_exception_mail and wf_escalate_performer,
                         // whose deletes go through the exception rows inserted here.
                         n=wf_exception(ref obj_xmldoc);
                         if (n != 0)
                         {
                             errorlogger.logmessage("Import Failed in wf_exception");
                             int_res = n;
                         }
                         n=wf_exception_mail(ref obj_xmldoc);
                         if (n != 0)
                         {
                             errorlogger.logmessage("Import Failed in wf_exception_mail");
                             int_res = n;
                         }
                         n=wf_escalate_performer(ref obj_xmldoc);
                         if (n != 0)
                         {
                             errorlogger.logmessage("Import Failed in wf_escalate_performer");
                             int_res = n;
                         }
                         // wf_instance_form, wf_instance_parameter and wf_instance_prvform, like
                         // wf_instance_transition, reach their rows in one hop through
                         // wf_instance, so they depend only on wf_instance's earlier replacement.
                         n=wf_instance_form(ref obj_xmldoc);
                         if (n != 0)
                         {
                             errorlogger.logmessage("Import Failed in wf_instance_form");
                             int_res = n;
                         }
                         n=wf_deadline(ref obj_xmldoc);
                         if (n != 0)
                         {
                             errorlogger.logmessage("Import Failed in wf_deadline");
                             int_res = n;
                         }
                         n=wf_instance_parameter(ref obj_xmldoc);
                         if (n != 0)
                         {
                             errorlogger.logmessage("Import Failed in wf_instance_parameter");
                             int_res = n;
                         }
                         n=wf_instance_prvform(ref obj_xmldoc);
                         if (n != 0)
                         {
                             errorlogger.logmessage("Import Failed in wf_instance_prvform");
                             int_res = n;
                         }
                         n=wf_workitem_form(ref obj_xmldoc);
                         if (n != 0)
                         {
                             errorlogger.logmessage("Import Failed in wf_workitem_form");
                             int_res = n;
                         }
                         // wf_workitem_history runs before wf_witem_his_form and
                         // wf_participant_history, whose deletes go through the history rows
                         // inserted here.
                         n=wf_workitem_history(ref obj_xmldoc);
                         if (n != 0)
                         {
                             errorlogger.logmessage("Import Failed in wf_workitem_history");
                             int_res = n;
                         }
                         n=wf_witem_his_form(ref obj_xmldoc);
                         if (n != 0)
                         {
                             errorlogger.logmessage("Import Failed in wf_witem_his_form");
                             int_res = n;
                         }
                         n =wf_participant_history(ref obj_xmldoc);
                         if (n != 0)
                         {
                             errorlogger.logmessage("Import Failed in wf_participant_history");
                             int_res = n;
                         }
                         n =wf_transition_history(ref obj_xmldoc);
                         if (n != 0)
                         {
                             errorlogger.logmessage("Import Failed in wf_transition_history");
                             int_res = n;
                         }
                         n =wf_participant(ref obj_xmldoc);
                         if (n != 0)
                         {
                             errorlogger.logmessage("Import Failed in wf_participant");
                             int_res = n;
                         }
                         // wf_transition_condition runs before wf_transition, so its delete
                         // reaches conditions through the transition rows stored before this
                         // import, not through the ones wf_transition is about to insert.
                         n=wf_transition_condition(ref obj_xmldoc);
                         if (n != 0)
                         {
                             errorlogger.logmessage("Import Failed in wf_transition_condition");
                             int_res = n;
                         }
                         n=wf_transition(ref obj_xmldoc);
                         if (n != 0)
                         {
                             errorlogger.logmessage("Import Failed in wf_transition");
                             int_res = n;
                         }
                         n=wf_subflows(ref obj_xmldoc);
                         if (n != 0)
                         {
                             errorlogger.logmessage("Import Failed in wf_subflows");
                             int_res = n;
                         }
                         // wf_formdatalink matches its rows on id directly rather than through
                         // wf_instance, so its place in this sequence does not change which rows
                         // it removes.
                         n=wf_formdatalink(ref obj_xmldoc);
                         if (n != 0)
                         {
                             errorlogger.logmessage("Import Failed in wf_formdatalink");
                             int_res = n;
                         }
                         
                         }
                         // Applied whether or not the child steps ran, so a failed wf_package
                         // still sets the result when the package cannot be read back.
                         if (int_res != 0) n = int_res;
                     }
                     catch (Exception err)
                     {
                         // Only exceptions raised outside the steps' own try blocks reach here,
                         // such as from LoadXml or the XPath query. n is returned as it stood when
                         // the exception happened, and int_res is not applied because the line
                         // that copies it is skipped.
                         obj_db.logerror(err, "Fendetec.Workflow.packageimport.import", "");
                     }
                     return n;
                 }
                 /// <summary>
                 /// Every table step follows the same pattern. load_delete removes the rows
                 /// currently linked to the package, and the XML items are inserted only if it
                 /// returns 0. Each insert is its own Execute call, which throws when it fails. A
                 /// failed insert ends the step with -1, and the rows inserted before it stay. A
                 /// table with no XML items returns load_delete's 0.
                 /// </summary>
                 private int wf_mailto(ref XmlDocument obj_xmldoc)
                 {
                     XmlNodeList nodelist=null;
                     string sqlstr=""; string sqlstr1 = "";
                     string mail_instance_id="",participant_instance_id="",participant_name="",participant_type="",participant_description="",location_id="",department_id="",participant_id="",project_id="";
                     int n=-1;
                     try
                     {
                         // The ? is filled with id by load_delete. Recipients are reached in two
                         // hops: wf_mailto rows whose mail belongs to a wf_mail row, whose
                         // instance belongs to one of the package's wf_instance rows.
                         sqlstr = "select * from " + obj_db.datadb + "wf_mailto " + obj_db.nolock + " where mail_instance_id in (select mail_instance_id from " + obj_db.datadb + "wf_mail " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?))";
                         // The delete repeats the select's WHERE clause word for word, so it
                         // targets the same rows the select counted.
                         sqlstr1 = "delete from " + obj_db.datadb + "wf_mailto " + obj_db.rowlock + " where mail_instance_id in (select mail_instance_id from " + obj_db.datadb + "wf_mail " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?))";
                         n = load_delete(sqlstr, sqlstr1);
                         if (n == 0)
                         {
                            // The leading // matches this table's items under any Object element
                            // in the document, so items spread over several Object elements are
                            // all inserted.
                            nodelist= obj_xmldoc.SelectNodes("//Object/Table[@name='wf_mailto']/items/item");
                            if (nodelist.Count > 0)
                            {
                                foreach (XmlNode node in nodelist)
                                {

	                                // getattribute fills its out parameter on every call, as C#
	                                // requires for out parameters, so no value is left over from
	                                // the previous item.
	                                xmlutil.getattribute(null,node,"mail_instance_id",out mail_instance_id);
	                                xmlutil.getattribute(null,node,"participant_instance_id",out participant_instance_id);
	                                xmlutil.getattribute(null,node,"participant_name",out participant_name);
	                                xmlutil.getattribute(null,node,"participant_type",out participant_type);
	                                xmlutil.getattribute(null,node,"participant_description",out participant_description);
	                                xmlutil.getattribute(null,node,"location_id",out location_id);
	                                xmlutil.getattribute(null,node,"department_id",out department_id);
	                                xmlutil.getattribute(null,node,"participant_id",out participant_id);
	                                xmlutil.getattribute(null,node,"project_id",out project_id);
	                                // Text values are quoted with each ' doubled, so it's becomes
	                                // 'it''s'. participant_name and participant_description use
	                                // N'...' literals, which SQL Server reads as Unicode.
	                                // participant_type goes through sqlnumber, so an empty or
	                                // non-numeric type throws while this string is still being
	                                // built and Execute is not reached for that item.
	                                sqlstr = "insert into " + obj_db.datadb + "wf_mailto " + obj_db.rowlock + " (mail_instance_id,participant_instance_id,participant_name,participant_type,participant_description,location_id,department_id,participant_id,project_id) values ('" + mail_instance_id.Replace("'", "''") +"','" + participant_instance_id.Replace("'", "''") +"',N'" + participant_name.Replace("'", "''") +"'," + sqlnumber(participant_type) +",N'" + participant_description.Replace("'", "''") +"','" + location_id.Replace("'", "''") +"','" + department_id.Replace("'", "''") +"','" + participant_id.Replace("'", "''") +"','" + project_id.Replace("'", "''") +"')";
	                                // n takes each insert's code, so after the loop it holds the
	                                // last insert's result.
	                                n = obj_db.Execute(sqlstr);
                                }
                            }
                            nodelist = null;

                         }
                     }
                     catch (Exception e)
                     {
                         // sqlstr holds the last statement assigned before the throw. Example: if
                         // Execute throws on the third item, the third insert is logged; if
                         // sqlnumber throws on the third item, the second insert is logged; if
                         // sqlnumber throws on the first item, the select text is logged.
                         obj_db.logerror(e, "Fendetec.Workflow.packageimport.wf_mailto", sqlstr);
                         n = -1;

                     }
                     return n ;
                 }
                 /// <summary>
                 /// Replaces the mail rows of the package's instances. Only text columns are
                 /// written, so sqlnumber is not called and a non-numeric value cannot stop the
                 /// loop; mail_subject and mail_body are stored as Unicode literals.
                 /// </summary>
                 private int wf_mail(ref XmlDocument obj_xmldoc)
                 {
                     XmlNodeList nodelist = null;
                     string sqlstr = ""; string sqlstr1 = "";
                     string mail_instance_id = "", instance_id = "", mail_id = "", mail_subject = "", mail_body = "";
                     int n = -1;
                     try
                     {
                         // One hop: wf_mail rows whose instance_id belongs to a wf_instance row of
                         // the package.
                         sqlstr = "select * from " + obj_db.datadb + "wf_mail " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?)";
                         sqlstr1 = "delete from " + obj_db.datadb + "wf_mail " + obj_db.rowlock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?)";
                         n = load_delete(sqlstr, sqlstr1);
                         if (n == 0)
                         {
                             nodelist = obj_xmldoc.SelectNodes("//Object/Table[@name='wf_mail']/items/item");
                             if (nodelist.Count > 0)
                             {
                                 foreach (XmlNode node in nodelist)
                                 {

                                     xmlutil.getattribute(null, node, "mail_instance_id", out mail_instance_id);
                                     xmlutil.getattribute(null, node, "instance_id", out instance_id);
                                     xmlutil.getattribute(null, node, "mail_id", out mail_id);
                                     xmlutil.getattribute(null, node, "mail_subject", out mail_subject);
                                     xmlutil.getattribute(null, node, "mail_body", out mail_body);
                                     // mail_body is placed inside N'...' with its quotes doubled,
                                     // so a body reading Don't wait is stored as N'Don''t wait'.
                                     sqlstr = "insert into " + obj_db.datadb + "wf_mail " + obj_db.rowlock + " (mail_instance_id,instance_id,mail_id,mail_subject,mail_body) values ('" + mail_instance_id.Replace("'", "''") + "','" + instance_id.Replace("'", "''") + "','" + mail_id.Replace("'", "''") + "',N'" + mail_subject.Replace("'", "''") + "',N'" + mail_body.Replace("'", "''") + "')";
                                     n = obj_db.Execute(sqlstr);
                                 }
                             }
                             nodelist = null;

                         }
                     }
                     catch (Exception e)
                     {
                         obj_db.logerror(e, "Fendetec.Workflow.packageimport.wf_mail", sqlstr);
                         n = -1;

                     }
                     return n;
                 }
                 /// <summary>
                 /// Replaces the parameter rows of the package's application instances, reached
                 /// through wf_application and then wf_instance.
                 /// </summary>
                 private int wf_application_parameter(ref XmlDocument obj_xmldoc)
                 {
                     XmlNodeList nodelist = null;
                     string sqlstr = ""; string sqlstr1 = "";
                     string application_instance_id = "", parameter_id = "", parameter_mode = "", parameter_datatype = "", param_index = "", ismultiple = "";
                     int n = -1;
                     try
                     {
                         sqlstr = "select * from " + obj_db.datadb + "wf_application_parameter " + obj_db.nolock + " where application_instance_id in (select application_instance_id  from " + obj_db.datadb + "wf_application " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?))";
                         sqlstr1 = "delete from " + obj_db.datadb + "wf_application_parameter " + obj_db.rowlock + " where application_instance_id in (select application_instance_id  from " + obj_db.datadb + "wf_application " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?))";
                         n = load_delete(sqlstr, sqlstr1);
                         if (n == 0)
                         {
                             nodelist = obj_xmldoc.SelectNodes("//Object/Table[@name='wf_application_parameter']/items/item");
                             if (nodelist.Count > 0)
                             {
                                 foreach (XmlNode node in nodelist)
                                 {

                                     xmlutil.getattribute(null, node, "application_instance_id", out application_instance_id);
                                     xmlutil.getattribute(null, node, "parameter_id", out parameter_id);
                                     xmlutil.getattribute(null, node, "parameter_mode", out parameter_mode);
                                     xmlutil.getattribute(null, node, "parameter_datatype", out parameter_datatype);
                                     xmlutil.getattribute(null, node, "param_index", out param_index);
                                     xmlutil.getattribute(null, node, "ismultiple", out ismultiple);
                                     // Four of the six values go through sqlnumber:
                                     // parameter_mode, parameter_datatype, param_index and
                                     // ismultiple. An ismultiple of 1 passes and is written as 1,
                                     // while true fails the decimal parse and ends the step with
                                     // -1, keeping the parameter rows inserted before it.
                                     sqlstr = "insert into " + obj_db.datadb + "wf_application_parameter " + obj_db.rowlock + "(application_instance_id,parameter_id,parameter_mode,parameter_datatype,param_index,ismultiple) values ('" + application_instance_id.Replace("'", "''") + "',N'" + parameter_id.Replace("'", "''") + "'," + sqlnumber(parameter_mode) + "," + sqlnumber(parameter_datatype) + "," + sqlnumber(param_index) + "," + sqlnumber(ismultiple) + ")";
                                     n = obj_db.Execute(sqlstr);
                                 }
                             }
                             nodelist = null;

                         }
                     }
                     catch (Exception e)
                     {
                         obj_db.logerror(e, "Fendetec.Workflow.packageimport.wf_application_parameter", sqlstr);
                         n = -1;

                     }
                     return n;
                 }
                 /// <summary>
                 /// Replaces the tool rows of the package's work items, reached through wf_workitem
                 /// and then wf_instance.
                 /// </summary>
                 private int wf_workitem_tools(ref XmlDocument obj_xmldoc)
                 {
                     XmlNodeList nodelist = null;
                     string sqlstr = ""; string sqlstr1 = "";
                     string workitem_id = "", application_instance_id = "", input_xml = "", output_xml = "";
                     int n = -1;
                     try
                     {
                         sqlstr = "select * from " + obj_db.datadb + "wf_workitem_tools " + obj_db.nolock + " where workitem_id in (select workitem_id from " + obj_db.datadb + "wf_workitem " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?))";
                         sqlstr1 = "delete from " + obj_db.datadb + "wf_workitem_tools " + obj_db.rowlock + " where workitem_id in (select workitem_id from " + obj_db.datadb + "wf_workitem " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?))";
                         n = load_delete(sqlstr, sqlstr1);
                         if (n == 0)
                         {
                             nodelist = obj_xmldoc.SelectNodes("//Object/Table[@name='wf_workitem_tools']/items/item");
                             if (nodelist.Count > 0)
                             {
                                 foreach (XmlNode node in nodelist)
                                 {

                                     xmlutil.getattribute(null, node, "workitem_id", out workitem_id);
                                     xmlutil.getattribute(null, node, "application_instance_id", out application_instance_id);
                                     xmlutil.getattribute(null, node, "input_xml", out input_xml);
                                     xmlutil.getattribute(null, node, "output_xml", out output_xml);
                                     // input_xml and output_xml are stored as Unicode text
                                     // literals with quotes doubled; their markup is kept as text
                                     // and not parsed here.
                                     sqlstr = "insert into " + obj_db.datadb + "wf_workitem_tools " + obj_db.rowlock + "(workitem_id,application_instance_id,input_xml,output_xml) values ('" + workitem_id.Replace("'", "''") + "','" + application_instance_id.Replace("'", "''") + "',N'" + input_xml.Replace("'", "''") + "',N'" + output_xml.Replace("'", "''") + "')";
                                     n = obj_db.Execute(sqlstr);
                                 }
                             }
                             nodelist = null;

                         }
                     }
                     catch (Exception e)
                     {
                         obj_db.logerror(e, "Fendetec.Workflow.packageimport.wf_workitem_tools", sqlstr);
                         n = -1;

                     }
                     return n;
                 }
                 /// <summary>
                 /// Replaces deadline history rows of the package's instances. The table is
                 /// addressed with the logdb prefix while the instance subquery reads wf_instance
                 /// under datadb, so the select and delete span both prefixes.
                 /// </summary>
                 private int wf_deadline_history(ref XmlDocument obj_xmldoc)
                 {
                     XmlNodeList nodelist = null;
                     string sqlstr = ""; string sqlstr1 = "";
                     string instance_id = "", workitem_history_id = "", deadline_instance_id = "", exception_id = "",deadline_name="",execution_type="",deadline_type="",deadline_relative="",deadline_condition="",deadline_condition_unit="",deadline_fixeddate="";
                     int n = -1;
                     try
                     {
                         sqlstr = "select * from " + obj_db.logdb + "wf_deadline_history " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?)";
                         sqlstr1 = "delete from " + obj_db.logdb + "wf_deadline_history " + obj_db.rowlock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?)";
                         n = load_delete(sqlstr, sqlstr1);
                         if (n == 0)
                         {
                             nodelist = obj_xmldoc.SelectNodes("//Object/Table[@name='wf_deadline_history']/items/item");
                             if (nodelist.Count > 0)
                             {
                                 foreach (XmlNode node in nodelist)
                                 {

                                     xmlutil.getattribute(null, node, "instance_id", out instance_id);
                                     xmlutil.getattribute(null, node, "workitem_history_id", out workitem_history_id);
                                     xmlutil.getattribute(null, node, "deadline_instance_id", out deadline_instance_id);
                                     xmlutil.getattribute(null, node, "exception_id", out exception_id);
                                     xmlutil.getattribute(null, node, "deadline_name", out deadline_name);
                                     xmlutil.getattribute(null, node, "execution_type", out execution_type);
                                     xmlutil.getattribute(null, node, "deadline_type", out deadline_type);
                                     xmlutil.getattribute(null, node, "deadline_relative", out deadline_relative);
                                     xmlutil.getattribute(null, node, "deadline_condition", out deadline_condition);
                                     xmlutil.getattribute(null, node, "deadline_condition_unit", out deadline_condition_unit);
                                     xmlutil.getattribute(null, node, "deadline_fixeddate", out deadline_fixeddate);
                                     // The deadline_fixeddate column is written with getdate(),
                                     // the database server's time at the insert, not with the
                                     // item's attribute. Five values go through sqlnumber, from
                                     // execution_type to deadline_condition_unit, so a blank
                                     // deadline_relative, for example, throws and ends the step.
                                     sqlstr = "insert into " + obj_db.logdb + "wf_deadline_history " + obj_db.rowlock + " (instance_id,workitem_history_id,deadline_instance_id,exception_id,deadline_name,execution_type,deadline_type,deadline_relative,deadline_condition,deadline_condition_unit,deadline_fixeddate) values ('" + instance_id.Replace("'", "''") + "','" + workitem_history_id.Replace("'", "''") + "','" + deadline_instance_id.Replace("'", "''") + "','" + exception_id.Replace("'", "''") + "',N'" + deadline_name.Replace("'", "''") + "'," + sqlnumber(execution_type) + "," + sqlnumber(deadline_type) + "," + sqlnumber(deadline_relative) + "," + sqlnumber(deadline_condition) + "," + sqlnumber(deadline_condition_unit) + ",getdate())";
                                     n = obj_db.Execute(sqlstr);
                                 }
                             }
                             nodelist = null;

                         }
                     }
                     catch (Exception e)
                     {
                         obj_db.logerror(e, "Fendetec.Workflow.packageimport.wf_deadline_history", sqlstr);
                         n = -1;

                     }
                     return n;
                 }
                 /// <summary>
                 /// Replaces the transition instance rows attached directly to the package's
                 /// wf_instance rows.
                 /// </summary>
                 private int wf_instance_transition(ref XmlDocument obj_xmldoc)
                 {
                     XmlNodeList nodelist = null;
                     string sqlstr = ""; string sqlstr1 = "";
                     string instance_id = "", transition_instance_id = "", transition_name = "", transition_type = "", transition_id = "", transition_status = "", display_name = "", order_id = "",confirm_message="";
                     int n = -1;
                     try
                     {
                         sqlstr = "select * from " + obj_db.datadb + "wf_instance_transition " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?)";
                         sqlstr1 = "delete from " + obj_db.datadb + "wf_instance_transition " + obj_db.rowlock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?)";
                         n = load_delete(sqlstr, sqlstr1);
                         if (n == 0)
                         {
                             nodelist = obj_xmldoc.SelectNodes("//Object/Table[@name='wf_instance_transition']/items/item");
                             if (nodelist.Count > 0)
                             {
                                 foreach (XmlNode node in nodelist)
                                 {

                                     xmlutil.getattribute(null, node, "instance_id", out instance_id);
                                     xmlutil.getattribute(null, node, "transition_instance_id", out transition_instance_id);
                                     xmlutil.getattribute(null, node, "transition_name", out transition_name);
                                     xmlutil.getattribute(null, node, "transition_type", out transition_type);
                                     xmlutil.getattribute(null, node, "transition_id", out transition_id);
                                     xmlutil.getattribute(null, node, "transition_status", out transition_status);
                                     xmlutil.getattribute(null, node, "display_name", out display_name);
                                     xmlutil.getattribute(null, node, "order_id", out order_id);
                                     xmlutil.getattribute(null, node, "confirm_message", out confirm_message);
                                     // transition_type, transition_status and order_id go through
                                     // sqlnumber; an order_id of 3 with surrounding spaces passes
                                     // the parse and is written trimmed as 3. transition_id is
                                     // plain quoted text, while the name, display name and confirm
                                     // message are Unicode literals.
                                     sqlstr = "insert into " + obj_db.datadb + "wf_instance_transition " + obj_db.rowlock + " (instance_id,transition_instance_id,transition_name,transition_type,transition_id,transition_status,display_name,order_id,confirm_message) values ('" + instance_id.Replace("'", "''") + "','" + transition_instance_id.Replace("'", "''") + "',N'" + transition_name.Replace("'", "''") + "'," + sqlnumber(transition_type) + ",'" + transition_id.Replace("'", "''") + "'," + sqlnumber(transition_status) + ",N'" + display_name.Replace("'", "''") + "'," + sqlnumber(order_id) + ",N'" + confirm_message.Replace("'", "''") + "')";
                                     n = obj_db.Execute(sqlstr);
                                 }
                             }
                             nodelist = null;

                         }
                     }
                     catch (Exception e)
                     {
                         obj_db.logerror(e, "Fendetec.Workflow.packageimport.wf_instance_transition", sqlstr);
                         n = -1;

                     }
                     return n;
                 }
                 /// <summary>
                 /// Replaces the application rows of the package's instances, reached in one hop
                 /// through wf_instance.
                 /// </summary>
                 private int wf_application(ref XmlDocument obj_xmldoc)
                 {
                     XmlNodeList nodelist = null;
                     string sqlstr = ""; string sqlstr1 = "";
                     string instance_id = "", application_instance_id = "", application_id = "", application_name = "", application_description = "", application_uri = "", application_namespace = "", timeout_resolve = "", timeout_connect = "", timeout_send = "", timeout_receive = "", wait_timeout = "",waitforresponse="";
                     int n = -1;
                     try
                     {
                         sqlstr = "select * from " + obj_db.datadb + "wf_application " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?)";
                         sqlstr1 = "delete from " + obj_db.datadb + "wf_application " + obj_db.rowlock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?)";
                         n = load_delete(sqlstr, sqlstr1);
                         if (n == 0)
                         {
                             nodelist = obj_xmldoc.SelectNodes("//Object/Table[@name='wf_application']/items/item");
                             if (nodelist.Count > 0)
                             {
                                 foreach (XmlNode node in nodelist)
                                 {

                                     xmlutil.getattribute(null, node, "instance_id", out instance_id);
                                     xmlutil.getattribute(null, node, "application_instance_id", out application_instance_id);
                                     xmlutil.getattribute(null, node, "application_id", out application_id);
                                     xmlutil.getattribute(null, node, "application_name", out application_name);
                                     xmlutil.getattribute(null, node, "application_description", out application_description);
                                     xmlutil.getattribute(null, node, "application_uri", out application_uri);
                                     xmlutil.getattribute(null, node, "application_namespace", out application_namespace);
                                     xmlutil.getattribute(null, node, "timeout_resolve", out timeout_resolve);
                                     xmlutil.getattribute(null, node, "timeout_connect", out timeout_connect);
                                     xmlutil.getattribute(null, node, "timeout_send", out timeout_send);
                                     xmlutil.getattribute(null, node, "timeout_receive", out timeout_receive);
                                     xmlutil.getattribute(null, node, "wait_timeout", out wait_timeout);
                                     xmlutil.getattribute(null, node, "waitforresponse", out waitforresponse);    
                                     // The four timeouts, wait_timeout and waitforresponse go
                                     // through sqlnumber. A timeout of 1e3 passes the Float parse
                                     // and reaches SQL unchanged as 1e3, which the database reads
                                     // as a float literal for 1000. The name, description, uri and
                                     // namespace are Unicode literals.
                                     sqlstr = "insert into " + obj_db.datadb + "wf_application " + obj_db.rowlock + " (instance_id,application_instance_id,application_id,application_name,application_description,application_uri,application_namespace,timeout_resolve,timeout_connect,timeout_send,timeout_receive,wait_timeout,waitforresponse) values ('" + instance_id.Replace("'", "''") + "','" + application_instance_id.Replace("'", "''") + "','" + application_id.Replace("'", "''") + "',N'" + application_name.Replace("'", "''") + "',N'" + application_description.Replace("'", "''") + "',N'" + application_uri.Replace("'", "''") + "',N'" + application_namespace.Replace("'", "''") + "'," + sqlnumber(timeout_resolve) + "," + sqlnumber(timeout_connect) + "," + sqlnumber(timeout_send) + "," + sqlnumber(timeout_receive) + "," + sqlnumber(wait_timeout) + "," + sqlnumber(waitforresponse) + ")";
                                     n = obj_db.Execute(sqlstr);
                                 }
                             }
                             nodelist = null;

                         }
                     }
                     catch (Exception e)
                     {
                         obj_db.logerror(e, "Fendetec.Workflow.packageimport.wf_application", sqlstr);
                         n = -1;

                     }
                     return n;
                 }
                 /// <summary>
                 /// Replaces the links between the package's exceptions and mails, reached through
                 /// wf_exception and then wf_instance.
                 /// </summary>
                 private int wf_exception_mail(ref XmlDocument obj_xmldoc)
                 {
                     XmlNodeList nodelist = null;
                     string sqlstr = ""; string sqlstr1 = "";
                     string exception_instance_id = "", mail_instance_id = "";
                     int n = -1;
                     try
                     {
                         sqlstr = "select * from " + obj_db.datadb + "wf_exception_mail " + obj_db.nolock + " where exception_instance_id in (select exception_instance_id from " + obj_db.datadb + "wf_exception " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?))";
                         sqlstr1 = "delete from " + obj_db.datadb + "wf_exception_mail " + obj_db.rowlock + " where exception_instance_id in (select exception_instance_id from " + obj_db.datadb + "wf_exception " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?))";
                         n = load_delete(sqlstr, sqlstr1);
                         if (n == 0)
                         {
                             nodelist = obj_xmldoc.SelectNodes("//Object/Table[@name='wf_exception_mail']/items/item");
                             if (nodelist.Count > 0)
                             {
                                 foreach (XmlNode node in nodelist)
                                 {

                                     xmlutil.getattribute(null, node, "exception_instance_id", out exception_instance_id);
                                     xmlutil.getattribute(null, node, "mail_instance_id", out mail_instance_id);
                                     // Both values are plain quoted ids; nothing here is numeric
                                     // or Unicode, so each row needs only the two attributes.
                                     sqlstr = "insert into " + obj_db.datadb + "wf_exception_mail " + obj_db.rowlock + " (exception_instance_id,mail_instance_id) values ('" + exception_instance_id.Replace("'", "''") + "','" + mail_instance_id.Replace("'", "''") + "')";
                                     n = obj_db.Execute(sqlstr);
                                 }
                             }
                             nodelist = null;

                         }
                     }
                     catch (Exception e)
                     {
                         obj_db.logerror(e, "Fendetec.Workflow.packageimport.wf_exception_mail", sqlstr);
                         n = -1;

                     }
                     return n;
                 }
                 /// <summary>
                 /// Replaces the escalation performers of the package's exceptions, reached the
                 /// same two-hop way as wf_exception_mail.
                 /// </summary>
                 private int wf_escalate_performer(ref XmlDocument obj_xmldoc)
                 {
                     XmlNodeList nodelist = null;
                     string sqlstr = ""; string sqlstr1 = "";
                     string exception_instance_id = "", participant_instance_id = "", participant_name = "", participant_type = "", participant_description = "", location_id = "", department_id = "", participant_id = "", project_id = "";
                     int n = -1;
                     try
                     {
                         sqlstr = "select * from " + obj_db.datadb + "wf_escalate_performer " + obj_db.nolock + " where exception_instance_id in (select exception_instance_id from " + obj_db.datadb + "wf_exception " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?))";
                         sqlstr1 = "delete from " + obj_db.datadb + "wf_escalate_performer " + obj_db.rowlock + " where exception_instance_id in (select exception_instance_id from " + obj_db.datadb + "wf_exception " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?))";
                         n = load_delete(sqlstr, sqlstr1);
                         if (n == 0)
                         {
                             nodelist = obj_xmldoc.SelectNodes("//Object/Table[@name='wf_escalate_performer']/items/item");
                             if (nodelist.Count > 0)
                             {
                                 foreach (XmlNode node in nodelist)
                                 {

                                     xmlutil.getattribute(null, node, "exception_instance_id", out exception_instance_id);
                                     xmlutil.getattribute(null, node, "participant_instance_id", out participant_instance_id);
                                     xmlutil.getattribute(null, node, "participant_name", out participant_name);
                                     xmlutil.getattribute(null, node, "participant_type", out participant_type);
                                     xmlutil.getattribute(null, node, "participant_description", out participant_description);
                                     xmlutil.getattribute(null, node, "location_id", out location_id);
                                     xmlutil.getattribute(null, node, "department_id", out department_id);
                                     xmlutil.getattribute(null, node, "participant_id", out participant_id);
                                     xmlutil.getattribute(null, node, "project_id", out project_id);
                                     // The column list matches wf_mailto's, but participant_name
                                     // is written here as a plain quoted literal, and only
                                     // participant_description carries the N prefix.
                                     // participant_type is the one value checked by sqlnumber.
                                     sqlstr = "insert into " + obj_db.datadb + "wf_escalate_performer " + obj_db.rowlock + " (exception_instance_id,participant_instance_id,participant_name,participant_type,participant_description,location_id,department_id,participant_id,project_id) values ('" + exception_instance_id.Replace("'", "''") + "','" + participant_instance_id.Replace("'", "''") + "','" + participant_name.Replace("'", "''") + "'," + sqlnumber(participant_type) + ",N'" + participant_description.Replace("'", "''") + "','" + location_id.Replace("'", "''") + "','" + department_id.Replace("'", "''") + "','" + participant_id.Replace("'", "''") + "','" + project_id.Replace("'", "''") + "')";
                                     n = obj_db.Execute(sqlstr);
                                 }
                             }
                             nodelist = null;

                         }
                     }
                     catch (Exception e)
                     {
                         obj_db.logerror(e, "Fendetec.Workflow.packageimport.wf_escalate_performer", sqlstr);
                         n = -1;

                     }
                     return n;
                 }
                 /// <summary>
                 /// Replaces the exceptions attached to the package's instances, reached in one hop
                 /// through wf_instance.
                 /// </summary>
                 private int wf_exception(ref XmlDocument obj_xmldoc)
                 {
                     XmlNodeList nodelist = null;
                     string sqlstr = ""; string sqlstr1 = "";
                     string instance_id = "", workitem_id = "", exception_instance_id = "", exception_name = "", exception_desc = "", exception_id = "";
                     int n = -1;
                     try
                     {
                         sqlstr = "select * from " + obj_db.datadb + "wf_exception " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?)";
                         sqlstr1 = "delete from " + obj_db.datadb + "wf_exception " + obj_db.rowlock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?)";
                         n = load_delete(sqlstr, sqlstr1);
                         if (n == 0)
                         {
                             nodelist = obj_xmldoc.SelectNodes("//Object/Table[@name='wf_exception']/items/item");
                             if (nodelist.Count > 0)
                             {
                                 foreach (XmlNode node in nodelist)
                                 {

                                     xmlutil.getattribute(null, node, "instance_id", out instance_id);
                                     xmlutil.getattribute(null, node, "workitem_id", out workitem_id);
                                     xmlutil.getattribute(null, node, "exception_instance_id", out exception_instance_id);
                                     xmlutil.getattribute(null, node, "exception_name", out exception_name);
                                     xmlutil.getattribute(null, node, "exception_desc", out exception_desc);
                                     xmlutil.getattribute(null, node, "exception_id", out exception_id);
                                     // All six values are text: exception_name and exception_desc
                                     // as Unicode literals, the four ids as plain quoted strings.
                                     sqlstr = "insert into " + obj_db.datadb + "wf_exception " + obj_db.rowlock + " (instance_id,workitem_id,exception_instance_id,exception_name,exception_desc,exception_id) values ('" + instance_id.Replace("'", "''") + "','" + workitem_id.Replace("'", "''") + "','" + exception_instance_id.Replace("'", "''") + "',N'" + exception_name.Replace("'", "''") + "',N'" + exception_desc.Replace("'", "''") + "','" + exception_id.Replace("'", "''") + "')";
                                     n = obj_db.Execute(sqlstr);
                                 }
                             }
                             nodelist = null;

                         }
                     }
                     catch (Exception e)
                     {
                         obj_db.logerror(e, "Fendetec.Workflow.packageimport.wf_exception", sqlstr);
                         n = -1;

                     }
                     return n;
                 }
                 /// <summary>
                 /// Replaces the form list of each of the package's instances, reached in one hop
                 /// through wf_instance.
                 /// </summary>
                 private int wf_instance_form(ref XmlDocument obj_xmldoc)
                 {
                     XmlNodeList nodelist = null;
                     string sqlstr = ""; string sqlstr1 = "";
                     string instance_id = "", form_version_id = "", display_name = "", instance_no = "", link_parent = "", newversion = "",pform_orderid="";
                     int n = -1;
                     try
                     {
                         sqlstr = "select * from " + obj_db.datadb + "wf_instance_form " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?)";
                         sqlstr1 = "delete from " + obj_db.datadb + "wf_instance_form " + obj_db.rowlock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?)";
                         n = load_delete(sqlstr, sqlstr1);
                         if (n == 0)
                         {
                             nodelist = obj_xmldoc.SelectNodes("//Object/Table[@name='wf_instance_form']/items/item");
                             if (nodelist.Count > 0)
                             {
                                 foreach (XmlNode node in nodelist)
                                 {

                                     xmlutil.getattribute(null, node, "instance_id", out instance_id);
                                     xmlutil.getattribute(null, node, "form_version_id", out form_version_id);
                                     xmlutil.getattribute(null, node, "display_name", out display_name);
                                     xmlutil.getattribute(null, node, "instance_no", out instance_no);
                                     xmlutil.getattribute(null, node, "link_parent", out link_parent);
                                     xmlutil.getattribute(null, node, "newversion", out newversion);
                                     xmlutil.getattribute(null, node, "pform_orderid", out pform_orderid);
                                     // instance_no is quoted text, so a value like 2a is stored as
                                     // written, while link_parent, newversion and pform_orderid go
                                     // through sqlnumber, so a blank newversion ends the step.
                                     sqlstr = "insert into " + obj_db.datadb + "wf_instance_form " + obj_db.rowlock + " (instance_id,form_version_id,display_name,instance_no,link_parent,newversion,pform_orderid) values ('" + instance_id.Replace("'", "''") + "','" + form_version_id.Replace("'", "''") + "',N'" + display_name.Replace("'", "''") + "','" + instance_no.Replace("'", "''") + "'," + sqlnumber(link_parent) + "," + sqlnumber(newversion) + "," + sqlnumber(pform_orderid) + ")";
                                     n = obj_db.Execute(sqlstr);
                                 }
                             }
                             nodelist = null;

                         }
                     }
                     catch (Exception e)
                     {
                         obj_db.logerror(e, "Fendetec.Workflow.packageimport.wf_instance_form", sqlstr);
                         n = -1;

                     }
                     return n;
                 }
                 /// <summary>
                 /// Replaces the deadlines of the package's work items, reached through wf_workitem
                 /// and then wf_instance, after wf_workitem has replaced those work items.
                 /// </summary>
                 private int wf_deadline(ref XmlDocument obj_xmldoc)
                 {
                     XmlNodeList nodelist = null;
                     string sqlstr = ""; string sqlstr1 = "";
                     string instance_id = "", workitem_id = "", deadline_instance_id = "", deadline_id = "", exception_instance_id = "", deadline_name = "", execution_type = "", deadline_type = "", deadline_relative = "", deadline_condition = "", deadline_condition_unit = "", deadline_fixeddate = "", isactivated = "";
                     int n = -1;
                     try
                     {
                         sqlstr = "select * from " + obj_db.datadb + "wf_deadline " + obj_db.nolock + " where workitem_id in (select workitem_id from " + obj_db.datadb + "wf_workitem " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?))";
                         sqlstr1 = "delete from " + obj_db.datadb + "wf_deadline " + obj_db.rowlock + " where workitem_id in (select workitem_id from " + obj_db.datadb + "wf_workitem " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?))";
                         n = load_delete(sqlstr, sqlstr1);
                         if (n == 0)
                         {
                             nodelist = obj_xmldoc.SelectNodes("//Object/Table[@name='wf_deadline']/items/item");
                             if (nodelist.Count > 0)
                             {
                                 foreach (XmlNode node in nodelist)
                                 {

                                     xmlutil.getattribute(null, node, "instance_id", out instance_id);
                                     xmlutil.getattribute(null, node, "workitem_id", out workitem_id);
                                     xmlutil.getattribute(null, node, "deadline_instance_id", out deadline_instance_id);
                                     xmlutil.getattribute(null, node, "deadline_id", out deadline_id);
                                     xmlutil.getattribute(null, node, "exception_instance_id", out exception_instance_id);
                                     xmlutil.getattribute(null, node, "deadline_name", out deadline_name);
                                     xmlutil.getattribute(null, node, "execution_type", out execution_type);
                                     xmlutil.getattribute(null, node, "deadline_type", out deadline_type);
                                     xmlutil.getattribute(null, node, "deadline_relative", out deadline_relative);
                                     xmlutil.getattribute(null, node, "deadline_condition", out deadline_condition);
                                     xmlutil.getattribute(null, node, "deadline_condition_unit", out deadline_condition_unit);
                                     xmlutil.getattribute(null, node, "deadline_fixeddate", out deadline_fixeddate);
                                     xmlutil.getattribute(null, node, "isactivated", out isactivated);
                                     // deadline_relative is quoted Unicode text here, while
                                     // wf_deadline_history passes the same field through
                                     // sqlnumber. deadline_fixeddate is filled by getdate(), and
                                     // execution_type, deadline_type, deadline_condition,
                                     // deadline_condition_unit and isactivated go through
                                     // sqlnumber.
                                     sqlstr = "insert into " + obj_db.datadb + "wf_deadline " + obj_db.rowlock + " (instance_id,workitem_id,deadline_instance_id,deadline_id,exception_instance_id,deadline_name,execution_type,deadline_type,deadline_relative,deadline_condition,deadline_condition_unit,deadline_fixeddate,isactivated) values ('" + instance_id.Replace("'", "''") + "','" + workitem_id.Replace("'", "''") + "','" + deadline_instance_id.Replace("'", "''") + "','" + deadline_id.Replace("'", "''") + "','" + exception_instance_id.Replace("'", "''") + "',N'" + deadline_name.Replace("'", "''") + "'," + sqlnumber(execution_type) + "," + sqlnumber(deadline_type) + ",N'" + deadline_relative.Replace("'", "''") + "'," + sqlnumber(deadline_condition) + "," + sqlnumber(deadline_condition_unit) + ",getdate()," + sqlnumber(isactivated) + ")";
                                     n = obj_db.Execute(sqlstr);
                                 }
                             }
                             nodelist = null;

                         }
                     }
                     catch (Exception e)
                     {
                         obj_db.logerror(e, "Fendetec.Workflow.packageimport.wf_deadline", sqlstr);
                         n = -1;

                     }
                     return n;
                 }
                 /// <summary>
                 /// Replaces the parameters attached to the package's instances, reached in one hop
                 /// through wf_instance.
                 /// </summary>
                 private int wf_instance_parameter(ref XmlDocument obj_xmldoc)
                 {
                     XmlNodeList nodelist = null;
                     string sqlstr = ""; string sqlstr1 = "";
                     string instance_id = "", parameter_id = "", parameter_mode = "", parameter_datatype = "", parameter_index = "", parameter_type = "", form_version_id = "", ismultiple = "", isdataparam = "", isglobal = "", initial_value = "";
                     int n = -1;
                     try
                     {
                         sqlstr = "select * from " + obj_db.datadb + "wf_instance_parameter " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?)";
                         sqlstr1 = "delete from " + obj_db.datadb + "wf_instance_parameter " + obj_db.rowlock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?)";
                         n = load_delete(sqlstr, sqlstr1);
                         if (n == 0)
                         {
                             nodelist = obj_xmldoc.SelectNodes("//Object/Table[@name='wf_instance_parameter']/items/item");
                             if (nodelist.Count > 0)
                             {
                                 foreach (XmlNode node in nodelist)
                                 {

                                     xmlutil.getattribute(null, node, "instance_id", out instance_id);
                                     xmlutil.getattribute(null, node, "parameter_id", out parameter_id);
                                     xmlutil.getattribute(null, node, "parameter_mode", out parameter_mode);
                                     xmlutil.getattribute(null, node, "parameter_datatype", out parameter_datatype);
                                     xmlutil.getattribute(null, node, "parameter_index", out parameter_index);
                                     xmlutil.getattribute(null, node, "parameter_type", out parameter_type);
                                     xmlutil.getattribute(null, node, "form_version_id", out form_version_id);
                                     xmlutil.getattribute(null, node, "ismultiple", out ismultiple);
                                     xmlutil.getattribute(null, node, "isdataparam", out isdataparam);
                                     xmlutil.getattribute(null, node, "isglobal", out isglobal);
                                     xmlutil.getattribute(null, node, "initial_value", out initial_value);
                                     // Seven values go through sqlnumber, parameter_mode to
                                     // isglobal except form_version_id. initial_value is Unicode
                                     // text, so an initial value of 5 is stored as N'5', and
                                     // parameter_id is also a Unicode literal.
                                     sqlstr = "insert into " + obj_db.datadb + "wf_instance_parameter " + obj_db.rowlock + " (instance_id,parameter_id,parameter_mode,parameter_datatype,parameter_index,parameter_type,form_version_id,ismultiple,isdataparam,isglobal,initial_value) values ('" + instance_id.Replace("'", "''") + "',N'" + parameter_id.Replace("'", "''") + "'," + sqlnumber(parameter_mode) + "," + sqlnumber(parameter_datatype) + "," + sqlnumber(parameter_index) + "," + sqlnumber(parameter_type) + ",'" + form_version_id.Replace("'", "''") + "'," + sqlnumber(ismultiple) + "," + sqlnumber(isdataparam) + "," + sqlnumber(isglobal) + ",N'" + initial_value.Replace("'", "''") + "')";
                                     n = obj_db.Execute(sqlstr);
                                 }
                             }
                             nodelist = null;

                         }
                     }
                     catch (Exception e)
                     {
                         obj_db.logerror(e, "Fendetec.Workflow.packageimport.wf_instance_parameter", sqlstr);
                         n = -1;

                     }
                     return n;
                 }
                 /// <summary>
                 /// Replaces the instance to form version pairs of the package's instances; each
                 /// row is two plain quoted ids, so no attribute can make sqlnumber throw.
                 /// </summary>
                 private int wf_instance_prvform(ref XmlDocument obj_xmldoc)
                 {
                     XmlNodeList nodelist = null;
                     string sqlstr = ""; string sqlstr1 = "";
                     string instance_id = "", form_version_id = "";
                     int n = -1;
                     try
                     {
                         sqlstr = "select * from " + obj_db.datadb + "wf_instance_prvform " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?)";
                         sqlstr1 = "delete from " + obj_db.datadb + "wf_instance_prvform " + obj_db.rowlock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?)";
                         n = load_delete(sqlstr, sqlstr1);
                         if (n == 0)
                         {
                             nodelist = obj_xmldoc.SelectNodes("//Object/Table[@name='wf_instance_prvform']/items/item");
                             if (nodelist.Count > 0)
                             {
                                 foreach (XmlNode node in nodelist)
                                 {

                                     xmlutil.getattribute(null, node, "instance_id", out instance_id);
                                     xmlutil.getattribute(null, node, "form_version_id", out form_version_id);
                                     sqlstr = "insert into " + obj_db.datadb + "wf_instance_prvform " + obj_db.rowlock + " (instance_id,form_version_id) values ('" + instance_id.Replace("'", "''") + "','" + form_version_id.Replace("'", "''") + "')";
                                     n = obj_db.Execute(sqlstr);
                                 }
                             }
                             nodelist = null;

                         }
                     }
                     catch (Exception e)
                     {
                         obj_db.logerror(e, "Fendetec.Workflow.packageimport.wf_instance_prvform", sqlstr);
                         n = -1;

                     }
                     return n;
                 }
                 /// <summary>
                 /// Replaces the forms attached to the package's work items, reached through
                 /// wf_workitem and then wf_instance.
                 /// </summary>
                 private int wf_workitem_form(ref XmlDocument obj_xmldoc)
                 {
                     XmlNodeList nodelist = null;
                     string sqlstr = ""; string sqlstr1 = "";
                     string workitem_id = "", form_version_id = "", update_db = "", visible = "", instance_no = "", form_orderid = "";
                     int n = -1;
                     try
                     {
                         sqlstr = "select * from " + obj_db.datadb + "wf_workitem_form " + obj_db.nolock + " where workitem_id in (select workitem_id from " + obj_db.datadb + "wf_workitem " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?))";
                         sqlstr1 = "delete from " + obj_db.datadb + "wf_workitem_form " + obj_db.rowlock + " where workitem_id in (select workitem_id from " + obj_db.datadb + "wf_workitem " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?))";
                         n = load_delete(sqlstr, sqlstr1);
                         if (n == 0)
                         {
                             nodelist = obj_xmldoc.SelectNodes("//Object/Table[@name='wf_workitem_form']/items/item");
                             if (nodelist.Count > 0)
                             {
                                 foreach (XmlNode node in nodelist)
                                 {

                                     xmlutil.getattribute(null, node, "workitem_id", out workitem_id);
                                     xmlutil.getattribute(null, node, "form_version_id", out form_version_id);
                                     xmlutil.getattribute(null, node, "update_db", out update_db);
                                     xmlutil.getattribute(null, node, "visible", out visible);
                                     xmlutil.getattribute(null, node, "instance_no", out instance_no);
                                     xmlutil.getattribute(null, node, "form_orderid", out form_orderid);
                                     // update_db, visible and form_orderid go through sqlnumber,
                                     // while instance_no is plain quoted text. wf_witem_his_form
                                     // writes the same columns for history rows.
                                     sqlstr = "insert into " + obj_db.datadb + "wf_workitem_form " + obj_db.rowlock + " (workitem_id,form_version_id,update_db,visible,instance_no,form_orderid) values ('" + workitem_id.Replace("'", "''") + "','" + form_version_id.Replace("'", "''") + "'," + sqlnumber(update_db) + "," + sqlnumber(visible) + ",'" + instance_no.Replace("'", "''") + "'," + sqlnumber(form_orderid) + ")";
                                     n = obj_db.Execute(sqlstr);
                                 }
                             }
                             nodelist = null;

                         }
                     }
                     catch (Exception e)
                     {
                         obj_db.logerror(e, "Fendetec.Workflow.packageimport.wf_workitem_form", sqlstr);
                         n = -1;

                     }
                     return n;
                 }
                 /// <summary>
                 /// Replaces the replication settings of the package's work items, reached through
                 /// wf_workitem and then wf_instance.
                 /// </summary>
                 private int wf_workitem_replicate(ref XmlDocument obj_xmldoc)
                 {
                     XmlNodeList nodelist = null;
                     string sqlstr = ""; string sqlstr1 = "";
                     string workitem_id = "", replicate_max = "", replicate_cond = "", replicate_lang = "", rep_key = "", parameter = "";
                     int n = -1;
                     try
                     {
                         sqlstr = "select * from " + obj_db.datadb + "wf_workitem_replicate " + obj_db.nolock + " where workitem_id in (select workitem_id from " + obj_db.datadb + "wf_workitem " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?))";
                         sqlstr1 = "delete from " + obj_db.datadb + "wf_workitem_replicate " + obj_db.rowlock + " where workitem_id in (select workitem_id from " + obj_db.datadb + "wf_workitem " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?))";
                         n = load_delete(sqlstr, sqlstr1);
                         if (n == 0)
                         {
                             nodelist = obj_xmldoc.SelectNodes("//Object/Table[@name='wf_workitem_replicate']/items/item");
                             if (nodelist.Count > 0)
                             {
                                 foreach (XmlNode node in nodelist)
                                 {

                                     xmlutil.getattribute(null, node, "workitem_id", out workitem_id);
                                     xmlutil.getattribute(null, node, "replicate_max", out replicate_max);
                                     xmlutil.getattribute(null, node, "replicate_cond", out replicate_cond);
                                     xmlutil.getattribute(null, node, "replicate_lang", out replicate_lang);
                                     xmlutil.getattribute(null, node, "rep_key", out rep_key);
                                     xmlutil.getattribute(null, node, "parameter", out parameter);
                                     // replicate_max is the only value checked by sqlnumber. The
                                     // condition, language and parameter are Unicode literals and
                                     // rep_key is a plain quoted string.
                                     sqlstr = "insert into " + obj_db.datadb + "wf_workitem_replicate " + obj_db.rowlock + " (workitem_id,replicate_max,replicate_cond,replicate_lang,rep_key,parameter) values ('" + workitem_id.Replace("'", "''") + "'," + sqlnumber(replicate_max) + ",N'" + replicate_cond.Replace("'", "''") + "',N'" + replicate_lang.Replace("'", "''") + "','" + rep_key.Replace("'", "''") + "',N'" + parameter.Replace("'", "''") + "')";
                                     n = obj_db.Execute(sqlstr);
                                 }
                             }
                             nodelist = null;

                         }
                     }
                     catch (Exception e)
                     {
                         obj_db.logerror(e, "Fendetec.Workflow.packageimport.wf_workitem_replicate", sqlstr);
                         n = -1;

                     }
                     return n;
                 }
                 /// <summary>
                 /// Replaces the work item to parameter pairs of the package's work items, reached
                 /// through wf_workitem and then wf_instance.
                 /// </summary>
                 private int wf_workitem_dis_param(ref XmlDocument obj_xmldoc)
                 {
                     XmlNodeList nodelist = null;
                     string sqlstr = ""; string sqlstr1 = "";
                     string workitem_id = "", parameter_id = "";
                     int n = -1;
                     try
                     {
                         sqlstr = "select * from " + obj_db.datadb + "wf_workitem_dis_param " + obj_db.nolock + " where workitem_id in (select workitem_id from " + obj_db.datadb + "wf_workitem " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?))";
                         sqlstr1 = "delete from " + obj_db.datadb + "wf_workitem_dis_param " + obj_db.rowlock + " where workitem_id in (select workitem_id from " + obj_db.datadb + "wf_workitem " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?))";
                         n = load_delete(sqlstr, sqlstr1);
                         if (n == 0)
                         {
                             nodelist = obj_xmldoc.SelectNodes("//Object/Table[@name='wf_workitem_dis_param']/items/item");
                             if (nodelist.Count > 0)
                             {
                                 foreach (XmlNode node in nodelist)
                                 {

                                     xmlutil.getattribute(null, node, "workitem_id", out workitem_id);
                                     xmlutil.getattribute(null, node, "parameter_id", out parameter_id);
                                     // parameter_id is written as a Unicode literal, as
                                     // wf_instance_parameter and wf_application_parameter also
                                     // write it.
                                     sqlstr = "insert into " + obj_db.datadb + "wf_workitem_dis_param " + obj_db.rowlock + " (workitem_id,parameter_id) values ('" + workitem_id.Replace("'", "''") + "',N'" + parameter_id.Replace("'", "''") + "')";
                                     n = obj_db.Execute(sqlstr);
                                 }
                             }
                             nodelist = null;

                         }
                     }
                     catch (Exception e)
                     {
                         obj_db.logerror(e, "Fendetec.Workflow.packageimport.wf_workitem_dis_param", sqlstr);
                         n = -1;

                     }
                     return n;
                 }
                 /// <summary>
                 /// Replaces the forms of the package's work item history rows. This table and
                 /// wf_workitem_history use the logdb prefix while the innermost wf_instance lookup
                 /// uses datadb.
                 /// </summary>
                 private int wf_witem_his_form(ref XmlDocument obj_xmldoc)
                 {
                     XmlNodeList nodelist = null;
                     string sqlstr = ""; string sqlstr1 = "";
                     string workitem_history_id = "", form_version_id = "", update_db = "", visible = "", instance_no = "", form_orderid = "";
                     int n = -1;
                     try
                     {
                         sqlstr = "select * from " + obj_db.logdb + "wf_witem_his_form " + obj_db.nolock + " where workitem_history_id in (select workitem_history_id from " + obj_db.logdb + "wf_workitem_history " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?))";
                         sqlstr1 = "delete from " + obj_db.logdb + "wf_witem_his_form " + obj_db.rowlock + " where workitem_history_id in (select workitem_history_id from " + obj_db.logdb + "wf_workitem_history " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?))";
                         n = load_delete(sqlstr, sqlstr1);
                         if (n == 0)
                         {
                             nodelist = obj_xmldoc.SelectNodes("//Object/Table[@name='wf_witem_his_form']/items/item");
                             if (nodelist.Count > 0)
                             {
                                 foreach (XmlNode node in nodelist)
                                 {

                                     xmlutil.getattribute(null, node, "workitem_history_id", out workitem_history_id);
                                     xmlutil.getattribute(null, node, "form_version_id", out form_version_id);
                                     xmlutil.getattribute(null, node, "update_db", out update_db);
                                     xmlutil.getattribute(null, node, "visible", out visible);
                                     xmlutil.getattribute(null, node, "instance_no", out instance_no);
                                     xmlutil.getattribute(null, node, "form_orderid", out form_orderid);
                                     // Same columns and numeric checks as wf_workitem_form, keyed
                                     // on workitem_history_id instead of workitem_id.
                                     sqlstr = "insert into " + obj_db.logdb + "wf_witem_his_form " + obj_db.rowlock + " (workitem_history_id,form_version_id,update_db,visible,instance_no,form_orderid) values ('" + workitem_history_id.Replace("'", "''") + "','" + form_version_id.Replace("'", "''") + "'," + sqlnumber(update_db) + "," + sqlnumber(visible) + ",'" + instance_no.Replace("'", "''") + "'," + sqlnumber(form_orderid) + ")";
                                     n = obj_db.Execute(sqlstr);
                                 }
                             }
                             nodelist = null;

                         }
                     }
                     catch (Exception e)
                     {
                         obj_db.logerror(e, "Fendetec.Workflow.packageimport.wf_witem_his_form", sqlstr);
                         n = -1;

                     }
                     return n;
                 }
                 /// <summary>
                 /// Replaces the participant history rows of the package's work item history
                 /// entries, reached the same way as wf_witem_his_form.
                 /// </summary>
                 private int wf_participant_history(ref XmlDocument obj_xmldoc)
                 {
                     XmlNodeList nodelist = null;
                     string sqlstr = ""; string sqlstr1 = "";
                     string workitem_history_id = "", participant_instance_id = "", participant_name = "", participant_type = "", participant_description = "", location_id = "", department_id = "", participant_ped = "", participant_eed = "", participant_aed = "", participant_status = "", transition_history_id = "",deleteflag="",project_id="";
                     int n = -1;
                     try
                     {
                         sqlstr = "select * from " + obj_db.logdb + "wf_participant_history " + obj_db.nolock + " where workitem_history_id in (select workitem_history_id from " + obj_db.logdb + "wf_workitem_history " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?))";
                         sqlstr1 = "delete from " + obj_db.logdb + "wf_participant_history " + obj_db.rowlock + " where workitem_history_id in (select workitem_history_id from " + obj_db.logdb + "wf_workitem_history " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?))";
                         n = load_delete(sqlstr, sqlstr1);
                         if (n == 0)
                         {
                             nodelist = obj_xmldoc.SelectNodes("//Object/Table[@name='wf_participant_history']/items/item");
                             if (nodelist.Count > 0)
                             {
                                 foreach (XmlNode node in nodelist)
                                 {

                                     xmlutil.getattribute(null, node, "workitem_history_id", out workitem_history_id);
                                     xmlutil.getattribute(null, node, "participant_instance_id", out participant_instance_id);
                                     xmlutil.getattribute(null, node, "participant_name", out participant_name);
                                     xmlutil.getattribute(null, node, "participant_type", out participant_type);
                                     xmlutil.getattribute(null, node, "participant_description", out participant_description);
                                     xmlutil.getattribute(null, node, "location_id", out location_id);
                                     xmlutil.getattribute(null, node, "department_id", out department_id);
                                     xmlutil.getattribute(null, node, "participant_ped", out participant_ped);
                                     xmlutil.getattribute(null, node, "participant_eed", out participant_eed);
                                     xmlutil.getattribute(null, node, "participant_aed", out participant_aed);
                                     xmlutil.getattribute(null, node, "participant_status", out participant_status);
                                     xmlutil.getattribute(null, node, "transition_history_id", out transition_history_id);
                                     xmlutil.getattribute(null, node, "deleteflag", out deleteflag);
                                     xmlutil.getattribute(null, node, "project_id", out project_id);
                                     // participant_ped, participant_eed and participant_aed are
                                     // written as getdate(), the server time at the insert, not
                                     // the item's values. participant_type, participant_status and
                                     // deleteflag go through sqlnumber; transition_history_id and
                                     // project_id are plain quoted text.
                                     sqlstr = "insert into " + obj_db.logdb + "wf_participant_history " + obj_db.rowlock + " (workitem_history_id,participant_instance_id,participant_name,participant_type,participant_description,location_id,department_id,participant_ped,participant_eed,participant_aed,participant_status,transition_history_id,deleteflag,project_id) values('" + workitem_history_id.Replace("'", "''") + "','" + participant_instance_id.Replace("'", "''") + "','" + participant_name.Replace("'", "''") + "'," + sqlnumber(participant_type) + ",N'" + participant_description.Replace("'", "''") + "','" + location_id.Replace("'", "''") + "','" + department_id.Replace("'", "''") + "',getdate(),getdate(),getdate()," + sqlnumber(participant_status) + ",'" + transition_history_id.Replace("'", "''") + "'," + sqlnumber(deleteflag) + ",'" + project_id.Replace("'", "''") + "')";
                                     n = obj_db.Execute(sqlstr);
                                 }
                             }
                             nodelist = null;

                         }
                     }
                     catch (Exception e)
                     {
                         obj_db.logerror(e, "Fendetec.Workflow.packageimport.wf_participant_history", sqlstr);
                         n = -1;

                     }
                     return n;
                 }
                 /// <summary>
                 /// Replaces the transition history rows of the package's instances, stored under
                 /// logdb and reached in one hop through wf_instance.
                 /// </summary>
                 private int wf_transition_history(ref XmlDocument obj_xmldoc)
                 {
                     XmlNodeList nodelist = null;
                     string sqlstr = ""; string sqlstr1 = "";
                     string instance_id = "", from_workitem_history_id = "", to_workitem_history_id = "", transition_condition = "", transition_instance_id = "", transition_name = "",display_name="",confirm_message="";
                     int n = -1;
                     try
                     {
                         sqlstr = "select * from " + obj_db.logdb + "wf_transition_history " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?)";
                         sqlstr1 = "delete from " + obj_db.logdb + "wf_transition_history " + obj_db.rowlock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?)";
                         n = load_delete(sqlstr, sqlstr1);
                         if (n == 0)
                         {
                             nodelist = obj_xmldoc.SelectNodes("//Object/Table[@name='wf_transition_history']/items/item");
                             if (nodelist.Count > 0)
                             {
                                 foreach (XmlNode node in nodelist)
                                 {

                                     xmlutil.getattribute(null, node, "instance_id", out instance_id);
                                     xmlutil.getattribute(null, node, "from_workitem_history_id", out from_workitem_history_id);
                                     xmlutil.getattribute(null, node, "to_workitem_history_id", out to_workitem_history_id);
                                     xmlutil.getattribute(null, node, "transition_condition", out transition_condition);
                                     xmlutil.getattribute(null, node, "transition_instance_id", out transition_instance_id);
                                     xmlutil.getattribute(null, node, "transition_name", out transition_name);
                                     xmlutil.getattribute(null, node, "display_name", out display_name);
                                     xmlutil.getattribute(null, node, "confirm_message", out confirm_message);
                                     // No value here goes through sqlnumber. The condition, name,
                                     // display name and confirm message are Unicode literals and
                                     // the four ids are plain quoted strings.
                                     sqlstr = "insert into " + obj_db.logdb + "wf_transition_history " + obj_db.rowlock + " (instance_id,from_workitem_history_id,to_workitem_history_id,transition_condition,transition_instance_id,transition_name,display_name,confirm_message) values ('" + instance_id.Replace("'", "''") + "','" + from_workitem_history_id.Replace("'", "''") + "','" + to_workitem_history_id.Replace("'", "''") + "',N'" + transition_condition.Replace("'", "''") + "','" + transition_instance_id.Replace("'", "''") + "',N'" + transition_name.Replace("'", "''") + "',N'" + display_name.Replace("'", "''") + "',N'" + confirm_message.Replace("'", "''") + "')";
                                     n = obj_db.Execute(sqlstr);
                                 }
                             }
                             nodelist = null;

                         }
                     }
                     catch (Exception e)
                     {
                         obj_db.logerror(e, "Fendetec.Workflow.packageimport.wf_transition_history", sqlstr);
                         n = -1;

                     }
                     return n;
                 }
                 /// <summary>
                 /// Replaces the work item history rows of the package's instances under logdb,
                 /// reached in one hop through wf_instance.
                 /// </summary>
                 private int wf_workitem_history(ref XmlDocument obj_xmldoc)
                 {
                     XmlNodeList nodelist = null;
                     string sqlstr = ""; string sqlstr1 = "";
                     string instance_id = "", activity_id = "", workitem_id = "", workitem_history_id = "", workitem_status = "", workitem_psd = "", workitem_ped = "", workitem_esd = "", workitem_eed = "", workitem_asd = "", workitem_aed = "", activity_name = "", activity_description = "", workitem_type = "", workitem_startmode = "", workitem_endmode = "", workitem_implementation = "", workitem_limit = "", workitem_duration_unit = "", workitem_priority = "", workitem_extended_attr = "", participant_action_type = "", workitem_join_transition = "", workitem_split_transition = "", model_xml = "", max_instance = "", instance_no = "", activity_tool_type = "", isqueue = "", queue_activated = "", isreplicate = "", replicated = "", time_taken = "", hasreadonly = "", hasdeadline = "", hasform = "", ismilestone = "", accepted_date = "", action_type = "";
                     // txt receives time_taken as an int for each item's insert.
                     int txt = 0, n = -1;
                     try
                     {
                         sqlstr = "select * from " + obj_db.logdb + "wf_workitem_history " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?)";
                         sqlstr1 = "delete from " + obj_db.logdb + "wf_workitem_history " + obj_db.rowlock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?)";
                         n = load_delete(sqlstr, sqlstr1);
                         if (n == 0)
                         {
                             nodelist = obj_xmldoc.SelectNodes("//Object/Table[@name='wf_workitem_history']/items/item");
                             if (nodelist.Count > 0)
                             {
                                 foreach (XmlNode node in nodelist)
                                 {

                                     xmlutil.getattribute(null, node, "instance_id", out instance_id);
                                     xmlutil.getattribute(null, node, "activity_id", out activity_id);
                                     xmlutil.getattribute(null, node, "workitem_id", out workitem_id);
                                     xmlutil.getattribute(null, node, "workitem_history_id", out workitem_history_id);
                                     xmlutil.getattribute(null, node, "workitem_status", out workitem_status);
                                     xmlutil.getattribute(null, node, "workitem_psd", out workitem_psd);
                                     xmlutil.getattribute(null, node, "workitem_ped", out workitem_ped);
                                     xmlutil.getattribute(null, node, "workitem_esd", out workitem_esd);
                                     xmlutil.getattribute(null, node, "workitem_eed", out workitem_eed);
                                     xmlutil.getattribute(null, node, "workitem_asd", out workitem_asd);
                                     xmlutil.getattribute(null, node, "workitem_aed", out workitem_aed);
                                     xmlutil.getattribute(null, node, "activity_name", out activity_name);
                                     xmlutil.getattribute(null, node, "activity_description", out activity_description);
                                     xmlutil.getattribute(null, node, "workitem_type", out workitem_type);
                                     xmlutil.getattribute(null, node, "workitem_startmode", out workitem_startmode);
                                     xmlutil.getattribute(null, node, "workitem_endmode", out workitem_endmode);
                                     xmlutil.getattribute(null, node, "workitem_implementation", out workitem_implementation);
                                     xmlutil.getattribute(null, node, "workitem_limit", out workitem_limit);
                                     xmlutil.getattribute(null, node, "workitem_duration_unit", out workitem_duration_unit);
                                     xmlutil.getattribute(null, node, "workitem_priority", out workitem_priority);
                                     xmlutil.getattribute(null, node, "workitem_extended_attr", out workitem_extended_attr);
                                     xmlutil.getattribute(null, node, "participant_action_type", out participant_action_type);
                                     xmlutil.getattribute(null, node, "workitem_join_transition", out workitem_join_transition);
                                     xmlutil.getattribute(null, node, "workitem_split_transition", out workitem_split_transition);
                                     xmlutil.getattribute(null, node, "model_xml", out model_xml);
                                     xmlutil.getattribute(null, node, "max_instance", out max_instance);
                                     xmlutil.getattribute(null, node, "instance_no", out instance_no);
                                     xmlutil.getattribute(null, node, "activity_tool_type", out activity_tool_type);
                                     xmlutil.getattribute(null, node, "isqueue", out isqueue);
                                     xmlutil.getattribute(null, node, "queue_activated", out queue_activated);
                                     xmlutil.getattribute(null, node, "isreplicate", out isreplicate);
                                     xmlutil.getattribute(null, node, "replicated", out replicated);
                                     xmlutil.getattribute(null, node, "time_taken", out time_taken);
                                     xmlutil.getattribute(null, node, "hasreadonly", out hasreadonly);
                                     xmlutil.getattribute(null,node,"hasdeadline",out hasdeadline);
                                     xmlutil.getattribute(null,node,"hasform",out hasform);
                                     xmlutil.getattribute(null,node,"ismilestone",out ismilestone);
                                     xmlutil.getattribute(null,node,"accepted_date",out accepted_date);
                                     xmlutil.getattribute(null,node,"action_type",out action_type);
                                     // time_taken is converted with int.TryParse rather than
                                     // sqlnumber: 45 becomes 45, while an empty value, 4.5 or abc
                                     // fail the parse and become 0, so a bad time_taken never
                                     // stops this step. The parse follows the current culture.
                                     int.TryParse(time_taken, out txt);
                                     // The six schedule dates, psd through aed, and accepted_date
                                     // are written as getdate() instead of the item's values. The
                                     // other numeric fields go through sqlnumber, and txt is
                                     // appended as an unquoted number.
                                     sqlstr = "insert into " + obj_db.logdb + "wf_workitem_history " + obj_db.rowlock + " (instance_id,activity_id,workitem_id ,workitem_history_id,workitem_status,workitem_psd,workitem_ped,workitem_esd,workitem_eed,workitem_asd,workitem_aed,activity_name,activity_description,workitem_type,workitem_startmode,workitem_endmode,workitem_implementation,workitem_limit,workitem_duration_unit,workitem_priority,workitem_extended_attr,participant_action_type,workitem_join_transition,workitem_split_transition,model_xml,max_instance,instance_no,activity_tool_type,isqueue,queue_activated,isreplicate,replicated,time_taken,hasreadonly,hasdeadline,hasform,ismilestone,accepted_date,action_type) values('" + instance_id.Replace("'", "''") + "','" + activity_id.Replace("'", "''") + "','" + workitem_id.Replace("'", "''") + "','" + workitem_history_id.Replace("'", "''") + "'," + sqlnumber(workitem_status) + ",getdate(),getdate(),getdate(),getdate(),getdate(),getdate(),N'" + activity_name.Replace("'", "''") + "',N'" + activity_description.Replace("'", "''") + "'," + sqlnumber(workitem_type) + "," + sqlnumber(workitem_startmode) + "," + sqlnumber(workitem_endmode) + "," + sqlnumber(workitem_implementation) + "," + sqlnumber(workitem_limit) + "," + sqlnumber(workitem_duration_unit) + "," + sqlnumber(workitem_priority) + ",N'" + workitem_extended_attr.Replace("'", "''") + "'," + sqlnumber(participant_action_type) + "," + sqlnumber(workitem_join_transition) + "," + sqlnumber(workitem_split_transition) + ",N'" + model_xml.Replace("'", "''") + "'," + sqlnumber(max_instance) + "," + sqlnumber(instance_no) + "," + sqlnumber(activity_tool_type) + "," + sqlnumber(isqueue) + "," + sqlnumber(queue_activated) + "," + sqlnumber(isreplicate) + "," + sqlnumber(replicated) + "," +   txt + "," + sqlnumber(hasreadonly) + "," + sqlnumber(hasdeadline) + "," + sqlnumber(hasform) + "," + sqlnumber(ismilestone) + ",getdate()," + sqlnumber(action_type) + ")";
                                     n = obj_db.Execute(sqlstr);
                                 }
                             }
                             nodelist = null;

                         }
                     }
                     catch (Exception e)
                     {
                         obj_db.logerror(e, "Fendetec.Workflow.packageimport.wf_workitem_history", sqlstr);
                         n = -1;

                     }
                     return n;
                 }
                 /// <summary>
                 /// Replaces the participants of the package's work items, reached through
                 /// wf_workitem and then wf_instance.
                 /// </summary>
                 private int wf_participant(ref XmlDocument obj_xmldoc)
                 {
                     XmlNodeList nodelist = null;
                     string sqlstr = ""; string sqlstr1 = "";
                     string workitem_id = "", participant_id = "", participant_name = "", participant_type = "", participant_description = "", participant_instance_id = "", participant_ped = "", participant_eed = "", participant_aed = "", participant_status = "", parent_instance_id = "", transition_instance_id = "", deleteflag = "", location_id = "", department_id = "", isldap = "", project_id = "";
                     int n = -1;
                     try
                     {
                         sqlstr = "select * from " + obj_db.datadb + "wf_participant " + obj_db.nolock + " where workitem_id in (select workitem_id from " + obj_db.datadb + "wf_workitem " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?))";
                         sqlstr1 = "delete from " + obj_db.datadb + "wf_participant " + obj_db.rowlock + " where workitem_id in (select workitem_id from " + obj_db.datadb + "wf_workitem " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?))";
                         n = load_delete(sqlstr, sqlstr1);
                         if (n == 0)
                         {
                             nodelist = obj_xmldoc.SelectNodes("//Object/Table[@name='wf_participant']/items/item");
                             if (nodelist.Count > 0)
                             {
                                 foreach (XmlNode node in nodelist)
                                 {

                                     xmlutil.getattribute(null, node, "workitem_id", out workitem_id);
                                     xmlutil.getattribute(null, node, "participant_id", out participant_id);
                                     xmlutil.getattribute(null, node, "participant_name", out participant_name);
                                     xmlutil.getattribute(null, node, "participant_type", out participant_type);
                                     xmlutil.getattribute(null, node, "participant_description", out participant_description);
                                     xmlutil.getattribute(null, node, "participant_instance_id", out participant_instance_id);
                                     xmlutil.getattribute(null, node, "participant_ped", out participant_ped);
                                     xmlutil.getattribute(null, node, "participant_eed", out participant_eed);
                                     xmlutil.getattribute(null, node, "participant_aed", out participant_aed);
                                     xmlutil.getattribute(null, node, "participant_status", out participant_status);
                                     xmlutil.getattribute(null, node, "parent_instance_id", out parent_instance_id);
                                     xmlutil.getattribute(null, node, "transition_instance_id", out transition_instance_id);
                                     xmlutil.getattribute(null, node, "deleteflag", out deleteflag);
                                     xmlutil.getattribute(null, node, "location_id", out location_id);
                                     xmlutil.getattribute(null, node, "department_id", out department_id);
                                     xmlutil.getattribute(null, node, "isldap", out isldap);
                                     xmlutil.getattribute(null, node, "project_id", out project_id);
                                     // The three participant dates are getdate().
                                     // participant_type, participant_status, deleteflag and isldap
                                     // go through sqlnumber, so isldap has to be numeric text such
                                     // as 0 or 1; a value of false ends the step with -1. The
                                     // other ids are plain quoted text, the name and description
                                     // Unicode literals.
                                     sqlstr = "insert into " + obj_db.datadb + "wf_participant " + obj_db.rowlock + " ( workitem_id,participant_id,participant_name,participant_type,participant_description,participant_instance_id,participant_ped,participant_eed,participant_aed,participant_status,parent_instance_id,transition_instance_id,deleteflag,location_id,department_id,isldap,project_id) values ('" + workitem_id.Replace("'", "''") + "','" + participant_id.Replace("'", "''") + "',N'" + participant_name.Replace("'", "''") + "'," + sqlnumber(participant_type) + ",N'" + participant_description.Replace("'", "''") + "','" + participant_instance_id.Replace("'", "''") + "',getdate(),getdate(),getdate()," + sqlnumber(participant_status) + ",'" + parent_instance_id.Replace("'", "''") + "','" + transition_instance_id.Replace("'", "''") + "'," + sqlnumber(deleteflag) + ",'" + location_id.Replace("'", "''") + "','" + department_id.Replace("'", "''") + "'," + sqlnumber(isldap) + ",'" + project_id.Replace("'", "''") + "')";
                                     n = obj_db.Execute(sqlstr);
                                 }
                             }

                         }
                     }
                     catch (Exception e)
                     {
                         obj_db.logerror(e, "Fendetec.Workflow.packageimport.wf_participant", sqlstr);
                         n = -1;

                     }
                     return n;
                 }
                 /// <summary>
                 /// Replaces the conditions of the package's transitions, reached through
                 /// wf_transition and then wf_instance.
                 /// </summary>
                 private int wf_transition_condition(ref XmlDocument obj_xmldoc)
                 {
                     XmlNodeList nodelist = null;
                     string sqlstr = ""; string sqlstr1 = "";
                     string transition_instance_id = "", transition_condition = "", tran_operator = "", order_id = "";
                     int n = -1;
                     try
                     {
                         sqlstr = "select * from " + obj_db.datadb + "wf_transition_condition " + obj_db.nolock + " where transition_instance_id in (select transition_instance_id from " + obj_db.datadb + "wf_transition " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?))";
                         sqlstr1 = "delete from " + obj_db.datadb + "wf_transition_condition " + obj_db.rowlock + " where transition_instance_id in (select transition_instance_id from " + obj_db.datadb + "wf_transition " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?))";
                         n = load_delete(sqlstr, sqlstr1);
                         if (n == 0)
                         {
                             nodelist = obj_xmldoc.SelectNodes("//Object/Table[@name='wf_transition_condition']/items/item");
                             if (nodelist.Count > 0)
                             {
                                 foreach (XmlNode node in nodelist)
                                 {

                                     xmlutil.getattribute(null, node, "transition_instance_id", out transition_instance_id);
                                     xmlutil.getattribute(null, node, "transition_condition", out transition_condition);
                                     xmlutil.getattribute(null, node, "tran_operator", out tran_operator);
                                     xmlutil.getattribute(null, node, "order_id", out order_id);
                                     // transition_condition and tran_operator are Unicode text;
                                     // order_id is the one value checked by sqlnumber.
                                     sqlstr = "insert into " + obj_db.datadb + "wf_transition_condition " + obj_db.rowlock + " (transition_instance_id,transition_condition,tran_operator,order_id) values ('" + transition_instance_id.Replace("'", "''") + "',N'" + transition_condition.Replace("'", "''") + "',N'" + tran_operator.Replace("'", "''") + "'," + sqlnumber(order_id) + ")";
                                     n = obj_db.Execute(sqlstr);
                                 }
                             }
                             nodelist = null;

                         }
                     }
                     catch (Exception e)
                     {
                         obj_db.logerror(e, "Fendetec.Workflow.packageimport.wf_transition_condition", sqlstr);
                         n = -1;

                     }
                     return n;
                 }
                 /// <summary>
                 /// Replaces the transitions between the package's work items, reached in one hop
                 /// through wf_instance.
                 /// </summary>
                 private int wf_transition(ref XmlDocument obj_xmldoc)
                 {
                     XmlNodeList nodelist = null;
                     string sqlstr = ""; string sqlstr1 = "";
                     string instance_id = "", from_workitem_id = "", to_workitem_id = "", transition_id = "", transition_instance_id = "", transition_name = "", condition_type = "", parse_type = "", transition_status = "", display_name = "", confirm_message = "", loopback = "", transit_url = "",hascondition="",extended_attr="";
                     int n = -1;
                     try
                     {
                         sqlstr = "select * from " + obj_db.datadb + "wf_transition " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?)";
                         sqlstr1 = "delete from " + obj_db.datadb + "wf_transition " + obj_db.rowlock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?)";
                         n = load_delete(sqlstr, sqlstr1);
                         if (n == 0)
                         {
                             nodelist = obj_xmldoc.SelectNodes("//Object/Table[@name='wf_transition']/items/item");
                             if (nodelist.Count > 0)
                             {
                                 foreach (XmlNode node in nodelist)
                                 {

                                     xmlutil.getattribute(null, node, "instance_id", out instance_id);
                                     xmlutil.getattribute(null, node, "from_workitem_id", out from_workitem_id);
                                     xmlutil.getattribute(null, node, "to_workitem_id", out to_workitem_id);
                                     xmlutil.getattribute(null, node, "transition_id", out transition_id);
                                     xmlutil.getattribute(null, node, "transition_instance_id", out transition_instance_id);
                                     xmlutil.getattribute(null, node, "transition_name", out transition_name);
                                     xmlutil.getattribute(null, node, "condition_type", out condition_type);
                                     xmlutil.getattribute(null, node, "parse_type", out parse_type);
                                     xmlutil.getattribute(null, node, "transition_status", out transition_status);
                                     xmlutil.getattribute(null, node, "display_name", out display_name);
                                     xmlutil.getattribute(null, node, "confirm_message", out confirm_message);
                                     xmlutil.getattribute(null, node, "loopback", out loopback);
                                     xmlutil.getattribute(null, node, "transit_url", out transit_url);
                                     xmlutil.getattribute(null, node, "hascondition", out hascondition);
                                     xmlutil.getattribute(null, node, "extended_attr", out extended_attr);
                                     // condition_type, parse_type, transition_status, loopback and
                                     // hascondition go through sqlnumber. The name, display name,
                                     // confirm message, transit_url and extended_attr are Unicode
                                     // literals, and the five ids before them are plain quoted
                                     // text.
                                     sqlstr = "insert into " + obj_db.datadb + "wf_transition " + obj_db.rowlock + " (instance_id,from_workitem_id,to_workitem_id,transition_id,transition_instance_id,transition_name,condition_type,parse_type,transition_status,display_name,confirm_message,loopback,transit_url,hascondition,extended_attr) values ('" + instance_id.Replace("'", "''") + "','" + from_workitem_id.Replace("'", "''") + "','" + to_workitem_id.Replace("'", "''") + "','" + transition_id.Replace("'", "''") + "','" + transition_instance_id.Replace("'", "''") + "',N'" + transition_name.Replace("'", "''") + "'," + sqlnumber(condition_type) + "," + sqlnumber(parse_type) + "," + sqlnumber(transition_status) + ",N'" + display_name.Replace("'", "''") + "',N'" + confirm_message.Replace("'", "''") + "'," + sqlnumber(loopback) + ",N'" + transit_url.Replace("'", "''") + "'," + sqlnumber(hascondition) + ",N'" + extended_attr.Replace("'","''") + "')";
                                     n = obj_db.Execute(sqlstr);
                                 }
                             }
                             nodelist = null;

                         }
                     }
                     catch (Exception e)
                     {
                         obj_db.logerror(e, "Fendetec.Workflow.packageimport.wf_transition", sqlstr);
                         n = -1;

                     }
                     return n;
                 }
                 /// <summary>
                 /// Replaces the pre, post and during scripts of the package's work items, reached
                 /// through wf_workitem and then wf_instance.
                 /// </summary>
                 private int wf_scripts(ref XmlDocument obj_xmldoc)
                 {
                     XmlNodeList nodelist = null;
                     string sqlstr = ""; string sqlstr1 = "";
                     string instance_id = "", workitem_id = "", pre_script_text = "", pre_script_language = "", post_script_text = "", post_script_language = "", dur_script_text = "", dur_script_language = "";
                     int n = -1;
                     try
                     {
                         sqlstr = "select * from " + obj_db.datadb + "wf_scripts " + obj_db.nolock + " where workitem_id in (select workitem_id from " + obj_db.datadb + "wf_workitem " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?))";
                         sqlstr1 = "delete from " + obj_db.datadb + "wf_scripts " + obj_db.nolock + " where workitem_id in (select workitem_id from " + obj_db.datadb + "wf_workitem " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?))";
                         n = load_delete(sqlstr, sqlstr1);
                         if (n == 0)
                         {
                             nodelist = obj_xmldoc.SelectNodes("//Object/Table[@name='wf_scripts']/items/item");
                             if (nodelist.Count > 0)
                             {
                                 foreach (XmlNode node in nodelist)
                                 {
                                     xmlutil.getattribute(null, node, "instance_id", out instance_id);
                                     xmlutil.getattribute(null, node, "workitem_id", out workitem_id);
                                     xmlutil.getattribute(null, node, "pre_script_text", out pre_script_text);
                                     xmlutil.getattribute(null, node, "pre_script_language", out pre_script_language);
                                     xmlutil.getattribute(null, node, "post_script_text", out post_script_text);
                                     xmlutil.getattribute(null, node, "post_script_language", out post_script_language);
                                     xmlutil.getattribute(null, node, "dur_script_text", out dur_script_text);
                                     xmlutil.getattribute(null, node, "dur_script_language", out dur_script_language);
                                     // All eight values are text; the three script bodies and
                                     // their languages are Unicode literals with quotes doubled,
                                     // so a script containing ' is stored with that quote intact.
                                     sqlstr = "insert into " + obj_db.datadb + "wf_scripts " + obj_db.rowlock + " (instance_id,workitem_id,pre_script_text,pre_script_language,post_script_text,post_script_language,dur_script_text,dur_script_language) values ('" + instance_id.Replace("'", "''") + "','" + workitem_id.Replace("'", "''") + "',N'" + pre_script_text.Replace("'", "''") + "',N'" + pre_script_language.Replace("'", "''") + "',N'" + post_script_text.Replace("'", "''") + "',N'" + post_script_language.Replace("'", "''") + "',N'" + dur_script_text.Replace("'", "''") + "',N'" + dur_script_language.Replace("'", "''") + "')";
                                     n = obj_db.Execute(sqlstr);
                                 }
                             }
                             nodelist = null;

                         }
                     }
                     catch (Exception e)
                     {
                         obj_db.logerror(e, "Fendetec.Workflow.packageimport.wf_scripts", sqlstr);
                         n = -1;

                     }
                     return n;
                 }
                 /// <summary>
                 /// Replaces the subflow links of the package's work items, reached through
                 /// wf_workitem and then wf_instance.
                 /// </summary>
                 private int wf_subflows(ref XmlDocument obj_xmldoc)
                 {
                     XmlNodeList nodelist = null;
                     string sqlstr = ""; string sqlstr1 = "";
                     string workitem_id = "", subflow_process_id = "", subflow_type = "", subflow_instance_id = "", sink_type = "";
                     int n = -1;
                     try
                     {
                         sqlstr = "select * from " + obj_db.datadb + "wf_subflows " + obj_db.nolock + " where workitem_id in (select workitem_id from " + obj_db.datadb + "wf_workitem " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?))";
                         sqlstr1 = "delete from " + obj_db.datadb + "wf_subflows " + obj_db.rowlock + " where workitem_id in (select workitem_id from " + obj_db.datadb + "wf_workitem " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?))";
                         n = load_delete(sqlstr, sqlstr1);
                         if (n == 0)
                         {
                             nodelist = obj_xmldoc.SelectNodes("//Object/Table[@name='wf_subflows']/items/item");
                             if (nodelist.Count > 0)
                             {
                                 foreach (XmlNode node in nodelist)
                                 {
                                     xmlutil.getattribute(null, node, "workitem_id", out workitem_id);
                                     xmlutil.getattribute(null, node, "subflow_process_id", out subflow_process_id);
                                     xmlutil.getattribute(null, node, "subflow_type", out subflow_type);
                                     xmlutil.getattribute(null, node, "subflow_instance_id", out subflow_instance_id);
                                     xmlutil.getattribute(null, node, "sink_type", out sink_type);
                                     // subflow_type and sink_type go through sqlnumber;
                                     // subflow_process_id and subflow_instance_id are plain quoted
                                     // text.
                                     sqlstr = "insert into " + obj_db.datadb + "wf_subflows " + obj_db.rowlock + " (workitem_id,subflow_process_id,subflow_type,subflow_instance_id,sink_type) values ('" + workitem_id.Replace("'", "''") + "','" + subflow_process_id.Replace("'", "''") + "'," + sqlnumber(subflow_type) + ",'" + subflow_instance_id.Replace("'", "''") + "'," + sqlnumber(sink_type) + ")";
                                     n = obj_db.Execute(sqlstr);
                                 }
                             }
                             nodelist = null;

                         }
                     }
                     catch (Exception e)
                     {
                         obj_db.logerror(e, "Fendetec.Workflow.packageimport.wf_subflows", sqlstr);
                         n = -1;

                     }
                     return n;
                 }
                 /// <summary>
                 /// Replaces the package's work items, reached in one hop through wf_instance;
                 /// import runs it after wf_instance and before the steps that reach rows through
                 /// wf_workitem.
                 /// </summary>
                 private int wf_workitem(ref XmlDocument obj_xmldoc)
                 {
                     XmlNodeList nodelist = null;
                     string sqlstr = ""; string sqlstr1 = "";
                     string instance_id = "", activity_id = "", workitem_id = "", workitem_status = "", workitem_psd = "", workitem_ped = "", workitem_esd = "", workitem_eed = "", workitem_asd = "", workitem_aed = "", activity_name = "", activity_description = "", workitem_type = "", workitem_startmode = "", workitem_endmode = "", workitem_implementation = "", workitem_limit = "", workitem_duration_unit = "", workitem_priority = "", workitem_extended_attr = "", participant_action_type = "", workitem_join_transition = "", workitem_split_transition = "", dateup = "", activity_tool_type = "", model_xml = "", max_instance = "", instance_no = "", participant_adduser = "", ismilestone = "", execution_type = "", isqueue = "", queue_activated = "", isreplicate = "", replicated = "", parent_workitemid = "", data_update = "", time_taken = "", hasdeadline = "", hasreadonly = "", hasform = "",ingroup="",accepted_date="",min_occurance="";
                     int n = -1;
                     try
                     {
                         sqlstr = "select * from " + obj_db.datadb + "wf_workitem " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?)";
                         sqlstr1 = "delete from " + obj_db.datadb + "wf_workitem " + obj_db.rowlock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?)";
                         n = load_delete(sqlstr, sqlstr1);
                         if (n == 0)
                         {
                             nodelist = obj_xmldoc.SelectNodes("//Object/Table[@name='wf_workitem']/items/item");
                             if (nodelist.Count > 0)
                             {
                                 foreach (XmlNode node in nodelist)
                                 {

                                     xmlutil.getattribute(null, node, "instance_id", out instance_id);
                                     xmlutil.getattribute(null, node, "activity_id", out activity_id);
                                     xmlutil.getattribute(null, node, "workitem_id", out workitem_id);
                                     xmlutil.getattribute(null, node, "workitem_status", out workitem_status);
                                     xmlutil.getattribute(null, node, "workitem_psd", out workitem_psd);
                                     xmlutil.getattribute(null, node, "workitem_ped", out workitem_ped);
                                     xmlutil.getattribute(null, node, "workitem_esd", out workitem_esd);
                                     xmlutil.getattribute(null, node, "workitem_eed", out workitem_eed);
                                     xmlutil.getattribute(null, node, "workitem_asd", out workitem_asd);
                                     xmlutil.getattribute(null, node, "workitem_aed", out workitem_aed);
                                     xmlutil.getattribute(null, node, "activity_name", out activity_name);
                                     xmlutil.getattribute(null, node, "activity_description", out activity_description);
                                     xmlutil.getattribute(null, node, "workitem_type", out workitem_type);
                                     xmlutil.getattribute(null, node, "workitem_startmode", out workitem_startmode);
                                     xmlutil.getattribute(null, node, "workitem_endmode", out workitem_endmode);
                                     xmlutil.getattribute(null, node, "workitem_implementation", out workitem_implementation);
                                     xmlutil.getattribute(null, node, "workitem_limit", out workitem_limit);
                                     xmlutil.getattribute(null, node, "workitem_duration_unit", out workitem_duration_unit);
                                     xmlutil.getattribute(null, node, "workitem_priority", out workitem_priority);
                                     xmlutil.getattribute(null, node, "workitem_extended_attr", out workitem_extended_attr);
                                     xmlutil.getattribute(null, node, "participant_action_type", out participant_action_type);
                                     xmlutil.getattribute(null, node, "workitem_join_transition", out workitem_join_transition);
                                     xmlutil.getattribute(null, node, "workitem_split_transition", out workitem_split_transition);
                                     xmlutil.getattribute(null, node, "dateup", out dateup);
                                     xmlutil.getattribute(null, node, "activity_tool_type", out activity_tool_type);
                                     xmlutil.getattribute(null, node, "model_xml", out model_xml);
                                     xmlutil.getattribute(null, node, "max_instance", out max_instance);
                                     xmlutil.getattribute(null, node, "instance_no", out instance_no);
                                     xmlutil.getattribute(null, node, "participant_adduser", out participant_adduser);
                                     xmlutil.getattribute(null, node, "ismilestone", out ismilestone);
                                     xmlutil.getattribute(null, node, "execution_type", out execution_type);
                                     xmlutil.getattribute(null, node, "isqueue", out isqueue);
                                     xmlutil.getattribute(null, node, "queue_activated", out queue_activated);
                                     xmlutil.getattribute(null, node, "isreplicate", out isreplicate);
                                     xmlutil.getattribute(null, node, "replicated", out replicated);
                                     xmlutil.getattribute(null, node, "parent_workitemid", out parent_workitemid);
                                     xmlutil.getattribute(null, node, "data_update", out data_update);
                                     xmlutil.getattribute(null, node, "time_taken", out time_taken);
                                     xmlutil.getattribute(null, node, "hasdeadline", out hasdeadline);
                                     xmlutil.getattribute(null, node, "hasreadonly", out hasreadonly);
                                     xmlutil.getattribute(null, node, "hasform", out hasform);
                                     xmlutil.getattribute(null, node, "ingroup", out ingroup);
                                     xmlutil.getattribute(null, node, "accepted_date", out accepted_date);
                                     xmlutil.getattribute(null,node,"min_occurance",out min_occurance);
                                     // Unlike the other steps, the numeric columns here, from
                                     // workitem_status to min_occurance and including dateup, are
                                     // joined into the statement exactly as the XML gives them,
                                     // without sqlnumber. Each must already be a literal the
                                     // database accepts; an empty one leaves ,, in the values
                                     // list, so Execute throws and the step returns -1. The six
                                     // schedule dates and accepted_date are written as getdate().
                                     sqlstr = "insert into " + obj_db.datadb + "wf_workitem " + obj_db.rowlock + " (instance_id,activity_id,workitem_id,workitem_status,workitem_psd,workitem_ped,workitem_esd,workitem_eed,workitem_asd,workitem_aed,activity_name,activity_description,workitem_type,workitem_startmode,workitem_endmode,workitem_implementation,workitem_limit,workitem_duration_unit,workitem_priority,workitem_extended_attr,participant_action_type,workitem_join_transition,workitem_split_transition,dateup,activity_tool_type,model_xml,max_instance,instance_no,participant_adduser,ismilestone,execution_type,isqueue,queue_activated,isreplicate,replicated,parent_workitemid,data_update,time_taken,hasdeadline,hasreadonly,hasform,ingroup,accepted_date,min_occurance) values ('" + instance_id.Replace("'", "''") + "','" + activity_id.Replace("'", "''") + "','" + workitem_id.Replace("'", "''") + "'," + workitem_status + ",getdate(),getdate(),getdate(),getdate(),getdate(),getdate(),N'" + activity_name.Replace("'", "''") + "',N'" + activity_description.Replace("'", "''") + "'," + workitem_type + "," + workitem_startmode + "," + workitem_endmode + "," + workitem_implementation + "," + workitem_limit + "," + workitem_duration_unit + "," + workitem_priority + ",N'" + workitem_extended_attr.Replace("'", "''") + "'," + participant_action_type + "," + workitem_join_transition + "," + workitem_split_transition + "," + dateup + "," + activity_tool_type + ",N'" + model_xml.Replace("'", "''") + "'," + max_instance + "," + instance_no + ",'" + participant_adduser.Replace("'", "''") + "'," + ismilestone + "," + execution_type + "," + isqueue + "," + queue_activated + "," + isreplicate + "," + replicated + ",'" + parent_workitemid.Replace("'", "''") + "'," + data_update + "," + time_taken + "," + hasdeadline + "," + hasreadonly + "," + hasform + "," + ingroup + ",getdate()," + min_occurance + ")";
                                     n = obj_db.Execute(sqlstr);
                                 }
                             }
                             nodelist = null;

                         }
                     }
                     catch (Exception e)
                     {
                         obj_db.logerror(e, "Fendetec.Workflow.packageimport.wf_workitem", sqlstr);
                         n = -1;

                     }
                     return n;
                 }
                 /// <summary>
                 /// Replaces the package's instance rows, keyed directly on package_id equal to id.
                 /// </summary>
                 private int wf_instance(ref XmlDocument obj_xmldoc)
                 {
                     XmlNodeList nodelist = null;
                     string sqlstr = ""; string sqlstr1 = "";
                     string package_id = "", process_id = "", process_name = "", instance_id = "", parent_instance_id = "", instance_status = "", model_xml = "", instance_type = "", access_type = "", form_xml = "";
                     int n = -1;
                     try
                     {
                         sqlstr = "select * from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id=?";
                         sqlstr1 = "delete from " + obj_db.datadb + "wf_instance " + obj_db.rowlock + " where package_id=?";
                         n = load_delete(sqlstr, sqlstr1);
                         if (n == 0)
                         {
                             nodelist = obj_xmldoc.SelectNodes("//Object/Table[@name='wf_instance']/items/item");
                             if (nodelist.Count > 0)
                             {
                                 foreach (XmlNode node in nodelist)
                                 {

                                     xmlutil.getattribute(null, node, "package_id", out package_id);
                                     xmlutil.getattribute(null, node, "process_id", out process_id);
                                     xmlutil.getattribute(null, node, "process_name", out process_name);
                                     xmlutil.getattribute(null, node, "instance_id", out instance_id);
                                     xmlutil.getattribute(null, node, "parent_instance_id", out parent_instance_id);
                                     xmlutil.getattribute(null, node, "instance_status", out instance_status);
                                     xmlutil.getattribute(null, node, "model_xml", out model_xml);
                                     xmlutil.getattribute(null, node, "instance_type", out instance_type);
                                     xmlutil.getattribute(null, node, "access_type", out access_type);
                                     xmlutil.getattribute(null, node, "form_xml", out form_xml);
                                     // package_id comes from each item rather than from id. An
                                     // item carrying another package id is inserted under that id,
                                     // and the later steps, which filter wf_instance on id, do not
                                     // reach it. instance_status, instance_type and access_type go
                                     // through sqlnumber; model_xml and form_xml are Unicode text.
                                     sqlstr = "insert into " + obj_db.datadb + "wf_instance " + obj_db.rowlock + " (package_id,process_id,process_name,instance_id,parent_instance_id,instance_status,model_xml,instance_type,access_type,form_xml) values ('" + package_id.Replace("'", "''") + "','" + process_id.Replace("'", "''") + "',N'" + process_name.Replace("'", "''") + "','" + instance_id.Replace("'", "''") + "','" + parent_instance_id.Replace("'", "''") + "'," + sqlnumber(instance_status) + ",N'" + model_xml.Replace("'", "''") + "'," + sqlnumber(instance_type) + "," + sqlnumber(access_type) + ",N'" + form_xml.Replace("'", "''") + "')";
                                     n = obj_db.Execute(sqlstr);
                                 }
                             }
                             nodelist = null;

                         }
                     }
                     catch (Exception e)
                     {
                         obj_db.logerror(e, "Fendetec.Workflow.packageimport.wf_instance", sqlstr);
                         n = -1;

                     }
                     return n;
                 }
                 /// <summary>
                 /// Replaces the form data links of the package itself, the one step whose select
                 /// and delete match id directly instead of through wf_instance.
                 /// </summary>
                 private int wf_formdatalink(ref XmlDocument obj_xmldoc)
                 {
                     XmlNodeList nodelist = null;
                     string sqlstr = ""; string sqlstr1 = "";
                     string item_id = "", form_data_id = "", form_version_id = "", item_type = "", instance_no = "",master_id="";
                     int n = -1;
                     try
                     {
                         // Only rows with item_type 1 are selected and deleted, while the insert
                         // takes item_type from each item. Example: an item with item_type 2 is
                         // inserted, and the next import of the same package does not remove it.
                         sqlstr = "select * from " + obj_db.datadb + "wf_formdatalink " + obj_db.nolock + " where item_id=? and item_type=1";
                         sqlstr1 = "delete from " + obj_db.datadb + "wf_formdatalink " + obj_db.rowlock + " where item_id=? and item_type=1";
                         n = load_delete(sqlstr, sqlstr1);
                         if (n == 0)
                         {
                             nodelist = obj_xmldoc.SelectNodes("//Object/Table[@name='wf_formdatalink']/items/item");
                             if (nodelist.Count > 0)
                             {
                                 foreach (XmlNode node in nodelist)
                                 {

                                     xmlutil.getattribute(null, node, "item_id", out item_id);
                                     xmlutil.getattribute(null, node, "form_data_id", out form_data_id);
                                     xmlutil.getattribute(null, node, "form_version_id", out form_version_id);
                                     xmlutil.getattribute(null, node, "item_type", out item_type);
                                     xmlutil.getattribute(null, node, "instance_no", out instance_no);
                                     xmlutil.getattribute(null, node, "master_id", out master_id);
                                     // item_type is checked by sqlnumber; master_id and the other
                                     // ids are plain quoted text.
                                     sqlstr = "insert into " + obj_db.datadb + "wf_formdatalink " + obj_db.rowlock + " (item_id,form_data_id,form_version_id,item_type,instance_no,master_id) values ('" + item_id.Replace("'", "''") + "','" + form_data_id.Replace("'", "''") + "','" + form_version_id.Replace("'", "''") + "'," + sqlnumber(item_type) + ",'" + instance_no.Replace("'", "''") + "','" + master_id.Replace("'","''") + "')";
                                     n = obj_db.Execute(sqlstr);
                                 }
                             }
                             nodelist = null;

                         }
                     }
                     catch (Exception e)
                     {
                         obj_db.logerror(e, "Fendetec.Workflow.packageimport.wf_formdatalink", sqlstr);
                         n = -1;

                     }
                     return n;
                 }
                 /// <summary>
                 /// Replaces the package row itself and reports the package id found in the XML.
                 /// import has loaded that package first, so the select and delete here use its
                 /// `id`.
                 /// </summary>
                 private int wf_package(ref XmlDocument obj_xmldoc, out string str_packageid)
                 {
                     // Set before anything can fail, so import gets an empty string when
                     // load_delete fails or there are no wf_package items.
                     str_packageid = "";
                     XmlNodeList nodelist=null;
                     string sqlstr="",sqlstr1="";
                     string package_name="",package_description="",package_createddate="",package_completeddate="",package_editeddate="",package_creator="",package_status="",  package_workflowtype="",definition_id="",package_editflag="",package_limit="",package_duration="",package_duration_unit="",package_category="",planned_enddate="",estimated_enddate="",custom_status="",custom_statusid="",istemp="";
                     int n=-1;
                     try 
                     {
                         sqlstr = "select * from "+ obj_db.datadb + "wf_package "+ obj_db.nolock + " where package_id=?";
                         sqlstr1 = "delete from "+ obj_db.datadb + "wf_package "+ obj_db.rowlock + " where package_id = ?";
                         // When import's first load found no row, id is null, nothing is counted
                         // or deleted, and the items are inserted without any delete before them.
                         n=load_delete(sqlstr,sqlstr1);
                         if (n == 0)
                         {
                             // Every item is inserted; with several items all their package ids go
                             // into wf_package, and str_packageid ends as the last item's.
                             nodelist = obj_xmldoc.SelectNodes("//Object/Table[@name='wf_package']/items/item");
                             if (nodelist.Count > 0)
                             {
                                 foreach (XmlNode node in nodelist)
                                 {
	                                xmlutil.getattribute(null,node,"package_name",out package_name);
	                                xmlutil.getattribute(null,node,"package_description",out package_description);
	                                xmlutil.getattribute(null,node,"package_createddate",out package_createddate);
	                                xmlutil.getattribute(null,node,"package_completeddate",out package_completeddate);
	                                xmlutil.getattribute(null,node,"package_editeddate",out package_editeddate);
	                                xmlutil.getattribute(null,node,"package_creator",out package_creator);
	                                xmlutil.getattribute(null,node,"package_status",out package_status);
	                                // Read straight into the out parameter, so a throw later in
	                                // the same item still leaves that item's id for import.
	                                xmlutil.getattribute(null,node,"package_id",out str_packageid);
	                                xmlutil.getattribute(null,node,"package_workflowtype",out package_workflowtype);
	                                xmlutil.getattribute(null,node,"definition_id",out definition_id);
	                                xmlutil.getattribute(null,node,"package_editflag",out package_editflag);
	                                xmlutil.getattribute(null,node,"package_limit",out package_limit);
	                                xmlutil.getattribute(null,node,"package_duration",out package_duration);
	                                xmlutil.getattribute(null,node,"package_duration_unit",out package_duration_unit); 
	                                xmlutil.getattribute(null,node,"package_category",out package_category);
	                                xmlutil.getattribute(null,node,"planned_enddate",out planned_enddate);
	                                xmlutil.getattribute(null,node,"estimated_enddate",out estimated_enddate);
	                                xmlutil.getattribute(null,node,"custom_status",out custom_status);
	                                xmlutil.getattribute(null,node,"custom_statusid",out custom_statusid);
	                                xmlutil.getattribute(null,node,"istemp",out istemp);	
	                                // package_createddate, package_completeddate,
	                                // package_editeddate, planned_enddate and estimated_enddate
	                                // are all written as getdate(), so the XML's dates do not
	                                // reach the table. Eight values go through sqlnumber,
	                                // package_status through istemp; custom_status is plain quoted
	                                // text.
	                                sqlstr="insert into " + obj_db.datadb+"wf_package " + obj_db.rowlock + " (package_name,package_description,package_createddate,package_completeddate,package_editeddate,package_creator,package_status,package_id,package_workflowtype,definition_id,package_editflag,package_limit,package_duration,package_duration_unit,package_category,planned_enddate,estimated_enddate,custom_status,custom_statusid,istemp) values(N'" + package_name.Replace("'","''") +"',N'" + package_description.Replace("'","''") +"',getdate(),getdate(),getdate(),'" + package_creator.Replace("'","''") + "'," + sqlnumber(package_status) +",'" + str_packageid.Replace("'","''") + "'," + sqlnumber(package_workflowtype) +",'" + definition_id.Replace("'","''") +"'," + sqlnumber(package_editflag) +"," + sqlnumber(package_limit) +"," + sqlnumber(package_duration) +"," + sqlnumber(package_duration_unit) +",N'" + package_category.Replace("'","''") +"',getdate(),getdate(),'" + custom_status.Replace("'","''") + "'," + sqlnumber(custom_statusid) +"," + sqlnumber(istemp) +")";
	                                n=obj_db.Execute(sqlstr);
                                 }
                             }
                         }
                         nodelist = null;

                     }
                     catch(Exception e)
                     {
                         // When the throw came from sqlnumber or Execute, str_packageid already
                         // holds the failing item's id, and import goes on to load that id.
                         obj_db.logerror(e,"Fendetec.Workflow.packageimport.wf_package",sqlstr);
                         n=-1;
                     }
                     return n;
                 }
                 /// <summary>
                 /// Both statements take the package id (id) as their one ? parameter.
                 /// Removes the existing rows only when the select finds any, so a table with
                 /// nothing to replace costs one select and no delete. It returns the select's
                 /// nonzero code at once, or the delete's code if it fails, and otherwise 0.
                 /// If the select reports 0 but yields no dataset, nothing is deleted and 0 is
                 /// returned. On an exception, both statements are logged joined by " -- ", and -1
                 /// is returned.
                 /// </summary>
                 private int load_delete(string str_selectsql, string str_deletesql)
                 {
                     // This local hides the obj_dataset field, so the counted rows never replace
                     // the package row the properties and id read.
                     DataSet obj_dataset = null;
                     int n = -1;
                     try
                     {
                         // id is read from obj_dataset on every call, so import's second load
                         // changes which rows the steps after it count and delete.
                         n = dbparameters.getdataset(obj_db, str_selectsql, out obj_dataset, id);
                         if (n != 0)
                         { return n; }
                         if (obj_dataset != null)
                         {
                             // Tables[0] must exist whenever the select returns a dataset. An
                             // empty table means there is nothing to delete, and n stays at
                             // the select's 0.
                             if (obj_dataset.Tables[0].Rows.Count > 0)
                             {
                                 // A successful delete leaves n at 0, which the calling step needs
                                 // before it inserts.
                                 n = dbparameters.execute(obj_db, str_deletesql, id);
                                 if (n != 0) return n;
                             }
                             // Clear and Dispose release the counted rows once the row count has
                             // been used.
                             obj_dataset.Clear();
                             obj_dataset.Dispose();
                         }
                         obj_dataset = null;
                     }
                     catch(Exception e)
                     {
                         obj_db.logerror(e,"Fendetec.Workflow.packageimport.load_delete",str_selectsql + " -- " + str_deletesql);
                         n = -1;

                     }
                     return n;
                 }
                 /// <summary>
                 /// Returns the value trimmed, for writing unquoted into an insert, when it parses
                 /// as a decimal in invariant format, and throws otherwise. NumberStyles.Float
                 /// allows surrounding spaces, a leading sign, a decimal point and an exponent but
                 /// no thousands separator: -2.5 with spaces around it gives -2.5 and 1e3 gives
                 /// 1e3, while 1,000, an empty string, null and abc throw. Values outside decimal's
                 /// range, such as 1e30, also throw.
                 /// </summary>
                 private static string sqlnumber(string str_value)
                 {
                     decimal d;
                     // InvariantCulture fixes the decimal separator as a point whatever the server
                     // culture, so 2,5 is rejected and 2.5 accepted.
                     if (str_value != null && decimal.TryParse(str_value, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                         return str_value.Trim();
                     // The throw happens while the caller is still concatenating its insert
                     // string. The caller's catch therefore logs the previously built statement,
                     // not the one that failed. Rows already inserted by that step stay, and the
                     // step returns -1.
                     throw new FormatException("Invalid numeric value: " + str_value);
                 }

          #endregion

          #region Dispose
                 /// <summary>
                 /// Follows the usual dispose pattern: disposedStatus true, from Dispose(), does
                 /// all the cleanup and marks the object disposed, while false, from the finalizer,
                 /// skips everything.
                 /// </summary>
                 protected virtual void Dispose(bool disposedStatus)
                 {
                        if (IsDisposed == false)
                        {
                            if (disposedStatus == true)
                            {
                                // Each read of getpageconfig builds and loads a new pageconfig
                                // through obj_db and obj_user, so these reads must stay before
                                // those fields are cleared below.
                                if (getpageconfig!= null)
                                getpageconfig.Dispose();
                                obj_user = null;
                                obj_db = null;
                                if (obj_dataset != null)
                                {
                                    // Empties and releases the loaded package row; with
                                    // obj_dataset then null, ifexists is false and the properties
                                    // return null or 0.
                                    obj_dataset.Clear();
                                    obj_dataset.Dispose();
                                }
                                obj_dataset = null;
                                // Set last, so if the pageconfig step throws, the fields stay as
                                // they were and IsDisposed stays false.
                                IsDisposed = true;
                            }
                        }
                 }
                 public void Dispose()
                 {
                     this.Dispose(true);
                     // Keeps the finalizer from running for an object already disposed.
                     GC.SuppressFinalize(this);
                 }
                 ~packageimport()
                 {
                     // Dispose(false) changes nothing, since all cleanup sits under the
                     // disposedStatus branch.
                     Dispose(false);
                 }


          #endregion
    }
}
