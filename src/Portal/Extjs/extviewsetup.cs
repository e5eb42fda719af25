/*
 * Builds Ext JS configuration script text on the server for two kinds of panels. extview turns its
 * write-only settings, a button DataSet and a set of URLs into one statement that creates a
 * fendetec.GridPanel. getloadscript writes the grid options and listeners. It then calls
 * getpanescript, which filters the button rows and writes them as toolbar items, and calls itself
 * again to nest child buttons as menus. exthtmlcontent writes a title, optional height and tools,
 * and a single-line html body as a list of config properties. The caller supplies the surrounding
 * braces for that list.
 */
using System;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;

using Fendetec.Util;
using Fendetec.Global;
using Fendetec.Security;

namespace Fendetec.Portal.Extjs
{
    /// <summary>
    /// Builds the script that constructs a fendetec.GridPanel. It uses values set through the
    /// write-only properties below, so those properties must be set before getloadscript.
    /// </summary>
    public class extview : IDisposable
    {
        #region variables
        /// <summary>
        /// Read inside getpanescript for serverconfig.createurl and virtualfolderpath, so it must
        /// be set whenever the button DataSet yields any rows.
        /// </summary>
        karomidb obj_db = null;
        user obj_user = null;
        string str_objectid = "";
        string str_objecttype = "";
        string str_title = "";
        string str_height = "";
        string str_properties = "";
        string str_id = "";
        string str_tool = ""; //config or array of tools
        string str_renderTo = "";
        int int_widthpercent = 100;
        string str_style = "";

        string str_viewpage = "";
        /// <summary>
        /// Rows per page, written as perPage. The default of 20 holds until loggedinuser or
        /// pagelimit replaces it.
        /// </summary>
        int int_page = 20;
        /// <summary>
        /// Written in single quotes, so the default becomes enableSelection: 'false'. Only the
        /// value "multiple" unlocks the multi-page selection options.
        /// </summary>
        string str_selectiontype = "false";
        /// <summary>
        /// True writes enableGrouping: 'single'; false writes enableGrouping: false.
        /// </summary>
        bool bool_groupinggrid = true;
        bool bool_extjspanel = true;
        bool bool_useroweditor = true;
        bool bool_enabletemplate = false;
        bool bool_editablegrid = false;
        string str_groupbyparam = "";
        string str_metadata = "";
        string str_idproperty = "";
        bool bool_forcefit = true;

        private bool IsDisposed = false;
        #endregion
        /// <summary>
        /// constructor
        /// </summary>
        /// <returns></returns>
        public extview()
        {
        }
        #region properties
        /// <summary>
        /// db property
        /// </summary>
        /// <returns></returns>
        public karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }
        /// <summary>
        /// user property
        /// </summary>
        /// <returns></returns>
        public user loggedinuser
        {
            get { return obj_user; }
            set
            {
                obj_user = value;
                // Setting the user overwrites the page size, so any pagelimit set earlier is lost.
                // Set pagelimit after loggedinuser to keep a custom value. A null user throws here
                // because pagesize is read at once.
                int_page = obj_user.pagesize;
            }
        }
        /// <summary>
        /// properties
        /// </summary>
        /// <returns></returns>
        public string properties
        {
            set { str_properties = value; }
        }
        /// <summary>
        /// title
        /// </summary>
        /// <returns></returns>
        public string title
        {
            set { str_title = value; }
        }
        /// <summary>
        /// idproperty
        /// </summary>
        /// <returns></returns>
        public string idproperty
        {
            set { str_idproperty = value; }
        }
        /// <summary>
        /// metadata
        /// </summary>
        /// <returns></returns>
        public string metadata
        {
            set { str_metadata = value; }
        }
        /// <summary>
        /// style css
        /// </summary>
        /// <returns></returns>
        public string style
        {
            set { str_style = value; }
        }
        /// <summary>
        /// height
        /// </summary>
        /// <returns></returns>
        public string height
        {
            set { str_height = value; }
        }
        /// <summary>
        /// rowselectmodel
        /// </summary>
        /// <returns></returns>
        public string selectiontype
        {
            set { str_selectiontype = value; }
        }
        /// <summary>
        /// editablegrid
        /// </summary>
        /// <returns></returns>
        public bool editablegrid
        {
            set { bool_editablegrid = value; }
        }
        /// <summary>
        /// useroweditor
        /// </summary>
        /// <returns></returns>
        public bool useroweditor
        {
            set { bool_useroweditor = value; }
        }
        /// <summary>
        /// enable template
        /// </summary>
        /// <returns></returns>
        public bool enabletemplate
        {
            set { bool_enabletemplate = value; }
        }
        /// <summary>
        /// isgrouping grid
        /// </summary>
        /// <returns></returns>
        public bool isgroupinggrid
        {
            set { bool_groupinggrid = value; }
        }
        /// <summary>
        /// isextjspanel
        /// </summary>
        /// <returns></returns>
        public bool isextjspanel
        {
            set { bool_extjspanel = value; }
        }
        /// <summary>
        /// forcefit
        /// </summary>
        /// <returns></returns>
        public bool forcefit
        {
            set { bool_forcefit = value; }
        }
        /// <summary>
        /// objectid
        /// </summary>
        /// <returns></returns>
        public string objectid
        {
            set { str_objectid = value; }
        }
        /// <summary>
        /// objecttype
        /// </summary>
        /// <returns></returns>
        public string objecttype
        {
            set { str_objecttype = value; }
        }
        /// <summary>
        /// widthpercent
        /// </summary>
        /// <returns></returns>
        public int widthpercent
        {
            set { int_widthpercent = value; }
        }
        /// <summary>
        /// id
        /// </summary>
        /// <returns></returns>
        public string id
        {
            set { str_id = value; }
        }
        /// <summary>
        /// tool
        /// </summary>
        /// <returns></returns>
        public string tools
        {
            set { str_tool = value; }
        }
        /// <summary>
        /// renderto
        /// </summary>
        /// <returns></returns>
        public string renderTo
        {
            set { str_renderTo = value; }
        }
        /// <summary>
        /// viewpage
        /// </summary>
        /// <returns></returns>
        public string viewpage
        {
            set { str_viewpage = value; }
        }
        /// <summary>
        /// perpage
        /// </summary>
        /// <returns></returns>
        public int pagelimit
        {
            get
            {
                // The only settings besides db and loggedinuser that can be read back. Its value
                // is the one written as perPage.
                return int_page;
            }
            set
            {
                int_page = value;
            }
        }
        /// <summary>
        /// groupbyparam
        /// </summary>
        /// <returns></returns>
        public string groupbyparam
        {
            set { str_groupbyparam = value; }
        }
        /// <summary>
        /// document management type condition
        /// </summary>
        /// <returns></returns>
        private string dms_contenttypes()
        {
            // A fixed fragment that ends in a comma and a space, so the next property can follow
            // directly. It is written only when templates are enabled.
            return "templateMeta: {icon: 'defaultthumb', primaryData: 'title', type: 'extension'}, ";
        }
        #endregion
        /// <summary>
        /// get html details
        /// </summary>
        /// <returns></returns>
        public void getloadscript
            (
            ref pageconfig obj_pageconfig,
            ref DataSet obj_buttonsds,
            string str_headerurl,
            string str_dataurl,
            string str_viewurl,
            string str_saveurl,
            bool bool_showpreviewpanel,
            string str_querystring,
            out string str_objectname,
            out string str_loadscript
            )
        {
            // The grid is declared as grid_ plus the same id, so an id of orders yields obj_orders
            // here and var grid_orders in the script.
            str_objectname = "obj_" + str_id;
            string str_groupingscript = "'single'";
            if (!bool_groupinggrid)
            {
                str_groupingscript = "false";
            }
            StringBuilder obj_loadscriptsb = new StringBuilder();
            
            // Each property below ends in a comma so the next can follow. The last entry, urls,
            // carries no trailing comma, which keeps the object literal closed correctly.
            obj_loadscriptsb.Append("var grid_" + str_id + " = new fendetec.GridPanel({");
            if (bool_editablegrid)
            {
                // Row-editor options are written only for editable grids. With both flags true the
                // output is editable: true,clicksToEdit: 2,useRowEditor: true,.
                obj_loadscriptsb.Append("editable: true,");
                if (bool_useroweditor)
                {
                    obj_loadscriptsb.Append("clicksToEdit: 2,");
                    obj_loadscriptsb.Append("useRowEditor: true,");
                }
                else
                {
                    obj_loadscriptsb.Append("useRowEditor: false,");
                }
            }
            
            if (str_properties != "")
            {
                // Copied in raw as script, so it must already be valid key: value pairs with no
                // trailing comma. For example, border: false becomes border: false,.
                obj_loadscriptsb.Append(str_properties + ",");
            }
            if (str_height != "")
            {
                // Written unquoted, so it must be a number or a script expression, not a quoted
                // CSS length.
                obj_loadscriptsb.Append("height: " + str_height + ", ");
            }
            obj_loadscriptsb.Append("enableGrouping: " + str_groupingscript + ", ");
            obj_loadscriptsb.Append("enableSelection: '" + str_selectiontype + "', ");
            if (str_selectiontype == "multiple")
            {
                // multiPageSelect and idProperty are written only for multiple selection with a
                // non-empty idproperty; otherwise both are left out.
                if (str_idproperty != "" && str_idproperty != null)
                {
                    obj_loadscriptsb.Append("multiPageSelect: true, ");
                    obj_loadscriptsb.Append("idProperty: '" + str_idproperty + "', ");
                }
            }
            if (bool_enabletemplate)
            {
                obj_loadscriptsb.Append("enableTemplates: true, ");
            }
            else
            {
                obj_loadscriptsb.Append("enableTemplates: false, ");
            }
            if (bool_forcefit)
            {
                obj_loadscriptsb.Append("forceFit: true, ");
            }
            else
            {
                obj_loadscriptsb.Append("forceFit: false, ");
            }
            obj_loadscriptsb.Append("gridCfg: {");
            // Root buttons with issplitpane 0 fill the grid toolbar. With a null DataSet or no
            // matching rows this stays tbar: [].
            obj_loadscriptsb.Append("tbar: [");
            getpanescript(
                ref obj_pageconfig,
                ref obj_buttonsds,
                ref obj_loadscriptsb, 
                str_querystring,
                0,
                false,
                true,
                "");
            obj_loadscriptsb.Append("]");
            obj_loadscriptsb.Append("}, ");


            obj_loadscriptsb.Append("gridListeners: {");
            if (bool_showpreviewpanel)
            {
                // The click and select listeners are written only when the preview pane is shown.
                // Both call grid_click with the grid id and view URL.
                obj_loadscriptsb.Append("onRowClick: function ()	{grid_click('grid_" + str_id + "', '" + str_viewurl + "');}, ");
                obj_loadscriptsb.Append("onRowSelect: function ()	{grid_click('grid_" + str_id + "', '" + str_viewurl + "');}, ");
            }
            // Double click is always wired and is the last listener, so it has no trailing comma.
            obj_loadscriptsb.Append("onRowDoubleClick: function ()	{grid_dblclick('grid_" + str_id + "', '" + str_viewurl + "');}");
            obj_loadscriptsb.Append("}, ");
            if (str_groupbyparam != "" && str_groupbyparam != null)
            {
                // Only the part after the last dot is used, so a groupbyparam of orders.customer
                // groups by customer.
                string str_element = getelementid(str_groupbyparam);
                if (str_element != "" && str_element != null)
                {
                    obj_loadscriptsb.Append("groupField: '" + str_element + "', ");
                }
            }
            obj_loadscriptsb.Append("id: 'grid_" + str_id + "', ");
            obj_loadscriptsb.Append("perPage: " + int_page.ToString() + ", ");
            if (bool_showpreviewpanel)
            {
                // The preview toolbar takes issplitpane 1 rows, which getpanescript also puts in a
                // toggle group.
                obj_loadscriptsb.Append("previewCfg: {");
                obj_loadscriptsb.Append("tbar: [");
                getpanescript(
                    ref obj_pageconfig,
                    ref obj_buttonsds,
                    ref obj_loadscriptsb, 
                    str_querystring,
                    1,
                    false,
                    true,
                    "");
                obj_loadscriptsb.Append("]");
                obj_loadscriptsb.Append("}, ");    
            }
            else
            {
                obj_loadscriptsb.Append("previewCfg: false, ");
            }
            if (str_renderTo != "")
            {
                obj_loadscriptsb.Append("renderTo: '" + str_renderTo + "', ");
            }
            if (str_metadata != "")
            {
                // A supplied metadata array replaces the meta URL inside urls, so the two are
                // never written together.
                obj_loadscriptsb.Append("metaDataArray: " + str_metadata + ", ");
            }
            
            if (bool_enabletemplate)
            {
                obj_loadscriptsb.Append(dms_contenttypes());
            }
            obj_loadscriptsb.Append("urls: {");
            obj_loadscriptsb.Append("data: '" + str_dataurl + "', ");
            obj_loadscriptsb.Append("save: '" + str_saveurl + "', ");
            if (str_metadata == "")
            {
                // With a header URL of a?x=1 and the default width, the meta URL is
                // a?x=1&widthpercent=100. The header URL must already hold a query string, since
                // the parameter is joined with &.
                string str_urlstring = str_headerurl + "&widthpercent=" + int_widthpercent.ToString();
                obj_loadscriptsb.Append("meta: '" + str_urlstring + "', ");
            }
            obj_loadscriptsb.Append("view: '" + str_viewurl + "'");
            obj_loadscriptsb.Append("}");
            obj_loadscriptsb.Append("});");
            // ToString builds a new string, so emptying the builder afterwards leaves
            // str_loadscript intact.
            str_loadscript = obj_loadscriptsb.ToString();
            obj_loadscriptsb.Remove(0, obj_loadscriptsb.Length);
            obj_loadscriptsb = null;
        }
        /// <summary>
        /// get element id
        /// </summary>
        /// <param name="str_groupbyparam">string</param>
        /// <returns>string</returns>
        private string getelementid(string str_groupbyparam)
        {
            // Returns the text after the last dot. Split always gives at least one element, so a
            // value with no dot comes back whole.
            string str_elementid = "";
            string[] str_string = str_groupbyparam.Split('.');
            if (str_string.Length > 0)
            {
                str_elementid = str_string[str_string.Length - 1];
            }
            return str_elementid;
        }

        /// <summary>
        /// appendbuttonscript
        /// </summary>
        /// <param name="int_issplitpane">int</param>
        /// <param name="obj_buttonsds">DataSet</param>
        /// <param name="bool_appendcomma">bool</param>
        /// <returns>string</returns>
        private void getpanescript(
            ref pageconfig obj_pageconfig,
            ref DataSet obj_buttonsds, 
            ref StringBuilder obj_loadscriptsb,
            string str_querystring,
            int int_issplitpane,
            bool bool_appendcomma, 
            bool isroot, 
            string str_parentid)
        {
            // Appends toolbar or menu items for one level of buttons to the shared builder,
            // without brackets; the caller writes the [ and ]. Rows with haschildren set recurse
            // with their link_id as parent.
            string selectstatement = "";
            if (obj_buttonsds != null)
            {
                // Only the first table is read. The DataSet must have at least one table, or this
                // line throws.
                if (obj_buttonsds.Tables[0].Rows.Count > 0)
                {
                    // For the grid toolbar the filter becomes (issplitpane = 0 and stageid=1). A
                    // child level of link 7 becomes (issplitpane = 0 and parent_id='7').
                    selectstatement = "issplitpane = "+int_issplitpane.ToString() + "";
                    if (isroot)
                    {
                        selectstatement = selectstatement + " and stageid=1";
                    }
                    else if (str_parentid != "")
                    {
                        // A non-root call with an empty parent id filters on issplitpane alone.
                        selectstatement = selectstatement + " and parent_id='" + str_parentid + "'";
                    }
                    if (selectstatement != "")
                    {
                        selectstatement = "(" + selectstatement + ")";
                    }
                    // Items come out sorted by order_id, so that column decides button order.
                    DataRow[] obj_selectrows = obj_buttonsds.Tables[0].Select(selectstatement, "order_id asc");
                    if (obj_selectrows.Length > 0)
                    {
                        string str_buttonOnClickEvent = "";
                        string str_text = "";
                        string str_confirm = "";
                        string str_urls = "";
                        int int_ignoreclick = 0;
                        // The callers shown always pass false, so a level begins without a leading
                        // comma.
                        if (bool_appendcomma)
                        {
                            obj_loadscriptsb.Append(", ");
                        }
                        for (int irow = 0; irow < obj_selectrows.Length; irow++)
                        {
                            // Commas go between items only, never after the last, so the array
                            // stays valid script.
                            if (irow > 0)
                            {
                                obj_loadscriptsb.Append(", ");
                            }
                            // Convert.ToInt32 throws on an empty or non-numeric islangtag, which
                            // stops the whole script build. ignoreclick and haschildren below fall
                            // back to 0 instead.
                            if (Convert.ToInt32(obj_selectrows[irow]["islangtag"].ToString()) == 1)
                            {
                                str_text = obj_pageconfig.language.getvalue(obj_selectrows[irow]["link_caption"].ToString());
                                str_confirm = obj_pageconfig.language.getvalue(obj_selectrows[irow]["link_confirm"].ToString()); 
                            }
                            else
                            {
                                str_text = obj_selectrows[irow]["link_caption"].ToString();
                                str_confirm = obj_selectrows[irow]["link_confirm"].ToString();
                            }
                            // Both go into single-quoted script strings.
                            str_text = str_text.Replace("\\", "\\\\").Replace("'", "\\'");
                            str_confirm = str_confirm.Replace("\\", "\\\\").Replace("'", "\\'");
                            // When url_istag is 1, link_url is a key looked up through
                            // pageconfig.url before createurl; the query string is appended in
                            // both cases.
                            if (Convert.ToInt32(obj_selectrows[irow]["url_istag"].ToString()) == 1)
                            {
                                str_urls = obj_db.serverconfig.createurl(obj_pageconfig.url.getvalue(obj_selectrows[irow]["link_url"].ToString()))
                                + str_querystring;
                            }
                            else
                            {
                                str_urls = obj_db.serverconfig.createurl(obj_selectrows[irow]["link_url"].ToString()) + str_querystring;
                            }

                            str_buttonOnClickEvent = obj_selectrows[irow]["func_name"].ToString();
                            // A non-numeric or empty ignoreclick counts as 0, which keeps the
                            // handler.
                            if(!int.TryParse(obj_selectrows[irow]["ignoreclick"].ToString(),out int_ignoreclick))
                            {
                                int_ignoreclick=0;
                            }
                            string str_haschildren = obj_selectrows[irow]["haschildren"].ToString();
                            int int_haschildren=0;
                            if(!int.TryParse(str_haschildren,out int_haschildren))
                            {
                                int_haschildren=0;
                            }
                            string tmp_group = "";
                            // In the preview toolbar, buttons share one toggle group. The first
                            // row of each call starts pressed, and allowDepress false keeps one
                            // button pressed.
                            if (int_issplitpane == 1)
                            {
                                if (irow == 0)
                                {
                                    tmp_group = ", toggleGroup: 'group-one', pressed: true, allowDepress: false";
                                }
                                else
                                {
                                    tmp_group = ", toggleGroup: 'group-one', pressed: false, allowDepress: false";
                                }
                            }
                            string str_icon = obj_selectrows[irow]["iconlink"].ToString();
                            string str_iconscript = "";
                            if (str_icon != "" && str_icon != null)
                            {
                                // The icon path is the server virtual folder path joined directly
                                // to iconlink; no separator is added.
                                str_iconscript = "icon: '" + obj_db.serverconfig.virtualfolderpath + str_icon + "',";
                            }
                            // A row without children becomes a plain button with confirmation,
                            // grid id, optional handler, text, url and any toggle settings.
                            if (int_haschildren == 0)
                            {
                                obj_loadscriptsb.Append("{");
                                obj_loadscriptsb.Append(str_iconscript);
                                obj_loadscriptsb.Append("confirmation: '" + str_confirm + "', ");
                                obj_loadscriptsb.Append("gridPanelId: 'grid_" + str_id + "', ");
                                if (int_ignoreclick == 0)
                                {
                                    if (str_buttonOnClickEvent != "" && str_buttonOnClickEvent != null)
                                    {
                                        // func_name is written unquoted, so it must name a script
                                        // function that exists on the page.
                                        obj_loadscriptsb.Append("handler: " + str_buttonOnClickEvent + ", ");
                                    }
                                }
                                obj_loadscriptsb.Append("text: '" + str_text + "', ");
                                obj_loadscriptsb.Append("url: '" + str_urls + "'");
                                obj_loadscriptsb.Append(tmp_group);
                                obj_loadscriptsb.Append("}");
                            }
                            else
                            {
                                string str_linkid = obj_selectrows[irow]["link_id"].ToString();
                                obj_loadscriptsb.Append("{");
                                // At root level a parent becomes a split button that keeps its own
                                // handler and URL. Deeper parents write only menu and text, so
                                // they act as submenu headers.
                                if (isroot)
                                {
                                    //the following properties were included, if it is root
                                    obj_loadscriptsb.Append(str_iconscript);
                                    obj_loadscriptsb.Append("confirmation: '" + str_confirm + "', ");
                                    obj_loadscriptsb.Append("gridPanelId: 'grid_" + str_id + "', ");
                                    if (int_ignoreclick == 0)
                                    {
                                        if (str_buttonOnClickEvent != "" && str_buttonOnClickEvent != null)
                                        {
                                            obj_loadscriptsb.Append("handler: " + str_buttonOnClickEvent + ", ");
                                        }
                                    }
                                    obj_loadscriptsb.Append("url: '" + str_urls + "', ");
                                    obj_loadscriptsb.Append("xtype: 'splitbutton', ");
                                    obj_loadscriptsb.Append("ignoreParentClicks: true, ");
                                }
                                obj_loadscriptsb.AppendLine();
                                obj_loadscriptsb.Append("menu: [");
                                // Recursion stops at rows whose haschildren is 0. Rows whose
                                // parent chain loops back to itself would recurse until the stack
                                // overflows.
                                getpanescript(
                                    ref obj_pageconfig,
                                    ref obj_buttonsds,
                                    ref obj_loadscriptsb, 
                                    str_querystring,
                                    int_issplitpane,
                                    false, 
                                    false, 
                                    str_linkid);
                                obj_loadscriptsb.AppendLine();
                                obj_loadscriptsb.Append("], ");
                                obj_loadscriptsb.Append("text: '" + str_text + "'");
                                obj_loadscriptsb.Append("}");
                            }
                        }
                    }
                }
            }
        }
        #region destructor
        protected virtual void Dispose(bool disposedStatus)
        {
            // Only an explicit Dispose clears the references and sets the flag. The finalizer
            // passes false and changes nothing.
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_user = null;
                    obj_db = null;
                    IsDisposed = true;
                }

            }
        }
        public void Dispose()                    //Implementing IDiposable's Dispose method. Do not Override.
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        ~extview()
        {
            Dispose(false);
        }
        #endregion
    }

    /// <summary>
    /// Holds settings for a static HTML panel; only id, title, height, tools and content reach the
    /// output.
    /// </summary>
    public class exthtmlcontent : IDisposable
    {
        #region variables
        private bool IsDisposed = false;
        string str_title = "";
        string str_height = "";
        string str_content = "";
        string str_id = "";
        string str_style = "";
        string str_tool = "";//config or array of tools
        #endregion

        /// <summary>
        /// constructor
        /// </summary>
        /// <returns></returns>
        public exthtmlcontent()
        {
        }
        #region properties
        /// <summary>
        /// title
        /// </summary>
        /// <returns></returns>
        public string title
        {
            set { str_title = value; }
        }
        /// <summary>
        /// style css
        /// </summary>
        /// <returns></returns>
        public string style
        {
            set { str_style = value; }
        }
        /// <summary>
        /// id
        /// </summary>
        /// <returns></returns>
        public string id
        {
            set { str_id = value; }
        }
        /// <summary>
        /// height
        /// </summary>
        /// <returns></returns>
        public string height
        {
            set { str_height = value; }
        }
        /// <summary>
        /// content
        /// </summary>
        /// <returns></returns>
        public string content
        {
            set { str_content = value; }
        }
        /// <summary>
        /// tool
        /// </summary>
        /// <returns></returns>
        public string tools
        {
            set { str_tool = value; }
        }
        
        #endregion
        /// <summary>
        /// get html details
        /// </summary>
        /// <returns></returns>
        public int getscript(out string str_objectname, out string str_script, out string str_loadscript)
        {
            // Fills str_objectname and str_script and always returns 0. str_loadscript is always
            // left empty.
            StringBuilder obj_htmlstring = new StringBuilder();
            str_script = "";
            str_objectname = "";
            str_loadscript = "";
            Regex str_regex = new Regex("\r\n|\r|\n", RegexOptions.None);
            // Line breaks (CRLF pairs, lone \r or lone \n) are removed so the content fits in a
            // single-line quoted string.
            string str_contentvalue = str_regex.Replace(str_content, "");
            str_objectname = "obj_" + str_id;
            // The title is escaped for backslashes and single quotes, so O'Neil is written as
            // title: 'O\'Neil'.
            obj_htmlstring.Append("title: '" + str_title.Replace("\\", "\\\\").Replace("'", "\\'") + "', ");
            // Scrolling is fixed on, so content taller than the set height scrolls inside the
            // panel.
            obj_htmlstring.Append("bodyStyle: 'overflow: auto;', ");
            if (str_height != "")
            {
                obj_htmlstring.Append("height: " + str_height + ", ");
            }
            if (str_tool != "")
            {
                // Written raw, like height, so it must be a valid config object or array of tools.
                obj_htmlstring.Append("tools: " + str_tool + ", ");
            }
            // Only quotes are escaped here, after line breaks were removed. Content it's\r\nok
            // becomes html: 'it\'sok'. There is no trailing comma, so the caller can close the
            // object right after it.
            obj_htmlstring.Append("html: '" + str_contentvalue.Replace("'", "\\'") + "'");
            str_script = obj_htmlstring.ToString();
            obj_htmlstring.Remove(0, obj_htmlstring.Length);
            obj_htmlstring = null;
            return 0;
        }
        #region destructor
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    IsDisposed = true;
                }

            }
        }
        public void Dispose()                    //Implementing IDiposable's Dispose method. Do not Override.
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        ~exthtmlcontent()
        {
            Dispose(false);
        }
        #endregion
    }
}
