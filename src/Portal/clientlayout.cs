/*
 * Builds the Ext JS portal script for one owner object, which is identified by objectid and
 * objecttype, so db, loggedinuser, objectid and objecttype must be set before getscript runs.
 * getscript reads the owner's portal_layout rows for positions 1, 2 and 3 (left, middle, right)
 * and derives column widths from which positions have rows. It then sends each row through
 * viewscript, which picks a builder by the row's object type; each builder loads the referenced
 * item, checks the user's access and asks an exturl helper for the item's script. The column
 * fragments are joined into one "items:[...]" string, and the load scripts are concatenated in
 * left, middle, right order. applicationview and applicationsearch are public builders that
 * produce a single grid through extview; applicationsearch also overwrites the objectid and
 * objecttype fields that getscript later reads.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Text;
using System.Web;
using System.Web.Security;
using Fendetec.Security;
using Fendetec.Util;
using Fendetec.Portal.Extjs;
using Fendetec.Application;
using Fendetec.DMS.SqlStorage;
using Fendetec.Global;
namespace Fendetec.Portal
{
    public class clientlayout:IDisposable
    {
        private karomidb obj_db;
        private user obj_user;
        /// <summary>
        /// str_addonquerystring starts empty so every URL builder can append it unconditionally; it
        /// is appended verbatim after the other parameters, so a caller supplies any leading
        /// '&amp;' itself.
        /// </summary>
        private string str_objectid,
        str_addonquerystring="";
        private string str_objecttype;
        private int int_clientwidth = 1024;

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
        public string objectid
        {
            set
            {
                str_objectid=value;
            }
            get
            {
                return str_objectid;
            }
        }
        public string addonquerystring
        {
            set
            {
                str_addonquerystring=value;
            }
            get
            {
                return str_addonquerystring;
            }
        }
        public string objecttype
        {
            set
            {
                str_objecttype=value;
            }
            get
            {
                return str_objecttype;
            }
        }
        public int clientwidth
        {
            set
            {
                int_clientwidth=value;
            }
        }

        #region "View"
        /// <summary>
        /// Builds a content-type (type 2) portal view as an exturl panel pointing at the shared
        /// portal view page, with the view id and the add-on query string appended; the panel
        /// height comes from the view record.
        /// </summary>
        private int viewcontent(clientportalview obj_view,string str_style,out string str_objectname,out string str_script            ,out string str_loadscript)
        {
                str_script="";

                exturl obj_extUrl=new exturl();
                obj_extUrl.title=obj_view.name;
                obj_extUrl.id=obj_view.id;
                obj_extUrl.tools="tools";
                obj_extUrl.style=str_style;
                obj_extUrl.url=obj_db.serverconfig.createurl("/portal/client/view/Default.aspx")+"&viewid="+obj_view.id+str_addonquerystring;
                obj_extUrl.height=obj_view.height.ToString();

                obj_extUrl.getscript(out str_objectname,out str_script,out str_loadscript);

                obj_extUrl.Dispose();
            return 0;
        }
        /// <summary>
        /// Builds a URL-type portal view; type 3 passes the stored URL through
        /// serverconfig.createurl, while any other type (type 1 from portalview) uses the stored
        /// URL as is, and both append the add-on query string.
        /// </summary>
        private int viewurl(int int_type,clientportalview obj_view,string str_style,out string str_objectname,out string str_script            ,out string str_loadscript)
        {
                str_script="";

                exturl obj_extUrl=new exturl();
                obj_extUrl.title=obj_view.name;
                obj_extUrl.id=obj_view.id;
                obj_extUrl.tools="tools";
                obj_extUrl.style=str_style;

                if(int_type==3)
                {
                    obj_extUrl.url=obj_db.serverconfig.createurl(obj_view.url)+str_addonquerystring;
                }
                else
                {
                    obj_extUrl.url=obj_view.url+str_addonquerystring;
                }

                obj_extUrl.height=obj_view.height.ToString();                
                obj_extUrl.getscript(out str_objectname,out str_script,out str_loadscript);

                obj_extUrl.Dispose();
                obj_extUrl=null;

            return 0;
        }
        /// <summary>
        /// Wraps an application view in a 400-high exturl panel whose URL carries the view id and
        /// the column width percent, so the embedded page can size itself to its column.
        /// </summary>
        private int displayview(clientview obj_view,string str_style,int int_widthpercent,out string str_objectname,out string str_script            ,out string str_loadscript)
        {
                str_script="";

                exturl obj_extUrl=new exturl();
                obj_extUrl.title=obj_view.displayname;
                obj_extUrl.id=obj_view.id;
                obj_extUrl.tools="tools";
                obj_extUrl.style=str_style;
                obj_extUrl.height="400";
                obj_extUrl.url=obj_db.serverconfig.createurl(obj_view.displayurl)+"&view_id="+obj_view.id+"&widthpercent="+int_widthpercent.ToString()+str_addonquerystring;
                obj_extUrl.getscript(out str_objectname,out str_script,out str_loadscript);

                obj_extUrl.Dispose();
                obj_extUrl=null;

            return 0;
        }
        /// <summary>
        /// Loads the application view for the current user and builds its panel only when hasaccess
        /// is true; bool_objectsadded is raised only then, and otherwise all three outputs stay
        /// empty.
        /// </summary>
        private int applicationview(ref bool bool_objectsadded,string str_viewid,string str_style,int int_widthpercent,out string str_objectname,out string str_script            ,out string str_loadscript)
        {
            str_script="";
            str_objectname="";
            str_loadscript="";
            
            clientview myview=new clientview();
            myview.loggedinuser=obj_user;
            myview.db=obj_db;
            myview.load(str_viewid);
            if(myview.hasaccess)
            {
                bool_objectsadded=true;

                this.displayview(myview,str_style,int_widthpercent,out str_objectname,out str_script,out str_loadscript);
            }

            myview.Dispose();
            myview=null;
            return 0;
        }
        /// <summary>
        /// Convenience overload that forwards every argument unchanged to the full overload with an
        /// empty auto-suggest query.
        /// </summary>
        public int applicationview(string str_viewid,bool bool_showtitle,string str_headerurl,string str_dataurl,string str_viewurl,string str_saveurl,ref DataSet obj_buttonsds,string str_height,string str_selectiontype,bool bool_showpreviewpanel,string str_querystring,string str_renderto,string str_displayurl,string str_properties,out  string str_objectname,out string str_loadscript)
        {
            
            applicationview(str_viewid
                    , bool_showtitle
                    , str_headerurl
                    , str_dataurl
                    ,str_viewurl
                    , str_saveurl
                    ,ref obj_buttonsds
                    , str_height 
                    ,str_selectiontype
                    ,bool_showpreviewpanel
                    ,str_querystring
                    ,str_renderto
                    ,str_displayurl
                    ,str_properties
                    ,""
                    ,out str_objectname
                    ,out str_loadscript);

            return 0;
        }
        /// <summary>
        /// Builds a standalone grid for one application view: it loads the view, loads the page
        /// configuration for the view's own object id and type, configures an extview from the
        /// view's settings and lets getloadscript produce the object name and load script.
        /// viewdisplayurl is assigned before load so that load already sees it.
        /// </summary>
        public int applicationview(string str_viewid,bool bool_showtitle,string str_headerurl,string str_dataurl,string str_viewurl,string str_saveurl,ref DataSet obj_buttonsds,string str_height,string str_selectiontype,bool bool_showpreviewpanel,string str_querystring,string str_renderto,string str_displayurl,string str_properties,string str_autosuggestquery, out string str_objectname,out string str_loadscript)
        {
            str_objectname="";
            str_loadscript="";

            int int_viewwidth=0;
            string str_robjecttype="";
            string str_robjectid="";

            string str_groupbyparam="";
            bool useroweditor=false ;
            bool editablegrid=false;

            clientview myview=new clientview();
            myview.loggedinuser=obj_user;
            myview.db=obj_db;
            myview.viewdisplayurl=str_displayurl;
            myview.load(str_viewid);
            // The view's own object type and id (not this instance's fields) choose the page
            // configuration loaded below.
            str_robjecttype=myview.objecttype;
            str_robjectid=myview.objectid;
            int_viewwidth=myview.viewwidth;
            str_groupbyparam=myview.groupbyparam;
            useroweditor=myview.useroweditor;
            editablegrid=myview.editablegrid;                

            pageconfig pageconfig1=new pageconfig();
            pageconfig1.db=obj_db;
            pageconfig1.loggedinuser=obj_user;
            pageconfig1.loadbyobjecttype(str_robjectid,str_robjecttype);


            Fendetec.Portal.Extjs.extview obj_view=new extview();
            obj_view.db=obj_db;
            obj_view.loggedinuser=obj_user;
            obj_view.viewpage=myview.viewpage;
            if(bool_showtitle)
            {
                obj_view.title=myview.displayname;
            } 
            else
            {
                obj_view.title="";
            }

            // This is overwritten later by the view's own editablegrid setting, so the view record
            // decides the final value.
            obj_view.editablegrid=false;

            

            obj_view.selectiontype=str_selectiontype;
            // Object type "2001" switches the grid into template mode; every other type keeps
            // extview's default.
            if(myview.objecttype=="2001")
            {
                obj_view.enabletemplate=true;
            }

            obj_view.isgroupinggrid=true;
            obj_view.tools="tools";
            obj_view.height=str_height;
            obj_view.id=myview.id;
            obj_view.objectid=myview.objectid;
            obj_view.renderTo=str_renderto;

            obj_view.groupbyparam=str_groupbyparam;
            obj_view.editablegrid=editablegrid;
            obj_view.useroweditor=useroweditor;
            obj_view.properties=str_properties;
            // A positive stored view width turns off force-fit, so the columns keep their exported
            // widths instead of being squeezed to fit the panel.
            if(int_viewwidth>0)
            {
                obj_view.forcefit=false;
            }

            // Only when duplicates are disabled does the view's unique field become the grid's id
            // property; otherwise the grid keeps extview's default id handling.
            if(!myview.enableduplicate)
            {
                obj_view.idproperty=myview.uniquefield;
            }

            DataSet metadataheader=null;
            string str_header="";
            string str_gridcolumns="";
            // Only the column definitions returned in str_gridcolumns are used as the grid
            // metadata; the header string is not used.
            myview.exportheader(1,0,20,int_viewwidth,100,str_autosuggestquery,out str_header,out str_gridcolumns,metadataheader);

            if(metadataheader!=null)
            {
                 metadataheader.Dispose();
            }
            metadataheader=null;

            obj_view.metadata=str_gridcolumns;

            obj_view.getloadscript(ref pageconfig1,ref obj_buttonsds,str_headerurl, str_dataurl,str_viewurl,str_saveurl,bool_showpreviewpanel,str_querystring,out str_objectname,out str_loadscript);


            // Helpers are disposed in the reverse order of creation, after getloadscript has
            // finished with all of them.
            obj_view.Dispose();
            obj_view=null;

            pageconfig1.Dispose();
            pageconfig1=null;
            

            myview.Dispose();
            myview=null;
            
            return 0;
        }

        #endregion

        #region "SEARCH"
        /// <summary>
        /// Builds a standalone grid for a saved search, in the same way as the full applicationview
        /// overload but from a clientsearch and without exporting column metadata. It stores the
        /// search's object type and id in this instance's fields, so any later getscript call on
        /// the same instance queries the layout of the search's object.
        /// </summary>
        public int applicationsearch(string str_searchid,bool bool_showtitle,string str_headerurl,string str_dataurl,string str_viewurl,string str_saveurl,ref DataSet obj_buttonsds,string str_height,string str_selectiontype,bool bool_showpreviewpanel,string str_querystring,string str_renderto, out  string str_objectname,out string str_loadscript)
        {
            str_objectname="";
            str_loadscript="";

            string str_groupbyparam="";

            clientsearch obj_search=new clientsearch();
            obj_search.loggedinuser=obj_user;
            obj_search.db=obj_db;
            obj_search.load(str_searchid);
            this.str_objecttype=obj_search.objecttype;
            this.str_objectid=obj_search.objectid;
            str_groupbyparam=obj_search.groupbyparam;
            int int_viewwidth=obj_search.viewwidth;

            pageconfig pageconfig1=new pageconfig();
            pageconfig1.db=obj_db;
            pageconfig1.loggedinuser=obj_user;            
            pageconfig1.loadbyobjecttype(this.str_objectid,this.str_objecttype);

            Fendetec.Portal.Extjs.extview obj_view=new extview();
            obj_view.db=obj_db;
            obj_view.loggedinuser=obj_user;

            if(bool_showtitle)
            {
                obj_view.title=obj_search.displayname;
            } 
            else
            {
                obj_view.title="";
            }

            obj_view.selectiontype=str_selectiontype;
            // As for views, object type "2001" enables template mode on the grid.
            if(this.str_objecttype=="2001")
            {
                obj_view.enabletemplate=true;
            }

            obj_view.groupbyparam=str_groupbyparam;
            // A positive search view width disables force-fit so that stored column widths are
            // kept.
            if(int_viewwidth>0)
            {
                obj_view.forcefit=false;
            }
            obj_view.isgroupinggrid=true;
            obj_view.tools="tools";
            obj_view.height=str_height;
            obj_view.id=obj_search.id;
            obj_view.objectid=obj_search.objectid;
            obj_view.renderTo=str_renderto;

            // The unique field becomes the grid id property only when the search does not allow
            // duplicates.
            if(!obj_search.enableduplicate)
            {
                obj_view.idproperty=obj_search.uniquefield;
            }


            obj_view.getloadscript(ref pageconfig1,ref obj_buttonsds,str_headerurl, str_dataurl,str_viewurl,str_saveurl,bool_showpreviewpanel,str_querystring,out str_objectname,out str_loadscript);

            obj_view.Dispose();
            obj_view=null;

            pageconfig1.Dispose();
            pageconfig1=null;
            
                       
            obj_search.Dispose();
            obj_search=null;
            return 0;
        }
        #endregion

        #region "DMS"
        /// <summary>
        /// Wraps a document file in a 400-high exturl panel whose URL comes from the file's view
        /// URL plus its repository id, file id and the fixed object type 2002; neither the width
        /// percent nor the add-on query string is added to this URL.
        /// </summary>
        private int displayfile(sqlfile obj_file,string str_style,int int_widthpercent,out string str_objectname,out string str_script            ,out string str_loadscript)
        {
                str_script="";

                exturl obj_extUrl=new exturl();
                obj_extUrl.title=obj_file.title;
                obj_extUrl.id=obj_file.id;
                obj_extUrl.tools="tools";
                obj_extUrl.style=str_style;
                obj_extUrl.height="400";
                obj_extUrl.url=obj_db.serverconfig.createurl(obj_file.viewurl)+"&repositoryid="+obj_file.repositoryid+"&oid="+obj_file.id+"&otype=2002";
                obj_extUrl.getscript(out str_objectname,out str_script,out str_loadscript);

                obj_extUrl.Dispose();
                obj_extUrl=null;

            return 0;
        }
        /// <summary>
        /// Fetches the file through an sqlbox; a null result produces nothing, and a file is shown
        /// only when hasaccess(3) is true, which is also the only case that raises
        /// bool_objectsadded.
        /// </summary>
        private int dmsfile(ref bool bool_objectsadded,string str_fileid,string str_style,int int_widthpercent,out string str_objectname,out string str_script            ,out string str_loadscript)
        {
                str_script="";
                str_objectname="";
                str_loadscript="";

                sqlfile obj_file=null;
                sqlbox obj_dmsbox=new sqlbox();
                obj_dmsbox.db=obj_db;
                obj_dmsbox.loggedinuser=obj_user;
                obj_file=obj_dmsbox.getfile(str_fileid);
                if(obj_file!=null)
                {
                    if(obj_file.hasaccess(3))
                    {
                        bool_objectsadded=true;
                        this.displayfile(obj_file,str_style,int_widthpercent,out str_objectname,out str_script,out str_loadscript);
                    }
                    obj_file.Dispose();
                }
                obj_file=null;
                obj_dmsbox.Dispose();

            return 0;
        }
        #endregion

        #region "REPORT"
        /// <summary>
        /// Builds a report panel whose height comes from the report's portal web part height.
        /// Report type 1 opens the report's own URL, and every other type goes through the generic
        /// getreport page with flash and display controls turned off; both pass the width percent
        /// and the add-on query string.
        /// </summary>
        private int displayreport(report obj_report,string str_style,int int_widthpercent,out string str_objectname,out string str_script            ,out string str_loadscript)
        {
                str_script="";

                exturl obj_extUrl=new exturl();
                obj_extUrl.title=obj_report.name;
                obj_extUrl.id=obj_report.id;
                obj_extUrl.tools="tools";
                obj_extUrl.style=str_style;
                obj_extUrl.height=obj_report.portalwebpartheight.ToString();

                if(obj_report.reporttype==1)
                {
                    obj_extUrl.url=obj_db.serverconfig.createurl(obj_report.reporturl)+"&widthpercent="+int_widthpercent.ToString()+this.str_addonquerystring;
                }
                else
                {
                    obj_extUrl.url=obj_db.serverconfig.createurl("/application/client/report/getreport.aspx?flashcontrols=0&displaycontrols=0&report_id="+obj_report.id)+"&widthpercent="+int_widthpercent.ToString()+this.str_addonquerystring;
                } 
                obj_extUrl.getscript(out str_objectname,out str_script,out str_loadscript);

                obj_extUrl.Dispose();
                obj_extUrl=null;

            return 0;
        }
        /// <summary>
        /// Loads the report and builds its panel only when the user has access. Any exception is
        /// logged and leaves the outputs empty, and the method still returns 0, so one failing
        /// report does not stop the rest of the portal from rendering.
        /// </summary>
        private int applicationreport(ref bool bool_objectsadded,string str_reportid,string str_style,int int_widthpercent,out string str_objectname,out string str_script            ,out string str_loadscript)
        {
                str_script="";
                str_objectname="";
                str_loadscript="";

                report obj_report=null;
                try
                { 
                    obj_report=new report();
                    obj_report.loggedinuser=obj_user;
                    obj_report.db=obj_db;
                    obj_report.load(str_reportid);
                    if(obj_report.hasaccess)
                    {
                        bool_objectsadded=true;
                        this.displayreport(obj_report,str_style,int_widthpercent,out str_objectname,out str_script,out str_loadscript);
                    }

                    // On the normal path the report is disposed and nulled here, so the finally
                    // block disposes it only when an exception was thrown before this point.
                    obj_report.Dispose();
                    obj_report=null;
                }
                catch(Exception e) 
                {
                    this.obj_db.logerror(e,"Fendetec.Portal.clientlayout.applicationreport","");
                }

                finally
                {
                        if(obj_report!=null)
                        {
                            obj_report.Dispose();
                        }
                        obj_report=null;


                }
            return 0;
        }
        #endregion

        #region "PORTAL VIEW -TYPE 1 to 3" 
        /// <summary>
        /// Loads a portal view and, only when it exists and the user has access, sends it to a
        /// builder by its type: 1 and 3 go to viewurl and 2 goes to viewcontent. A type outside 1
        /// to 3 still raises bool_objectsadded but leaves the script outputs empty.
        /// </summary>
        private int portalview(ref bool bool_objectsadded,string str_viewid,string str_style,out string str_objectname,out string str_script            ,out string str_loadscript)
        {
            str_script="";
            str_objectname="";
            str_loadscript="";

            clientportalview obj_clientview=new clientportalview();
            obj_clientview.loggedinuser=obj_user;
            obj_clientview.db=obj_db;
            obj_clientview.load(str_viewid);
            if(obj_clientview.ifexists)
            {
                int int_type=obj_clientview.type;
                if(obj_clientview.hasaccess)
                {
                    bool_objectsadded=true;
                    if(int_type==3)
                    {
                        this.viewurl(int_type,obj_clientview,str_style,out str_objectname,out str_script          ,out str_loadscript);
                    }
                    else if(int_type==2)
                    {
                            this.viewcontent(obj_clientview,str_style,out str_objectname,out str_script            ,out str_loadscript);
                    }
                    else if(int_type==1)
                    {
                        this.viewurl(int_type,obj_clientview,str_style,out str_objectname,out str_script            ,out str_loadscript);
                    }
                }
            }
            obj_clientview.Dispose();
            obj_clientview=null;

            return 0;
        }            
        /// <summary>
        /// Sends a layout row to the builder for its object type: "0002" portal view, "2101"
        /// application view, "2102" report and "2002" document file. Any other type leaves every
        /// output empty and leaves bool_objectsadded unchanged.
        /// </summary>
        private int viewscript(ref bool bool_objectsadded,string str_robjectid,string str_robjecttype,string str_style,int int_widthpercent,out string str_objectname,out string str_script            ,out string str_loadscript)
        {
                str_script=""; 
                str_objectname="";
                str_loadscript="";

                if(str_robjecttype=="0002")
                {
                    this.portalview(ref bool_objectsadded,str_robjectid,str_style,out str_objectname,out str_script            ,out str_loadscript);
                }
                else if(str_robjecttype=="2101")
                {
                    this.applicationview(ref bool_objectsadded,str_robjectid,str_style,int_widthpercent,out str_objectname,out str_script            ,out str_loadscript);
                }
                else if(str_robjecttype=="2102")
                {
                    this.applicationreport(ref bool_objectsadded,str_robjectid,str_style,int_widthpercent,out str_objectname,out str_script            ,out str_loadscript);
                }
                else if(str_robjecttype=="2002")
                {
                    this.dmsfile(ref bool_objectsadded,str_robjectid,str_style,int_widthpercent,out str_objectname,out str_script            ,out str_loadscript);
                }

            return 0;
        }  
        /// <summary>
        /// Builds the comma-separated panel list for one column from its dataset rows, where column
        /// 0 is the referenced object id and column 1 its type. The list stays empty when the
        /// dataset is null or has no rows.
        /// </summary>
        private int getcolumnviews(ref bool bool_objectsadded,ref DataSet obj_dataset,int int_position,int int_widthpercent,out string str_initscripts,out string str_loadscripts)
        {
            string str_objectname="",str_viewjs="",str_viewloadjs="";
            int int_count=0;
            str_initscripts="";
            str_loadscripts="";
            string str_objecttype="";
            bool bool_viewadded=false;

            StringBuilder sb=new StringBuilder();
            if(obj_dataset!=null && obj_dataset.Tables[0].Rows.Count>0)
            {
                for(int i=0;i<obj_dataset.Tables[0].Rows.Count;i++)
                {  
                    str_objectname=obj_dataset.Tables[0].Rows[i][0].ToString();
                    str_objecttype=obj_dataset.Tables[0].Rows[i][1].ToString(); 
                    bool_viewadded=false;
                    // The outputs are bound out of viewscript's order, so str_viewjs receives the
                    // object name and str_objectname receives the panel script; the row id is read
                    // from str_objectname before the call overwrites it. For example, with two
                    // visible rows whose scripts are A and B, the result is "{A}, {B}".
                    viewscript(ref bool_viewadded,str_objectname,str_objecttype,"",int_widthpercent,out str_viewjs,out str_objectname,out str_viewloadjs);
                    // Rows the user cannot see, or whose type is not handled, are skipped without
                    // leaving a separator, because int_count only counts appended panels.
                    if(bool_viewadded)
                    {
                        bool_objectsadded=true;
                        if(int_count>0)
                        {
                            sb.Append(", ");
                        }
                        sb.Append("{"+str_objectname+"}");
                        if(str_viewloadjs!="")
                        {
                            str_loadscripts=str_loadscripts+str_viewloadjs;
                        }
                        int_count++;
                    }
                }
                str_initscripts=sb.ToString();

            }
            sb.Remove(0,sb.Length);
            sb=null;
            return 0;
        }
   

        /// <summary>
        /// Wraps one column's panels as an Ext column object whose columnWidth is the percent as a
        /// fraction; for example, 25 gives "columnWidth: 0.25". A column with no visible panels
        /// produces an empty string, so it is left out of the layout completely.
        /// </summary>
        private int getcolumnscript(ref bool bool_objectsadded,ref DataSet obj_dataset,int int_position,int int_width,out string str_columnscripts,out string str_loadscripts)
        {
            StringBuilder sb=new StringBuilder();
            str_columnscripts="";
            str_loadscripts="";

            string str_script="";

            this.getcolumnviews(ref bool_objectsadded,ref obj_dataset,int_position,int_width,out str_script,out str_loadscripts);

            if(str_script!="")
            {
                sb.Append("{");
                sb.Append("columnWidth: "+int_width/100f+", ");
                sb.Append("items: ["+str_script+"]");
                sb.Append("}");
                str_columnscripts=sb.ToString();
                sb.Remove(0,sb.Length);
            }
            sb=null;
            return 0;
        }     
        /// <summary>
        /// True only when the dataset is non-null and its first table has at least one row.
        /// </summary>
        private bool datasetexist(ref DataSet obj_dataset)
        {
            bool bool_exist=false;
            if(obj_dataset!=null && obj_dataset.Tables[0].Rows.Count>0)
            {  
                bool_exist=true;
            }
            return bool_exist;
        }
        /// <summary>
        /// Splits 100 percent across the positions that have rows: all three give 25/50/25, centre
        /// and right give 67/33, left and centre give 33/67, left and right give 50/50, and a
        /// single filled position gets 100. When no position has rows, every width stays 0.
        /// </summary>
        private void getsectionwidth(ref DataSet obj_leftds,ref DataSet obj_middleds,ref DataSet obj_rightds,out int int_leftwidth,out int int_centerwidth,out int int_rightwidth)
        {
            int_leftwidth=0;
            int_centerwidth=0;
            int_rightwidth=0;

            bool bool_left=false;
            bool bool_right=false;
            bool bool_center=false;

            bool_left=datasetexist(ref obj_leftds);
            bool_right=datasetexist(ref obj_rightds);
            bool_center=datasetexist(ref obj_middleds);

            if(bool_left && bool_center && bool_right)
            {
                int_leftwidth=25;
                int_centerwidth=50;
                int_rightwidth=25;
            }
            else if(!bool_left && !bool_center && bool_right)
            {
                int_rightwidth=100;
            }
            else if(!bool_left && bool_center && !bool_right)
            {
                int_centerwidth=100;
            }
            else if(bool_left && !bool_center && !bool_right)
            {
                int_leftwidth=100;
            }
            else if(!bool_left && bool_center && bool_right)
            {
               int_centerwidth=67;
                int_rightwidth=33;
            }
            else if(bool_left && bool_center && !bool_right)
            {
                int_leftwidth=33;
                int_centerwidth=67;
            }
            else if(bool_left && !bool_center && bool_right)
            {
               int_leftwidth=50;
               int_rightwidth=50;
            }
            
        }
        /// <summary>
        /// Entry point that returns the full portal items script and the combined grid load scripts
        /// for the owner set in objectid and objecttype. bool_objectsadded tells the caller whether
        /// any item passed its access check. Errors are logged rather than thrown, the method
        /// always returns 0, and outputs not yet assigned stay empty.
        /// </summary>
        public int getscript(out bool bool_objectsadded,out string str_portalscript,out string str_gridloadscript)
        {
            bool_objectsadded=false;
            str_portalscript="";
            str_gridloadscript="";
            StringBuilder sb=new StringBuilder();
            StringBuilder sbtemp=new StringBuilder();

            string str_wscript="";
            string str_wloadscript="";

            string str_leftcolumnscript="";
            string str_middlecolumnscript="";
            string str_rightcolumnscript="";

            string str_loadscripts="";
            DataSet obj_leftds=null;
            DataSet obj_middleds=null;
            DataSet obj_rightds=null;

            try
            {
                // One query per position (1 left, 2 middle, 3 right), each ordered by order_id so
                // panels keep their configured order; single quotes in the id and type are doubled
                // before they are placed in the SQL literal.
                obj_db.GetDataSet("select robject_id,robject_type from "+obj_db.configdb+"portal_layout portal_layout "+obj_db.nolock+" where object_id='"+this.str_objectid.Replace("'","''")+"' and object_type='"+this.str_objecttype.Replace("'","''")+"' and position=1 order by order_id",out obj_leftds);
                obj_db.GetDataSet("select robject_id,robject_type from "+obj_db.configdb+"portal_layout portal_layout "+obj_db.nolock+" where object_id='"+this.str_objectid.Replace("'","''")+"' and object_type='"+this.str_objecttype.Replace("'","''")+"' and position=2 order by order_id",out obj_middleds);
                obj_db.GetDataSet("select robject_id,robject_type from "+obj_db.configdb+"portal_layout portal_layout "+obj_db.nolock+" where object_id='"+this.str_objectid.Replace("'","''")+"' and object_type='"+this.str_objecttype.Replace("'","''")+"' and position=3 order by order_id",out obj_rightds);

                int int_leftwidth=0;
                int int_centerwidth=0;
                int int_rightwidth=0;

                // Widths are based on whether each position has layout rows, not on how many of
                // those rows the user can actually see, so a column whose items are all hidden
                // still takes its share in the other columns' widths.
                this.getsectionwidth(ref obj_leftds,ref obj_middleds,ref obj_rightds,out int_leftwidth,out int_centerwidth,out int_rightwidth);

                //get the items from the left column
                this.getcolumnscript(ref bool_objectsadded,ref obj_leftds,1,int_leftwidth,out str_leftcolumnscript,out str_loadscripts);

                // Each dataset is disposed as soon as its column is built; the finally block
                // repeats this only for datasets still alive after an exception.
                if(obj_leftds!=null)
                {
                    obj_leftds.Dispose();
                }
                obj_leftds=null;

                // str_loadscripts is reset after each column because getcolumnscript assigns it
                // again for the next column; sbtemp collects the load scripts in left, middle,
                // right order.
                sbtemp.Append(str_loadscripts);
                str_loadscripts="";

                //get the items from the middle column
                this.getcolumnscript(ref bool_objectsadded,ref obj_middleds,2,int_centerwidth,out str_middlecolumnscript,out str_loadscripts);

                if(obj_middleds!=null)
                {
                    obj_middleds.Dispose();
                }
                obj_middleds=null;
               
                sbtemp.Append(str_loadscripts);
                str_loadscripts="";

                //get the items from the right column
                this.getcolumnscript(ref bool_objectsadded,ref obj_rightds,3,int_rightwidth,out str_rightcolumnscript,out str_loadscripts);

                if(obj_rightds!=null)
                {
                    obj_rightds.Dispose();
                }
                obj_rightds=null;
                                
                sbtemp.Append(str_loadscripts);


                // Joins the non-empty column fragments with ", " so no stray separators appear;
                // for example, an empty left column with middle M and right R gives "M, R".
                str_wscript=str_leftcolumnscript;

                if(str_wscript!="" && str_middlecolumnscript!="")
                {
                    str_wscript=str_wscript+", "+str_middlecolumnscript;
                }
                else if(str_middlecolumnscript!="")
                {
                    str_wscript=str_middlecolumnscript;
                }

                if(str_wscript!="" && str_rightcolumnscript!="")
                {
                    str_wscript=str_wscript+", "+str_rightcolumnscript;
                }
                else if(str_rightcolumnscript!="")
                {
                    str_wscript=str_rightcolumnscript;
                }
                                
                // The items wrapper is emitted only when at least one item was added, so a page
                // with nothing visible gets an empty portal script.
                if(str_wscript!="" && bool_objectsadded)
                {
                    sb.Append("items:[");
                    sb.Append(str_wscript);
                    sb.Append("]");        
                }
                str_portalscript=sb.ToString();
                str_gridloadscript=sbtemp.ToString();

                sbtemp.Remove(0,sbtemp.Length);
                sb.Remove(0,sb.Length);

                sbtemp=null;
                sb=null;
            }
            catch(Exception e) 
            {
                this.obj_db.logerror(e,"Fendetec.Portal.clientlayout.getscript","");
            }

            finally
            {
                if(obj_leftds!=null)
                {
                    obj_leftds.Dispose();
                }
                obj_leftds=null;
                if(obj_middleds!=null)
                {
                    obj_middleds.Dispose();
                }
                obj_middleds=null;
                if(obj_rightds!=null)
                {
                    obj_rightds.Dispose();
                }
                obj_rightds=null;
                sbtemp=null;
                sb=null;

            }
            return 0;
        }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Drops the references to the database and user objects without disposing them, so the
        /// caller keeps ownership of both; the finalizer path (false) changes nothing, and repeated
        /// calls do nothing after the first.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    this.obj_user=null;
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

        ~clientlayout()
        {
            Dispose(false);
        }

        private bool IsDisposed;

        #endregion
    }
}
