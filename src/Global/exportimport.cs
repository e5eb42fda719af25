/*
 * Moves configuration objects between the database and XML files, choosing a handler by a string
 * type code. On export, a handler loads a domain object, takes its XML and writes it under a
 * folder. For some kinds it also appends a <Zip type filename> entry to a caller's manifest node,
 * and it exports dependents such as a repository's content types and their forms. On import, the
 * type attribute of the XML's Object element picks the domain object whose import receives the
 * text. checkaddons installs add-on files and runs package SQL scripts.
 */
using System;
using System.Xml;
using Fendetec.Util;
using System.Data;
using System.IO;
namespace Fendetec.Global
{
    public class exportimport: IDisposable
    {
        #region varible declarations
        /// <summary>
        /// Database handle copied into every domain object this class creates and used by most
        /// catch blocks to log errors. Set it through db before any export or import call, or a
        /// failing handler will also fail while logging.
        /// </summary>
        private Fendetec.Util.karomidb obj_db;
        /// <summary>
        /// Current user, copied into each created domain object as its loggedinuser before that
        /// object loads, exports or imports anything.
        /// </summary>
        private Fendetec.Security.user obj_user;
        /// <summary>
        /// Set by Dispose(true) so that a second Dispose call does nothing.
        /// </summary>
        private bool IsDisposed = false;
        private string str_versionid = "";
        /// <summary>
        /// Unzipped package folder in which importdefinitions looks for workflow script files. The
        /// export handlers declare locals with the same name, which shadow this field, so exporting
        /// never reads or changes it.
        /// </summary>
        private string str_zipfolderpath = "";
        #endregion

        #region Constructor/Deconstructor
        /// <summary>
        /// Nothing is initialised here; assign db and loggedinuser, and zipfolderpath when
        /// importing definitions, before calling any method.
        /// </summary>
        public exportimport(){}
        #endregion

        #region Properties
        // Property For Fendetec.Util.karomidb
        public Fendetec.Util.karomidb db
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

        // Property For Fendetec.Security.user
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
        /// Read only by importdefinitions, which looks there for "&lt;id&gt;.cs" beside the
        /// definition XML. Leave it empty to import definitions without a script.
        /// </summary>
        public string zipfolderpath
        {
            get { return str_zipfolderpath; }
            set { str_zipfolderpath = value; }
        }
        #endregion

        #region mehtods
        /// <summary>
        /// Returns one object's XML as text without writing files. Only the location, department,
        /// roles, group and tree codes are handled, each called with an empty path and no manifest
        /// node; those handlers skip file writing when the path is empty. Any other code leaves
        /// int_ret at -1 and str_xml empty. A handler's nonzero code is returned as is.
        /// </summary>
        public int export(string str_objectid, string str_objecttype, out string str_xml)
        {
            // -1 is what the caller gets for a type code that matches no branch, and also if an
            // exception is thrown before any handler returns.
            int int_ret = -1;
            str_xml = "";
            try
            {
                
                // The codes are compared as exact strings, so "7" or " 0007" match nothing and the
                // method returns -1.
                if (str_objecttype == "0007")//location
                {
                    int_ret = exportlocation(str_objectid, "", null, out str_xml);
                    if (int_ret != 0) return int_ret;
                }
                else if (str_objecttype == "0006")//department
                {
                    int_ret = exportdepartment(str_objectid, "", null, out str_xml);
                    if (int_ret != 0)  return int_ret;
                }
                else if (str_objecttype == "0008")//roles
                {
                    int_ret = exportroles(str_objectid, "", null, out str_xml);
                    if (int_ret != 0) return int_ret; 
                }
                else if (str_objecttype == "0014")//group
                {
                    int_ret = exportgroup(str_objectid, "", null, out str_xml);
                    if (int_ret != 0) return int_ret; 
                }
                else if (str_objecttype == "2110")//tree
                {
                    int_ret = exporttree(str_objectid, "", null, out str_xml);
                    if (int_ret != 0) return int_ret;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed; callers learn of failure only through the
                // return value.
                obj_db.logerror(ex, "Fendetec.Global.exportimport.export", "");
            }
            return int_ret;
        }

        /// <summary>
        /// Writes one object, and for some kinds its dependents, as XML files into str_path, and
        /// registers some of them under obj_zipnode. An unmatched code returns -1. For example,
        /// "2001" goes to exportrepository, which writes the repository's content types and their
        /// forms before the repository itself. obj_zipnode may be null: files are still written,
        /// but no manifest entries are added.
        /// </summary>
        public int export(string str_objectid, string str_objecttype, string str_path, XmlNode obj_zipnode)
        {
            // Receives the XML from the handlers that also return it through an out parameter;
            // this overload only needs their files, so the text is dropped.
            string str_xml = "";
            int int_ret = -1;
            try
            {
                // The first branch whose code matches wins; "2110", "0007", "0006", "0008" and
                // "0014" are also served by the string-returning overload above, but here they are
                // given the real path and manifest node.
                if (str_objecttype == "2101")//view
                {
                    int_ret = exportviews(str_objectid, str_path, obj_zipnode);
                    if (int_ret != 0) return int_ret;
                }
                else if (str_objecttype == "2102")//report
                {
                    int_ret = exportreports(str_objectid, str_path, obj_zipnode);
                    if (int_ret != 0) return int_ret;
                }
                else if (str_objecttype == "2201")//email
                {
                    int_ret = exportemail(str_objectid, str_path, obj_zipnode);
                    if (int_ret != 0) return int_ret;
                }
                else if (str_objecttype == "2107")//rules
                {
                    int_ret = exportrules(str_objectid, str_path, obj_zipnode);
                    if (int_ret != 0) return int_ret;
                }
                else if (str_objecttype == "2006")//contenttype
                {
                    int_ret = exportcontenttype(str_objectid, str_path, obj_zipnode);
                    if (int_ret != 0) return int_ret;
                }
                else if (str_objecttype == "2106")//relationship
                {
                    int_ret = exportrelationship(str_objectid, str_path, obj_zipnode);
                    if (int_ret != 0) return int_ret;
                }

                else if (str_objecttype == "2104")//search
                {
                    int_ret = exportsearch(str_objectid, str_path, obj_zipnode);
                    if (int_ret != 0) return int_ret;
                }
                else if (str_objecttype == "1702")//form
                {
                    int_ret = exportforms(str_objectid, str_path, obj_zipnode);
                    if (int_ret != 0) return int_ret;
                }
                else if (str_objecttype == "2001")//repository
                {
                    int_ret = exportrepository(str_objectid, str_path, obj_zipnode);
                    if (int_ret != 0) return int_ret;
                }

                else if (str_objecttype == "9001")//definition
                {
                    int_ret = exportdefinitions(str_objectid, str_path, obj_zipnode);
                    if (int_ret != 0) return int_ret;
                }

                else if (str_objecttype == "26")//connection
                {
                    int_ret = exportconnections(str_objectid, str_path, obj_zipnode);
                    if (int_ret != 0) return int_ret;
                }

                else if (str_objecttype == "0009")//Roles Hierarchy
                {
                    int_ret = exportrolehierarchy(str_objectid, str_path, obj_zipnode);
                    if (int_ret != 0) return int_ret;
                }
                else if (str_objecttype == "2203")//Email service event
                {
                    int_ret = exportserviceevents(str_objectid, str_path, obj_zipnode);
                    if (int_ret != 0) return int_ret;
                }
                else if (str_objecttype == "0004")//Pages
                {
                    int_ret = exportportalpages(str_objectid, str_path, obj_zipnode);
                    if (int_ret != 0) return int_ret;
                }
                else if (str_objecttype == "2112")//Dashboard
                {
                    int_ret = exportdashboard(str_objectid, str_path, obj_zipnode);
                    if (int_ret != 0) return int_ret;
                }
                else if (str_objecttype == "2110")//tree
                {
                    int_ret = exporttree(str_objectid, str_path, obj_zipnode, out str_xml);
                    if (int_ret != 0) return int_ret;
                }


                else if (str_objecttype == "0007")//location
                {
                    int_ret = exportlocation(str_objectid, str_path, obj_zipnode, out str_xml);
                    if (int_ret != 0) return int_ret;
                }
                else if (str_objecttype == "0006")//department
                {
                    int_ret = exportdepartment(str_objectid, str_path, obj_zipnode, out str_xml);
                    if (int_ret != 0) return int_ret;
                }
                else if (str_objecttype == "0008")//roles
                {
                    int_ret = exportroles(str_objectid, str_path, obj_zipnode, out str_xml);
                    if (int_ret != 0) return int_ret;
                }

                else if (str_objecttype == "0014")//group
                {
                    int_ret = exportgroup(str_objectid, str_path, obj_zipnode, out str_xml);
                    if (int_ret != 0) return int_ret;
                }


            }
            catch (Exception ex)
            {
                // Same log label as the other overload, so log entries do not show which export
                // overload failed.
                obj_db.logerror(ex, "Fendetec.Global.exportimport.export", "");
            }
            return int_ret;
        }

        /// <summary>
        /// Writes a view to "&lt;path&gt;\&lt;view id&gt;.xml" and adds no manifest entry, whatever
        /// obj_zipnode holds. A failed load returns its code before anything is written. The view's
        /// export code becomes the return value, but the file is written whatever that code is.
        /// </summary>
        private int exportviews(string str_objectid, string str_path, XmlNode obj_zipnode)
        {
            int int_ret = -1;
            // Local that shadows the field of the same name; here it holds the full file path.
            string str_zipfolderpath = "";
            string str_xml = "";
            try
            {
                bool ifexists;
                Fendetec.Application.view obj_view = new Application.view();
                obj_view.db = this.obj_db;
                obj_view.loggedinuser = obj_user;
                // A nonzero load code is passed straight back to export and then to its caller.
                int_ret = obj_view.load(str_objectid);
                if (int_ret != 0) return int_ret;
                // The file below is still written when this code is nonzero; addfile skips only
                // null or empty XML.
                int_ret = obj_view.export(out str_xml);
                // The folder and file name are joined with a backslash; for example "C:\out" and
                // id "v1" give "C:\out\v1.xml".
                str_zipfolderpath = str_path + "\\" + obj_view.id + ".xml";
                // The exists flag is not used here because views get no manifest entry.
                addfile(str_zipfolderpath, str_xml, out ifexists);
                obj_view.Dispose();
                obj_view = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.exportviews", "");
            }
            return int_ret;


        }

        /// <summary>
        /// Same flow as exportviews for a report, except that report.export hands back the XML
        /// directly, so the return value is the load code.
        /// </summary>
        private int exportreports(string str_objectid, string str_path, XmlNode obj_zipnode)
        {
            int int_ret = -1;
            string str_zipfolderpath = "";
            string str_xml = "";
            try
            {
                bool ifexists;
                Fendetec.Application.report obj_report = new Application.report();
                obj_report.db = this.obj_db;
                obj_report.loggedinuser = obj_user;
                int_ret = obj_report.load(str_objectid);
                if (int_ret != 0) return int_ret;
                // No status code comes with this call; an empty result simply makes addfile write
                // nothing.
                str_xml = obj_report.export();

                str_zipfolderpath = str_path + "\\" + obj_report.id + ".xml";
                addfile(str_zipfolderpath, str_xml, out ifexists);
                obj_report.Dispose();
                obj_report =  null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.exportreports", "");
            }
            return int_ret;


        }

        /// <summary>
        /// Exports an email template to "email&lt;id&gt;.xml" under str_path and adds a manifest
        /// entry whose filename is that relative name. A template whose ifexists is false writes
        /// nothing and returns the load code. A nonzero export code returns before the file is
        /// written.
        /// </summary>
        private int exportemail(string str_objectid, string str_path, XmlNode obj_zipnode)
        {
            int int_ret = -1;
            string str_zipfolderpath = "";
            string str_xml = "";
            try
            {
                bool ifexists;
                Messaging.emailtemplate obj_emailtemplate = new Messaging.emailtemplate();
                obj_emailtemplate.db = this.obj_db;
                obj_emailtemplate.loggedinuser = obj_user;
                int_ret = obj_emailtemplate.load(str_objectid);
                if (int_ret != 0) return int_ret;
                // ifexists is checked separately from the load code, so a zero load code on its
                // own does not lead to a write.
                if (obj_emailtemplate.ifexists == true)
                {
                    int_ret = obj_emailtemplate.export(out str_xml);
                    if (int_ret != 0) return int_ret;
                    // Only the bare file name is kept here so the manifest entry can store it
                    // without the folder part; the folder is added on the next line.
                    str_zipfolderpath = "email" + obj_emailtemplate.id + ".xml";
                    addfile(str_path + "\\" + str_zipfolderpath, str_xml, out ifexists);
                    // addfile sets ifexists to false only when it created a new file. A template
                    // reached twice, for example through two content types, is therefore listed
                    // once.
                    if (obj_zipnode != null && ifexists == false)
                    {
                        // Appends a child element such as <Zip type="2201"
                        // filename="email42.xml"/>, with both attribute values XML-encoded.
                        Fendetec.Util.xmlutil.appendnode(null, obj_zipnode, "<Zip type=\"" + Fendetec.Util.glbfunctions.encodexml("2201") + "\" filename=\"" + Fendetec.Util.glbfunctions.encodexml(str_zipfolderpath) + "\"/>", "",false);
                    }
                }
                else
                {
                    obj_emailtemplate.Dispose();
                    obj_emailtemplate = null;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.exportemail", "");
            }
            return int_ret;
        }


        /// <summary>
        /// Writes the repository's content types, and each content type's forms, before the
        /// repository's own "repository&lt;id&gt;.xml" file, so their manifest entries come first.
        /// A nonzero code from that step returns before the repository file is written. When
        /// ifexists is false, nothing is written and the load code is returned.
        /// </summary>
        private int exportrepository(string str_objectid, string str_path, XmlNode obj_zipnode)
        {
            string str_xml = "";
            string str_zipfolderpath = "";
            string str_repositoryid = "";
            bool ifexists;
            int int_ret = -1;
            try
            {
                DMS.adminrepository obj_repository = new DMS.adminrepository();
                obj_repository.db = this.db;
                obj_repository.loggedinuser = loggedinuser;
                // The load code is not tested on its own; ifexists alone decides whether to
                // continue.
                int_ret = obj_repository.load(str_objectid);
                if (obj_repository.ifexists == true)
                {
                    str_repositoryid = obj_repository.id;
                    // Runs before the repository export; its first nonzero code ends this method.
                    int_ret = exportassccontenttype(str_repositoryid, str_path, obj_zipnode);
                    if (int_ret != 0) return int_ret;
                    int_ret = obj_repository.export(out str_xml);
                    if (int_ret != 0) return int_ret;
                    str_zipfolderpath = "repository" + obj_repository.id + ".xml";
                    addfile(str_path + "\\" + str_zipfolderpath, str_xml, out ifexists);
                    if (obj_zipnode != null && ifexists == false)
                    {
                        // The manifest type written here is "2", a different string from the
                        // "2001" code that selected this handler.
                        xmlutil.appendnode(null, obj_zipnode, "<Zip type=\"" + glbfunctions.encodexml("2") + "\" filename=\"" + glbfunctions.encodexml(str_zipfolderpath) + "\"/>", "",false);
                    }
                    obj_repository.Dispose();
                    obj_repository = null;
                }
                else
                {
                    obj_repository.Dispose();
                    obj_repository = null;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.exportrepository", "");
            }
            return int_ret;
        }

        /// <summary>
        /// Lists one repository's content types through getrepositoryitems with the code "2001".
        /// For each, it writes the forms and then the "contenttype&lt;id&gt;.xml" file with a
        /// "2006" manifest entry. The first nonzero code from the forms step or from an export is
        /// returned at once, leaving later content types unwritten. An empty list returns the list
        /// call's 0, and an exception returns -1.
        /// </summary>
        private int exportassccontenttype(string str_repositoryid, string str_path, XmlNode obj_zipnode)
        {
            string str_xml = "";
            string str_zipfolderpath = "";
            bool ifexists;
            int int_ret = -1;
            try
            {
                DMS.contenttypelist obj_contenttypelist = new DMS.contenttypelist();
                obj_contenttypelist.db = this.db;
                obj_contenttypelist.loggedinuser = loggedinuser;
                int_ret = obj_contenttypelist.getrepositoryitems(str_repositoryid, "2001");
                if (int_ret == 0)
                {
                    // With no items the loop is skipped, and int_ret keeps the 0 from
                    // getrepositoryitems.
                    if (obj_contenttypelist.items.Count > 0)
                    {
                        foreach (DMS.contenttype obj_contenttype in obj_contenttypelist.items)
                        {
                            // Forms come first, so each form's manifest entry precedes that of the
                            // content type that uses it.
                            int_ret = exportassccontenttypeforms(obj_contenttype, str_path, obj_zipnode);
                            if (int_ret != 0) return int_ret;
                            int_ret = obj_contenttype.export(out str_xml);
                            if (int_ret != 0) return int_ret;
                            str_zipfolderpath = "contenttype" + obj_contenttype.id + ".xml";
                            addfile(str_path + "\\" + str_zipfolderpath, str_xml, out ifexists);
                            if (obj_zipnode != null && ifexists == false)
                            {
                                xmlutil.appendnode(null, obj_zipnode, "<Zip type=\"" + glbfunctions.encodexml("2006") + "\" filename=\"" + glbfunctions.encodexml(str_zipfolderpath) + "\"/>", "",false);
                            }
                            // Each content type is disposed after its file is written, before the
                            // next one is exported.
                            obj_contenttype.Dispose();
                            if (int_ret != 0) return int_ret;
                        }
                    }
                    obj_contenttypelist.Dispose();
                    obj_contenttypelist = null;
                }
                else
                {
                    obj_contenttypelist.Dispose();
                    obj_contenttypelist = null;
                }
            }
            catch (Exception ex)
            {
                // Forces -1 so that an exception is not reported with whatever code int_ret held
                // before it.
                int_ret = -1;
                obj_db.logerror(ex, "Fendetec.Global.exportimport.exportcontenttype", "");
            }
            return int_ret;
        }

        /// <summary>
        /// Exports every email template linked to a content type. It lists object events whose
        /// source is the content type and whose destination module id is "22", then calls
        /// exportemail on each event's destobjectid. exportemail's result is ignored, so one
        /// failing template does not stop the others. The method returns 0 unless an exception is
        /// thrown, in which case it returns -1.
        /// </summary>
        private int exportassccontenttypemails(DMS.contenttype obj_contenttype, string str_path, XmlNode obj_zipnode)
        {
            int int_ret = -1;
            string str_objectid = "";
            try
            {
                Messaging.objecteventlist obj_objecteventlist = new Messaging.objecteventlist();
                obj_objecteventlist.db = this.obj_db;
                obj_objecteventlist.loggedinuser = obj_user;
                // These two filters must be set before getitems, which runs with the empty
                // argument below.
                obj_objecteventlist.sourceobjectid = obj_contenttype.id;
                obj_objecteventlist.destmoduleid = "22";
                obj_objecteventlist.getitems("");
                // An empty list skips the loop and still returns 0.
                if (obj_objecteventlist.Count > 0)
                {
                    foreach (Messaging.objectevent obj_objectevent in obj_objecteventlist)
                    {

                        str_objectid = obj_objectevent.destobjectid;
                        exportemail(str_objectid, str_path, obj_zipnode);
                        
                        // Each event is disposed right after its template has been exported.
                        obj_objectevent.Dispose();

                    }
                }
                obj_objecteventlist.Dispose();
                obj_objecteventlist = null;
                int_ret = 0;
            }
            catch (Exception ex)
            {
                int_ret = -1;
                obj_db.logerror(ex, "Fendetec.Global.exportimport.exportassccontenttypemails", "");
            }
            return int_ret;
        }

        /// <summary>
        /// Exports every form attached to a content type. getobjects fills a DataSet, and column 1
        /// of each row in its first table is passed to exportforms, which loads a form by version.
        /// Every row is attempted, and int_ret ends as the last row's code; for example, rows
        /// returning 0, -1, 0 give 0. No rows leaves the 0 from getobjects, and a failing
        /// getobjects returns its own code.
        /// </summary>
        private int exportassccontenttypeforms(DMS.contenttype obj_contenttype, string str_path, XmlNode obj_zipnode)
        {
            DataSet obj_records_fulldata = null;
            string str_objectid = "";
            int int_ret = -1;
            try
            {
                int_ret = obj_contenttype.getobjects(out obj_records_fulldata);
                if (int_ret == 0)
                {
                    if (obj_records_fulldata != null)
                    {
                        // Tables[0] is read without checking the table count, so a non-null
                        // DataSet must hold at least one table or the catch below runs.
                        if (obj_records_fulldata.Tables[0].Rows.Count > 0)
                        {

                            for (int int_records = 0; int_records < obj_records_fulldata.Tables[0].Rows.Count; int_records += 1)
                            {
                                // Column index 1 is read here, while exportasscwfforms reads index
                                // 0 from its own result set.
                                str_objectid = (obj_records_fulldata.Tables[0].Rows[int_records][1]).ToString();
                                // The code from each row overwrites the previous one rather than
                                // stopping the loop.
                                int_ret = exportforms(str_objectid, str_path, obj_zipnode);
                            }
                        }
                        obj_records_fulldata.Dispose();
                    }
                }
                if (obj_records_fulldata != null) obj_records_fulldata.Dispose();
                obj_records_fulldata = null;
            }
            catch (Exception ex)
            {
                // Forces -1 on an exception, whatever the last row returned.
                int_ret = -1;
                obj_db.logerror(ex, "Fendetec.Global.exportimport.exportassccontenttypeforms", "");
            }
            return int_ret;
        }

        
        /// <summary>
        /// Same flow as exportviews for a rule: it loads the rule, exports it and writes
        /// "&lt;path&gt;\&lt;id&gt;.xml" with no manifest entry. The export code is returned, but
        /// the file is written whatever that code is.
        /// </summary>
        private int exportrules(string str_objectid, string str_path, XmlNode obj_zipnode)
        {
            int int_ret = -1;
            string str_zipfolderpath = "";
            string str_xml = "";
            try
            {
                bool ifexists;
                Application.rule obj_rules = new Application.rule();
                obj_rules.db = this.obj_db;
                obj_rules.loggedinuser = obj_user;
                int_ret = obj_rules.load(str_objectid);
                if (int_ret != 0) return int_ret;
                int_ret = obj_rules.export(out str_xml);
                str_zipfolderpath = str_path + "\\" + obj_rules.id + ".xml";
                addfile(str_zipfolderpath, str_xml, out ifexists);
                obj_rules.Dispose();
                obj_rules = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.exportrules", "");
            }
            return int_ret;
        }

        /// <summary>
        /// Exports a single content type, then its forms, then its linked email templates, in that
        /// order. Unlike the repository path, the content type's file and manifest entry here come
        /// before its forms. A nonzero load or export code skips all three writes and is returned.
        /// A failing forms step returns before the emails are tried.
        /// </summary>
        private int exportcontenttype(string str_objectid, string str_path, XmlNode obj_zipnode)
        {
            int int_ret = -1;
            string str_zipfolderpath = "";
            string str_xml = "";
            try
            {
                bool ifexists;
                DMS.contenttype obj_contenttype = new DMS.contenttype();
                obj_contenttype.db = this.obj_db;
                obj_contenttype.loggedinuser = obj_user;
                int_ret = obj_contenttype.load(str_objectid);
                // Nested success checks are used instead of early returns, so the dispose below is
                // reached on load or export failure.
                if (int_ret == 0)
                {
                    int_ret = obj_contenttype.export(out str_xml);
                    if (int_ret == 0)
                    {
                        str_zipfolderpath = "contentype" + obj_contenttype.id + ".xml";
                        addfile(str_path + "\\" + str_zipfolderpath, str_xml, out ifexists);
                        if (obj_zipnode != null && ifexists == false)
                        {
                            // The manifest entry uses "2006", the same code that selected this
                            // handler.
                            xmlutil.appendnode(null, obj_zipnode, "<Zip type=\"" + glbfunctions.encodexml("2006") + "\" filename=\"" + glbfunctions.encodexml(str_zipfolderpath) + "\"/>", "",false);
                        }

                        int_ret = exportassccontenttypeforms(obj_contenttype, str_path, obj_zipnode);
                        if (int_ret != 0) return int_ret;

                        // exportassccontenttypemails returns 0 unless it throws, so after
                        // successful forms this step rarely changes the result.
                        int_ret = exportassccontenttypemails(obj_contenttype, str_path, obj_zipnode);
                        if (int_ret != 0) return int_ret;
                        
                    }
                }
                obj_contenttype.Dispose();
                obj_contenttype = null;
            }
            catch (Exception ex)
            {
                // Forces -1 on an exception.
                int_ret = -1;
                obj_db.logerror(ex, "Fendetec.Global.exportimport.exportcontenttype", "");
            }
            return int_ret;
        }

        /// <summary>
        /// Loads a relationship and writes "&lt;path&gt;\&lt;id&gt;.xml" only when str_path is
        /// non-empty; no manifest entry is added. relation.export hands back the XML directly, so
        /// the result is the load code.
        /// </summary>
        private int exportrelationship(string str_objectid, string str_path, XmlNode obj_zipnode)
        {


            int int_ret = -1;
            string str_zipfolderpath = "";
            string str_xml = "";
            try
            {
                bool ifexists;
                Application.relation obj_relationship = new Application.relation();
                obj_relationship.db = this.obj_db;
                obj_relationship.loggedinuser = obj_user;
                int_ret = obj_relationship.load(str_objectid);
                if (int_ret != 0) return int_ret;
                str_xml = obj_relationship.export();
                // With an empty path the XML is produced and then dropped.
                if (str_path != "")
                {
                    str_zipfolderpath = str_path + "\\" + obj_relationship.id + ".xml";
                    addfile(str_zipfolderpath, str_xml, out ifexists);
                }
                obj_relationship.Dispose();
                obj_relationship = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.exportrelationship", "");
            }
            return int_ret;
        }

        /// <summary>
        /// Like exportrelationship for a saved search, except that search.export reports a code,
        /// and a nonzero code returns before any file is written.
        /// </summary>
        private int exportsearch(string str_objectid, string str_path, XmlNode obj_zipnode)
        {
            int int_ret = -1;
            string str_zipfolderpath = "";
            string str_xml = "";
            try
            {
                bool ifexists;
                Application.search obj_search = new Application.search();
                obj_search.db = this.obj_db;
                obj_search.loggedinuser = obj_user;
                int_ret = obj_search.load(str_objectid);
                if (int_ret != 0) return int_ret;
                int_ret = obj_search.export(out str_xml);
                if (int_ret != 0) return int_ret;
                if (str_path != "")
                {
                    str_zipfolderpath = str_path + "\\" + obj_search.id + ".xml";
                    addfile(str_zipfolderpath, str_xml, out ifexists);
                }
                obj_search.Dispose();
                obj_search = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.exportsearch", "");
            }
            return int_ret;
        }

        /// <summary>
        /// Exports a published form loaded by version. The file is named after formid, not the
        /// given id, so two versions of one form map to the same "form&lt;formid&gt;.xml". addfile
        /// keeps the first one written and skips the rest, and only that first one gets a manifest
        /// entry. A form whose ifexists is false writes nothing and returns the load code.
        /// </summary>
        private int exportforms(string str_objectid, string str_path, XmlNode obj_zipnode)
        {
            int int_ret = -1;
            string str_zipfolderpath = "";
            string str_xml = "";
            bool ifexists;
            try
            {
                
                Forms.publishform obj_publisheform = new Forms.publishform();
                obj_publisheform.db = this.obj_db;
                obj_publisheform.loggedinuser = obj_user;
                // str_objectid is treated as a version id here; both content-type and workflow
                // callers pass ids read from their queries.
                int_ret = obj_publisheform.loadby_version(str_objectid);
                if (int_ret != 0) return int_ret;
                if (obj_publisheform.ifexists == true)
                {
                    int_ret = obj_publisheform.export(out str_xml);
                    if (int_ret != 0) return int_ret;
                    str_zipfolderpath = "form" + obj_publisheform.formid + ".xml";
                    addfile(str_path + "\\" + str_zipfolderpath, str_xml, out ifexists);
                    if (obj_zipnode != null && ifexists == false)
                    {
                        // The manifest type written here is "17", a different string from the
                        // "1702" code export uses for forms.
                        xmlutil.appendnode(null, obj_zipnode, "<Zip type=\"" + glbfunctions.encodexml("17") + "\" filename=\"" + glbfunctions.encodexml(str_zipfolderpath) + "\"/>", "",false);
                    }
                }
                else
                {
                    obj_publisheform.Dispose();
                    obj_publisheform = null;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.exportforms", "");
            }
            return int_ret;

        }

        /// <summary>
        /// Exports a workflow definition in four steps: its XML, a script file produced by
        /// exportcsfile into str_path, the "wf&lt;id&gt;.xml" file with a manifest entry, and
        /// finally every form it uses. A nonzero code from export or exportcsfile returns early.
        /// Otherwise the result is the forms step's code. A definition whose ifexists is false
        /// writes nothing.
        /// </summary>
        private int exportdefinitions(string str_objectid, string str_path, XmlNode obj_zipnode)
        {
            int int_ret = -1;
            string str_zipfolderpath = "";
            string str_xml = "";
            try
            {
                bool ifexists;
                Workflow.Definition.deftemplate obj_definition = new Workflow.Definition.deftemplate();
                obj_definition.db = this.obj_db;
                obj_definition.loggedinuser = obj_user;
                int_ret = obj_definition.load(str_objectid);
                if (int_ret != 0) return int_ret;
                if (obj_definition.ifexists == true)
                {
                    int_ret = obj_definition.export(out str_xml);
                    if (int_ret != 0) return int_ret;
                    

                    // Runs before the XML file is written, so a nonzero code here leaves the
                    // definition without its XML file. On import, importdefinitions looks for
                    // "<id>.cs" in the unzipped folder.
                    int_ret = obj_definition.exportcsfile(str_path);
                    if (int_ret != 0) return int_ret;

                    str_zipfolderpath = "wf" + obj_definition.id + ".xml";
                    addfile(str_path + "\\" + str_zipfolderpath, str_xml, out ifexists);
                    if (obj_zipnode != null && ifexists == false)
                    {
                        // The manifest type written here is "9", a different string from the
                        // "9001" code that selected this handler.
                        xmlutil.appendnode(null, obj_zipnode, "<Zip type=\"" + glbfunctions.encodexml("9") + "\" filename=\"" + glbfunctions.encodexml(str_zipfolderpath) + "\"/>", "", false);
                    }
                    // Called only after the definition's own file is written, so here the forms
                    // follow the definition in the manifest.
                    int_ret = exportasscwfforms(ref obj_definition, str_path, obj_zipnode);
                }
                else
                {
                    obj_definition.Dispose();
                    obj_definition = null;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.exportdefinitions", "");
            }
            return int_ret;
        }

        /// <summary>
        /// Exports each form a workflow definition uses: getformsbyid fills a DataSet, and column 0
        /// of each row in its first table goes to exportforms. As in exportassccontenttypeforms,
        /// every row is tried and the last row's code is returned; no rows gives getformsbyid's 0.
        /// The definition is passed by ref but is not reassigned here.
        /// </summary>
        private int exportasscwfforms(ref Workflow.Definition.deftemplate obj_definition, string str_path, XmlNode obj_zipnode)
        {
            DataSet obj_records_fulldata = null;
            string str_objectid = "";
            int int_ret = -1;
            try
            {
                int_ret = obj_definition.getformsbyid(out obj_records_fulldata);
                if (int_ret == 0)
                {
                    if (obj_records_fulldata != null)
                    {
                        if (obj_records_fulldata.Tables[0].Rows.Count > 0)
                        {

                            for (int int_records = 0; int_records < obj_records_fulldata.Tables[0].Rows.Count; int_records += 1)
                            {
                                // Column 0 here, unlike column 1 in the content-type forms query.
                                str_objectid = (obj_records_fulldata.Tables[0].Rows[int_records][0]).ToString();
                                int_ret = exportforms(str_objectid, str_path, obj_zipnode);
                            }
                        }
                        obj_records_fulldata.Dispose();
                    }
                }
                if (obj_records_fulldata != null) obj_records_fulldata.Dispose();
                obj_records_fulldata = null;
            }
            catch (Exception ex)
            {
                // This catch leaves int_ret as it was, so the caller gets the last code set before
                // the exception.
                obj_db.logerror(ex, "Fendetec.Global.exportimport.exportasscwfforms", "");
            }
            return int_ret;
        }

        /// <summary>
        /// Same pattern as exportsearch for a connection: it loads, exports and writes
        /// "&lt;path&gt;\&lt;id&gt;.xml" only for a non-empty path, with no manifest entry. Load
        /// and export failures both return before any write.
        /// </summary>
        private int exportconnections(string str_objectid, string str_path, XmlNode obj_zipnode)
        {
            int int_ret = -1;
            string str_zipfolderpath = "";
            string str_xml = "";
            try
            {
                bool ifexists;
                Fendetec.Application.connection obj_connection = new Fendetec.Application.connection();
                obj_connection.db = this.obj_db;
                obj_connection.loggedinuser = obj_user;
                int_ret = obj_connection.load(str_objectid);
                if (int_ret != 0) return int_ret;
                int_ret = obj_connection.export(out str_xml);
                if (int_ret != 0) return int_ret;
                if (str_path != "")
                {
                    str_zipfolderpath = str_path + "\\" + obj_connection.id + ".xml";
                    addfile(str_zipfolderpath, str_xml, out ifexists);
                }
                obj_connection.Dispose();
                obj_connection = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.exportconnections", "");
            }
            return int_ret;
        }

        /// <summary>
        /// Writes a role hierarchy to "&lt;path&gt;\&lt;id&gt;.xml" with no manifest entry. The
        /// hierarchy's export code is not kept, so the result is the load code.
        /// </summary>
        private int exportrolehierarchy(string str_objectid, string str_path, XmlNode obj_zipnode)
        {
            int int_ret = -1;
            string str_zipfolderpath = "";
            string str_xml = "";
            try
            {
                bool ifexists;
                Portal.hierarchy obj_hierarchy = new Portal.hierarchy();
                obj_hierarchy.db = this.obj_db;
                obj_hierarchy.loggedinuser = obj_user;
                int_ret = obj_hierarchy.load(str_objectid);
                if (int_ret != 0) return int_ret;
                // Only the XML out value is used; a failed export shows up as empty XML, which
                // addfile skips.
                obj_hierarchy.export(out str_xml);
                str_zipfolderpath = str_path + "\\" + obj_hierarchy.id + ".xml";
                addfile(str_zipfolderpath, str_xml, out ifexists);
                obj_hierarchy.Dispose();
                obj_hierarchy = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.exportrolehierarchy", "");
            }
            return int_ret;
        }

        /// <summary>
        /// Exports one object event to "&lt;path&gt;\&lt;id&gt;.xml". Load and export failures both
        /// return before the write, and no manifest entry is added.
        /// </summary>
        private int exportserviceevents(string str_objectid, string str_path, XmlNode obj_zipnode)
        {
            string str_zipfolderpath = "";
            string str_xml = "";
            bool ifexists;
            int int_ret = -1;
            try
            {
                Messaging.objectevent obj_serviceevent = new Messaging.objectevent();
                obj_serviceevent.db = obj_db;
                obj_serviceevent.loggedinuser = obj_user;
                int_ret = obj_serviceevent.load(str_objectid);
                if (int_ret != 0) return int_ret;
                int_ret = obj_serviceevent.export(out str_xml);
                if (int_ret != 0) return int_ret;
                str_zipfolderpath = str_path + "\\" + obj_serviceevent.id + ".xml";
                addfile(str_zipfolderpath, str_xml, out ifexists);
                obj_serviceevent.Dispose();
                obj_serviceevent = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.exportserviceevents", "");
            }
            return int_ret;


        }

        /// <summary>
        /// Writes a portal page to "&lt;path&gt;\&lt;id&gt;.xml" and adds a "0004" manifest entry
        /// whose filename is "&lt;id&gt;.xml". Nothing is written for an empty path. The page's
        /// export code is not kept, so the result is the load code.
        /// </summary>
        private int exportportalpages(string str_objectid, string str_path, XmlNode obj_zipnode)
        {
            int int_ret = -1;
            string str_zipfolderpath = "";
            string str_xml = "";
            try
            {
                bool ifexists;
                Portal.page obj_portalpage = new Portal.page();
                obj_portalpage.db = this.obj_db;
                obj_portalpage.loggedinuser = obj_user;
                int_ret = obj_portalpage.load(str_objectid);
                if (int_ret != 0) return int_ret;
                obj_portalpage.export(out str_xml);
                if (str_path != "")
                {
                    str_zipfolderpath = str_path + "\\" + obj_portalpage.id + ".xml";
                    addfile(str_zipfolderpath, str_xml, out ifexists);
                    if (obj_zipnode != null && ifexists == false)
                    {
                        // The filename attribute is rebuilt from the id, because str_zipfolderpath
                        // holds the full path in this method.
                        xmlutil.appendnode(null, obj_zipnode, "<Zip type=\"" + glbfunctions.encodexml("0004") + "\" filename=\"" + glbfunctions.encodexml(obj_portalpage.id + ".xml") + "\"/>", "",false);
                    }
                }
                obj_portalpage.Dispose();
                obj_portalpage = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.exportportalpages", "");
            }


            return int_ret;
        }

        /// <summary>
        /// Like exportrelationship for a dashboard: the XML is returned directly, written only for
        /// a non-empty path, and gets no manifest entry.
        /// </summary>
        private int exportdashboard(string str_objectid, string str_path, XmlNode obj_zipnode)
        {

            int int_ret = -1;
            string str_zipfolderpath = "";
            string str_xml = "";
            try
            {
                bool ifexists;
                Application.dashboard obj_dashboard = new Application.dashboard();
                obj_dashboard.db = this.obj_db;
                obj_dashboard.loggedinuser = obj_user;
                int_ret = obj_dashboard.load(str_objectid);
                if (int_ret != 0) return int_ret;
                str_xml = obj_dashboard.export();
                if (str_path != "")
                {
                    str_zipfolderpath = str_path + "\\" + obj_dashboard.id + ".xml";
                    addfile(str_zipfolderpath, str_xml, out ifexists);
                }
                obj_dashboard.Dispose();
                obj_dashboard = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.exportdashboard", "");
            }
            return int_ret;

        }

        /// <summary>
        /// Loads a tree and returns its XML through str_xml. With a non-empty path it also writes
        /// "&lt;path&gt;\&lt;id&gt;.xml" and adds a "2110" manifest entry. The string-returning
        /// export calls this with "" and null, so only the XML comes back. The result is the load
        /// code; the tree's own export code is not kept.
        /// </summary>
        private int exporttree(string str_objectid, string str_path, XmlNode obj_zipnode, out string str_xml)
        {
            int int_ret = -1;
            string str_zipfolderpath = "";
            // An out parameter must be assigned on every path, so it starts empty before any early
            // return.
            str_xml = "";
            try
            {
                bool ifexists;
                Fendetec.Application.tree obj_tree = new Fendetec.Application.tree();
                obj_tree.db = this.obj_db;
                obj_tree.loggedinuser = obj_user;
                int_ret = obj_tree.load(str_objectid);
                // On a failed load str_xml stays "" and the load code is returned.
                if (int_ret != 0) return int_ret;
                obj_tree.export(out str_xml);
                if (str_path != "")
                {
                    str_zipfolderpath = str_path + "\\" + obj_tree.id + ".xml";
                    addfile(str_zipfolderpath, str_xml, out ifexists);
                    if (obj_zipnode != null && ifexists == false)
                    {
                        xmlutil.appendnode(null, obj_zipnode, "<Zip type=\"" + glbfunctions.encodexml("2110") + "\" filename=\"" + glbfunctions.encodexml(obj_tree.id + ".xml") + "\"/>", "",false);
                    }
                }
                obj_tree.Dispose();
                obj_tree = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.exporttree", "");
            }
            return int_ret;
        }


        /// <summary>
        /// Same shape as exporttree for a location, with a "loca_" prefix: id "5" gives
        /// "&lt;path&gt;\loca_5.xml" and a "0007" manifest entry with filename "loca_5.xml".
        /// </summary>
        private int exportlocation(string str_objectid, string str_path, XmlNode obj_zipnode, out string str_xml)
        {
            int int_ret = -1;
            string str_zipfolderpath = "";
            str_xml = "";
            try
            {
                bool ifexists;
                Fendetec.Portal.location obj_location = new Portal.location();
                obj_location.db = this.obj_db;
                obj_location.loggedinuser = obj_user;
                int_ret = obj_location.load(str_objectid);
                if (int_ret != 0) return int_ret;
                obj_location.export(out str_xml);
                if (str_path != "")
                {
                    str_zipfolderpath = str_path + "\\loca_" + obj_location.id + ".xml";
                    addfile(str_zipfolderpath, str_xml, out ifexists);
                    if (obj_zipnode != null && ifexists == false)
                    {
                        // The "loca_" prefix is written outside encodexml; only the id part is
                        // encoded.
                        xmlutil.appendnode(null, obj_zipnode, "<Zip type=\"" + glbfunctions.encodexml("0007") + "\" filename=\"loca_" + glbfunctions.encodexml(obj_location.id + ".xml") + "\"/>", "",false);
                    }
                }
                obj_location.Dispose();
                obj_location = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.exportlocation", "");
            }
            return int_ret;
        }


        /// <summary>
        /// Same shape as exportlocation for a department, with the "dept_" prefix on both the file
        /// and the manifest filename, and manifest type "0006".
        /// </summary>
        private int exportdepartment(string str_objectid, string str_path, XmlNode obj_zipnode, out string str_xml)
        {
            int int_ret = -1;
            string str_zipfolderpath = "";
            str_xml = "";
            try
            {
                bool ifexists;
                Fendetec.Portal.department obj_department = new Portal.department();
                obj_department.db = this.obj_db;
                obj_department.loggedinuser = obj_user;
                int_ret = obj_department.load(str_objectid);
                if (int_ret != 0) return int_ret;
                obj_department.export(out str_xml);
                if (str_path != "")
                {
                    str_zipfolderpath = str_path + "\\dept_" + obj_department.id + ".xml";
                    addfile(str_zipfolderpath, str_xml, out ifexists);
                    if (obj_zipnode != null && ifexists == false)
                    {
                        xmlutil.appendnode(null, obj_zipnode, "<Zip type=\"" + glbfunctions.encodexml("0006") + "\" filename=\"dept_" + glbfunctions.encodexml(obj_department.id + ".xml") + "\"/>", "",false);
                    }
                }
                obj_department.Dispose();
                obj_department = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.exportdepartment", "");
            }
            return int_ret;
        }

        /// <summary>
        /// Same shape as exportlocation for a security group, but the group is loaded with loadbyid
        /// and the file is named from groupid with the "group_" prefix.
        /// </summary>
        private int exportgroup(string str_objectid, string str_path, XmlNode obj_zipnode, out string str_xml)
        {
            int int_ret = -1;
            string str_zipfolderpath = "";
            str_xml = "";
            try
            {
                bool ifexists;
                Fendetec.Security.group obj_group = new Security.group();
                obj_group.db = this.obj_db;
                obj_group.loggedinuser = obj_user;
                int_ret = obj_group.loadbyid(str_objectid);
                if (int_ret != 0) return int_ret;
                obj_group.export(out str_xml);
                if (str_path != "")
                {
                    // groupid, not id, supplies the name; the manifest filename below is built the
                    // same way so the two match.
                    str_zipfolderpath = str_path + "\\group_" + obj_group.groupid + ".xml";
                    addfile(str_zipfolderpath, str_xml, out ifexists);
                    if (obj_zipnode != null && ifexists == false)
                    {
                        xmlutil.appendnode(null, obj_zipnode, "<Zip type=\"" + glbfunctions.encodexml("0006") + "\" filename=\"group_" + glbfunctions.encodexml(obj_group.groupid + ".xml") + "\"/>", "",false);
                    }
                }
                obj_group.Dispose();
                obj_group = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.exportgroup", "");
            }

            return int_ret;

        }

        /// <summary>
        /// Same shape as exportgroup for a role, named from roleid with the "role_" prefix.
        /// </summary>
        private int exportroles(string str_objectid, string str_path, XmlNode obj_zipnode, out string str_xml)
        {
            int int_ret = -1;
            string str_zipfolderpath = "";
            str_xml = "";
            try
            {
                bool ifexists;
                Fendetec.Security.role obj_role = new Security.role();
                obj_role.db = this.obj_db;
                obj_role.loggedinuser = obj_user;
                int_ret = obj_role.load(str_objectid);
                if (int_ret != 0) return int_ret;
                obj_role.export(out str_xml);
                if (str_path != "")
                {
                    str_zipfolderpath = str_path + "\\role_" + obj_role.roleid + ".xml";
                    addfile(str_zipfolderpath, str_xml, out ifexists);
                    if (obj_zipnode != null && ifexists == false)
                    {
                        xmlutil.appendnode(null, obj_zipnode, "<Zip type=\"" + glbfunctions.encodexml("0006") + "\" filename=\"role_" + glbfunctions.encodexml(obj_role.roleid + ".xml") + "\"/>", "",false);
                    }
                }
                obj_role.Dispose();
                obj_role = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.exportroles", "");
            }
            return int_ret;
        }


        /// <summary>
        /// Imports a location from XML through the location object's own import, whose code is
        /// returned. int_ret starts at 0 here, as in the department, group and roles importers, so
        /// an exception thrown before import returns reaches the caller as 0.
        /// </summary>
        private int importlocation(string str_xml)
        {
            int int_ret = 0;
            try
            {
                Fendetec.Portal.location obj_location = new Fendetec.Portal.location();
                obj_location.db = this.obj_db;
                obj_location.loggedinuser = obj_user;
                int_ret = obj_location.import(str_xml);
                obj_location.Dispose();
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.importlocation", "");
            }
            return int_ret;

        }

        /// <summary>
        /// Imports a department through its own import, returning that code; int_ret starts at 0,
        /// as in importlocation.
        /// </summary>
        private int importdepartment(string str_xml)
        {
            int int_ret = 0;
            try
            {
                Fendetec.Portal.department obj_department = new Fendetec.Portal.department();
                obj_department.db = this.obj_db;
                obj_department.loggedinuser = obj_user;
                int_ret = obj_department.import(str_xml);
                obj_department.Dispose();
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.importdepartment", "");
            }
            return int_ret;
        }

        /// <summary>
        /// Imports a security group through its own import, returning that code; int_ret starts at
        /// 0, as in importlocation.
        /// </summary>
        private int importgroup(string str_xml)
        {
            int int_ret = 0;
            try
            {
                Fendetec.Security.group obj_group = new Security.group();
                obj_group.db = this.obj_db;
                obj_group.loggedinuser = obj_user;
                int_ret = obj_group.import(str_xml);
                obj_group.Dispose();
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.importgroup", "");
            }
            return int_ret;
        }

        /// <summary>
        /// Imports a role through its own import, returning that code; int_ret starts at 0, as in
        /// importlocation.
        /// </summary>
        private int importroles(string str_xml)
        {
            int int_ret = 0;
            try
            {
                Fendetec.Security.role obj_role = new Fendetec.Security.role();
                obj_role.db = this.db;
                obj_role.loggedinuser = obj_user;
                int_ret = obj_role.import(str_xml);
                obj_role.Dispose();
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.importroles", "");
            }
            return int_ret;
        }

        /// <summary>
        /// Writes str_xml to a new file and reports through bool_exist whether the file was already
        /// there. bool_exist starts true and becomes false only when the XML is non-empty and no
        /// file exists at that path, so callers add a manifest entry only after this call creates
        /// the file. An existing file is left untouched, so the first export of a name wins.
        /// Returns 0 in every case; write errors are only logged.
        /// </summary>
        private int addfile(string str_filename, string str_xml, out bool bool_exist)
        {
            bool_exist = true;
            int int_ret = 0;
            try
            {
                // Null or empty XML writes nothing and leaves bool_exist true, so no manifest
                // entry follows.
                if (str_xml != null && str_xml != "")
                {
                    if (File.Exists(str_filename) == false)
                    {
                        bool_exist = false;
                        // CreateNew makes this open throw if the file already exists, a second
                        // check behind File.Exists.
                        FileStream obj_filestream = new FileStream(str_filename, System.IO.FileMode.CreateNew, System.IO.FileAccess.Write);
                        // A StreamWriter over a stream defaults to UTF-8 without a byte-order
                        // mark.
                        StreamWriter obj_stream_writer = new StreamWriter(obj_filestream);

                        obj_stream_writer.BaseStream.Seek(0, System.IO.SeekOrigin.End);
                        obj_stream_writer.Write(str_xml);
                        obj_stream_writer.Flush();
                        // Closing the writer also closes the FileStream beneath it, so the later
                        // Close and Dispose calls on the stream do no further work.
                        obj_stream_writer.Close();
                        obj_stream_writer.Dispose();
                        obj_filestream.Close();
                        obj_filestream.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.addfile", "");
            }
            return int_ret;
        }

        /// <summary>
        /// Imports files in the given order, reading each fully and passing its text to
        /// import(string). The first nonzero code stops the run and is returned, leaving later
        /// files unimported. An empty array returns -1, because the loop never sets int_ret. A read
        /// error is logged, and the code from the last completed import is returned.
        /// </summary>
        public int import(string[] str_filenames)
        {
            int int_ret = -1;
            try
            {
                foreach (string str_filename in str_filenames)
                {
                    string str_xml = "";
                    // StreamReader detects the encoding from a byte-order mark and otherwise reads
                    // UTF-8, which matches what addfile writes.
                    StreamReader obj_streamreader =new StreamReader(str_filename);
                    str_xml = obj_streamreader.ReadToEnd();
                    obj_streamreader.Close();
                    obj_streamreader.Dispose();
                    int_ret = import(str_xml);
                    if (int_ret != 0) return int_ret;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.import(string [])", "");
            }
            return int_ret;
        }

        /// <summary>
        /// Dispatches XML text to a type-specific importer based on the type attribute of its
        /// Object element; for example, &lt;Object type="2104"&gt; goes to importsearch. "0002" and
        /// "0001" are handled here but have no export branch in this class. A type that matches no
        /// branch returns 0, because int_ret still holds getobjectttype's 0.
        /// </summary>
        public int import(string str_xml)
        {
            string str_objecttype = "";
            int int_ret = -1;
            try
            {
                // getobjectttype returns 0 even when parsing fails; the type then stays empty and
                // no branch below matches.
                int_ret = getobjectttype(str_xml, out str_objecttype);
                if (int_ret != 0) return int_ret;
                if (str_objecttype == "2101")//view
                {
                    int_ret = importviews(str_xml);
                    if (int_ret != 0) return int_ret;
                }
                else if (str_objecttype == "2102")//report
                {
                    int_ret = importreports(str_xml);
                    if (int_ret != 0) return int_ret;
                }
                else if (str_objecttype == "2001")//Repository
                {
                    int_ret = importrepository(str_xml);
                    if (int_ret != 0) return int_ret;
                }

                else if (str_objecttype == "2201")//email
                {
                    int_ret = importemail(str_xml);
                    if (int_ret != 0) return int_ret;
                }
                else if (str_objecttype == "2107")//rules
                {
                    int_ret = importrules(str_xml);
                    if (int_ret != 0) return int_ret;
                }
                else if (str_objecttype == "2106")//relationship
                {
                    int_ret = importrelationship(str_xml);
                    if (int_ret != 0) return int_ret;
                }
                else if (str_objecttype == "2006")//contenttype
                {
                    int_ret = importcontenttype(str_xml);
                    if (int_ret != 0) return int_ret;
                }
                else if (str_objecttype == "2104")//search
                {
                    int_ret = importsearch(str_xml);
                    if (int_ret != 0) return int_ret;
                }
                else if (str_objecttype == "1702")//form
                {
                    int_ret = importforms(str_xml);
                    if (int_ret != 0) return int_ret;
                }



                else if (str_objecttype == "9001")//definition
                {
                    int_ret = importdefinitions(str_xml);
                    if (int_ret != 0) return int_ret;
                }

                else if (str_objecttype == "0009")//Roles Hierarchy
                {
                    int_ret = importrolehierarchy(str_xml);
                    if (int_ret != 0) return int_ret;
                }
                else if (str_objecttype == "26")//Connections
                {
                    int_ret = importconnection(str_xml);
                    if (int_ret != 0) return int_ret;
                }
                else if (str_objecttype == "2203")//Email service event
                {
                    int_ret = importserviceevents(str_xml);
                    if (int_ret != 0) return int_ret;
                }
                else if (str_objecttype == "0004")//Pages
                {
                    int_ret = importportalpages(str_xml);
                    if (int_ret != 0) return int_ret;
                }
                else if (str_objecttype == "0002")//Views
                {
                    // Portal views are imported through Portal.portalview, not the
                    // Application.view used for "2101".
                    int_ret = importportalviews(str_xml);
                    if (int_ret != 0) return int_ret;
                }
                else if (str_objecttype == "0001")//Tabs
                {
                    int_ret = importtabs(str_xml);
                    if (int_ret != 0) return int_ret;
                }
                else if (str_objecttype == "2112")//Dashboard
                {
                    int_ret = importdashboard(str_xml);
                    if (int_ret != 0) return int_ret;
                }
                else if (str_objecttype == "2110")//tree
                {
                    int_ret = importtree(str_xml);
                    if (int_ret != 0) return int_ret;
                }

                else if (str_objecttype == "0007")//location
                {
                    int_ret = importlocation(str_xml);
                    if (int_ret != 0) return int_ret;
                }
                else if (str_objecttype == "0006")//department
                {
                    int_ret = importdepartment(str_xml);
                    if (int_ret != 0) return int_ret;
                }
                else if (str_objecttype == "0008")//roles
                {
                    int_ret = importroles(str_xml);
                    if (int_ret != 0) return int_ret;
                }
                else if (str_objecttype == "0014")//group
                {
                    int_ret = importgroup(str_xml);
                    if (int_ret != 0) return int_ret;
                }
            }
            catch (Exception ex)
            {
                // The label differs in case from the others ("global"), so a search of the logs
                // must allow for that.
                obj_db.logerror(ex, "Fendetec.global.exportimport.import(str_xml)", "");
            }
            return int_ret;
        }

        /// <summary>
        /// Parses the XML and reads the type attribute of the first element named Object anywhere
        /// in the document; "//Object" searches all depths in document order. The return value is 0
        /// in every case. A parse error is logged and leaves str_objecttype as "".
        /// </summary>
        private int getobjectttype(string str_xml, out string str_objecttype)
        {
            str_objecttype = "";
            try
            {
                XmlDocument obj_xmldoc = new XmlDocument();
                obj_xmldoc.LoadXml(str_xml);
                // Only the first match is read, so a file with several Object elements is typed by
                // the outermost or earliest one.
                XmlNode obj_xmlnode = obj_xmldoc.SelectSingleNode("//Object");
                xmlutil.getattribute(null, obj_xmlnode, "type", out str_objecttype);
                obj_xmlnode = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.getobjectttype", "");
            }
            return 0;
        }

        /// <summary>
        /// Imports a view through Application.view.import and returns its code; -1 if an exception
        /// is thrown first.
        /// </summary>
        private int importviews(string str_xml)
        {
            int int_ret = -1;
            try
            {
                Fendetec.Application.view obj_view = new Application.view();
                obj_view.db = this.obj_db;
                obj_view.loggedinuser = obj_user;
                int_ret = obj_view.import(str_xml);
                obj_view.Dispose();
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.importviews", "");
            }
            return int_ret;
        }

        /// <summary>
        /// Imports a report, passing an empty string as the first argument of report.import and the
        /// XML as the second.
        /// </summary>
        private int importreports(string str_xml)
        {
            int int_ret = -1;
            try
            {
                Fendetec.Application.report obj_report = new Application.report();
                obj_report.db = this.obj_db;
                obj_report.loggedinuser = obj_user;
                int_ret = obj_report.import("", str_xml);
                obj_report.Dispose();
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.importreports", "");
            }
            return int_ret;

        }

        /// <summary>
        /// Imports a repository through DMS.adminrepository.import and returns its code.
        /// </summary>
        private int importrepository(string str_xml)
        {
            int int_ret = -1;
            try
            {
                DMS.adminrepository obj_repository = new DMS.adminrepository();
                obj_repository.db = this.obj_db;
                obj_repository.loggedinuser = obj_user;
                int_ret = obj_repository.import(str_xml);
                obj_repository.Dispose();
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.importrepository", "");
            }
            return int_ret;
        }

        /// <summary>
        /// Imports an email template and returns the template's import code.
        /// </summary>
        private int importemail(string str_xml)
        {
            int int_ret = -1;
            try
            {
                Messaging.emailtemplate obj_emailtemplate = new Messaging.emailtemplate();
                obj_emailtemplate.db = this.obj_db;
                obj_emailtemplate.loggedinuser = obj_user;
                int_ret = obj_emailtemplate.import(str_xml);
                obj_emailtemplate.Dispose();
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.importemail", "");
            }
            return int_ret;
        }

        /// <summary>
        /// Imports a rule and returns the rule's import code.
        /// </summary>
        private int importrules(string str_xml)
        {
            int int_ret = -1;
            try
            {
                Fendetec.Application.rule obj_rules = new Application.rule();
                obj_rules.db = this.obj_db;
                obj_rules.loggedinuser = obj_user;
                int_ret = obj_rules.import(str_xml);
                obj_rules.Dispose();
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.importrules", "");
            }
            return int_ret;
        }

        /// <summary>
        /// Imports a relationship and returns its import code.
        /// </summary>
        private int importrelationship(string str_xml)
        {
            int int_ret = -1;
            try
            {
                Fendetec.Application.relation obj_relationship = new Application.relation();
                obj_relationship.db = this.obj_db;
                obj_relationship.loggedinuser = obj_user;
                int_ret = obj_relationship.import(str_xml);
                obj_relationship.Dispose();
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.importrelationship", "");
            }
            return int_ret;
        }

        /// <summary>
        /// Imports a content type and returns its import code.
        /// </summary>
        private int importcontenttype(string str_xml)
        {
            int int_ret = -1;
            try
            {
                DMS.contenttype obj_contenttype = new DMS.contenttype();
                obj_contenttype.db = this.obj_db;
                obj_contenttype.loggedinuser = obj_user;
                int_ret = obj_contenttype.import(str_xml);
                obj_contenttype.Dispose();
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.importcontenttype", "");
            }
            return int_ret;
        }

        /// <summary>
        /// Imports a saved search and returns its import code.
        /// </summary>
        private int importsearch(string str_xml)
        {
            int int_ret = -1;
            try
            {
                Fendetec.Application.search obj_search = new Application.search();
                obj_search.db = this.obj_db;
                obj_search.loggedinuser = obj_user;
                int_ret = obj_search.import(str_xml);
                obj_search.Dispose();
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.importsearch", "");
            }
            return int_ret;
        }


        /// <summary>
        /// Imports a published form and returns the form's import code.
        /// </summary>
        private int importforms(string str_xml)
        {
            int int_ret = -1;
            try
            {
                Fendetec.Forms.publishform obj_publishform = new Forms.publishform();
                obj_publishform.db = this.obj_db;
                obj_publishform.loggedinuser = obj_user;
                int_ret = obj_publishform.import(str_xml);
                obj_publishform.Dispose();
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.importforms", "");
            }
            return int_ret;
        }

        /// <summary>
        /// Returns the whole text of the file at str_path, or "" when the file does not exist or
        /// reading fails. Errors go to errorlogger instead of db, so this method does not touch the
        /// database handle.
        /// </summary>
        public string getscript(string str_path)
        {
            string str_content = "";
            try
            {

                if (File.Exists(str_path))
                {
                    System.IO.StreamReader obj_streamreader = new System.IO.StreamReader(str_path);
                    str_content = obj_streamreader.ReadToEnd();
                    obj_streamreader.Close();
                    obj_streamreader.Dispose();
                }
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
            }

            return str_content;

        }
        
        /// <summary>
        /// Imports a workflow definition and, when present, its script. The id comes from the root
        /// element's id attribute. If zipfolderpath is set and
        /// "&lt;zipfolderpath&gt;\&lt;id&gt;.cs" has content, importcsfile receives it before the
        /// definition XML is imported; for example, zipfolderpath "C:\pkg" and id "wf7" read
        /// "C:\pkg\wf7.cs". The return value is the XML import's code, and importcsfile's result is
        /// not checked.
        /// </summary>
        private int importdefinitions(string str_xml)
        {
            string str_def_id = "";
            string str_defname = "";
            int int_ret = -1;
            try
            {

                XmlDocument objxmldoc = new XmlDocument();
                objxmldoc.LoadXml(str_xml);
                // A document loaded without an exception has a root element, so this test passes
                // whenever LoadXml succeeded. A missing id attribute gives "" and a script path of
                // "<folder>\.cs".
                if (objxmldoc.HasChildNodes == true)
                {
                    str_def_id = objxmldoc.DocumentElement.GetAttribute("id");
                }
                objxmldoc = null;

                // This is the field set through zipfolderpath, not a local.
                if (str_zipfolderpath != "" && str_zipfolderpath != null)
                {
                    string str_cs_file = str_zipfolderpath + "\\" + str_def_id + ".cs";
                    string str_cs_content = getscript(str_cs_file);

                    // A missing or empty script file skips the script step but still imports the
                    // definition below.
                    if (str_cs_content != "" && str_cs_content != null)
                    {
                        Fendetec.Workflow.Definition.deftemplate obj_def = new Workflow.Definition.deftemplate();
                        obj_def.db = this.obj_db;
                        obj_def.loggedinuser = obj_user;
                        obj_def.importcsfile(str_def_id, str_cs_content);
                        obj_def.Dispose();
                    }
                }
               
                // A second deftemplate instance, separate from the one used for the script,
                // performs the XML import.
                Fendetec.Workflow.Definition.deftemplate obja_def = new Workflow.Definition.deftemplate();
                obja_def.db = this.obj_db;
                obja_def.loggedinuser = obj_user;

                // str_defname is filled by import but not used afterwards.
                int_ret = obja_def.import(str_xml, out str_defname);
                obja_def.Dispose();
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.importdefinitions", "");
            }
            return int_ret;
        }

        private int importrolehierarchy(string str_xml)
        {
            int int_ret = -1;
            try
            {
                Fendetec.Portal.hierarchy obj_hierarchy = new Portal.hierarchy();
                obj_hierarchy.db = this.obj_db;
                obj_hierarchy.loggedinuser = obj_user;
                int_ret = obj_hierarchy.import(str_xml);
                obj_hierarchy.Dispose();
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.importrolehierarchy", "");
            }
            return int_ret;
        }

        private int importconnection(string str_xml)
        {
            int int_ret = -1;
            try
            {
                Fendetec.Application.connection obj_connection = new Application.connection();
                obj_connection.db = this.obj_db;
                obj_connection.loggedinuser = obj_user;
                int_ret = obj_connection.import(str_xml);
                obj_connection.Dispose();
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.importconnection", "");
            }
            return int_ret;
        }

        private int importserviceevents(string str_xml)
        {
            int int_ret = -1;
            try
            {
                Messaging.objectevent obj_serviceevent = new Messaging.objectevent();
                obj_serviceevent.db = this.obj_db;
                obj_serviceevent.loggedinuser = obj_user;
                int_ret = obj_serviceevent.import(str_xml);
                obj_serviceevent.Dispose();
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.importserviceevents", "");
            }
            return int_ret;
        }

        private int importportalpages(string str_xml)
        {
            int int_ret = -1;
            try
            {
                Fendetec.Portal.page obj_portalpage = new Portal.page();
                obj_portalpage.db = this.db;
                obj_portalpage.loggedinuser = obj_user;
                int_ret = obj_portalpage.import(str_xml);
                obj_portalpage.Dispose();
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.importportalpages", "");
            }
            return int_ret;
        }

        private int importtree(string str_xml)
        {
            int int_ret = -1;
            try
            {
                Fendetec.Application.tree obj_tree = new Application.tree();
                obj_tree.db = this.db;
                obj_tree.loggedinuser = obj_user;
                int_ret = obj_tree.import(str_xml);
                obj_tree.Dispose();

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.importtree", "");
            }
            return int_ret;
        }


        private int importportalviews(string str_xml)
        {
            int int_ret = -1;
            try
            {
                Fendetec.Portal.portalview obj_portalview = new Portal.portalview();
                obj_portalview.db = this.db;
                obj_portalview.loggedinuser = obj_user;
                int_ret = obj_portalview.import(str_xml);
                obj_portalview.Dispose();
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.importportalviews", "");
            }
            return int_ret;
        }

        private int importtabs(string str_xml)
        {
            int int_ret = -1;
            try
            {
                Fendetec.Portal.tab obj_tab = new Fendetec.Portal.tab();
                obj_tab.db = this.db;
                obj_tab.loggedinuser = obj_user;
                int_ret = obj_tab.import(str_xml);
                obj_tab.Dispose();
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.importtabs", "");
            }
            return int_ret;
        }

        private int importdashboard(string str_xml)
        {
            int int_ret = -1;
            try
            {
                Application.dashboard obj_dashboard = new Application.dashboard();
                obj_dashboard.db = this.obj_db;
                obj_dashboard.loggedinuser = obj_user;
                int_ret = obj_dashboard.import(str_xml);
                obj_dashboard.Dispose();
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.importdashboard", "");
            }
            return int_ret;

        }
        /// <summary>
        /// Installs the add-on part of an unzipped package from "&lt;str_unzippedpath&gt;\Addons".
        /// Its files subfolder is copied into the install's custom folder, then each .sql file in
        /// its database subfolder is run through checksqlfile. The result is -1 when there is no
        /// Addons folder, checkcustomfiles' code when only files exist, or the last script's code.
        /// The first failing script stops the remaining ones.
        /// </summary>
        public int checkaddons(string str_unzippedpath)
        {
            
            
            int int_ret = -1;
            string str_propertyfile = "";
            try
            {
                str_propertyfile = str_unzippedpath  + "\\Addons";
                if (System.IO.Directory.Exists(str_propertyfile) == true)
                {

                    if (System.IO.Directory.Exists(str_propertyfile + "\\files") == true)
                    {

                        // This code is not checked before the scripts run; a script's code
                        // overwrites it.
                        int_ret = checkcustomfiles(str_propertyfile + "\\files");
                    }
                    if (System.IO.Directory.Exists(str_propertyfile + "\\database") == true)
                    {
                        foreach (string str_filename in System.IO.Directory.GetFiles(str_propertyfile + "\\database"))
                        {
                            // GetExtension keeps the case of the name, so only a lowercase ".sql"
                            // extension matches; "x.SQL" is skipped.
                            if (System.IO.Path.GetExtension(str_filename) == ".sql")
                            {
                                int_ret = checksqlfile(str_filename);
                                // Scripts run in the order GetFiles returns them, which is not
                                // guaranteed to be sorted.
                                if (int_ret != 0) return int_ret;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.checkaddons", "");
            }
            return int_ret;
        }

        /// <summary>
        /// Copies an add-on folder into the install's custom folder. Top-level files overwrite any
        /// file of the same name. Each subfolder is merged into an existing folder of that name, or
        /// moved there whole if none exists. int_ret becomes 0 once any file or subfolder is
        /// handled, so an empty folder returns -1. Any exception stops the remaining items and is
        /// logged.
        /// </summary>
        private int checkcustomfiles(string str_addonpath)
        {
            int int_ret = -1;
            try

            {
               
                string str_customfolder = "";
                string str_fname = "";
                string[] files = null;
                string[] folders = null;
                // installdir is concatenated directly with "custom\"; for example, "D:\app\" gives
                // "D:\app\custom\".
                str_customfolder = obj_db.serverconfig.installdir + "custom\\";
                files = System.IO.Directory.GetFiles(str_addonpath);
                if (files.Length >= 0)
                {
                    
                    foreach (string file in files)
                    {
                        // DirectoryInfo.Name on a file path gives the last path segment, which
                        // here is the file name.
                        str_fname =new DirectoryInfo(file).Name;
                        // The true argument allows overwriting, so an add-on replaces an existing
                        // custom file of the same name.
                        System.IO.File.Copy(file, str_customfolder + str_fname, true);
                        int_ret = 0;
                    }
                }
                folders = System.IO.Directory.GetDirectories(str_addonpath);
                if (folders.Length >=0)
                {
                    foreach (string str_folderpath in folders)
                    {
                        str_fname = "";
                        str_fname = new DirectoryInfo(str_folderpath).Name;
                        if (System.IO.Directory.Exists(str_customfolder + str_fname))
                        {
                            MergeDirectories(str_customfolder + str_fname, str_folderpath);
                        }
                        else
                        {
                            // Move takes the folder out of the unzipped package, whereas merging
                            // copies and leaves the source in place.
                            System.IO.Directory.Move(str_folderpath, str_customfolder + str_fname);
                        }
                        int_ret = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.checkcustomfiles", "");
            }
            return int_ret;
        }
        /// <summary>
        /// Recursively copies sourcepath into destinationpath. Missing subfolders are created,
        /// every file is copied with overwrite, and files present only in the destination are kept.
        /// Exceptions are not caught here and reach checkcustomfiles' catch.
        /// </summary>
        private void MergeDirectories(string destinationpath,string sourcepath)
        {
            DirectoryInfo sourceDir = new DirectoryInfo(sourcepath);
            DirectoryInfo destinationDir = new DirectoryInfo(destinationpath);
                    
            //Iterate through each subdirectory
            foreach (DirectoryInfo subDir in sourceDir.GetDirectories())
            {
                //If the destination directory doesn't contain
                //the source subdirectory,create it
                if (destinationDir.GetDirectories(subDir.Name).Length < 1)
                {
                    // Creating the folder before the recursive call ensures the destination exists
                    // when files are copied into it.
                    destinationDir.CreateSubdirectory(subDir.Name);
                }
                       
                //Call this function recursively to merge
                //the two subdirectories.
                MergeDirectories( destinationpath + "/" + subDir.Name, subDir.FullName);
            }
            foreach (FileInfo file in sourceDir.GetFiles())
            {
                // The "/" separator is accepted by Windows file APIs alongside "\".
                file.CopyTo(destinationpath + "/" + file.Name, true);
            }
        }
        /// <summary>
        /// Runs a SQL script file through db.Execute unless its text, lowercased and with all
        /// spaces removed, contains "dropdatabase", "droptable" or "dropcolumn". For example, "DROP
        /// TABLE t" becomes "droptablet", so it is not run and -1 is returned. "CREATE TABLE t (a
        /// int)" is run, and Execute's code is returned.
        /// </summary>
        private int checksqlfile(string str_filename)

        {
            int int_ret = -1;
            string str_query = "";
            try
            {
                System.IO.StreamReader obj_streamreader = new System.IO.StreamReader(str_filename);
                string str_script = obj_streamreader.ReadToEnd();
                obj_streamreader.Close();
                obj_streamreader.Dispose();
                // The original text is kept for execution; only the copy below is normalised for
                // the check.
                str_query = str_script;
                // Only the space character is removed; ToLowerInvariant makes the check
                // independent of case and culture.
                str_script = str_script.Replace(" ", "").ToLowerInvariant();
                if (str_script.Contains("dropdatabase") == false && str_script.Contains("droptable") == false && str_script.Contains("dropcolumn") == false)
                {
                    int_ret = obj_db.Execute(str_query);
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.exportimport.checksqlfile", "");
            }
            return int_ret;

        }
        #endregion



        #region Disposing the object
        /// <summary>
        /// Clears the db and user references when called from Dispose. The finalizer passes false,
        /// which changes nothing. After disposal the handlers have no database, so the object
        /// cannot be reused.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_user = null;
                    obj_db = null;
                    // Set only on the true path, so a finalizer run does not mark the object as
                    // disposed.
                    IsDisposed = true;
                }
            }
        }


        /// <summary>
        /// Runs the releasing path and then tells the runtime to skip the finalizer, whose call
        /// would do no further work.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Finalizer path; it does nothing beyond calling Dispose(false).
        /// </summary>
        ~exportimport()
        {
            Dispose(false);
        }
        #endregion

    }
}
