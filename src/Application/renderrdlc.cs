/*
 * Builds an RDLC report definition file from a report's XML layout document and its stored
 * parameter metadata. generaterdlc loads the report and version records, creates one data source,
 * one dataset and a page header, then adds a table (report type "2") or a matrix (report type
 * "6"), optionally adds a chart, and saves the result to a file. The layout document given to
 * initxmlobj is read by XPath in almost every helper. The version parameters DataSet maps each
 * parameter id to a field name, display name, data type and precision. Helpers turn that metadata
 * into RDLC expressions such as =Fields!x.Value, date-part grouping expressions and rounded
 * aggregates.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Xml;

using System.Data.SqlClient;
using System.Data.OleDb;

using Fendetec.Global;
using Fendetec.Util;
using Fendetec.Security;
using Fendetec.Application.Rdlc;

using System.Resources;
using System.Web.Hosting;

using System.Data;


namespace Fendetec.Application
{
    /// <summary>
    /// Holds the layout document, the database handle, the user and several ids that are set
    /// through write-only properties. initxmlobj and these properties must be set before
    /// generaterdlc is called. The report, version and page configuration loads use obj_db,
    /// obj_loggedinuser, str_versionid, str_objecttype and str_objectid, and most helpers query
    /// obj_rptxmldoc.
    /// </summary>
    public class renderrdlc : IDisposable
    {
        /// <summary>
        /// Database handle passed to the report, version and page configuration objects;
        /// createsubreport also reads the server's virtual folder path from it when building
        /// subreport links.
        /// </summary>
        karomidb obj_db = null;
        user obj_loggedinuser = null;
        /// <summary>
        /// Layout document queried by XPath everywhere; it stays null until initxmlobj is called,
        /// and the finalizer clears it.
        /// </summary>
        XmlDocument obj_rptxmldoc = null;

        /// <summary>
        /// str_objectid and str_objecttype select the version parameters and page configuration in
        /// generaterdlc; str_objecttype is also used as the report's module id.
        /// </summary>
        string str_objectid = string.Empty;
        string str_objecttype = string.Empty;
        /// <summary>
        /// Version id used to load the version record and written into every subreport URL as
        /// version_id.
        /// </summary>
        string str_versionid = string.Empty;

        /// <summary>
        /// Parameter id whose detail cell gets a hyperlink; an empty value matches only a parameter
        /// whose id is also empty.
        /// </summary>
        string str_keyfield = string.Empty;
        /// <summary>
        /// Body of the hyperlink expression for the key field cell; it is prefixed with "=" as it
        /// is written, so it must read as an RDLC expression.
        /// </summary>
        string str_linkurl = string.Empty;

        /// <summary>
        /// Set by Dispose(bool) so a second Dispose call does nothing.
        /// </summary>
        private bool IsDisposed = false;

        #region properties
        public karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }

        public user loggedinuser
        {
            get { return obj_loggedinuser; }
            set { obj_loggedinuser = value; }
        }

        public string versionid
        {
            set { str_versionid = value; }
        }

        public string objectid
        {
            set { str_objectid = value; }
        }

        public string objecttype
        {
            set { str_objecttype = value; }
        }

        public string keyfield
        {
            set { str_keyfield = value; }
        }

        public string linkurl
        {
            set { str_linkurl = value; }
        }


        #endregion

        /// <summary>
        /// Running counters behind the index properties below; they are per instance and are never
        /// reset.
        /// </summary>
        private int int_tableindex = 0;
        private int int_chartindex = 0;
        private int int_datasetindex = 0;
        private int int_matrixindex = 0;
        private int int_dsindex = 0;
        /// <summary>
        /// Each read increments the counter and then returns it, so the first read gives 1 and
        /// every read after that gives the next number.
        /// </summary>
        private int matrixindex { get { int_matrixindex = int_matrixindex + 1; return int_matrixindex; } }
        private int datasetindex { get { int_datasetindex = int_datasetindex + 1; return int_datasetindex; } }
        private int datasourceindex { get { int_dsindex = int_dsindex + 1; return int_dsindex; } }
        private int chartindex { get { int_chartindex = int_chartindex + 1; return int_chartindex; } }
        private int tableindex { get { int_tableindex = int_tableindex + 1; return int_tableindex; } }

        /// <summary>
        /// Takes no arguments; the layout document and the ids must be supplied afterwards through
        /// initxmlobj and the properties.
        /// </summary>
        public renderrdlc()
        {
            
        }
       /// <summary>
       /// Stores the caller's document object itself, not a copy, and then reparses it from its own
       /// serialized XML; later XPath queries run against this same object.
       /// </summary>
       public void initxmlobj(ref XmlDocument obj_xmldoc)
        {
            obj_rptxmldoc = obj_xmldoc;
            obj_rptxmldoc.LoadXml(obj_rptxmldoc.InnerXml);                
        }
        #region Overall map function
        /// <summary>
        /// maps the selected col fields with RDLC datasets - field collections   
        /// </summary>
        /// <param name="obj_dataset"></param>
        /// <param name="obj_columnds"></param>
        /// <param name="obj_versionparameters"></param>
        private void map_addfields(ref dataset obj_dataset, ref DataSet obj_columnds, ref DataSet obj_versionparameters)
        {
            // Adds one String field to the dataset for each row of the report's parameter list,
            // using column 0 of the row. The field name is the underscore form from
            // getclscomplaint, and the raw column name is passed alongside it, so "emp.name"
            // becomes field emp_name with emp.name as its source. Nothing is added when the list
            // is null.
            if (obj_columnds != null)
            {
                for (int num_row = 0; num_row < obj_columnds.Tables[0].Rows.Count; num_row++)
                {
                    string str_col = string.Empty;
                    str_col = obj_columnds.Tables[0].Rows[num_row][0].ToString();                 
                    obj_dataset.addfield(getclscomplaint(str_col), str_col, "System.String");                                         
                }
            }
        }
        /// <summary>
        /// maps table element from fendetec schema to rdlc table   
        /// </summary>
        /// <param name="obj_table"></param>
        /// <param name="str_dsname"></param>
        /// <param name="obj_colsds"></param>
        /// <param name="obj_versionparameters"></param>
        private void map_table(ref table obj_table, string str_dsname, ref DataSet obj_versionparameters, ref rdlcreport obj_rdlc, ref System.Data.DataSet obj_reportparameters,ref Fendetec.Global.pageconfig obj_pageconfig)
        {
            // Builds the table in a fixed order: header cells, then group headers and footers,
            // then the grand footer, then column widths and detail cells. Each section loops over
            // the same report parameter rows and skips rows whose column 5 equals 1. As a result
            // the header, group footer, grand footer and detail rows each get one cell per visible
            // parameter, matching the columns made by add_tablecolumns.
            bool bool_tableheader = false;
            int int_tableheadercol = 0;
            
            // Counts aggregate definitions in the layout; at least one is needed before the grand
            // footer with totals is added below.
            int int_aggrcount = obj_rptxmldoc.SelectNodes(@"//Report/ReportData/Aggregates/Parameter").Count;
            obj_table.name = "Table1";
            obj_table.DatasetName = str_dsname;
            obj_table.top="0.05in";

            // Receives the number of header cells made by add_tableheader and becomes the column
            // span of every group header, so each group caption stretches across the whole row; it
            // stays 0 when there are no report parameters.
            int num_groupindex = 0;
            //++++++++ Table header section +++++++ 
            if (obj_reportparameters != null)
            {
                header obj_header = obj_table.getheader;
                // Passes false and 0, so header textboxes take the plain "txtbox_header_" names
                // and the header is also marked as fixed.
                num_groupindex=add_tableheader(ref obj_header, ref obj_versionparameters, ref obj_reportparameters,ref obj_pageconfig,bool_tableheader,int_tableheadercol);
                obj_header.Dispose(); obj_header = null;
            }


            //++++++++ Table Group section +++++++
            if (obj_rptxmldoc.SelectNodes(@"//Report/ReportData/Groupings/Grouping").Count > 0)
            {
                // Grouping nodes may be present with empty ids; isgrouping requires at least one
                // non-empty Parameter Id before any group is added, while the group container is
                // fetched and disposed in either case.
                bool bool_hasgroup = isgrouping();
                tablegroups obj_tablegroups = obj_table.gettablegroups;
                if (bool_hasgroup)
                {
                    add_tablegroups(ref obj_reportparameters, ref obj_versionparameters, ref obj_tablegroups, ref obj_pageconfig, num_groupindex); 
                }
                if (obj_tablegroups != null) { obj_tablegroups.Dispose(); } obj_tablegroups = null;
            }

            //++++++++ Footer section +++++++
            if (int_aggrcount>0)
            {
                footer obj_footer = obj_table.getfooter;
                // The grand footer passes "footer" as the parameter id and an empty grouping
                // expression, so no column matches the id and each visible column shows only its
                // configured aggregates.
                add_tablefooter("footer", "footer", "", ref obj_footer, ref obj_reportparameters, ref obj_versionparameters, "");
                obj_footer.Dispose(); obj_footer = null;
            }

            //++++++++ Details section +++++++
            if (obj_reportparameters != null)
            {
                // Column widths are fetched before the detail cells are built; both loops skip the
                // same hidden rows, so there is one 2in column per detail cell.
                tablecolumns obj_tablecolumns = obj_table.gettablecolumns;
                details obj_details = obj_table.getdetails;
                add_tablecolumns(ref obj_tablecolumns, ref obj_reportparameters);
                add_tabledetails(ref obj_details, ref obj_versionparameters, ref obj_rdlc,ref obj_reportparameters);

                obj_tablecolumns.Dispose(); obj_tablecolumns = null;
                obj_details.Dispose(); obj_details = null;
                
            }           
        }

        /// <summary>
        /// Sets the width of the single matrix column from Matrix/Colcellwidth with an inch suffix,
        /// so "1.5" becomes "1.5in"; an empty value falls back to "1in".
        /// </summary>
        private void map_matrixcolwidth(ref matrix obj_matrix, string str_matcolcellwidth)
        {
            matrixcolumns obj_matrixcols = obj_matrix.getmatrixcolumns;
            matrixcolumn obj_matrixcol = obj_matrixcols.getmatrixcolumn;

            if (str_matcolcellwidth != "")
            {
                obj_matrixcol.width = str_matcolcellwidth + "in";
            }
            else
            {
                obj_matrixcol.width = "1in";
            }
            obj_matrixcol.Dispose(); obj_matrixcol = null;
            obj_matrixcols.Dispose();
        }


        /// <summary>
        /// Builds the matrix: column width, fixed position and size, optional row and column
        /// groupings, a blank corner cell and one data cell. Row and column groupings are added
        /// only when their subtotal sections in the layout hold at least one non-empty Parameter
        /// Id. The data cell and every subtotal cell share the single aggregate read from
        /// Matrix/Matrixcell.
        /// </summary>
        private void map_matrix(ref matrix obj_matrix, string str_dsname, ref DataSet obj_versionparameters)
        {
            rcgrouping obj_rcgrps;
            corner obj_corner;
            matrixrows obj_matrixrows;
            string str_aggrfield = string.Empty;
            string str_matcolcellwidth = "";
            bool bool_rowsubtotal = false;
            bool bool_colsubtotal = false;
            string str_aggregatetext = "";

            // getnodevalue returns "" when the node is missing, and map_matrixcolwidth then uses
            // its 1in default.
            getnodevalue(@"//Report/ReportData/Matrix/Colcellwidth", out str_matcolcellwidth);

            //Check for Row subtotal
            bool_rowsubtotal = ismatrixgroupingdata(@"//Report/ReportData/Matrix/Rowsubtotals/Rowsubtotal");

            //Check for Col subtotal
            bool_colsubtotal = ismatrixgroupingdata(@"//Report/ReportData/Matrix/Colsubtotals/Colsubtotal");
            map_matrixcolwidth(ref obj_matrix, str_matcolcellwidth);

            //Map Attributes
            matrixproperties obj_matrixproperties = obj_matrix.getmatrixproperties;
            obj_matrixproperties.datasetname = str_dsname;
            obj_matrixproperties.top = "0.75in";
            obj_matrixproperties.width = "5.75in";
            obj_matrixproperties.height = "1.17045in";
            obj_matrixproperties.left = "0.125in";
            obj_matrixproperties.Dispose();

            //++++++++++++++++++ Matrix grouping - Rows ++++++++++++++++++
            obj_matrix.addrcgrouping(out obj_rcgrps);
            // Reads the matrix cell aggregate in "function-parameterid" form, for example "Sum-p1"
            // with a precision of 2, which gives the cell expression
            // =Round(Sum(Fields!col.Value),2) and the label text "Sum" used in every subtotal
            // cell.
            get_aggregate_forchart(@"//Report/ReportData/Matrix/Matrixcell", out str_aggrfield, ref obj_versionparameters,out str_aggregatetext);
            
            if (bool_rowsubtotal)
            {
                // Row groups are named from the prefix "matrix1_row_categoryname_" plus their
                // position, e.g. matrix1_row_categoryname_0 for the first row grouping.
                add_matrixgrouping(ref obj_versionparameters, ref obj_rcgrps, "Row", "matrix1_row_categoryname_", @"//Report/ReportData/Matrix/Rowsubtotals/Rowsubtotal", str_aggregatetext);
            }

            //+++++++++++++++++++ Matrix grouping - Cols +++++++++++++++++++
            if (bool_colsubtotal)
            {
                // Column groups use the prefix "matrix1_col_categoryname" without a trailing
                // underscore, giving names such as matrix1_col_categoryname0.
                add_matrixgrouping(ref obj_versionparameters, ref obj_rcgrps, "Column", "matrix1_col_categoryname", @"//Report/ReportData/Matrix/Colsubtotals/Colsubtotal", str_aggregatetext);
            }

            //+++++++++++++++++++ Matrix column ++++++++++++++++++
            
            obj_matrix.addcorner(out obj_corner);
            // The corner is added before the rows; the corner holds an empty styled textbox, and
            // the row holds the single aggregate cell.
            add_matrixcorner(ref obj_corner,ref obj_matrix);
            obj_matrix.addmatrixrows(out obj_matrixrows);
            add_matrixrows(ref obj_matrixrows, str_aggrfield);
            
            if (obj_rcgrps != null) obj_rcgrps.Dispose(); obj_rcgrps = null;
            if (obj_corner != null) obj_corner.Dispose(); obj_corner = null;
            if (obj_matrixrows != null) obj_matrixrows.Dispose(); obj_matrixrows = null;
            
        }

        /// <summary>
        /// Chooses which layout axis nodes feed the category, data and series parts of the chart,
        /// using the code held in the chart's Name attribute. The defaults are category Xaxis and
        /// data Datapoint. A code that contains "B" moves the category to Yaxis. A code that
        /// contains "MS" turns on multiple series, taking the series from Xaxis when "B" is present
        /// and from Yaxis otherwise; for example "MSB" yields category Yaxis, series Xaxis and
        /// multiseries true.
        /// </summary>
        void map_chartgetaxisparam(string str_type,out string str_categorygrouping, out string str_dataaxis, out string str_seriesgrouping, out bool bool_multiseries)
        {
            bool_multiseries=false;
            str_dataaxis = "Datapoint";
            str_categorygrouping = "Xaxis";
            str_seriesgrouping = "";
            if (str_type.IndexOf("B") != -1)
            {
                str_dataaxis = "Datapoint";
                str_categorygrouping = "Yaxis";
            }

            if (str_type.IndexOf("MS", 0) > -1)
            {
                if (str_type.IndexOf("B") != -1)
                {
                    str_seriesgrouping = "Xaxis";
                }
                else
                {
                    str_seriesgrouping = "Yaxis";
                }
                bool_multiseries=true;
            }            
        }


        /// <summary>
        /// maps chart element from fendetec schema to rdlc chart
        /// </summary>
        /// <param name="obj_chart"></param>
        /// <param name="str_dsname"></param>
        /// <param name="obj_colsds"></param>
        private void map_chart(ref chart obj_chart, string str_dsname, ref DataSet obj_colsds,ref Fendetec.Global.pageconfig obj_pageconfig)
        {
            // Maps the single chart in the layout onto the RDLC chart. The steps are: size and
            // style, type, subtype and palette, title fonts, legend, plot area, series and
            // category groupings, data values, 3D settings, and finally the two axes. Axis roles
            // come from map_chartgetaxisparam, which reads the chart's Name attribute rather than
            // Charttype. obj_colsds is the version parameters DataSet, used to resolve parameter
            // ids into field and display names.
            string str_charttitle = "";
            string str_chartimgid = "";

            string[] it_aggregate;

            string str_palette = "";
            string str_graphtype = "";
            string str_graph = "";
            string str_backgroundcolor = "";
            string str_chartheight = "";
            string str_chartwidth = "";
            string str_pointwidth = "";

            string str_rangemin = "";
            string str_rangemax = "";
            string str_name = "";
            it_aggregate = null;

            getnodevalue(@"//Report/ReportData/Charts/Chart/Palette", out str_palette);
            getnodevalue(@"//Report/ReportData/Charts/Chart/Charttype", out str_graphtype);
            getnodevalue(@"//Report/ReportData/Charts/Chart/Chartsubtype", out str_graph);
            getnodevalue(@"//Report/ReportData/Charts/Chart/Backgroundcolor", out str_backgroundcolor);
            getnodevalue(@"//Report/ReportData/Charts/Chart/Chartheight", out str_chartheight);
            getnodevalue(@"//Report/ReportData/Charts/Chart/Chartwidth", out str_chartwidth);
            getnodevalue(@"//Report/ReportData/Charts/Chart/Pointwidth", out str_pointwidth);
            getnodevalue(@"//Report/ReportData/Charts/Chart/Range/Min", out str_rangemin);
            getnodevalue(@"//Report/ReportData/Charts/Chart/Range/Max", out str_rangemax);
            // The Name attribute drives the axis roles below; it is read from the first Chart node
            // only.
            getnodeattributevalue("//Report/ReportData/Charts/Chart", "Name", out str_name);

            // Sizes are stored as bare numbers and get an inch suffix; an empty value leaves the
            // chart's own size untouched.
            if (str_chartheight != "")
            {
                obj_chart.Height = str_chartheight + "in";
                
            } if (str_chartwidth != "")
            {
                obj_chart.Width = str_chartwidth + "in";
            }

            style obj_chartstyle = obj_chart.getstyle;
            if ( str_backgroundcolor != "")
            {
                map_style(ref obj_chartstyle, "Backgroundcolor", str_backgroundcolor);
            }
            
            obj_chartstyle.Dispose(); obj_chartstyle = null;
            // Type, point width, subtype and palette are copied only when present, so empty nodes
            // keep whatever the chart object already holds.
            if (str_graphtype != "")
            {
                obj_chart.Type = str_graphtype;                
            }
            if (str_pointwidth != "")
            {
                obj_chart.PointWidth = str_pointwidth;
            }

            obj_chart.Top = "0.1in";

            if (str_graph != "")
            {
                obj_chart.Subtype = str_graph;
                
            } if (str_palette != "")
            {
                obj_chart.Palette = str_palette;
                
            }

            obj_chart.DatasetName = str_dsname;
            title obj_charttitle = obj_chart.gettitle;
            // The title takes the Header font settings from Reporttype; each falls back to its
            // helper default (Normal, Arial, 10pt, 400, Black) when missing.
            style obj_titlestyle = obj_charttitle.getstyle;

            map_style(ref obj_titlestyle, "FontStyle", getfontstyle("HeaderFontStyle"));
            map_style(ref obj_titlestyle, "FontFamily", getfontfamily("HeaderFontFamily"));
            map_style(ref obj_titlestyle, "FontSize", getfontsize("HeaderFontSize"));
            map_style(ref obj_titlestyle, "FontWeight", getfontweight("HeaderFontWeight"));
            map_style(ref obj_titlestyle, "Color", getfontcolor("HeaderFontColor"));

            if (obj_titlestyle != null) { obj_titlestyle.Dispose(); } obj_titlestyle = null;
            if (obj_charttitle != null) { obj_charttitle.Dispose(); } obj_charttitle = null;

            //map legend
            legend obj_legend = obj_chart.legend;
            style obj_style = obj_chart.getstyle;
            plotarea obj_plotarea = obj_chart.plotarea;

            map_legend(ref obj_legend);
            map_chartstyle(ref obj_style);
            map_plotarea(ref obj_plotarea);

            obj_legend.Dispose(); obj_legend = null;
            obj_style.Dispose(); obj_style = null;
            obj_plotarea.Dispose(); obj_plotarea = null;

            //map y axis
            string str_aggraxis;
            string str_category;
            string str_seriesgrouping;
            bool bool_multiseries = false;

            // Only the Name attribute is passed here, so a Charttype value has no effect on which
            // axes supply the category, series and data.
            map_chartgetaxisparam(str_name, out str_category, out str_aggraxis, out str_seriesgrouping, out bool_multiseries);
            // A series grouping is added only for multiseries codes; the series axis name comes
            // from map_chartgetaxisparam.
            if(bool_multiseries){
                seriesgroupings obj_sgroupings= obj_chart.seriesgrouping;
                map_seriesgrouping(str_seriesgrouping, ref obj_sgroupings, ref obj_colsds);
                obj_sgroupings.Dispose(); obj_sgroupings=null;
            }
            
            categorygroupings obj_categorygroupings = obj_chart.categorygrouping;
            map_categorygrouping(str_category, ref obj_categorygroupings, ref obj_colsds);
            obj_categorygroupings.Dispose(); obj_categorygroupings = null;
            

            chartdata obj_chartdata = obj_chart.chartdata;
            map_chartdata(str_aggraxis, ref obj_chartdata, ref obj_colsds);
            obj_chartdata.Dispose(); obj_chartdata = null;
            
            threedproperties obj_threedproperties = obj_chart.threedproperties;
            map_3dproperties(ref obj_threedproperties);
            obj_threedproperties.Dispose(); obj_threedproperties = null;

            // The data axis parameter holds "function-parameterid", e.g. "Sum-p1"; the part after
            // the dash is looked up to get the display name used as the value axis title. When the
            // node is empty, the title stays empty.
            getnodevalue(@"//Report/ReportData/Charts/Chart/" + str_aggraxis+"/Parameter", out str_chartimgid);

            if (str_chartimgid != "")
            {
                it_aggregate = str_chartimgid.Split(new char[] { '-' });
                get_columnname(it_aggregate[1].ToString(), out str_chartimgid,ref obj_colsds,ref obj_pageconfig); 
            }

            getnodevalue(@"//Report/ReportData/Charts/Chart/" + str_category+"/Parameter ", out str_charttitle);

            //map x axis
            get_columnname(str_charttitle, out str_charttitle, ref obj_colsds, ref obj_pageconfig);
            // The tag name is set before each XYAxis read: the category axis is mapped while the
            // tag is "CategoryAxis", and only after that is the tag switched to "ValueAxis" for
            // the second read.
            obj_chart.axistagname = "CategoryAxis";
            xyaxis obj_xyaxis = obj_chart.XYAxis;
            map_axis(ref obj_xyaxis, str_charttitle, str_category, "", "");
            obj_chart.axistagname = "ValueAxis";
            obj_xyaxis.Dispose(); obj_xyaxis = null;

            xyaxis obj_yaxis= obj_chart.XYAxis;
            // Only the value axis receives the Range Min and Max; the category axis gets empty
            // strings, so map_axis sets its Min to "0".
            map_axis(ref obj_yaxis, str_chartimgid, str_aggraxis, str_rangemin, str_rangemax);
            obj_yaxis.Dispose(); obj_yaxis = null;
        }

        /// <summary>
        /// Maps the legend from Legend/Position, Visible, Layout and border style. The legend is
        /// visible only when Visible is exactly "on"; position, layout and styling are applied only
        /// in that case, and the border style defaults to Solid.
        /// </summary>
        private void map_legend(ref legend obj_legend)
        {
            string str_pos = string.Empty;
            string str_visible = string.Empty;
            string str_layout = string.Empty;
            string str_legendborder = string.Empty;
            bool bool_legendvisible = false;


            getnodevalue(@"//Report/ReportData/Charts/Chart/Legend/Position", out str_pos);
            getnodevalue(@"//Report/ReportData/Charts/Chart/Legend/Visible", out str_visible);
            getnodevalue(@"//Report/ReportData/Charts/Chart/Legend/Layout", out str_layout);
            getnodevalue(@"//Report/ReportData/Charts/Chart/Legend/Getborderstyle ", out str_legendborder);

            if(str_legendborder=="")
            {
                str_legendborder="Solid";
            }            
            if (str_visible == "on")
            {
                bool_legendvisible = true;
            }
            else
            {
                bool_legendvisible = false;
            }

            obj_legend.visible = bool_legendvisible;

            if (bool_legendvisible)
            {
                if (str_pos != "")
                {
                    obj_legend.position = str_pos;
                }
                if (str_layout != "")
                {
                    obj_legend.layout = str_layout;
                }
                style obj_legendstyle = obj_legend.getstyle;
                map_style(ref obj_legendstyle, "BorderStyle", str_legendborder);

                // Legend text uses the Data font settings from Reporttype, each with its helper
                // default.
                map_style(ref obj_legendstyle, "FontStyle", getfontstyle("DataFontStyle"));
                map_style(ref obj_legendstyle, "FontFamily", getfontfamily("DataFontFamily"));
                map_style(ref obj_legendstyle, "FontSize", getfontsize("DataFontSize"));
                map_style(ref obj_legendstyle, "FontWeight", getfontweight("DataFontWeight"));
                map_style(ref obj_legendstyle, "Color", getfontcolor("DataFontColor"));

                obj_legendstyle.Dispose(); obj_legendstyle = null;
            }
        }


        private void map_chartstyle(ref style obj_style)
        {
            string str_backgroundcolor = string.Empty;
            getnodevalue(@"//Report/ReportData/Charts/Chart/Backgroundcolor", out str_backgroundcolor);
            map_style(ref obj_style, "BackgroundColor", str_backgroundcolor);
        }

        /// <summary>
        /// Gives the plot area a solid border and copies the Plotarea background color only when
        /// one is set.
        /// </summary>
        private void map_plotarea(ref plotarea obj_plotarea)
        {
            string str_backgroundcolor = string.Empty;
            getnodevalue(@"//Report/ReportData/Charts/Chart/Plotarea/Backgroundcolor", out  str_backgroundcolor);

            style obj_style = obj_plotarea.getstyle;
            if (str_backgroundcolor  != "" && str_backgroundcolor  != null)
            {
                map_style(ref obj_style, "Backgroundcolor", str_backgroundcolor);
            }

            map_style(ref obj_style, "BorderStyle", "Solid");

            obj_style.Dispose(); obj_style = null;
        }
               

        /// <summary>
        /// Builds the series grouping from the parameter named under the chart's series axis node.
        /// Its sort direction comes from the Groupings entry with the same parameter id; a missing
        /// entry yields "", which getsortingvalue turns into Ascending. A Groupdateby code on the
        /// axis selects a date-part expression through group_getfieldnameforchart. Without one,
        /// group_getfieldname looks for a Groupdate under the matching Groupings entry.
        /// </summary>
        private void map_seriesgrouping(string str_seriesgrouping, ref seriesgroupings obj_sgroupings, ref DataSet obj_versionparameters)
        {                     
            string str_seriescol = string.Empty;
            string str_seriesname = string.Empty;
            string str_groupparameter = "";
            string str_rdlcfieldname = "";
            string str_configid = @"//Report/ReportData/Groupings/Grouping";
            string str_sorting = "Ascending";
            string str_dategroup= "";

            int int_datatype = 2;

            getnodevalue(@"//Report/ReportData/Charts/Chart/"+str_seriesgrouping+"/Parameter ", out str_seriescol);
            getnodevalue(@"//Report/ReportData/Groupings/Grouping[Parameter[@Id='" + str_seriescol + "']]/Sort", out str_sorting);
            getnodevalue(@"//Report/ReportData/Charts/Chart/" + str_seriesgrouping + "/Groupdateby ", out str_dategroup);
            
            str_sorting = getsortingvalue(str_sorting);
           
            // Resolves the parameter to its underscore field name and data type; an unknown id
            // gives an empty name and type 2.
            get_columnid(str_seriescol, out str_seriesname,ref obj_versionparameters, out int_datatype);

            if (str_dategroup == "" || str_dategroup == null)
            {
                str_groupparameter = group_getfieldname(str_seriescol, str_seriesname, out str_rdlcfieldname, int_datatype, str_configid);
            }
            else
            {                
                str_groupparameter = group_getfieldnameforchart(str_seriescol, str_seriesname, out str_rdlcfieldname, int_datatype, str_configid,str_dategroup);               
            }
            map_seriesgrpingexpns(ref obj_sgroupings, str_seriesname, str_groupparameter, str_rdlcfieldname, str_sorting);

        }
        /// <summary>
        /// maps the Series grouping to the rdlc series group 
        /// </summary>
        /// <param name="obj_cgroup"></param>
        /// <param name="str_elementid"></param>
        /// <param name="str_groupingparm"></param>
        /// <param name="str_rdlcfieldname"></param>
        /// <param name="str_sortdirection"></param>
        private void map_seriesgrpingexpns(ref seriesgroupings obj_sgroupings, string str_elementid, string str_groupingparm, string str_rdlcfieldname, string str_sortdirection)
        {
            // Writes one series grouping named "Sgrouping1". The grouping label is the field name,
            // the dynamic series label is the grouping expression, and the sort uses the plain
            // field expression. For a date field order_date with Groupdateby "4", it groups by
            // =Year(Fields!order_date.Value) and sorts by =Fields!order_date.Value.
            seriesgrouping obj_sgrouping=obj_sgroupings.getsgrpng;
            dynamicseries obj_dseries = obj_sgrouping.getdseries;
            grouping obj_grp = obj_dseries.getgrouping;
            obj_grp.label = str_elementid;
            obj_grp.name = "Sgrouping1";

            groupingexprns obj_grpexp = obj_grp.getgrpngexprsns;
            obj_grpexp.GroupExpression = str_groupingparm;
            obj_grpexp.Dispose();

            obj_grp.Dispose();

            sorting obj_sorting = obj_dseries.getsorting;
            sortby obj_sortby = obj_sorting.getsortby;
            obj_sortby.sortexpression = str_rdlcfieldname;
            obj_sortby.direction = str_sortdirection;
            obj_sortby.Dispose();
            obj_sorting.Dispose();

            obj_dseries.Label = str_groupingparm;
            obj_dseries.Dispose();

            obj_sgrouping.Dispose();
        }

        /// <summary>
        /// Builds the category grouping in the same way as the series grouping, from the parameter
        /// under the given axis node and its Groupings sort entry, with an optional Groupdateby
        /// date code.
        /// </summary>
        private void map_categorygrouping(string str_columnaxis, ref categorygroupings obj_cgroupings, ref DataSet obj_versionparameters){
            string str_xaxiscol = string.Empty;
            string str_xaxisname = string.Empty;
            string str_groupparameter = string.Empty;
            string str_img = string.Empty;
            string str_configid = @"//Report/ReportData/Groupings/Grouping";
            string str_sorting = "Ascending";
            string str_dategroup="";

            int int_datatype = 2;

            getnodevalue(@"//Report/ReportData/Charts/Chart/Chartimgid", out str_img);

            getnodevalue(@"//Report/ReportData/Charts/Chart/" + str_columnaxis + "/Parameter", out str_xaxiscol);
            getnodevalue(@"//Report/ReportData/Groupings/Grouping[Parameter[@Id='" + str_xaxiscol + "']]/Sort", out str_sorting);
            getnodevalue(@"//Report/ReportData/Charts/Chart/"+str_columnaxis+"/Groupdateby ", out str_dategroup);
     
            str_sorting = getsortingvalue(str_sorting);
           
            get_columnid(str_xaxiscol, out str_xaxisname, ref obj_versionparameters, out int_datatype);

            if (str_dategroup == "" || str_dategroup == null)
            {
              // str_xaxisname is both an input and the out argument: the field name is passed in
              // by value first, and after the call the variable holds the sort expression
              // =Fields!name.Value.
              str_groupparameter = group_getfieldname(str_xaxiscol, str_xaxisname, out str_xaxisname, int_datatype, str_configid);               
            }
            else
            {               
               str_groupparameter =  group_getfieldnameforchart(str_xaxiscol, str_xaxisname, out str_xaxisname, int_datatype, str_configid,str_dategroup);
            }
            
            map_dynamiccategories(ref obj_cgroupings, str_groupparameter, str_xaxisname, str_sorting);
        }

        /// <summary>
        /// Writes one category grouping named "Cgrouping1"; the grouping expression is also used as
        /// the dynamic category label, and the sort uses the plain field expression.
        /// </summary>
        private void map_dynamiccategories(ref categorygroupings obj_cgroupings, string str_groupingparm, string str_rdlcfieldname, string str_sortdirection)
        {
            categorygrouping obj_cgroup= obj_cgroupings.getcatgrpng;
            dynamiccategories obj_dcategory = obj_cgroup.getdcategory;
            grouping obj_grp = obj_dcategory.getgrouping;
            obj_grp.name = "Cgrouping1";
            groupingexprns obj_grpexp = obj_grp.getgrpngexprsns;
            obj_grpexp.GroupExpression = str_groupingparm;
            obj_grpexp.Dispose();

            obj_grp.Dispose();

            sorting obj_sorting = obj_dcategory.getsorting;
            sortby obj_sortby = obj_sorting.getsortby;
            obj_sortby.sortexpression = str_rdlcfieldname;
            obj_sortby.direction = str_sortdirection;
            obj_sortby.Dispose();
            obj_sorting.Dispose();

            obj_dcategory.Label = str_groupingparm;
            obj_dcategory.Dispose();

            obj_cgroup.Dispose();
        }


        /// <summary>
        /// Configures one chart axis: title caption and fonts, optional major and minor gridlines,
        /// range, border, title color, outside tick marks and visibility.
        /// </summary>
        private void map_axis(ref xyaxis obj_xyaxis, string str_title, string str_axis, string str_minrangevalue, string str_maxrangevalue)
        {

            string str_titlecolor="";
            string str_majorgridcolor = "";
            string str_minorgridcolor = "";
            
            // Gridline settings are read only for the axis names "Xaxis" and "Yaxis". The value
            // axis is passed the data axis name ("Datapoint" from map_chartgetaxisparam), which
            // matches neither branch, so its gridlines stay off.
            if (str_axis == "Xaxis")
            {
                getnodevalue(@"//Report/ReportData/Charts/Chart/Xaxis/Majorgridline", out str_majorgridcolor);
                getnodevalue(@"//Report/ReportData/Charts/Chart/Xaxis/Minorgridline", out str_minorgridcolor);
            }
            else if (str_axis == "Yaxis")
            {
                getnodevalue(@"//Report/ReportData/Charts/Chart/Yaxis/Majorgridline", out str_majorgridcolor);
                getnodevalue(@"//Report/ReportData/Charts/Chart/Yaxis/Minorgridline", out str_minorgridcolor);
            }
            // The title color is always read from the Xaxis node and is applied to whichever axis
            // is being mapped.
            getnodevalue(@"//Report/ReportData/Charts/Chart/Xaxis/Titlecolor", out str_titlecolor);

            axis obj_axis = obj_xyaxis.getAxis;

            //set title
            title obj_title=obj_axis.gettitle;
            obj_title.caption = str_title;
            // The style is taken from the title before the title object is disposed; the font
            // settings are then written to it.
            style obj_stylew = obj_title.getstyle;
            obj_title.Dispose();
            
            map_style(ref obj_stylew, "FontStyle", getfontstyle("DataFontStyle"));
            map_style(ref obj_stylew, "FontFamily", getfontfamily("DataFontFamily"));
            map_style(ref obj_stylew, "FontSize", getfontsize("DataFontSize"));
            map_style(ref obj_stylew, "FontWeight", getfontweight("DataFontWeight"));
            map_style(ref obj_stylew, "Color", getfontcolor("DataFontColor"));
           
            

            // Gridlines are shown only when the setting is exactly "on".
            if (str_majorgridcolor == "on")
            {
                //set major gridlines
                majorgridlines obj_majgglines = obj_axis.getmjrgridlines;
                obj_majgglines.Showgridlines = true;
                obj_majgglines.Dispose();
            }
            

            if (str_minorgridcolor == "on")
            {
                //set minor gridlines
                minorgridlines obj_mingglines = obj_axis.getmnrgridlines;
                obj_mingglines.Showgridlines = true;
                obj_mingglines.Dispose();
            }
            

            // An empty Min becomes "0", so every axis starts at zero unless a minimum is given; an
            // empty Max leaves the maximum unset.
            if (str_minrangevalue != "")
            {
                obj_axis.Min = str_minrangevalue;
            }
            else
            {
                obj_axis.Min = "0";
            }

            if (str_maxrangevalue != "")
            {
                obj_axis.Max = str_maxrangevalue;
            }
            map_style(ref obj_stylew, "BorderStyle", "Solid");
            map_style(ref obj_stylew, "BorderStyle", "Solid");

            map_style(ref obj_stylew, "FontStyle", getfontstyle("DataFontStyle"));
            map_style(ref obj_stylew, "FontFamily", getfontfamily("DataFontFamily"));
            map_style(ref obj_stylew, "FontSize", getfontsize("DataFontSize"));
            map_style(ref obj_stylew, "FontWeight", getfontweight("DataFontWeight"));
            map_style(ref obj_stylew, "Color", getfontcolor("DataFontColor"));

            // When a title color is configured, it overrides the data font color written just
            // above.
            if (str_titlecolor != "")
            {
                map_style(ref obj_stylew, "Color", str_titlecolor);
            }

            if (obj_stylew != null) { obj_stylew.Dispose(); } obj_stylew = null;
            
            obj_axis.MajorTickMarks = "Outside";
            
            obj_axis.visible = true;
            obj_axis.Dispose(); obj_axis = null;
         }

        /// <summary>
        /// Copies the 3D settings only when Threedproperties/Enabled is exactly "on"; otherwise the
        /// 3D object is left untouched.
        /// </summary>
        private void map_3dproperties(ref threedproperties obj_3dprop)
        {
            bool bool_3denabled = false;
            string str_3den = string.Empty;
            string str_rotation = "0";
            string str_inclination = "0";
            string str_perspective = string.Empty;
            string str_wallthickness = string.Empty;
            string str_shading=string.Empty;
            string str_drawingstyle = string.Empty;

            getnodevalue(@"//Report/ReportData/Charts/Chart/Threedproperties/Enabled", out str_3den);
            // getnodevalue always assigns its out value, so a missing node gives "" rather than
            // the initial "0".
            getnodevalue(@"//Report/ReportData/Charts/Chart/Threedproperties/Hrotation", out str_rotation);
            getnodevalue(@"//Report/ReportData/Charts/Chart/Threedproperties/Vrotation", out str_inclination);
            getnodevalue(@"//Report/ReportData/Charts/Chart/Threedproperties/Perspective", out str_perspective);
            getnodevalue(@"//Report/ReportData/Charts/Chart/Threedproperties/Wallthickness", out str_wallthickness);
            getnodevalue(@"//Report/ReportData/Charts/Chart/Threedproperties/Shading", out str_shading);
            getnodevalue(@"//Report/ReportData/Charts/Chart/Threedproperties/Drawingstyle", out str_drawingstyle);

            if (str_3den == "on")
            {
                bool_3denabled = true;
            }
            else
            {
                bool_3denabled = false;
            }

            if (bool_3denabled)
            {
                obj_3dprop.enabled = true;
                
                obj_3dprop.rotation = str_rotation; 
                obj_3dprop.inclination = str_inclination;                
                obj_3dprop.perspective = str_perspective; 
                obj_3dprop.wallthickness = str_wallthickness;

                if (str_shading != "")
                {
                    obj_3dprop.shading = str_shading;
                }

                // Only the value "Cylinder" is passed on as the drawing style; any other value
                // keeps the chart's own style.
                if (str_drawingstyle != "" && str_drawingstyle == "Cylinder")
                {
                    obj_3dprop.drawingstyle = str_drawingstyle; 
                }
            }
        }

        /// <summary>
        /// Fills the chart with one series holding one data point. The value and the data label are
        /// both the rounded aggregate built from the data axis parameter, e.g.
        /// =Round(Sum(Fields!col.Value),2). The label is visible, placed on top, and the marker
        /// gets a fixed size.
        /// </summary>
        private void map_chartdata(string str_aggraxis, ref chartdata obj_chartdata, ref DataSet obj_versionparameters)
        {
            string str_parameter = string.Empty;
            string str_aggregatetext = "";
            get_aggregate_forchart(@"//Report/ReportData/Charts/Chart/"+str_aggraxis+"/Parameter", out str_parameter, ref obj_versionparameters,out str_aggregatetext);
            chartseries obj_chartseries = obj_chartdata.getchartseries;
            DataPoints obj_datapoints = obj_chartseries.getdatapoints;
            
            datapoint obj_datapoint = obj_datapoints.getdatapoint;

            datavalues obj_datavalue=obj_datapoint.getdatavalues;

            datavalue obj_value=obj_datavalue.getdatavalue;
            obj_value.Value=str_parameter;
            obj_value.Dispose();

            obj_datavalue.Dispose();

            marker obj_marker = obj_datapoint.getmarker;
            obj_marker.Size = "4.3in";
            obj_marker.Dispose();

            datalabel obj_datalabel = obj_datapoint.getdatalabel;
            
            obj_datalabel.visible = true;
            obj_datalabel.value = str_parameter;
            obj_datalabel.position = "Top";
            obj_datalabel.Dispose();

            obj_datapoint.Dispose();
            obj_datapoints.Dispose();
            obj_chartseries.Dispose();
        }


        #endregion

        #region Getting fieldnames for tables and charts
        /// <summary>
        /// Returns the grouping expression for a field and sets str_rdlcfieldname to the plain sort
        /// expression. For date fields (type 4), the first Groupings entry whose Parameter Id
        /// matches str_parameterid may give a Groupdate code that picks a date-part expression.
        /// Every other case falls back to getrdlcfieldvalue. For example, order_date with code "4"
        /// returns =Year(Fields!order_date.Value), and the sort expression is
        /// =Fields!order_date.Value.
        /// </summary>
        private string group_getfieldname(string str_parameterid, string str_fieldname, out string str_rdlcfieldname, int int_datatype, string str_node)
        {
            str_rdlcfieldname = "";
            string str_grouping = "";
            XmlNodeList obj_nodelist;
            XmlNodeList obj_nodelistate;
            string str_parameterate = "";


            // With str_node "//Report/ReportData/Groupings/Grouping" and id "p1", this selects
            // //Report/ReportData/Groupings/Grouping[Parameter[@Id='p1']].
            obj_nodelist = obj_rptxmldoc.SelectNodes(str_node + "[Parameter[@Id='" + str_parameterid + "']]");

            if (int_datatype == 4 && (obj_nodelist.Count > 0))
            {
                obj_nodelistate = obj_nodelist[0].SelectNodes("Groupdate");
                if (obj_nodelistate.Count > 0)
                {
                    str_parameterate = obj_nodelistate[0].InnerText;
                    // Codes 0, 2, 4, 7 and 8 give weekday name, month name plus year, year, month
                    // name and day of month; any other code leaves the grouping empty, so the
                    // fallback below is used.
                    if (str_parameterate == "0")
                    {
                        str_grouping = "=WeekdayName(WeekDay(Fields!" + str_fieldname + ".Value))";
                    }
                    else if (str_parameterate == "2")
                    {
                        str_grouping = "=MonthName(Month(Fields!" + str_fieldname + ".Value)) &\" \"& Year(Fields!" + str_fieldname + ".Value) ";
                    }
                    else if (str_parameterate == "4")
                    {
                        str_grouping = "=Year(Fields!" + str_fieldname + ".Value)";
                    }
                    else if (str_parameterate == "7")
                    {
                        str_grouping = "=MonthName(Month(Fields!" + str_fieldname + ".Value))";
                    }
                    else if (str_parameterate == "8")
                    {
                        str_grouping = "=Day(Fields!" + str_fieldname + ".Value)";
                    }
                }

                obj_nodelistate = null;
            }

            obj_nodelist = null;

            // The fallback gives a long-date expression for date fields and the plain field
            // reference for everything else.
            if (str_grouping == "")
            {
                str_grouping = getrdlcfieldvalue(str_fieldname, int_datatype);
            }
            // Sorting always uses the raw field value, so month-name groups are still ordered by
            // the underlying date, not alphabetically.
            str_rdlcfieldname = "=Fields!" + str_fieldname + ".Value";
            return str_grouping;
        }

        /// <summary>
        /// Same code table as group_getfieldname, but the date code comes straight from the caller
        /// instead of a Groupings lookup; an empty or unknown code falls back to getrdlcfieldvalue.
        /// </summary>
        private string group_getfieldnameforchart(string str_parameterid, string str_fieldname, out string str_rdlcfieldname, int int_datatype, string str_node,string str_groupdate)
        {
            str_rdlcfieldname = "";
            string str_grouping = "";

            if (str_groupdate == "0")
            {
                str_grouping = "=WeekdayName(WeekDay(Fields!" + str_fieldname + ".Value))";
            }
            else if (str_groupdate == "2")
            {
                str_grouping = "=MonthName(Month(Fields!" + str_fieldname + ".Value)) &\" \"& Year(Fields!" + str_fieldname + ".Value) ";
            }
            else if (str_groupdate == "4")
            {
                str_grouping = "=Year(Fields!" + str_fieldname + ".Value)";
            }
            else if (str_groupdate == "7")
            {
                str_grouping = "=MonthName(Month(Fields!" + str_fieldname + ".Value))";
            }
            else if (str_groupdate == "8")
            {
                str_grouping = "=Day(Fields!" + str_fieldname + ".Value)";
            }

            if (str_grouping == "")
            {
                str_grouping = getrdlcfieldvalue(str_fieldname, int_datatype);
            }
            str_rdlcfieldname = "=Fields!" + str_fieldname + ".Value";
            return str_grouping;
        }

        /// <summary>
        /// For type 4 it returns an expression that shows an empty string when the value is nothing
        /// and a long date otherwise; every other type gets =Fields!name.Value.
        /// </summary>
        private string getrdlcfieldvalue(string str_fieldname, int int_datatype)
     {
            string str_grouping = "";
     
            if (int_datatype == 4)
     {
                str_grouping = "=IIf(IsNothing(Fields!" + str_fieldname + ".Value), \"\", FormatDateTime(Fields!" + str_fieldname + ".Value,DateFormat.LongDate))";
     }
     else
     {
                str_grouping = "=Fields!" + str_fieldname + ".Value";
     }
            return str_grouping;
     }

 /// <summary>
 /// Maps the layout's "asc" and "desc" to RDLC sort directions; matching is exact and
 /// case-sensitive, and anything else, including "", yields Ascending.
 /// </summary>
 private string getsortingvalue(string str_direction)
 {
            string str_sorting = "Ascending";

            if (str_direction == "asc")
     {
                str_sorting = "Ascending";
     }
            else if (str_direction == "desc")
     {
                str_sorting = "Descending";
     }
            return str_sorting;
     }

     #endregion

        #region Table RDLC Sections

        /// <summary>
        /// Adds one table group per Groupings entry with a non-empty Parameter Id, in document
        /// order, named Table_Grouping_0, Table_Grouping_1 and so on. Each group gets a header cell
        /// spanning int_columnspan columns, a group expression with its sort, and a footer row of
        /// aggregates. The header caption accumulates across groups, so each nested header repeats
        /// the labels of the groups before it.
        /// </summary>
        private void add_tablegroups(ref DataSet obj_reportparameters,ref DataSet obj_versionparameters, ref tablegroups obj_tablegroups,ref Fendetec.Global.pageconfig obj_pageconfig,int int_columnspan)
        {
            string str_groupparameter = "";
            string str_rdlcfieldname = "";
            
            string str_columnname = "";
            string str_sorting = "Ascending";
            string str_coldisplayname = "";
            string str_cellbgcolor = "";
            string str_groupingtxt = "";
            string str_configid = @"//Report/ReportData/Groupings/Grouping";
            string str_groupexpression = "";
            string str_fieldvalue = "";
            string str_hdrbgcolor = "";
            int int_datatype = 2;
            tablegroup obj_tablegroup;
            
            //check whether grouping element is empty or not 
            XmlNodeList objsortingnodelist = obj_rptxmldoc.SelectNodes(@"//Report/ReportData/Groupings/Grouping[Parameter[@Id!='']]");
            
            if (objsortingnodelist.Count > 0)
            {
                for(int num_index=0; num_index<objsortingnodelist.Count;num_index++){

                    XmlNodeList objnl = objsortingnodelist[num_index].SelectNodes("Sort");
                    // The sort direction is reset for each grouping, but the cell and header
                    // colors are not: a grouping without Cellbgcolor or Cellhdrbgcolor keeps the
                    // previous grouping's value.
                    str_sorting = "Ascending";
                    if (objnl.Count > 0)
                    {
                        str_sorting = getsortingvalue(objnl.Item(0).InnerText);
                    }
                    objnl = null;

                    XmlNodeList objnlcb = objsortingnodelist[num_index].SelectNodes("Cellbgcolor");
                    if (objnlcb.Count > 0)
                    {
                        str_cellbgcolor = objnlcb.Item(0).InnerText;
                    }
                    objnlcb = null;

                    XmlNodeList objnlhdrbg = objsortingnodelist[num_index].SelectNodes("Cellhdrbgcolor");
                    if (objnlhdrbg.Count > 0)
                    {
                        str_hdrbgcolor = objnlhdrbg.Item(0).InnerText;
                    }
                    objnlhdrbg = null;

                    XmlNodeList objnl1 = objsortingnodelist[num_index].SelectNodes("Parameter/@Id");
                    if (objnl1.Count > 0)
                    {
                        str_fieldvalue = objnl1[0].InnerText;
                        
                        get_columnid(str_fieldvalue, out str_columnname, ref obj_versionparameters, out int_datatype);
                        
                        get_columnname(str_fieldvalue, out str_coldisplayname, ref obj_versionparameters,ref obj_pageconfig);

                        // When the parameter has no display name, the raw parameter id is shown in
                        // the caption.
                        if (str_coldisplayname == "" || str_coldisplayname == null)
                        {
                            str_coldisplayname = str_fieldvalue;
                        }

                        // A grouping is added only when its parameter is found in the version
                        // parameters; otherwise it is skipped, but its index still advances.
                        if (str_columnname != "")
                        {
                            str_groupparameter=group_getfieldname(str_fieldvalue, str_columnname, out str_rdlcfieldname, int_datatype, str_configid);                            
                            
                            obj_tablegroups.addtablegroup("Table_Grouping_" + num_index, out obj_tablegroup);
                            
                           if (str_groupingtxt != "")
                            {
                                str_groupingtxt = str_groupingtxt + " & ";
                            }

                            // Removing every "=" turns, e.g., "=Fields!Region.Value" into
                            // "Fields!Region.Value". The caption then becomes "\" Region: \" &
                            // Fields!Region.Value ", and a following City grouping appends " & \"
                            // City: \" & Fields!City.Value ".
                            str_groupexpression = str_groupparameter.Replace("=", "");
                            str_groupingtxt = str_groupingtxt + "\" " + str_coldisplayname + ": \" & " + str_groupexpression + " ";

                            header obj_header = obj_tablegroup.getheader;                           
                            add_tablegroupheader(str_columnname, str_groupingtxt, ref obj_header, num_index, int_columnspan, str_hdrbgcolor, str_groupexpression);
                            obj_header.Dispose(); obj_header = null;

                            add_tablegroup(ref obj_tablegroup, str_groupparameter, str_rdlcfieldname, str_sorting, num_index);

                            footer obj_footer = obj_tablegroup.getfooter;                            
                            // The group footer passes the grouping's parameter id, so the footer
                            // cell for that same column receives the group expression; the element
                            // id "columnname_index" keeps footer textbox names distinct between
                            // groups.
                            add_tablefooter(str_fieldvalue, str_columnname + "_"+num_index, str_groupexpression, ref obj_footer, ref obj_reportparameters, ref obj_versionparameters, str_cellbgcolor); 
                            obj_footer.Dispose(); obj_footer = null;

                            obj_tablegroup.Dispose(); obj_tablegroup = null;
                        }                       
                    }
                    objnl1 = null;
                }
                
            }
            objsortingnodelist = null;
            obj_tablegroups = null;
        }

        /// <summary>
        /// Writes one 0.25in header row holding a single cell that spans the given number of
        /// columns. The caption is the accumulated grouping text prefixed with "=", making it an
        /// expression, and the header repeats on new pages. The textbox is named parameter_index_0
        /// plus a trailing underscore.
        /// </summary>
        private void add_tablegroupheader(string str_parameterid, string str_coldisplayname, ref header obj_header, int int_index, int int_colspan, string str_hdrbgcolor, string str_groupingparm)
        {
            obj_header.RepeatOnNewpage = true;
            tablerows obj_rows = obj_header.gettablerows;
            int int_ind = 0;
            tablerow obj_tablerow=obj_rows.addtablerow;
            obj_tablerow.Height="0.25in";
            assigngroupheadertablerows(ref obj_tablerow, "0.25in", str_parameterid + "_" + int_index + "_" + int_ind, "=" + str_coldisplayname, int_colspan, str_hdrbgcolor, str_groupingparm);
            obj_tablerow.Dispose(); obj_tablerow = null;
            obj_rows.Dispose(); obj_rows = null;
        }


        /// <summary>
        /// Sets the group name to match the Table_Grouping_ index used when the group was created,
        /// then writes the group expression and sorts by the plain field expression in the given
        /// direction.
        /// </summary>
        private void add_tablegroup(ref tablegroup obj_tablegroup, string str_groupingparm, string str_rdlcfieldname, string str_sorting, int int_i)
        {
            grouping obj_grp;
            obj_grp = obj_tablegroup.getgrouping;
            obj_grp.name = "Table_Grouping_" + int_i;
            groupingexprns obj_grpexp = obj_grp.getgrpngexprsns;
            obj_grpexp.GroupExpression = str_groupingparm;
            obj_grpexp.Dispose();
            obj_grp.Dispose();

            sorting obj_sorting = obj_tablegroup.getsorting;
            sortby obj_sortby = obj_sorting.getsortby;
            obj_sortby.sortexpression = str_rdlcfieldname;
            obj_sortby.direction = str_sorting;
            obj_sortby.Dispose();
            obj_sorting.Dispose();
        }

        /// <summary>
        /// Adds one 2in column for every parameter row whose column 5 is not 1; for example, five
        /// rows with two of them marked 1 give three columns.
        /// </summary>
        private void add_tablecolumns(ref tablecolumns obj_tablecolumns,ref DataSet obj_columnds)
        {
            int num_totalparm = 0;
            num_totalparm = obj_columnds.Tables[0].Rows.Count;
            for (int num_icolumn = 0; num_icolumn < num_totalparm; num_icolumn++)
            {                
                    if (Convert.ToInt32(obj_columnds.Tables[0].Rows[num_icolumn][5].ToString()) != 1)
                    {
                        tablecolumn obj_tablecolumn;
                        obj_tablecolumns.addtablecolumn(out obj_tablecolumn);
                        obj_tablecolumn.width = "2in";
                        obj_tablecolumn.Dispose(); obj_tablecolumn = null;
                    }                
            }
        }

        /// <summary>
        /// Writes one header cell per visible parameter, showing its display name or, failing that,
        /// its raw id. The header repeats on new pages and is fixed when it is not a group header.
        /// It returns the number of cells written, which map_table uses as the group header column
        /// span.
        /// </summary>
        private int add_tableheader(ref header obj_header,ref DataSet obj_versionparameters, ref DataSet obj_reportparameters,ref Fendetec.Global.pageconfig obj_pageconfig, bool bool_tablegroup, int int_index)
        {
            int num_totalparm = 0;            
            string str_txtboxname = "";
            string str_txt = "";
            string str_parameterid = "";
            int num_groupindex = 0;
            // Column headers always use a DarkGray background.
            string str_curbgcolor = "DarkGray";
            if (bool_tablegroup)
            {
                str_txtboxname = "txtbox_header_group_" + int_index + "_";
            }
            else
            {
                str_txtboxname = "txtbox_header_";
            }

            bool bool_pageheader = true;
            if (obj_reportparameters != null)
            {
                num_totalparm = obj_reportparameters.Tables[0].Rows.Count;
                for (int num_icolumn = 0; num_icolumn < num_totalparm; num_icolumn++)
                {
                    if (Convert.ToInt32(obj_reportparameters.Tables[0].Rows[num_icolumn][5].ToString()) != 1)
                    {
                        str_parameterid = obj_reportparameters.Tables[0].Rows[num_icolumn][0].ToString();

                       get_columnname(str_parameterid, out str_txt, ref obj_versionparameters,ref obj_pageconfig);
                        
                        if (str_txt == "" || str_txt == null)
                        {
                            str_txt = str_parameterid;
                        }

                        if (str_txt != "" && str_txt != null)
                        {
                            obj_header.RepeatOnNewpage = true;
                            if(!bool_tablegroup){
                                obj_header.fixedheader = true;
                            }
                            
                            tablerows obj_rows = obj_header.gettablerows;
                            textbox obj_textbox=null;
                            // Names join the prefix, an underscore and the row index, e.g.
                            // "txtbox_header__0"; hidden rows leave gaps in the numbering because
                            // the row index is used, not the cell count.
                            assigntablerows(ref obj_rows, "0.25in", str_txtboxname + "_" + num_icolumn, out obj_textbox);
                            add_tableheadertxtbox(ref obj_textbox, str_txtboxname + "_" + num_icolumn, str_txt, str_curbgcolor, "",bool_pageheader);
                            num_groupindex = num_groupindex + 1;
                            obj_textbox.Dispose(); obj_textbox= null;
                            
                            obj_rows.Dispose(); obj_rows= null;
                        }
                           
                    }
                }

            }
            return num_groupindex;
        }

       
        /// <summary>
        /// Writes one detail cell per visible parameter, named "textbox_details" plus the row
        /// index. It uses the underscore field name from the version parameters, or the raw
        /// parameter id when none is found.
        /// </summary>
        private void add_tabledetails(ref details obj_details, ref DataSet obj_versionparameters, ref rdlcreport obj_rdlc, ref DataSet obj_reportparameters)
        {
            int num_totalparm;
            string str_element = "";
            string str_parameter = "";            
            int int_datatype = 2;
           
            if (obj_reportparameters != null)
            {
                num_totalparm = obj_reportparameters.Tables[0].Rows.Count;
                for (int num_icolumn = 0; num_icolumn < num_totalparm; num_icolumn++)
                {
                    if (Convert.ToInt32(obj_reportparameters.Tables[0].Rows[num_icolumn][5].ToString()) != 1)
                    {
                        str_parameter = obj_reportparameters.Tables[0].Rows[num_icolumn][0].ToString();
                        get_columnid(str_parameter, out str_element, ref obj_versionparameters, out int_datatype);
                        // The fallback raw id is used as given, without the dot-to-underscore
                        // conversion.
                        if (str_element == null || str_element == "")
                        {
                            str_element = str_parameter;
                        }
                        if (str_element != "" && str_element != null)
                        {
                            textbox obj_textbox=null;
                            tablerows obj_rows = obj_details.gettablerows;
                            assigntablerows(ref obj_rows, "0.25in", "textbox_details" + num_icolumn, out obj_textbox);
                            obj_rows.Dispose(); obj_rows = null;                           
                            add_tabledetailstxtbox(ref obj_textbox, "textbox_details" + num_icolumn, str_element, str_parameter, int_datatype, ref obj_versionparameters);
                            obj_textbox.Dispose(); obj_textbox = null; 

                        }
                    }
                }
            }
        }


        /// <summary>
        /// Writes one footer cell per visible parameter, repeating on new pages, with the aggregate
        /// text from add_tablefootertxtbox. The cell whose column id equals str_parameterid is
        /// handed the grouping expression.
        /// </summary>
        private void add_tablefooter(string str_parameterid, string str_elementid, string str_groupingparm, ref footer obj_footer, ref DataSet obj_reportfields, ref DataSet obj_versionparameters, string str_cellbgcolor)
        {
            int num_totalrows = 0;
            string str_col = "";
            string str_parm = "";
            num_totalrows = obj_reportfields.Tables[0].Rows.Count;


            for (int num_row = 0; num_row < num_totalrows; num_row++)
            {
                if (Convert.ToInt32(obj_reportfields.Tables[0].Rows[num_row][5].ToString()) != 1)
                {
                    str_col = obj_reportfields.Tables[0].Rows[num_row][0].ToString();
                    str_parm = "";
                    if (str_parameterid == str_col)
                    {
                        str_parm = str_groupingparm;
                    }
                    textbox obj_textbox=null;
                    obj_footer.RepeatOnNewpage = true;
                    tablerows obj_tablerows = obj_footer.gettablerows;
                    // The textbox is created as "txtbox_footer_" plus the row index and then
                    // renamed in add_tablefootertxtbox to include str_elementid, which keeps
                    // footers from different groups apart.
                    assigntablerows(ref obj_tablerows, "0.25in", "txtbox_footer_" + num_row, out obj_textbox);
                    obj_tablerows.Dispose(); obj_tablerows= null;                    
                    add_tablefootertxtbox(ref obj_textbox, "txtbox_footer_" + str_elementid + num_row, str_col, str_parm, ref obj_versionparameters, str_cellbgcolor);
                    obj_textbox.Dispose(); obj_textbox = null;// set to null for garbage collection
                }
            }
        }


        /// <summary>
        /// Applies the fixed header look: given background, solid border, 2pt padding, header font
        /// style and size, bold black text, and the value. Text is centered only when
        /// bool_tableheader is true; group headers pass false and stay left-aligned.
        /// </summary>
        private void add_tableheadertxtbox(ref textbox obj_textbox, string str_name, string str_value, string str_bgcolor, string str_groupingparm,bool bool_tableheader)
        {
            obj_textbox.name = str_name;
            obj_textbox.value = str_value;
            style obj_stylevw = obj_textbox.getstyle;
            map_style(ref obj_stylevw, "Backgroundcolor", str_bgcolor);
            map_style(ref obj_stylevw, "Fontfamily ", "Arial Black");
            map_style(ref obj_stylevw, "BorderStyle", "Solid");
            map_style(ref obj_stylevw, "PaddingLeft", "2pt");
            map_style(ref obj_stylevw, "PaddingRight", "2pt");
            map_style(ref obj_stylevw, "PaddingTop", "2pt");
            map_style(ref obj_stylevw, "PaddingBottom", "2pt");
            map_style(ref obj_stylevw, "FontStyle", getfontstyle("HeaderFontStyle"));
            map_style(ref obj_stylevw, "FontSize", getfontsize("HeaderFontSize"));
            map_style(ref obj_stylevw, "FontWeight", "Bold");
            map_style(ref obj_stylevw, "Color", "Black");
            if(bool_tableheader){
                map_style(ref obj_stylevw, "TextAlign", "Center");
            }
            obj_stylevw.Dispose(); obj_stylevw = null;

            obj_textbox.zindex = "1"; 
            obj_textbox.cangrow = true;
            obj_textbox.value = str_value;                       
        }

        /// <summary>
        /// Turns a detail cell into a link to a subreport when the layout's Drilldown section lists
        /// its parameter with a Subreport Id. Report type 0 gets an RDLC drillthrough with mapped
        /// parameters. Type 2 gets a hyperlink that opens the report page in a new window. Any cell
        /// with a subreport id is shaded #E7E3E8, whatever its type. Errors are logged and the
        /// textbox keeps whatever was set before the failure.
        /// </summary>
        private void createsubreport(ref textbox obj_textbox, string str_parameterid, ref DataSet obj_versionparameters)
        {
            int int_reporttype;
            string str_subreportid = "";
            string str_urlappender = "";

            try
            {
                if (str_parameterid != "")
                {
                    // Only the first Drilldown entry for the parameter is used.
                    XmlNodeList obj_nodelist = obj_rptxmldoc.SelectNodes(@"//Report/ReportData/Drilldown/Column/Parameter[@Id='" + str_parameterid + "']");

                    if (obj_nodelist.Count > 0)
                    {

                        if (obj_nodelist.Item(0).SelectSingleNode("Subreport") != null && obj_nodelist.Item(0).SelectSingleNode("Subreport").Attributes["Id"] != null)
                        {
                            str_subreportid = obj_nodelist.Item(0).SelectSingleNode("Subreport").Attributes["Id"].Value;
                        }

                        if (str_subreportid != "" && str_subreportid != null)
                        {
                            // The subreport's type is read by loading that report from the
                            // database; a failed load yields 0.
                            int_reporttype = getreporttype(str_subreportid);
                            XmlNodeList obj_mapxmlList = obj_nodelist.Item(0).SelectNodes("Mapping/Parameter");
                            if (int_reporttype == 0)//normal tabular report
                            {
                                drillthrough obj_drillthrough;
                                obj_drillthrough = obj_textbox.actionclass.drillthrough;
                                obj_drillthrough.reportname = str_subreportid; //Subreport - drilldown option
                                adddrillthrough(ref obj_mapxmlList, ref obj_drillthrough, ref obj_textbox, ref obj_versionparameters, out str_urlappender);
                                obj_drillthrough.Dispose(); obj_drillthrough = null;
                            }
                            else if (int_reporttype == 2)
                            {
                                drillthrough obj_drillthrough=null;
                                adddrillthrough(ref obj_mapxmlList, ref obj_drillthrough, ref obj_textbox, ref obj_versionparameters, out str_urlappender);
                                // The URL is placed inside a quoted RDLC string. The fragments
                                // \"&Parameters!kid.Value.ToString()&\" and those from appendurl
                                // close the literal, splice in a value and reopen it, so the kid
                                // parameter and the mapped field values are evaluated at render
                                // time.
                                string str_url = obj_db.serverconfig.virtualfolderpath + Appllinks.pageurl("APPLMAP_APPL_GETREPORT") + "?kid=\"&Parameters!kid.Value.ToString()&\"&report_id=" + str_subreportid + "&version_id=" + str_versionid + "&rptsource=3" + str_urlappender;
                                string str_hyperlink = "";
                                action obj_action =new action();
                                obj_action = obj_textbox.getaction;
                                // Wrapping the URL in javascript window.open makes the subreport
                                // open in its own 800x900 window instead of replacing the current
                                // page.
                                str_hyperlink = "\"javascript: void(window.open('" + str_url + "', 'subreport', 'width=800,height=900,scrollbars=yes,resizable=yes,titlebar=0,top=100,left=100'))\"";
                                obj_action.hyperlink = "=" + str_hyperlink;
                                obj_action.Dispose();
                            }                          
                            
                            style obj_stylevw = obj_textbox.getstyle;
                            map_style(ref obj_stylevw, "Backgroundcolor", "#E7E3E8");
                            obj_stylevw.Dispose(); obj_stylevw = null;                                                    
                        }
                    }
                    obj_nodelist = null;
                }
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
            }
        }

        /// <summary>
        /// Walks the Mapping/Parameter entries, skipping any with an empty Source or Dest. Each one
        /// adds a URL fragment through appendurl and, when a drillthrough object is given, a
        /// drillthrough parameter Dest = =Fields!Source.Value. The joined URL fragment is returned
        /// through str_urlappender; errors are logged.
        /// </summary>
        private void adddrillthrough(ref XmlNodeList obj_mapxmlList, ref drillthrough obj_drillthrough,ref textbox obj_textbox,ref DataSet obj_versionparameters, out string str_urlappender)
        {
            str_urlappender = "";
            StringBuilder obj_sb = new StringBuilder();

            try
            {
                if (obj_mapxmlList != null )
               {                   
                   if (obj_mapxmlList.Count > 0)
                   {
                       for (int int_j = 0; int_j < obj_mapxmlList.Count; int_j++)
                       {
                           string str_srcparameter = obj_mapxmlList.Item(int_j).Attributes["Source"].Value;
                           string str_destparameter = obj_mapxmlList.Item(int_j).Attributes["Dest"].Value;
                           if (str_srcparameter != "" && str_destparameter != "")
                           {
                               appendurl(str_srcparameter, str_destparameter, ref obj_versionparameters, ref obj_sb);
                               // Dots in source names become underscores to match the dataset
                               // field names, e.g. "emp.id" gives =Fields!emp_id.Value.
                               str_srcparameter = "=Fields!" + str_srcparameter.Replace(".", "_") + ".Value";

                               // For hyperlink subreports the caller passes null, so only the URL
                               // fragment is built.
                               if (obj_drillthrough != null)
                               {
                                   obj_drillthrough.adddrilldownparameter(str_destparameter, str_srcparameter);
                               }
                           }
                       }
                   }
               }
               str_urlappender = obj_sb.ToString();
               obj_sb.Remove(0, obj_sb.Length);
               obj_sb = null;                
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
            }
        }

        /// <summary>
        /// Appends "&amp;dest=" plus a spliced RDLC value to the URL builder, closing and reopening
        /// the surrounding string literal. A date source (type 4) is written as day-abbreviated
        /// month-year using Day, MonthName(...,True) and Year. Other types splice the raw field
        /// value. Errors are logged.
        /// </summary>
        private void appendurl(string str_srcparameter, string str_destparameter,ref DataSet obj_versionparameters, ref StringBuilder obj_sb)
        {
            try
            {
                int int_srcdatatype = 2;

                // The source's data type comes from column 4 of the first matching version
                // parameter row; when no row matches, it stays 2 and the plain value is used.
                string str_condition = "(parameter_id='" + str_srcparameter + "')";
                DataRow[] arr_result = obj_versionparameters.Tables[0].Select(str_condition, "");
                if (arr_result.Length != 0)
                {
                    int_srcdatatype = Convert.ToInt32(arr_result[0][4].ToString());
                }

                if (int_srcdatatype == 4)
                {
                    string str_sourcestr = "Day(Fields!" + str_srcparameter.Replace(".", "_") + ".Value )& \"-\" & MonthName(Month(Fields!" + str_srcparameter.Replace(".", "_") + ".Value),True) & \"-\" & Year(Fields!" + str_srcparameter.Replace(".", "_") + ".Value )";
                    obj_sb.Append("&" + str_destparameter + "=\"& " + str_sourcestr + "&\"");
                }
                else
                {
                    obj_sb.Append("&" + str_destparameter + "=\"&Fields!" + str_srcparameter.Replace(".", "_") + ".Value &\"");
                }
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
            }
         }


        /// <summary>
        /// Adds a String field to the dataset for every Dest name in any Drilldown mapping, using
        /// the same underscore naming as map_addfields. Errors are logged and the loop stops at the
        /// failing entry.
        /// </summary>
        private void addfieldfordrillthrough(ref dataset obj_dataset)
        {
            try
            {
                XmlNodeList objnl1 = obj_rptxmldoc.SelectNodes(@"//Report/ReportData/Drilldown/Column/Parameter");
                if (objnl1.Count > 0)
                {
                    for (int num_ic = 0; num_ic < objnl1.Count; num_ic++)
                    {    
                        XmlNodeList obj_mapxmlList = objnl1.Item(num_ic).SelectNodes("Mapping/Parameter");
                        if (obj_mapxmlList.Count > 0)
                        {
                            for (int num_j = 0; num_j < obj_mapxmlList.Count; num_j++)
                                {
                                    string str_cols = string.Empty;
                                    str_cols = obj_mapxmlList.Item(num_j).Attributes["Dest"].Value.ToString();
                                    if (str_cols != "" && str_cols != null)
                                    {
                                        obj_dataset.addfield(getclscomplaint(str_cols), str_cols, "System.String");                                        
                                    }
                                }                            
                        }
                        obj_mapxmlList = null;
                    }
                }
                objnl1 = null;                
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
            }
        }

        /// <summary>
        /// Loads the report record with the shared database handle and user and returns its
        /// reporttype; 0 is returned when the load throws.
        /// </summary>
        private int getreporttype(string str_reportid)
        {
            int int_reporttype = 0;            
            try
            {
                Fendetec.Application.report obj_rpt = new Fendetec.Application.report();
                obj_rpt.db = obj_db;
                obj_rpt.loggedinuser = obj_loggedinuser;

                obj_rpt.load(str_reportid);
                int_reporttype = obj_rpt.reporttype;
                obj_rpt.Dispose();
                
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
            }
            return int_reporttype;
        }

        /// <summary>
        /// Fills a detail cell. A date field (type 4) shows a long date, or empty when null, while
        /// other fields show the raw value. The key field gets a hyperlink, a configured subreport
        /// adds a drillthrough or link, and the cell takes the Data font styling. An empty field
        /// name leaves the cell with only its name, z-index and can-grow settings.
        /// </summary>
        private void add_tabledetailstxtbox(ref textbox obj_textbox, string str_name, string str_value, string str_parameterid, int int_datatype,ref DataSet obj_versionparameters)
        {
            obj_textbox.name = str_name;

            obj_textbox.zindex = "1";
            obj_textbox.cangrow = true;

            string str_parameter = "";

            if (str_value != "" && str_value != null)
            {
                if (int_datatype == 4)
                {
                    str_parameter = "=IIf(IsNothing(Fields!" + str_value + ".Value), \"\", FormatDateTime(Fields!" + str_value + ".Value,DateFormat.LongDate))";
                }
                else
                {
                    str_parameter = "=Fields!" + str_value + ".Value";
                }
                if (str_parameterid == str_keyfield)
                {
                    action obj_action;
                    obj_action = obj_textbox.getaction;
                    obj_action.hyperlink = "=" + str_linkurl;
                    obj_action.Dispose();
                }

                obj_textbox.value = str_parameter;

                // Runs after the value is set, so a subreport link is added on top of the field
                // value; for the key field it can replace the hyperlink set just above.
                createsubreport(ref obj_textbox, str_parameterid, ref obj_versionparameters);

                
                style obj_style = obj_textbox.getstyle;
                map_style(ref obj_style, "BorderStyle", "Solid");
                map_style(ref obj_style, "PaddingLeft", "2pt");
                map_style(ref obj_style, "PaddingRight", "2pt");
                map_style(ref obj_style, "PaddingTop", "2pt");
                map_style(ref obj_style, "PaddingBottom", "2pt");
                map_style(ref obj_style, "FontStyle", getfontstyle("DataFontStyle"));
                map_style(ref obj_style, "FontFamily", getfontfamily("DataFontFamily"));
                map_style(ref obj_style, "FontSize", getfontsize("DataFontSize"));
                map_style(ref obj_style, "FontWeight", getfontweight("DataFontWeight"));
                map_style(ref obj_style, "Color", getfontcolor("DataFontColor"));

                obj_style.Dispose(); obj_style = null;
            }
        }


       /// <summary>
       /// Fills a footer cell with the column's aggregates, rounded to the column's precision from
       /// the version parameters. The cell is bold with a solid border, 2pt padding, and the given
       /// background or White. A column without aggregate definitions gets an empty value.
       /// </summary>
       private void add_tablefootertxtbox(ref textbox obj_textbox, string str_name, string str_value, string str_groupingparm, ref DataSet obj_versionparameters, string str_cellbgcolor)
        {
            string str_aggregate = "";
            string str_aggrfn = "";
            int int_precision = 0;
            int int_datatype=2;

            getprecision(str_value,out int_precision,ref obj_versionparameters);
            // str_aggrfn receives the underscore field name of the column, which is what
            // get_aggregate_fortable places inside each aggregate call.
            get_columnid(str_value,out str_aggrfn, ref obj_versionparameters, out int_datatype);
         

            obj_textbox.name = str_name;

            style obj_style = obj_textbox.getstyle;
            map_style(ref obj_style, "FontWeight", "Bold");
            map_style(ref obj_style, "BorderStyle", "Solid");
            map_style(ref obj_style, "PaddingLeft", "2pt");
            map_style(ref obj_style, "PaddingRight", "2pt");
            map_style(ref obj_style, "PaddingTop", "2pt");
            map_style(ref obj_style, "PaddingBottom", "2pt");

            if(str_cellbgcolor == "" || str_cellbgcolor==null)
            {
                str_cellbgcolor="White";
            }
            map_style(ref obj_style, "Backgroundcolor", str_cellbgcolor);

            map_style(ref obj_style, "FontStyle", getfontstyle("DataFontStyle"));
            map_style(ref obj_style, "FontFamily", getfontfamily("DataFontFamily"));
            map_style(ref obj_style, "FontSize", getfontsize("DataFontSize"));
            map_style(ref obj_style, "FontWeight", "Bold");
            map_style(ref obj_style, "Color", getfontcolor("DataFontColor"));

            obj_style.Dispose(); obj_style = null;

            obj_textbox.zindex = "1";
            obj_textbox.cangrow = true;

            get_aggregate_fortable(str_value, str_aggrfn, int_precision, out str_aggregate);

            if (str_aggregate != "" && str_aggregate != null)
            {
                // get_aggregate_fortable returns the expression without a leading "=", so it is
                // added here to make RDLC evaluate it.
                str_aggregate = "=" + str_aggregate;
                obj_textbox.value = str_aggregate;
            }
            else
            {
                obj_textbox.value = "";
            }
        }
        #endregion

        #region Matrix
        /// <summary>
        /// True when at least one Parameter with a non-empty Id exists under the given node, so an
        /// empty placeholder Parameter does not count.
        /// </summary>
        private bool ismatrixgroupingdata(string str_selnode)
        {
            bool bool_hasdata = false;
            XmlNodeList obj_subtotlist = obj_rptxmldoc.SelectNodes(str_selnode+"/Parameter[@Id!='']");
            if (obj_subtotlist.Count > 0)
            {
                bool_hasdata = true;
            }
            return bool_hasdata;
        }

       /// <summary>
       /// True when any Groupings entry has a Parameter with a non-empty Id.
       /// </summary>
       private bool isgrouping()
       {
            bool bool_hasdata = false;
        
           XmlNodeList objnl1 = obj_rptxmldoc.SelectNodes(@"//Report/ReportData/Groupings/Grouping[Parameter[@Id!='']]");
            if (objnl1.Count > 0)
            {
                bool_hasdata = true;
            }
            return bool_hasdata;
       }

       
        /// <summary>
        /// Adds one row or column group to the matrix. The group is sized from Cellwidth for rows
        /// or Cellheight for columns, in inches with defaults 1in and 0.05in. Its subtotal textbox
        /// shows the aggregate label, and its header textbox shows the grouping expression. Both
        /// textboxes get a solid border, 2pt padding, header fonts and the optional Headingcolor
        /// background.
        /// </summary>
        private void add_matrixgrouping(ref rcgrouping obj_rcgrps, string str_type, string str_grpngname, string str_parameterid, string str_fieldname, int int_index, string str_sorting, string str_aggregatetext, int int_datatype, string str_groupdateby)
        {
            string str_grouping = "";
            string str_rdlcfieldname = "";
            string str_txtboxname = "";
            string str_width="";
            string str_height="";
            string str_headingcolor = "";

            textbox obj_txtbox;
            rcgroup obj_rcgroup;

            getnodevalue(@"//Report/ReportData/Matrix/Cellwidth", out str_width);
            getnodevalue(@"//Report/ReportData/Matrix/Cellheight", out str_height);
            getnodevalue(@"//Report/ReportData/Matrix/Headingcolor", out str_headingcolor);

            // The shared grouping container gets its type and name and is reloaded on every call,
            // before each new group is added to it.
            obj_rcgrps.type = str_type;
            obj_rcgrps.groupname = str_grpngname;
            obj_rcgrps.load();
            obj_rcgrps.addgroup(out obj_rcgroup);

            string str_configid = "";

            if (str_type == "Row")
            {
                str_configid = "//Report/ReportData/Matrix/Rowsubtotals/Rowsubtotal";
                if (str_width != "")
                {
                    obj_rcgroup.width = str_width + "in";
                }
                else
                {
                    obj_rcgroup.width = "1in";
                }
            } 
            if (str_type == "Column")
            {
                str_configid= "//Report/ReportData/Matrix/Colsubtotals/Colsubtotal";
                
                if (str_height != "")
                {
                    obj_rcgroup.height = str_height + "in";
                }
                else
                {
                    obj_rcgroup.height = "0.05in";
                }
            }

            // str_configid is non-empty for "Row" and "Column", so those always take the chart
            // variant with the Groupdate code read by the caller; group_getfieldname runs only for
            // any other type.
            if (str_configid == "" || str_configid == null)
            {
                str_grouping = group_getfieldname(str_parameterid, str_fieldname, out str_rdlcfieldname, int_datatype, str_configid);
            }
            else
            {
                str_grouping = group_getfieldnameforchart(str_parameterid, str_fieldname, out str_rdlcfieldname, int_datatype, str_configid, str_groupdateby);
            }

            // For the first row grouping this gives
            // "txt_subtotal_Row_matrix1_row_categoryname_0_0"; a column grouping gives
            // "txt_subtotal_Column_matrix1_col_categoryname0_0".
            str_txtboxname = "txt_subtotal_"+str_type+"_"+str_grpngname+"_"+int_index;
            add_matrixgroupexpn(ref obj_rcgroup, str_grouping, str_rdlcfieldname, str_sorting, str_txtboxname, out obj_txtbox);
            style obj_textstyle = obj_txtbox.getstyle;
            borderstyle obj_border = obj_textstyle.getborderstyle;
            obj_border.Default="Solid";
            obj_border.Dispose();

            if (str_headingcolor != "")
            {
                obj_textstyle.backgroundcolor = str_headingcolor;
            }
                
            obj_textstyle.fontweight = "Bold";
            obj_textstyle.paddingleft = "2pt";
            obj_textstyle.paddingright = "2pt";
            obj_textstyle.paddingtop = "2pt";
            obj_textstyle.paddingbottom = "2pt";

            obj_textstyle.fontstyle = getfontstyle("HeaderFontStyle");
            obj_textstyle.fontfamily = getfontfamily("HeaderFontFamily");
            obj_textstyle.fontsize = getfontsize("HeaderFontSize");
            obj_textstyle.color = getfontcolor("HeaderFontColor");

            obj_txtbox.zindex = "1";
            obj_txtbox.cangrow = true;
            // The subtotal cell shows the aggregate's raw label text, e.g. "Sum", not a computed
            // value.
            obj_txtbox.value = str_aggregatetext;
            obj_txtbox.Dispose(); obj_txtbox = null;
            obj_textstyle.Dispose(); obj_textstyle = null;
            str_txtboxname = "";
            str_txtboxname = "txt_rptitem_" + str_type + "_" + str_grpngname+"_"+int_index;
            add_rptitemtextbox(ref obj_rcgroup, str_txtboxname, out obj_txtbox);
            obj_textstyle = obj_txtbox.getstyle;
            obj_border = obj_textstyle.getborderstyle;
            obj_border.Default = "Solid";
            obj_border.Dispose();
            if (str_headingcolor != "")
            {
                obj_textstyle.backgroundcolor = str_headingcolor;
            }

            obj_textstyle.fontfamily = "Tahoma";
            obj_textstyle.paddingleft = "2pt";
            obj_textstyle.paddingright = "2pt";
            obj_textstyle.paddingtop = "2pt";
            obj_textstyle.paddingbottom = "2pt";

            obj_textstyle.fontstyle = getfontstyle("HeaderFontStyle"); 
            obj_textstyle.fontsize = getfontsize("HeaderFontSize");
            obj_textstyle.fontweight = getfontweight("HeaderFontWeight");
            obj_textstyle.color = getfontcolor("HeaderFontColor");

            obj_txtbox.cangrow = true;            
            // The group header cell shows the grouping expression, so each header displays the
            // group value, such as the year or month name.
            obj_txtbox.value = str_grouping;
            obj_txtbox.zindex = "4";
            obj_txtbox.Dispose(); obj_txtbox = null;
            obj_textstyle.Dispose(); obj_textstyle = null;

            obj_rcgroup.Dispose(); obj_rcgroup = null;
        }

        /// <summary>
        /// Places a textbox in the group's dynamic report items; add_matrixgrouping uses it for the
        /// group header cell.
        /// </summary>
        private void add_rptitemtextbox(ref rcgroup obj_rcgroup, string str_txtboxname, out textbox obj_txtbox)
        {
            dynamic obj_dynamic = obj_rcgroup.getdynamic;
            reportitems obj_rptitems = obj_dynamic.getreportitems;
            obj_rptitems.addtextbox(str_txtboxname, out obj_txtbox);
            obj_rptitems.Dispose();
            obj_dynamic.Dispose();
        }

        /// <summary>
        /// Sets the group expression and the sort on the group's dynamic part, then places a
        /// textbox in its subtotal report items and hands it back for styling.
        /// </summary>
        private void add_matrixgroupexpn(ref rcgroup obj_rcgroup, string str_fieldvalue, string str_rdlcfieldname, string str_sorting, string str_txtboxname, out textbox obj_txtbox)
        {
            dynamic obj_dynamic = obj_rcgroup.getdynamic;
            rc_grouping obj_rcgroupings = obj_dynamic.getgroupings;
            groupexp obj_rcgroupexp = obj_rcgroupings.getgroupexpressions;
            obj_rcgroupexp.groupexpression = str_fieldvalue;
            obj_rcgroupexp.Dispose();
            obj_rcgroupings.Dispose();

            sorting obj_sort = obj_dynamic.getsorting;
            sortby obj_sortby = obj_sort.getsortby;
            obj_sortby.sortexpression = str_rdlcfieldname;
            obj_sortby.direction = str_sorting; 
            obj_sortby.Dispose();
            obj_sort.Dispose();

            subtotal obj_subtotal = obj_dynamic.getsubtotal;
            reportitems obj_rptitems = obj_subtotal.getreportitems;
            obj_rptitems.addtextbox(str_txtboxname, out obj_txtbox);
            obj_rptitems.Dispose();
            obj_subtotal.Dispose();

            obj_dynamic.Dispose();

        }

        /// <summary>
        /// Adds one matrix group for each subtotal entry under str_xslstring that has a non-empty
        /// Parameter Id, in document order. For each entry it reads the Sort direction (default
        /// Ascending) and the Groupdate code. It resolves the first Parameter Id to a field name
        /// and type, and names the group str_grpngname plus the entry's index.
        /// </summary>
        private void add_matrixgrouping(ref DataSet obj_versionparameters, ref rcgrouping obj_rcgrps, string str_type, string str_grpngname, string str_xslstring, string str_aggregatetext)
        {
            string str_sorting = "Ascending";
            string str_datasetname = "";
            string str_columnname = "";

            string str_txtboxname;
            int int_coldatatype = 2;
            string str_dateby = "";
            
            //check whether grouping element is empty or not 
            XmlNodeList objnodelist = obj_rptxmldoc.SelectNodes(str_xslstring+ "[Parameter[@Id!='']]");
            if (objnodelist.Count > 0)
            {
                  
                for(int num_index=0; num_index<objnodelist.Count;num_index++){

                    XmlNodeList obj_subnodeList = objnodelist[num_index].SelectNodes("Sort");
                    str_sorting = "Ascending";
                    if (obj_subnodeList.Count > 0)
                    {
                        str_sorting = getsortingvalue(obj_subnodeList.Item(0).InnerText);
                    }
                    obj_subnodeList = null;

                    // The Groupdate text of each entry is passed on as the date code for
                    // group_getfieldnameforchart.
                    str_dateby = objnodelist[num_index].SelectNodes("Groupdate").Item(0).InnerText;
                    XmlNode obj_node = objnodelist[num_index];
                    if (obj_node != null)
                    {
                        XmlNodeList obj_parameterid;
                        xmlutil.getnodelist(null, obj_node, "Parameter/@Id", out obj_parameterid);
                        if (obj_parameterid != null)
                        {
                            str_columnname = obj_parameterid[0].InnerText;
                            // An unknown parameter id gives an empty field name and type 2, and
                            // the group is still added.
                            get_columnid(str_columnname, out str_datasetname,ref obj_versionparameters,out int_coldatatype);
                            str_txtboxname = str_grpngname + num_index;

                            add_matrixgrouping(ref obj_rcgrps, str_type, str_txtboxname, str_columnname, str_datasetname,num_index, str_sorting, str_aggregatetext, int_coldatatype, str_dateby);
                        }                        
                        obj_parameterid = null;
                    }
                    obj_node = null;
                }
            }
            objnodelist = null;
        }

        /// <summary>
        /// Puts one empty textbox named "txt_rptitem" in the matrix corner, with a solid border, a
        /// SkyBlue background, the Georgia font with the Data font settings, and 2pt padding.
        /// </summary>
        private void add_matrixcorner(ref corner obj_corner,ref matrix obj_matrix)
        {            
            string str_labelname = "";
            reportitems obj_rptitems;

            str_labelname = "txt_rptitem";
            textbox obj_textbox;
            obj_rptitems=obj_corner.getreportitems;
            obj_rptitems.addtextbox(str_labelname, out obj_textbox);
            obj_rptitems.Dispose();
            style obj_stylevw = obj_textbox.getstyle;
            
            borderstyle obj_border = obj_stylevw.getborderstyle;
            obj_border.Default = "Solid";
            obj_border.Dispose ();
           
            obj_stylevw.backgroundcolor = "SkyBlue";
            obj_stylevw.fontfamily = "Georgia";
            obj_stylevw.paddingleft = "2pt";
            obj_stylevw.paddingright = "2pt";
            obj_stylevw.paddingtop = "2pt";

            obj_stylevw.paddingbottom = "2pt";

            obj_stylevw.fontstyle=getfontstyle("DataFontStyle");
            obj_stylevw.fontsize=getfontsize("DataFontSize");
            obj_stylevw.fontweight=getfontweight("DataFontWeight");
            obj_stylevw.color =getfontcolor("DataFontColor"); 
            
            obj_stylevw.Dispose();
            
            obj_textbox.cangrow=true;
            obj_textbox.value="";
            obj_textbox.zindex = "9";
            obj_textbox.Dispose(); obj_textbox = null;


        }

        /// <summary>
        /// Writes the single matrix row and cell. The row height comes from Cellheight in inches,
        /// or 1in when missing. The cell textbox "txt_matrixcell" holds the aggregate expression,
        /// with the optional Cellcolor background, the Verdana font, a solid border and the Data
        /// font settings.
        /// </summary>
        private void add_matrixrows(ref matrixrows obj_matrixrows, string str_element)
        {
            string str_name;
            textbox obj_textbox;
            matrixrow obj_matrixrow;
            reportitems obj_rptitems;
            string str_matrixcellwidth = "";
            string str_matrixcellheight = "";
            string str_matrixbgclr = "";

            getnodevalue(@"//Report/ReportData/Matrix/Cellwidth", out str_matrixcellwidth);
            getnodevalue(@"//Report/ReportData/Matrix/Cellheight", out str_matrixcellheight);            
            getnodevalue(@"//Report/ReportData/Matrix/Cellcolor", out str_matrixbgclr);

            
            obj_matrixrow = obj_matrixrows.getmatrixrow;
            if (str_matrixcellheight != "")
            {
                obj_matrixrow.height = str_matrixcellheight + "in";
            } 
            else
            {
                obj_matrixrow.height = "1in";
            }

            str_name = "txt_matrixcell";
            matrixcells obj_matrixcells = obj_matrixrow.getmatrixcells;
            matrixcell obj_matrixcell = obj_matrixcells.getmatrixcell;
            obj_rptitems = obj_matrixcell.getreportitems;
            obj_rptitems.addtextbox(str_name, out obj_textbox);
            obj_rptitems.Dispose();
            obj_matrixcell.Dispose();
            obj_matrixcells.Dispose();
            obj_matrixrow.Dispose(); obj_matrixrow = null;

            style obj_stylevw = obj_textbox.getstyle;

            if (str_matrixbgclr != "")
            {
                obj_stylevw.backgroundcolor = str_matrixbgclr;

            }

            obj_stylevw.fontfamily = "Verdana";
            borderstyle obj_border = obj_stylevw.getborderstyle;
            obj_border.Default = "Solid";
            obj_border.Dispose ();
            
            obj_stylevw.paddingleft = "2pt";
            obj_stylevw.paddingright = "2pt";
            obj_stylevw.paddingtop = "2pt";
            obj_stylevw.paddingbottom = "2pt";

            obj_stylevw.fontstyle=getfontstyle("DataFontStyle");
            obj_stylevw.fontsize=getfontsize("DataFontSize");
            obj_stylevw.fontweight=getfontweight("DataFontWeight");
            obj_stylevw.color =getfontcolor("DataFontColor"); 
            obj_stylevw.Dispose();
            obj_stylevw = null;

            obj_textbox.cangrow = true;
            obj_textbox.value = str_element;
            obj_textbox.zindex = "2";
            obj_textbox.Dispose(); obj_textbox = null;        

        }
        #endregion

        #region Get required tags
        /// <summary>
        /// Looks up a parameter id in the version parameters and returns its column 0 in underscore
        /// form together with its data type from column 4. When the DataSet is null or no row
        /// matches, the name is empty and the type is 2.
        /// </summary>
        private void get_columnid(string str_elementid, out string str_colid,ref DataSet obj_versionparameters,out int int_datatype)
        {
            str_colid = string.Empty;
            int_datatype = 2;// default datatype = String

            if (obj_versionparameters != null)
            {
                // The filter reads, e.g., "(parameter_id='p1')"; only the first matching row is
                // used.
                string str_condition = "(parameter_id='" + str_elementid + "')";
                DataRow[] arr_result = obj_versionparameters.Tables[0].Select(str_condition, "");
                if (arr_result.Length != 0)
                {
                    str_colid = getclscomplaint(arr_result[0][0].ToString()); 
                    int_datatype = Convert.ToInt32(arr_result[0][4].ToString());
                }
            }
        }

        /// <summary>
        /// Turns dots into underscores so names can be used as dataset fields and in Fields!
        /// references, e.g. "emp.name" becomes "emp_name".
        /// </summary>
        private string getclscomplaint(string str_elementid)
        {
            return str_elementid.Replace(".", "_");
        }
        /// <summary>
        /// Returns the display name from column 1 of the first matching version parameter row. When
        /// column 2 equals 1, that text is passed through the page configuration's gettext instead.
        /// An empty string is returned when nothing matches or the DataSet is null.
        /// </summary>
        private void get_columnname(string str_elementid, out string str_colname,ref DataSet obj_versionparameters,ref Fendetec.Global.pageconfig obj_pageconfig)
        {
            str_colname = string.Empty;
            
            if (obj_versionparameters != null)
            {
                string str_condition = "(parameter_id='" + str_elementid + "')";
                DataRow[] arr_result = obj_versionparameters.Tables[0].Select(str_condition, "");
                if (arr_result.Length != 0)
                {
                    str_colname = arr_result[0][1].ToString(); 
                    if (Convert.ToInt32(arr_result[0][2].ToString())==1){
                        str_colname = obj_pageconfig.gettext(arr_result[0][1].ToString());
                    }

                }
            }
        }

        /// <summary>
        /// Returns the inner text of the first node matching the XPath, or an empty string when
        /// none match; callers rely on that empty string to choose their defaults.
        /// </summary>
        private void getnodevalue(string str_selnode, out string str_value)
        {
            string str_result = string.Empty;

            XmlNodeList objnl = obj_rptxmldoc.SelectNodes(str_selnode);
            if (objnl.Count > 0)
            {
                str_result = objnl.Item(0).InnerText;
            }
            objnl = null;
            str_value = str_result;
        }

        /// <summary>
        /// Returns the named attribute of the first node matching the XPath, or an empty string
        /// when no node matches.
        /// </summary>
        private void getnodeattributevalue(string str_selnode, string str_attribure, out string str_value)
        {
            string str_result = string.Empty;

           XmlNodeList objnl = obj_rptxmldoc.SelectNodes(str_selnode);
            if (objnl.Count > 0)
            {
                str_result = objnl.Item(0).Attributes[str_attribure].Value;
            }
            objnl = null;
            str_value = str_result;
        }

        /// <summary>
        /// Routes a property name to the matching setter on the style object; "BorderStyle" goes
        /// through the border style child. Names are matched exactly and case-sensitively, and any
        /// other name is ignored, so callers must use these exact spellings.
        /// </summary>
        private void map_style(ref style obj_style, string str_property, string str_value)
        {

            switch (str_property)
            {
                case "BorderStyle":
                    borderstyle obj_border = obj_style.getborderstyle;
                    obj_border.Default = str_value;
                    obj_border.Dispose();
                    break;
                case "FontStyle":
                    obj_style.fontstyle = str_value;
                    break;
                case "FontFamily":
                    obj_style.fontfamily = str_value;
                    break;
                case "FontSize":
                    obj_style.fontsize = str_value;
                    break;
                case "FontWeight":
                    obj_style.fontweight = str_value;
                    break;
                case "Color":
                    obj_style.color = str_value;
                    break;
                case "PaddingLeft":
                    obj_style.paddingleft = str_value;
                    break;
                case "PaddingRight":
                    obj_style.paddingright = str_value;
                    break;
                case "PaddingTop":
                    obj_style.paddingtop = str_value;
                    break;
                case "PaddingBottom":
                    obj_style.paddingbottom = str_value;
                    break;
                case "Backgroundcolor":
                    obj_style.backgroundcolor = str_value;
                    break;
                case "TextAlign":
                    obj_style.textalign = str_value;
                    break;
                default:
                    break;
            }           
        }

        /// <summary>
        /// Splits a chart code into a type, a subtype and a dimension. "MSS" gives Stacked, "MS"
        /// gives MultiSeries, and anything else gives Plain. "2D" or "3D" sets the dimension. The
        /// first letter found in the order C, L, B, A, p, d picks Column, Line, Bar, Area, Pie or
        /// Doughnut, so "MS2DB" yields Bar, MultiSeries and 2D.
        /// </summary>
        private void get_charttype(string str_graphtype, out string str_charttype, out string str_chartsubtype, out string str_dim)
        {
            string str_chart = string.Empty;
            string str_subtype = string.Empty;
            string str_dimension = string.Empty;

            if (str_graphtype.IndexOf("MSS", 0) > -1)
            {
                str_subtype = "Stacked";
            }
            else if (str_graphtype.IndexOf("MS", 0) > -1)
            {
                str_subtype = "MultiSeries";
            }
            else
            {
                str_subtype = "Plain";
            }
            if (str_graphtype.IndexOf("2D", 0) > -1)
            {
                str_dimension = "2D";
            }
            else if (str_graphtype.IndexOf("3D", 0) > -1)
            {
                str_dimension = "3D";
            }
            if (str_graphtype.IndexOf("C", 0) > -1)
            {
                str_chart = "Column";
            }
            else if (str_graphtype.IndexOf("L", 0) > -1)
            {
                str_chart = "Line";
            }
            else if (str_graphtype.IndexOf("B", 0) > -1)
            {
                str_chart = "Bar";
            }
            else if (str_graphtype.IndexOf("A", 0) > -1)
            {
                str_chart = "Area";
            }
            else if (str_graphtype.IndexOf("p", 0) > -1)
            {
                str_chart = "Pie";
            }
            else if (str_graphtype.IndexOf("d", 0) > -1)
            {
                str_chart = "Doughnut";
            }

            str_charttype = str_chart;
            str_chartsubtype = str_subtype;
            str_dim = str_dimension;
        }             
        #endregion

        /// <summary>
        /// The finalizer only drops the layout document reference; Dispose suppresses it.
        /// </summary>
        ~renderrdlc()
        {
            obj_rptxmldoc = null;
        }

        /// <summary>
        /// Generates the RDLC file at str_rdlcpath for the given report. It loads the report's
        /// parameter list and name and the version's parameters, sets up the data source, the
        /// dataset with the SQL text and fields, the page header, body, margins and the kid
        /// parameter. It then adds a table or matrix and an optional chart and saves the file.
        /// initxmlobj must have been called first. The method returns 1 when it finishes;
        /// exceptions from the loads are not caught here.
        /// </summary>
        public int generaterdlc(string str_rdlcpath, string str_sql, string str_reporttype, string str_interactiveht, string str_interactivewidth, string str_reportid)
        {
            dataset obj_dataset;
            datasource obj_datasource;
            chart obj_chart =null;
            table obj_table = null;
            matrix obj_matrix=null;
            DataSet obj_columnlist;
            reportparameter obj_reportparam;
            string str_reportrelation = "";
            string str_tabletype = "";
            string str_chartimgid = "";

            // The data source and dataset names use the incrementing properties, giving
            // Datasource1 and Dataset1 on the first call, while the chart, matrix and table names
            // read the raw counters and stay Chart0, Matrix0 and Table0.
            string str_datasourcename = "Datasource" + datasourceindex;
            string str_datasetname = "Dataset" + datasetindex;
            string str_chartname = "Chart" + int_chartindex;
            string str_matrixname = "Matrix" + int_matrixindex;
            string str_tablename = "Table" + int_tableindex;
            string str_bodyheight = "";

            report obj_rpt = new report();
            obj_rpt.db = obj_db;
            obj_rpt.loggedinuser = obj_loggedinuser;
            obj_rpt.versionid = str_versionid;
            obj_rpt.moduleid = str_objecttype;
            obj_rpt.load(str_reportid);
            // The report's relation id selects which version parameters are loaded, and the report
            // name becomes the page title.
            str_reportrelation = obj_rpt.relid;
            obj_rpt.getparameters(out obj_columnlist);
            str_tabletype = obj_rpt.name;
            obj_rpt.Dispose();

            version obj_version = new version();
            obj_version.db = obj_db;
            obj_version.loggedinuser = obj_loggedinuser;
            obj_version.load(str_versionid);

            System.Data.DataSet obj_versionparameters = null;
            // The version parameters drive every parameter-id lookup in this class: field name,
            // display name, translation flag, data type and precision.
            obj_version.getparameters(str_objecttype, str_objectid, str_reportrelation, out obj_versionparameters);
            obj_version.Dispose();
            Fendetec.Global.pageconfig obj_pageconfig = new Fendetec.Global.pageconfig();
            obj_pageconfig.db = obj_db;
            obj_pageconfig.loggedinuser = obj_loggedinuser;
            // Page configuration is loaded by object and type so get_columnname can translate
            // display names through gettext.
            obj_pageconfig.loadbyobjecttype(str_objectid, str_objecttype);

            getnodevalue(@"//Report/ReportData/Charts/Chart/Chartimgid", out str_chartimgid);
            getnodevalue(@"//Report/ReportData/Reporttype/BodyHeight", out str_bodyheight);

            rdlcreport obj_rdlc = new rdlcreport();
            obj_rdlc.add();
            obj_rdlc.adddatasource(str_datasourcename, out obj_datasource);
            obj_rdlc.adddataset(str_datasetname, out obj_dataset);
       
            query obj_query = obj_dataset.getquery; //Add SQL
            obj_query.CommandText = str_sql;
            obj_query.DataSourceName = str_datasourcename;
            obj_query.Dispose();

            // The body height defaults to 10 inches when Reporttype/BodyHeight is missing.
            if (str_bodyheight == "" || str_bodyheight == null)
            {
                str_bodyheight = "10";
            }
            addpageheader(ref obj_rdlc, str_tabletype);
            body obj_body = obj_rdlc.body;
            obj_body.Height = str_bodyheight + "in";
            style obj_bodyst = obj_body.getstyle;
            obj_bodyst.backgroundcolor = getbackgroundcolor();
            obj_bodyst.Dispose();

            displayconfig obj_displayconfig = obj_rdlc.displayconfig; //add displayconfig element
            obj_displayconfig.bottommargin = ".1in";
            obj_displayconfig.leftmargin = ".1in";
            obj_displayconfig.rightmargin = ".1in";
            obj_displayconfig.topmargin = ".1in";
            obj_displayconfig.width = "8in";

            // The report parameter "kid" is the one the subreport URLs splice in through
            // Parameters!kid.Value.
            reportparameters obj_reportparameters = obj_rdlc.ReportParameters;
            obj_reportparameters.addreportparameter(out obj_reportparam);
            obj_reportparam.name = "kid";
            obj_reportparam.DataType = "String";
            obj_reportparam.AllowBlank = true;
            obj_reportparam.Prompt = "Report_Parameter_1";
            obj_reportparam.Nullable = "true";
            obj_reportparam.Dispose();
            obj_reportparam = null;
            obj_reportparameters.Dispose();

            if (str_interactiveht == "" || str_interactiveht == null)
            {
                str_interactiveht = "10";
            }
            else if (str_interactiveht != "" && str_interactiveht != null)
            {
                obj_displayconfig.interactiveheight = str_interactiveht + "in";
            }

            // The interactive width defaults to 10, which becomes "10in".
            if (str_interactivewidth == "" || str_interactivewidth == null)
            {
                str_interactivewidth = "10";
            }
            obj_displayconfig.interactivewidth = str_interactivewidth + "in";

            // Fields are added before the dataset object is disposed; the drillthrough Dest names
            // are added as extra fields after the report's own columns.
            map_addfields(ref obj_dataset, ref obj_columnlist, ref obj_versionparameters); 
            
            //Drildown - For Sliceview
            addfieldfordrillthrough(ref obj_dataset);

            obj_displayconfig.Dispose(); obj_displayconfig = null;
            if (obj_dataset != null) { obj_dataset.Dispose(); } obj_dataset = null;

            reportitems obj_reportitems = obj_body.reportitems;

            // Report type "2" produces a table and "6" produces a matrix; any other value produces
            // neither, leaving only the optional chart.
            if (str_reporttype == "2")
            {
                obj_reportitems.addtable(str_tablename, out obj_table);
                map_table(ref obj_table, str_datasetname, ref obj_versionparameters, ref obj_rdlc,ref obj_columnlist,ref obj_pageconfig);
            }
            else if (str_reporttype == "6")
            {
                obj_reportitems.addmatrix(str_matrixname, out obj_matrix);
                map_matrix(ref obj_matrix, str_datasetname, ref obj_versionparameters);

            }
            // A chart is added whenever a Chartimgid is set and is not "bubble" or "scatter",
            // alongside any table or matrix.
            if(str_chartimgid != "" && str_chartimgid!="bubble" && str_chartimgid!="scatter")
            {
            obj_reportitems.addchart(str_chartname, out obj_chart); //Add chart element
            map_chart(ref obj_chart, str_datasetname, ref obj_versionparameters,ref obj_pageconfig);
            }
            obj_reportitems.Dispose(); obj_reportitems = null;
            
            obj_body.Dispose(); 
            if (obj_columnlist != null) { obj_columnlist.Dispose(); } obj_columnlist = null;
            if (obj_versionparameters != null) { obj_versionparameters.Dispose(); }
            obj_versionparameters = null;

            // The namespace is set just before saving, after all elements have been added.
            obj_rdlc.setnamespace();
            obj_rdlc.savetofile(str_rdlcpath);
            
            obj_rdlc.Dispose();
            obj_rdlc = null;

            obj_pageconfig.Dispose();
            obj_pageconfig = null;


            #region Freeing Memory - Checking inner objects
            if (obj_datasource != null) { obj_datasource.Dispose(); } obj_datasource = null;
            if (obj_chart != null) { obj_chart.Dispose(); } obj_chart = null;
            if (obj_matrix != null) { obj_matrix.Dispose(); } obj_matrix = null;
            if (obj_table != null) { obj_table.Dispose(); } obj_table = null;
            #endregion


            return 1;
        }

        #region Map Rdlc


        /// <summary>
        /// Builds the footer text for one column from every child element of its Aggregates entry.
        /// Each child's tag name picks a function and label, and the pieces are joined with line
        /// breaks. With Sum and Average for field amount at precision 2, the result is "\"Sum   \"
        /// &amp; Round(Sum(Fields!amount.Value),2) &amp; vbcrlf &amp; \"Average   \" &amp;
        /// Round(Avg(Fields!amount.Value),2)". It returns "" when there are no aggregates.
        /// </summary>
        void get_aggregate_fortable(string str_parameterid,string str_elementid,int int_precision, out string str_aggregate)
        {
            str_aggregate = "";
            string str_aggrfn = "";
            string str_aggrlabel = "";
            string str_value = "";
            string str_condition = "//Report/ReportData/Aggregates/Parameter[@Id='" + str_parameterid + "']/*";

            XmlNodeList objnl = obj_rptxmldoc.SelectNodes(str_condition);

            if (objnl.Count > 0)
            {
                for (int index = 0; index < objnl.Count; index++)
                {
                    string str_aggrtag = objnl.Item(index).Name;
                    get_aggrfunction(str_aggrtag, out str_aggrfn);
                    get_aggrlabel(str_aggrfn, out str_aggrlabel);
                    
                    if (str_value != "")
                    {
                        str_value = str_value + " & vbcrlf & ";
                    }
                    str_value = str_value + "\"" + str_aggrlabel + "   \" & Round(" + str_aggrfn + "(Fields!" + str_elementid + ".Value)," + int_precision + ")";
                }
            }
            str_aggregate = str_value;
            objnl = null;
        }

       /// <summary>
       /// Reads a "function-parameterid" value such as "Sum-p1" from the first matching node. It
       /// returns =Round(Sum(Fields!col.Value),precision) as the aggregate and "Sum" as the label
       /// text. An empty or missing node leaves both outputs empty.
       /// </summary>
       void get_aggregate_forchart(string str_selnode, out string str_aggregate,ref DataSet obj_versionparameters, out string str_aggregatetext)
       {
            int int_precision = 0;

            str_aggregate = "";
            string str_aggr;
            int int_datatype = 2;
            str_aggregatetext="";

            XmlNodeList objnl = obj_rptxmldoc.SelectNodes(str_selnode);

            if (objnl.Count > 0)
            {

                str_aggregate = objnl.Item(0).InnerText;

                if (str_aggregate != "" && str_aggregate != null)
                {
                    string[] it_aggregate = str_aggregate.Split(new char[] { '-' });

                    str_aggregatetext = it_aggregate[0].ToString();

                    // The part after the dash is resolved to the underscore field name and
                    // precision; the part before it is turned into the RDLC function name.
                    get_columnid(it_aggregate[1].ToString(), out str_aggregate, ref obj_versionparameters, out int_datatype);
                    get_aggrfunction(it_aggregate[0], out str_aggr);
                    getprecision(it_aggregate[1].ToString(), out int_precision, ref obj_versionparameters);

                    str_aggregate = "=Round(" + str_aggr + "(Fields!" + str_aggregate+ ".Value)," + int_precision + ")";
                }
            }
            objnl = null;
        }

       /// <summary>
       /// Returns the rounding precision from column 10 of the first matching version parameter
       /// row; 0 is returned when no row matches or the DataSet is null.
       /// </summary>
       private void getprecision(string str_parameterid, out int int_precision,ref DataSet obj_versionparameters)
       {            
            if (obj_versionparameters != null)
            {
                string str_condition = "(parameter_id='" + str_parameterid + "')";
                DataRow[] arr_result = obj_versionparameters.Tables[0].Select(str_condition, "");
                if (arr_result.Length != 0)
                {
                    int_precision = Convert.ToInt32(arr_result[0][10].ToString());
                }
                else
                {
                    int_precision = 0;
                }
            }
            else
            {
                int_precision = 0;
            }
       }

       /// <summary>
       /// Maps an aggregate tag name, trimmed, to an RDLC function: Average to Avg, Largest to Max,
       /// Smallest to Min, and Sum and Count unchanged. Any other tag yields Sum.
       /// </summary>
       private void get_aggrfunction(string str_aggrtag, out string str_aggrfn)
       {
            str_aggrfn = "Sum";

            switch (str_aggrtag.Trim())
            {
                case "Sum":
                    str_aggrfn = "Sum";
                    break;
                case "Average":
                    str_aggrfn = "Avg";
                    break;
                case "Largest":
                    str_aggrfn = "Max";
                    break;
                case "Smallest":
                    str_aggrfn = "Min";
                    break;
                case "Count":
                    str_aggrfn = "Count";
                    break;
                default:
                    break;
            }
       }

       /// <summary>
       /// Reverses get_aggrfunction to get the label shown in footers, e.g. Avg gives "Average";
       /// unknown names yield "Sum".
       /// </summary>
       private void get_aggrlabel(string str_aggrfun, out string str_aggrlabel)
       {
            str_aggrlabel = "Sum";
            switch (str_aggrfun.Trim())
            {
                case "Sum":str_aggrlabel="Sum";
                    break;
                case "Avg":str_aggrlabel="Average";
                    break;
                case "Max":str_aggrlabel="Largest";
                    break;
                case "Min":str_aggrlabel="Smallest";
                    break;
                case "Count": str_aggrlabel = "Count";
                    break;
                default:
                    break;
            }
        }

       /// <summary>
       /// Body background color from Reporttype/BackgroundColor, or White when missing.
       /// </summary>
       private string getbackgroundcolor()
       {
           string str_color = string.Empty;
           getnodevalue(@"//Report/ReportData/Reporttype/BackgroundColor", out str_color);
           if (str_color == string.Empty)
           {
               str_color = "White";
           }
           return str_color;
       }

       /// <summary>
       /// The font helpers read a named setting under Reporttype. A missing setting becomes Normal,
       /// Arial, 10pt, 400 or Black. getfontsize appends "pt" to a given size, so "12" becomes
       /// "12pt".
       /// </summary>
       private string getfontstyle(string str_option)
       {
           string str_font = string.Empty;
           getnodevalue(@"//Report/ReportData/Reporttype/" + str_option, out str_font);
           if (str_font == string.Empty)
           {
               str_font = "Normal";
           }
           return str_font;
       }


       private string getfontfamily(string str_option)
       {
           string str_font = string.Empty;
           getnodevalue(@"//Report/ReportData/Reporttype/" + str_option, out str_font);
           if (str_font == string.Empty)
           {
               str_font = "Arial";
           }
           return str_font;
       }

       private string getfontsize(string str_option)
       {
           string str_font = string.Empty;
           getnodevalue(@"//Report/ReportData/Reporttype/" + str_option, out str_font);
           if (str_font == string.Empty)
           {
               str_font = "10pt";
           }
           else
           {
               str_font = str_font + "pt";
           }
           return str_font; 
       }

       private string getfontweight(string str_option)
       {            
           string str_font = string.Empty;           
           getnodevalue(@"//Report/ReportData/Reporttype/" + str_option, out str_font);
           if (str_font == string.Empty)
           {
               str_font = "400";
           }
           return str_font; 
       }

       private string getfontcolor(string str_option)
       {            
           string str_font = string.Empty;            
           getnodevalue(@"//Report/ReportData/Reporttype/" + str_option, out str_font);
            if (str_font == string.Empty)
            {
                str_font = "Black";
            }
            return str_font;
       }
      
       /// <summary>
       /// Adds one row of the given height to the row collection, reaches its cell and places a new
       /// textbox there, then returns it for the caller to name, fill and style. The row, cell and
       /// report item objects are disposed before returning.
       /// </summary>
       private void assigntablerows(ref tablerows obj_rows, string str_height, string str_txtboxname, out textbox obj_textbox)
        {
            tablerow obj_tablerow;
            tablecells obj_tablecells;
            tablecell  obj_tablecell;
            reportitems obj_reportitems;

            obj_tablerow=obj_rows.gettablerow;
            obj_tablerow.Height=str_height;
            //'set tablecells
            obj_tablecells=obj_tablerow.gettablecells;
            
            //'set tablecell
            obj_tablecell=obj_tablecells.gettablecell;

            //'set reportitems
            obj_reportitems=obj_tablecell.getreportitems;


            //'set textbox
            obj_reportitems.addtextbox(str_txtboxname, out obj_textbox);
            obj_textbox.value = "33";

            //'insert objects into the heiracial order
            obj_reportitems.Dispose();
            obj_tablecell.Dispose();
            obj_tablecells.Dispose();
            obj_tablerow.Dispose();

            obj_tablerow = null;
            obj_tablecells = null;
            obj_tablecell = null;
            obj_reportitems = null;

        }

        /// <summary>
        /// Fills an existing group header row. Its one cell gets the column span as text and a
        /// textbox named str_txtboxname; add_tableheadertxtbox then renames it with a trailing
        /// underscore and styles it without centering.
        /// </summary>
        private void assigngroupheadertablerows(ref tablerow obj_tablerow, string str_height, string str_txtboxname, string str_coldisplayname, int int_colspan,string str_hdrbgcolor, string str_groupingparm)
        {
            tablecells obj_tablecells;
            tablecell obj_tablecell;
            reportitems obj_reportitems;
            bool bool_tableheader = false;

            //'set tablecells
            obj_tablecells = obj_tablerow.gettablecells;

            //'set tablecell
            obj_tablecell = obj_tablecells.gettablecell;

            //'set reportitems
            obj_reportitems = obj_tablecell.getreportitems;

            //'set textbox
            textbox obj_textbox=null;
            obj_tablecell.colspan = int_colspan.ToString();
            obj_reportitems.addtextbox(str_txtboxname, out obj_textbox);
            add_tableheadertxtbox(ref obj_textbox, str_txtboxname + "_", str_coldisplayname, str_hdrbgcolor, str_groupingparm, bool_tableheader);
            obj_textbox.Dispose(); obj_textbox = null;
            //'insert objects into the heiracial order
            obj_reportitems.Dispose();
            obj_tablecell.Dispose();
            obj_tablecells.Dispose();

            obj_tablecells = null;
            obj_tablecell = null;
            obj_reportitems = null;

        }
    

        /// <summary>
        /// Adds a page header 0.27045in tall that also prints on the first page. It holds a textbox
        /// "txt_pageheader" showing the report name in 15pt bold black centered text, with the
        /// header font style.
        /// </summary>
        private void addpageheader(ref rdlcreport obj_rdlc, string str_pagetitle)
        {
            pageheader obj_pg;
            reportitems obj_reportitems;
            textbox obj_textbox=null;

            obj_pg = obj_rdlc.pageheader;
            obj_reportitems = obj_pg.reportitems;
            obj_pg.Height = "0.27045in";
            obj_pg.PrintOnFirstPage = "true";

            obj_reportitems.addtextbox("txt_pageheader", out obj_textbox);

            obj_textbox.name = "txt_pageheader";
            obj_textbox.value = str_pagetitle;

            style obj_stylevw = obj_textbox.getstyle;
            map_style(ref obj_stylevw, "Fontfamily ", "Arial Black");

            map_style(ref obj_stylevw, "FontStyle", getfontstyle("HeaderFontStyle"));
            map_style(ref obj_stylevw, "FontSize", "15pt");
            map_style(ref obj_stylevw, "FontWeight", "Bold");
            map_style(ref obj_stylevw, "Color", "Black");
            
            
            map_style(ref obj_stylevw, "TextAlign", "Center");
            obj_textbox.zindex = "1";
            obj_textbox.cangrow = true;

            if (obj_pg != null) { obj_pg.Dispose(); }
            obj_pg = null;

            if (obj_reportitems != null) { obj_reportitems.Dispose(); }
            obj_reportitems = null;
            if (obj_textbox != null) { obj_textbox.Dispose(); }
            obj_textbox = null;
        }

        #region IDisposable Members
        /// <summary>
        /// Only the explicit path (disposedStatus true) drops the user and database references and
        /// marks the object disposed; the layout document is left as it is.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {                    
                    obj_loggedinuser = null;
                    obj_db = null;
                    IsDisposed = true;
                }
            }
        }

        /// <summary>
        /// Standard dispose: releases the references and suppresses the finalizer, so the
        /// finalizer's clearing of the document does not run afterwards.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
        #endregion
    }
}
