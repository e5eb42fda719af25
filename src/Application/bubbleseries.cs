/*
 * Builds the XML for a bubble chart from a report's first data table and its report definition
 * XML, and writes a per-report default chart file. displayreport calls getchartdetails to read the
 * chart name, number scaling and axis parameters from the report XML. That step may add and fill
 * "_FC" grouped-date columns in the shared report table. getbubbleseriesxml then loads the stored
 * chart file, creating it through savedefaultchartxml when it is missing. It appends a categories
 * element from the distinct first-column values and one dataset per distinct GroupCol3 value of a
 * LINQ group-by table. The db and loggedinuser properties are read for paths, date formats and
 * logging, and most steps catch and log their errors instead of throwing.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using System.Data;

namespace Fendetec.Application
{
   /// <summary>
   /// Holds the db and user context for chart building. Its Dispose only drops these two
   /// references.
   /// </summary>
   public class bubbleseries : IDisposable
    {
       /// <summary>
       /// Backing field for db. It supplies the date formats, server paths and logerror calls used
       /// throughout the class.
       /// </summary>
       private Fendetec.Util.karomidb obj_db = null;
       public Fendetec.Util.karomidb db
       {
           get { return obj_db; }
           set { obj_db = value; }
       }
       /// <summary>
       /// Backing field for loggedinuser. Its userculture is passed to datedisplayformat when
       /// category and series labels are built.
       /// </summary>
       private Fendetec.Security.user obj_loggedinuser = null;
       public Fendetec.Security.user loggedinuser
       {
           get { return obj_loggedinuser; }
           set { obj_loggedinuser = value; }
       }
        /// <summary>
        /// Subreport type shared between two steps: isdrilldown sets it inside getbubbleseriesxml,
        /// and getBubbleDataSeries reads it into each Destination element. isdrilldown must
        /// therefore run before the data series are built.
        /// </summary>
        private string str_subreporttype = "";
       /// <summary>
       /// Entry point for rendering. str_xml receives the finished chart XML with every double
       /// quote escaped, or stays empty when getbubbleseriesxml fails and logs the error.
       /// </summary>
       public void displayreport(ref clientreport obj_report, ref DataSet obj_reportds, ref DataSet obj_versionparamds, ref Fendetec.Global.pageconfig obj_pageconfig, int int_chartwidth, int int_chartheight, out string str_xml)
       {
           str_xml = "";
           string str_aggmethod = "";
           string  str_aggcolumnname = "";
           string str_datacolumnname = "";
           string str_dataformat = "";
           string str_charttype = "";
           string str_noscalevalue = "";
           int int_noscalingformat = 0;

           // The column and format outputs come back as comma-joined lists, for example
           // "Region,OrderDate_FC", where "_FC" marks a column that getchartdetails has just
           // filled with grouped-date keys.
           getchartdetails(ref obj_report, ref obj_reportds, out str_aggmethod
                                                                    , out str_aggcolumnname
                                                                    , out str_datacolumnname
                                                                    , out str_dataformat
                                                                    , out str_charttype, out str_noscalevalue);

           // Position 0 becomes the category column and position 1 the bubble y column. A list
           // with fewer than two names makes getbubbleseriesxml fail on the index, and that
           // failure is caught and logged there.
           String[] arr_datacolumns = str_datacolumnname.Split(',');
           String[] arr_dataformat = str_datacolumnname.Split(',');
           // A missing Numberscaling value is treated as 0, which getscalingformat maps to its
           // default scale lists. Any other text must be an integer string, because
           // Convert.ToInt32 below runs outside any handler.
           if (  str_noscalevalue == "" ||  str_noscalevalue == null)
           {
               str_noscalevalue = "0";
           }
           int_noscalingformat = Convert.ToInt32(str_noscalevalue);
           getbubbleseriesxml(ref obj_report, ref obj_reportds
                                                               , str_aggmethod
                                                               , str_aggcolumnname
                                                               , arr_datacolumns
                                                               ,arr_dataformat
                                                               , str_charttype
                                                               , int_chartwidth
                                                               , int_chartheight
                                                               , ref obj_versionparamds
                                                               , ref obj_pageconfig
                                                               , int_noscalingformat  
                                                               , out  str_xml);
       }

        #region "get Bar and line series columns"

       /// <summary>
       /// Parses the report XML once and reads the Chart Name attribute and the Numberscaling
       /// value. It maps the chart name to an aggregate axis and one or more data axes, then reads
       /// the aggregate method and column. For each data axis it collects the column name, which
       /// may be a new "_FC" column, and its group-by code. Any exception, such as a missing
       /// Parameter node, is logged, and the outputs keep whatever had been built by then.
       /// </summary>
       private void getchartdetails(ref clientreport obj_report, ref DataSet obj_reportds, out string str_aggmethod,out string str_aggcolumnname,out string str_datacolumnname, out string str_dataformats,out string str_charttype,out string str_noscalevalue)
       {
          str_aggmethod = "";
          str_aggcolumnname = "";
          str_datacolumnname = "";
          str_charttype = "";
          str_dataformats = "";
          string str_dataformat = "";
          string str_aggaxis = "";
          string  str_dataaxis = "";
          string str_commadataaxis = "";
          str_noscalevalue = "";

          try
          {
              XmlDocument obj_xmldoc = new XmlDocument();
               obj_xmldoc.LoadXml(obj_report.reportxml);
             
               XmlNode obj_prop = null;
               obj_prop=obj_xmldoc.SelectSingleNode("/Report/ReportData/Charts/Chart");
               if (obj_prop != null)
               {
                   // A Chart element without a Name attribute throws here, and the error lands in
                   // the catch below with every output still empty.
                   str_charttype = obj_prop.Attributes["Name"].Value;
               }
               obj_prop = null;

               obj_prop = obj_xmldoc.SelectSingleNode("/Report/ReportData/Charts/Chart/Numberscaling/Value");
               if (obj_prop != null)
               {
                   str_noscalevalue = obj_prop.InnerText.ToString();
               }
               obj_prop = null;

             
               // Chart names are matched by substring. For example, a name containing "bub" and no
               // capital "B" yields aggregate axis "Datapoint" and data axes "Xaxis,Yaxis".
               map_chartgetaxisparam(str_charttype, out str_aggaxis, out str_commadataaxis);
              
               // Must follow the axis mapping, because the XPath it builds uses the aggregate axis
               // element name.
               getaggregatecolumnname(str_aggaxis,ref obj_xmldoc, out  str_aggmethod, out str_aggcolumnname);

               string[] arr_dataaxis = str_commadataaxis.Split(',');
               if (arr_dataaxis.Length != 0)
               {
                   for (int intcount = 0; intcount < arr_dataaxis.Length; intcount++)
                   {
                       string str_axisvalue = arr_dataaxis[intcount].ToString();
                       // Skips empty pieces, so a list with a stray comma does not trigger a
                       // lookup of an element with no name.
                       if (str_axisvalue != "")
                       {
                           // Reset before each call so one axis's result never carries over to the
                           // next.
                           str_dataaxis = "";
                           str_dataformat = "";
                           getdatacolumnname(str_axisvalue,ref obj_reportds, ref  obj_xmldoc, out str_dataaxis, out str_dataformat);

                           // A column name and its format are appended together, or both are
                           // skipped, so the two lists stay aligned position for position.
                           if (str_dataaxis != "")
                           {
                               if (str_datacolumnname != "")
                               {
                                   str_datacolumnname = str_datacolumnname + ",";
                               }
                               str_datacolumnname = str_datacolumnname + str_dataaxis;

                               if (str_dataformats != "")
                               {
                                   str_dataformats = str_dataformats + ",";
                               }
                               str_dataformats = str_dataformats + str_dataformat;
                           }
                       }
                   }
               }
               obj_xmldoc = null;
               
          }
          catch (Exception ex)
          {
              Fendetec.Util.errorlogger.logerror(ex);
          }
       }
      
       /// <summary>
       /// Derives the axis element names from substrings of the chart name. The aggregate axis is
       /// always "Datapoint". The first data axis is "Yaxis" when the name contains "B" and "Xaxis"
       /// otherwise. An "MS" name adds the opposite axis as the second entry, and a "bub" name sets
       /// the second entry to "Yaxis", overriding the MS choice. Traces: "MSBar" gives
       /// "Yaxis,Xaxis", "MSLine" gives "Xaxis,Yaxis", and an empty name gives only "Xaxis".
       /// </summary>
       private void map_chartgetaxisparam(string str_type, out string str_aggregateaxis,out string str_commadataaxis)
       {
           str_aggregateaxis = "Datapoint";
           string str_dataaxis = "Xaxis";
           string str_dataaxis1 = "";
           string str_dataaxis2 = "";

           // IndexOf with a string argument is case-sensitive, so only an upper-case "B" counts
           // here and only a lower-case "bub" counts below.
           if (str_type.IndexOf("B") != -1 )
           {
               str_dataaxis = "Yaxis";
           }

           if (str_type.IndexOf("MS", 0) > -1)
           {
               if (str_type.IndexOf("B") != -1)
               {
                   str_dataaxis1 = "Xaxis";
               }
               else
               {
                   str_dataaxis1 = "Yaxis";
               }
           }

           if (str_type.IndexOf("bub", 0) > -1)
           {
               str_dataaxis1 = "Yaxis";
           }

           // The result has one entry, or two when a second axis was chosen.
           str_commadataaxis = str_dataaxis;
           if (str_dataaxis1 != "")
           {
               str_commadataaxis = str_commadataaxis + "," + str_dataaxis1;
           }
           if (str_dataaxis2 != "")
           {
               str_commadataaxis = str_commadataaxis + "," + str_dataaxis2;
           }
       }

       /// <summary>
       /// Splits the aggregate axis Parameter text on '-'. For example, "Sum-Amount" gives method
       /// "Sum" and column "Amount", and "Sum-Net-Amount" keeps only "Sum" and "Net". A missing
       /// node or text without a hyphen throws, and getchartdetails catches and logs the error.
       /// </summary>
       private void getaggregatecolumnname( string str_aggaxis,ref XmlDocument obj_xmldoc,out string str_aggmethod, out string str_aggcolumnname)
       {
           str_aggmethod = "";
           str_aggcolumnname = "";
           
            XmlNode obj_node = obj_xmldoc.SelectSingleNode("/Report/ReportData/Charts/Chart/" + str_aggaxis + "/Parameter");
            string[] arr_aggaxisparam = obj_node.InnerText.Split('-');
            str_aggmethod = arr_aggaxisparam[0].ToString();
            str_aggcolumnname = arr_aggaxisparam[1].ToString();
       }
       
       /// <summary>
       /// Returns the axis Parameter text as the column name. When the axis has a non-empty
       /// Groupdateby value, it instead returns "&lt;column&gt;_FC", fills that column with grouped
       /// keys, and returns the Groupdateby code as the format. For example, "OrderDate" with
       /// Groupdateby "2" gives "OrderDate_FC" and "2"; without grouping it gives "OrderDate" and
       /// "".
       /// </summary>
       private void getdatacolumnname( string str_dataxis,ref DataSet obj_reportds,ref XmlDocument obj_xmldoc, out string str_columnname, out string str_dataformat)
       {
           str_columnname = "";
           str_dataformat = "";
            string str_tocolumn = "";
            string str_fromcolumn = "";

            // A data axis without a Parameter element makes the next line throw, and the error is
            // handled by getchartdetails.
            XmlNode obj_parameter = obj_xmldoc.SelectSingleNode("/Report/ReportData/Charts/Chart/" + str_dataxis + "/Parameter");
            str_fromcolumn = obj_parameter.InnerText;

            XmlNodeList  obj_groupbyprop=obj_xmldoc.SelectNodes("/Report/ReportData/Charts/Chart/" + str_dataxis + "/Groupdateby");
            // Only the first Groupdateby element is used.
            if (obj_groupbyprop.Count > 0)
            {
                string str_groupdateby = obj_groupbyprop.Item(0).InnerText;
                if (str_groupdateby != "")
                {
                    DataColumn obj_dc = new DataColumn();
                    str_tocolumn = str_fromcolumn + "_FC";
                    obj_dc.ColumnName = str_tocolumn;
                    // The "_FC" column is added to the shared report table only when it is not
                    // already there, because Columns.Add throws on a duplicate name. A new DataColumn has
                    // the string type, so every grouped value is stored as text.
                    if (!obj_reportds.Tables[0].Columns.Contains(str_tocolumn))
                    {
                        obj_reportds.Tables[0].Columns.Add(obj_dc);
                    }
                    obj_dc.Dispose();
                    obj_dc = null;
                    str_dataformat = str_groupdateby;
                    // Runs even when the "_FC" column already exists, so repeated calls refresh
                    // its values from the source column each time.
                    converttogroupdate(str_groupdateby, ref obj_reportds, str_fromcolumn, str_tocolumn);
                }
            }
            obj_groupbyprop = null;
          
            if (str_tocolumn != "")
            {
                 str_columnname = str_tocolumn;
            }
            else
            {
                 str_columnname = str_fromcolumn;
            }           
       }

       /// <summary>
       /// Writes a grouping key into str_tocolumn for each row whose source value parses as a
       /// DateTime under the current culture. Code "0" stores the DayOfWeek number, so a Wednesday
       /// gives 3. Codes "2", "4", "7" and "8" store the formats yyyyMM, yyyy, MM and dd. Rows that
       /// do not parse, and unknown codes, leave the target cell untouched. getseriesvalue later
       /// turns these keys back into labels.
       /// </summary>
       private void converttogroupdate(string str_grpdtby,ref DataSet obj_reportds,string str_fromcolumn, string str_tocolumn)
       {
           DateTime dt_value;
           foreach (DataRow obj_row in obj_reportds.Tables[0].Rows)
           {
               if (DateTime.TryParse(obj_row[str_fromcolumn].ToString(),out dt_value))
               {
                   if (str_grpdtby == "0")
                   {
                       // The day number is stored as text, because the "_FC" column was created
                       // with the default string type.
                       obj_row[str_tocolumn] = (int)dt_value.DayOfWeek;
                   }
                   else if (str_grpdtby == "2")
                   {
                       obj_row[str_tocolumn] = dt_value.ToString("yyyyMM");
                   }
                   else if (str_grpdtby == "4")
                   {
                       obj_row[str_tocolumn] = dt_value.ToString("yyyy");
                   }
                   else if (str_grpdtby == "7")
                   {
                       obj_row[str_tocolumn] = dt_value.ToString("MM");
                   }
                   else if (str_grpdtby == "8")
                   {
                       obj_row[str_tocolumn] = dt_value.ToString("dd");
                   }
                   // Accepting each changed row keeps the added column's fill from showing up as
                   // pending edits on the shared table.
                   obj_row.AcceptChanges();
               }
           }
           obj_reportds.Tables[0].AcceptChanges();
       }
       #endregion
        #region "get xml for bar and line series"

        /// <summary>
        /// Assembles the final chart XML. It builds the sorted distinct category rows, preloads the
        /// external lookup lists for the two data columns and the aggregate column, and loads the
        /// stored chart document. It then appends categories and datasets under its chart element.
        /// On any exception str_xml stays empty and the error is logged, while the finally block
        /// disposes the distinct-value table in either case.
        /// </summary>
        public void getbubbleseriesxml(ref clientreport obj_report, ref DataSet obj_reportds, string str_aggmethod, string str_aggcolumnname, String[] arr_datacolumnsname, String[] arr_dataformat, string str_type, int int_chartwidth, int int_chartheight, ref DataSet obj_versionparamds, ref Fendetec.Global.pageconfig obj_pageconfig, int int_noscalevalue, out string str_xml)
        {
            str_xml = "";

            int int_datatype = 2;
             DataRow[] obj_categoryrows=null;
            DataTable obj_dt = null;

            string str_targetreportid = "";
            bool bool_isdrilldown = false;

            string str_colvalue1 = "";
            string str_colvalue2 = "";
            string str_columnname3 = "";
            string str_numberscalevalue = "";
            string str_numberscaleunit = "";
            

            try
            {
                // Scratch document whose root collects <source> lookup lists added by
                // getcolumnname. getexternaltext later searches it to replace raw values with
                // display text.
                XmlDocument obj_xml = new XmlDocument();
                obj_xml.LoadXml("<External/>");
                XmlElement obj_xmlelement = obj_xml.DocumentElement;

                // Distinct values of the first data column become the chart categories, one per
                // row of this table.
                obj_dt = obj_reportds.Tables[0].DefaultView.ToTable(true, arr_datacolumnsname[0].ToString());
                string str_groupdateby = "";
                string str_grpsorting = "";
                string str_sorting = "asc";
                // The Grouping's Sort text, when present, replaces "asc" in the sort expression,
                // so it has to be a valid DataTable sort direction.
                getgroupdateby(ref obj_report, arr_datacolumnsname[0], out str_groupdateby, out str_grpsorting, out int_datatype);
                if (str_grpsorting != "")
                {
                    str_sorting =  str_grpsorting;
                }
                // The empty filter keeps every distinct row; only the ordering changes.
                obj_categoryrows = obj_dt.Select("", arr_datacolumnsname[0].ToString() + " " + str_sorting);
                // Each call appends the column's provider lookup list to obj_xmlelement, where
                // label building reads it later. int_datatype is overwritten by each call.
                getcolumnname(arr_datacolumnsname[0].ToString(), out str_colvalue1, ref obj_versionparamds, ref obj_pageconfig, true, ref  obj_xmlelement, out int_datatype);
                getcolumnname(arr_datacolumnsname[1].ToString(), out str_colvalue2, ref obj_versionparamds, ref obj_pageconfig, true, ref  obj_xmlelement, out int_datatype);
                getcolumnname(str_aggcolumnname, out str_columnname3, ref obj_versionparamds, ref obj_pageconfig, true, ref  obj_xmlelement, out int_datatype);

                getscalingformat(int_noscalevalue, out str_numberscaleunit, out str_numberscalevalue);
  
                // Returns the stored chart file, writing it first through savedefaultchartxml when
                // it does not exist yet. If loading fails, the document may hold no chart element,
                // and the appends below then fail into the catch.
                XmlDocument obj_xmlchartdoc = loaddefaultxml(ref obj_report,ref obj_reportds,ref obj_versionparamds,ref obj_pageconfig, out str_xml);
                
                XmlNode obj_chartnode = obj_xmlchartdoc.SelectSingleNode("//chart");

                // Sets the target report id and the str_subreporttype field that
                // getBubbleDataSeries reads, so this has to come before that call.
                bool_isdrilldown = isdrilldown(ref obj_report, out str_targetreportid, out str_subreporttype );

                string str_categories = "";
                getBubbleCategories(arr_datacolumnsname[0].ToString(), ref obj_categoryrows, ref obj_report, ref obj_xmlelement, out str_categories);
                // Categories are appended as a child of the chart element before any dataset, and
                // both follow whatever the stored file already contains.
                Fendetec.Util.xmlutil.appendnode(null, obj_chartnode, str_categories, "", false);
               
                // Passing the same category rows keeps dataset x positions in step with the
                // category x positions.
                getBubbleDataSeries(arr_datacolumnsname, str_aggcolumnname,  str_aggmethod, ref obj_reportds, ref obj_categoryrows, str_targetreportid, bool_isdrilldown, ref obj_report, ref obj_xmlelement, ref obj_chartnode);
              //  output
                str_xml = obj_xmlchartdoc.OuterXml.Replace("\"", "\\\"");
                obj_categoryrows = null;
                obj_dt.Dispose();
                obj_dt = null;
            }
            catch (Exception ex)
            {
                Fendetec.Util.errorlogger.logerror(ex);
            }
            finally
            {
                if (obj_dt != null)
                {
                    obj_dt.Dispose();
                }
                obj_dt = null;
            }
        }

        /// <summary>
        /// Chooses the number-scale lists for the chart. A non-zero format returns the arr_value
        /// entry that equals it, with the arr_text entry at the same index; when several entries
        /// match, the last one wins. No match leaves both outputs empty. A format of 0 returns
        /// fixed default lists. A non-numeric entry in arr_value throws, and the error is logged.
        /// </summary>
        private void getscalingformat(int int_format, out string str_numberScaleValue, out string str_numberScaleUnit)
        {
            str_numberScaleValue = "";
            str_numberScaleUnit = "";
            String[] arr_value = rptconstants.arr_value;
            String[] arr_text = rptconstants.arr_text;
            try
            {
                if (int_format != 0)
                {
                    if (arr_value != null && arr_value.Length != 0)
                    {
                        for (int intcount = 0; intcount < arr_value.Length; intcount++)
                        {
                            if (int_format == Convert.ToInt32(arr_value[intcount]))
                            {
                                str_numberScaleValue = arr_value[intcount].ToString();
                                str_numberScaleUnit = arr_text[intcount].ToString();
                            }
                        }
                    }
                }
                else
                {
                    str_numberScaleValue = "1000,100,10,10,100";
                    str_numberScaleUnit = "K,L,M,Cr,B";
                }
            }
            catch (Exception ex)
            {
                Fendetec.Util.errorlogger.logerror(ex);
            }
           
        }
        
        /// <summary>
        /// Builds a &lt;categories&gt; string with one category per distinct first-column row, in
        /// the sorted order given. Each raw value is passed through datedisplayformat and then
        /// getseriesvalue to get its label. The x positions run 100, 200, 300 and so on, so three
        /// categories get x = 100, 200 and 300, matching the positions getBubbleDataSeries uses for
        /// the bubbles.
        /// </summary>
        private void getBubbleCategories(string str_groupcolumnname,ref DataRow[] obj_categoryrows, ref clientreport obj_report,ref XmlElement obj_xmlelement,out string str_categoryxml)
        {
            str_categoryxml = "";
            int int_x = 100;
             int int_datatype = 2;

            str_categoryxml = "<categories>";
            string str_value = "";
            string str_groupdateby = "";
            string str_sorting = "";
            string str_value1 = "";
            string str_fromdate = "";
            string str_todate = "";
          
            // The grouping code and datatype of the category column decide how getseriesvalue
            // converts each key into a label.
            getgroupdateby(ref obj_report, str_groupcolumnname, out str_groupdateby, out str_sorting, out int_datatype);
            
            if(obj_categoryrows!=null)
            {
                foreach (DataRow row in obj_categoryrows)
                {
                    str_value = row[0].ToString();
                    string str_date = "";
                    Fendetec.Util.date.datedisplayformat("", str_value, obj_db.DisDateFormat, obj_loggedinuser.userculture, out str_date);
                    str_value = str_date;
                    getseriesvalue(str_groupdateby, str_value, str_groupcolumnname, ref obj_xmlelement, int_datatype, out str_value1, out str_fromdate, out str_todate);
                    // The label is built by string concatenation, so it is XML-encoded before it
                    // goes into the single-quoted attribute.
                    str_categoryxml = str_categoryxml + "<category label='" + Fendetec.Util.glbfunctions.encodexml(str_value1) + "' x='" + int_x + "' showverticalline='1'/>"; 
                    int_x = int_x + 100;
                }
            }
            str_categoryxml = str_categoryxml + "</categories>";
        }

        /// <summary>
        /// Builds one dataset per distinct GroupCol3 value of the group-by result table, sorted
        /// ascending. Inside each dataset it loops over every category and, for each one, every
        /// distinct GroupCol2 value. It looks up the matching result row and emits a set element
        /// only when that row's aggregate is positive. The number of Select calls is the product of
        /// series, categories and GroupCol2 values. Errors are logged, and the finally block
        /// disposes the result tables.
        /// </summary>
        private void getBubbleDataSeries(string[] arr_datacolumnsname , string str_aggcolumnname, string str_aggmethod, ref DataSet obj_reportds, ref DataRow[] obj_categoryrows, string str_targettreportid, bool bool_isdrilldown, ref clientreport obj_report, ref XmlElement obj_xmlelement, ref XmlNode obj_chartnode)
        {
            string str_datasetxml = "";
            int int_datatype= 2;

            DataTable dt_result = null;
            DataTable dt_cloumn2 = null;
            DataTable obj_column2 = null;
            
            try
            {
                
                // When the aggregate method is not recognised, dt_result stays null, and the
                // DefaultView access below throws into the catch.
                getDoubleSeries_ResultDatatable(str_aggmethod, str_aggcolumnname, arr_datacolumnsname, ref obj_reportds, out dt_result);
                dt_cloumn2 = dt_result.DefaultView.ToTable(true, "GroupCol3");
                string str_gpbycolumn2 = "";
                string str_grpsorting = "";
                string str_sorting = "asc";
                // Supplies the grouping code and datatype of the second data column. Both the
                // series list and the y-value list are sorted with the fixed "asc".
                getgroupdateby(ref obj_report, arr_datacolumnsname[1], out str_gpbycolumn2, out str_grpsorting, out int_datatype);
                DataRow[] obj_column2rows = dt_cloumn2.Select("", "GroupCol3 " + str_sorting);
                obj_column2 = dt_result.DefaultView.ToTable(true, "GroupCol2");
                // The distinct GroupCol2 values are the candidate y values tried for each
                // category.
                DataRow[] obj_column3rows = obj_column2.Select("", "GroupCol2 " + str_sorting);

                if (obj_column2rows != null )
                {
                    foreach (DataRow gcrow in obj_column2rows)
                    {
                        string str_gdcvalue = gcrow[0].ToString();
                        str_gpbycolumn2 = "";
                        str_grpsorting = "";
                        string str_value = "";
                        string str_fromdate = "";
                        string str_todate = "";
                        getgroupdateby(ref obj_report, arr_datacolumnsname[1], out str_gpbycolumn2, out str_grpsorting, out int_datatype);
                        // The series name comes from the GroupCol3 value, converted with the
                        // second column's grouping code and looked up in the aggregate column's
                        // external list.
                        getseriesvalue(str_gpbycolumn2, str_gdcvalue, str_aggcolumnname, ref obj_xmlelement, int_datatype, out  str_value, out str_fromdate, out str_todate);

                        str_datasetxml = "<dataset showValues='1' seriesName='" + Fendetec.Util.glbfunctions.encodexml(str_value) + "'>";
                        // Reset for each dataset so every series starts at the first category's
                        // position.
                        int int_x = 100;

                        foreach (DataRow row in obj_categoryrows)
                        {
                            string str_colvalue1 = row[0].ToString();
                            foreach (DataRow crow in obj_column3rows)
                            {
                                string str_result = "0";
                                string str_colvalue2 = crow[0].ToString();

                                // Single quotes in values are doubled for the filter literal, so a
                                // value A'B is matched as 'A''B'. All three comparisons are text
                                // comparisons on the keys.
                                DataRow[] obj_resultrows = dt_result.Select("GroupCol1='" + str_colvalue1.Replace("'", "''") + "' and GroupCol2='" + str_colvalue2.Replace("'", "''") + "' and GroupCol3 ='" + str_gdcvalue.Replace("'", "''") + "'");
                                if (obj_resultrows.Length != 0)
                                {
                                    // Only the first matching row is read. With no match, the
                                    // bubble size stays "0" and no set is emitted.
                                    str_result = obj_resultrows[0]["AggCol"].ToString();
                                }
                                obj_resultrows = null;

                                decimal dec_result = 0;
                                // Only aggregates that parse as a positive number, such as "12.5",
                                // produce a bubble. Zero, negative and non-numeric text emit no
                                // set element.
                                if (decimal.TryParse(str_result, out dec_result) == false)
                                {
                                    dec_result = 0;
                                }
                                if (dec_result > 0)
                                {
                                    // x places the bubble on its category, y carries the raw
                                    // GroupCol2 text, and z carries the aggregate text as the
                                    // bubble size.
                                    str_datasetxml = str_datasetxml + "<set x='" + int_x + "' y='" + Fendetec.Util.glbfunctions.encodexml(str_colvalue2) + "' z='" + Fendetec.Util.glbfunctions.encodexml(str_result) + "'";
                                    if (bool_isdrilldown == true)
                                    {
                                        if (bool_isdrilldown == true)
                                        {
                                            // The Destination element carries the target report
                                            // id, the subreport type, and one child element per
                                            // column, named by the column names, so those names
                                            // must be valid XML element names. The whole element
                                            // is XML-encoded and passed to
                                            // grouping_drilldownfilter in the set's link
                                            // attribute.
                                            string str_drilldown = "<Destination Reportid=\"" + str_targettreportid + "\" Otype=\"" + str_subreporttype + "\">";
                                            str_drilldown = str_drilldown + "<" + arr_datacolumnsname[0] + ">" + Fendetec.Util.glbfunctions.encodexml(str_colvalue1) + "</" + arr_datacolumnsname[0] + ">";

                                            // int_datatype here is the one last set by
                                            // getgroupdateby for the second data column. Type 4
                                            // sends a dtfrom/dtto range of the second column's
                                            // value under its name, with "_FC" removed.
                                            if (int_datatype == 4)
                                            {
                                                getseriesvalue(str_gpbycolumn2, str_colvalue2, arr_datacolumnsname[1], ref obj_xmlelement, int_datatype, out str_value, out str_fromdate, out str_todate);
                                                str_drilldown = str_drilldown + "<" + arr_datacolumnsname[1].Replace("_FC", "") + " dtfrom=\"" + Fendetec.Util.glbfunctions.encodexml(str_fromdate) + "\"  dtto=\"" + Fendetec.Util.glbfunctions.encodexml(str_todate) + "\" ></" + arr_datacolumnsname[1].Replace("_FC", "") + ">";
                                            }
                                            else
                                            {
                                                str_drilldown = str_drilldown + "<" + arr_datacolumnsname[1] + ">" + Fendetec.Util.glbfunctions.encodexml(str_colvalue2) + "</" + arr_datacolumnsname[1] + ">";
                                            }
                                            // The aggregate column element carries the series
                                            // (GroupCol3) value of this dataset.
                                            str_drilldown = str_drilldown + "<" + str_aggcolumnname + ">" + Fendetec.Util.glbfunctions.encodexml(str_gdcvalue) + "</" + str_aggcolumnname + ">";
                                            str_drilldown = str_drilldown + "</Destination>";
                                            str_datasetxml = str_datasetxml + " link=\\\"javascript: grouping_drilldownfilter('" + Fendetec.Util.glbfunctions.encodexml(str_drilldown) + "')\\\"";
                                        }

                                    }
                                    str_datasetxml = str_datasetxml + "></set>";
                                }
                            }
                            // Advances once per category even when no set was emitted, so later
                            // bubbles stay aligned with their category labels.
                            int_x = int_x + 100;            
                        }
                        str_datasetxml = str_datasetxml + "</dataset>";
                        // Each dataset is appended to the chart node as soon as it is complete, in
                        // series order.
                        Fendetec.Util.xmlutil.appendnode(null, obj_chartnode, str_datasetxml, "", false);
                    }
                }
                obj_column3rows = null;
                obj_column2rows = null;
                obj_column2.Dispose();
                obj_column2 = null;
                dt_cloumn2.Dispose();
                dt_cloumn2 = null;
                obj_categoryrows = null;
                if (dt_result != null)
                {
                    dt_result.Dispose();
                }
                dt_result = null;
            }
            catch (Exception ex)
            {
                Fendetec.Util.errorlogger.logerror(ex);
            }
            
            finally
            {
                if (dt_result != null)
                {
                    dt_result.Dispose();
                }
                dt_result = null;
                if (obj_column2 != null)
                {
                    obj_column2.Dispose();
                }
            }
            
        }

        /// <summary>
        /// Groups every row of the report table by the two data columns and the aggregate column
        /// together, then computes one aggregate per group with Count, Sum, Average, Largest (Max)
        /// or Smallest (Min). Because the aggregate column is part of the key, each group holds
        /// equal values. For example, three rows (A, X, 5) give Count 3 and Sum 15. Any other
        /// method name leaves obj_dt null.
        /// </summary>
        private void getDoubleSeries_ResultDatatable(string str_aggmethod, string str_aggcolumnname, String[] arr_datacolumnsname, ref DataSet obj_reportds, out DataTable obj_dt)
        {
            obj_dt = null;
            try
            {
                // String aggregate columns, and for the methods that read Field<decimal> any
                // column that is not decimal, are converted. The new column name replaces
                // str_aggcolumnname inside this method only, because the parameter is passed by
                // value; the caller keeps the original name.
                if (obj_reportds.Tables[0].Columns[str_aggcolumnname].DataType.Name.ToLower() == "string" || (str_aggmethod != "Count" && obj_reportds.Tables[0].Columns[str_aggcolumnname].DataType.Name.ToLower() != "decimal"))
                {
                    columnconversion(ref obj_reportds, str_aggcolumnname, out str_aggcolumnname);
                }

                // When a conversion happened, str_aggcolumnname now names the decimal column,
                // which is used both as a key and as the value being aggregated.
                var rows = obj_reportds.Tables[0].AsEnumerable();
                if (str_aggmethod == "Count")
                {
                    // Keys are read as object, so DBNull cells become null, and rows with null in
                    // the same positions fall into one group. Anonymous-type keys compare by
                    // value.
                    var grouprows = from Order in rows
                                    group Order by new { F1 = Order.Field<Object>(arr_datacolumnsname[0].ToString()), F2 = Order.Field<Object>(arr_datacolumnsname[1].ToString()), F3 = Order.Field<Object>(str_aggcolumnname) } into OrderGroup
                                    select new
                                    {
                                        F1 = OrderGroup.Key.F1,
                                        F2 = OrderGroup.Key.F2,
                                        F3 = OrderGroup.Key.F3,
                                        Count = OrderGroup.Count()
                                    };

                    obj_dt = grouprows.ToDataTable("Multi");
                }
                else if (str_aggmethod == "Sum")
                {
                    var grouprows = from Order in rows
                                    group Order by new { F1 = Order.Field<Object>(arr_datacolumnsname[0].ToString()), F2 = Order.Field<Object>(arr_datacolumnsname[1].ToString()), F3 = Order.Field<Object>(str_aggcolumnname) } into OrderGroup
                                    select new
                                    {
                                        F1 = OrderGroup.Key.F1,
                                        F2 = OrderGroup.Key.F2,
                                        F3 = OrderGroup.Key.F3,
                                        Sum = OrderGroup.Sum(LE => LE.Field<decimal>(str_aggcolumnname))
                                    };
                    obj_dt = grouprows.ToDataTable("Multi");
                }
                else if (str_aggmethod == "Average")
                {
                    var grouprows = from Order in rows
                                    group Order by new { F1 = Order.Field<Object>(arr_datacolumnsname[0].ToString()), F2 = Order.Field<Object>(arr_datacolumnsname[1].ToString()), F3 = Order.Field<Object>(str_aggcolumnname) } into OrderGroup
                                    select new
                                    {
                                        F1 = OrderGroup.Key.F1,
                                        F2 = OrderGroup.Key.F2,
                                        F3 = OrderGroup.Key.F3,
                                        Averag = OrderGroup.Average(LE => LE.Field<decimal>(str_aggcolumnname))
                                    };
                    obj_dt = grouprows.ToDataTable("Multi");

                }
                else if (str_aggmethod == "Largest")
                {
                    var grouprows = from Order in rows
                                    group Order by new { F1 = Order.Field<Object>(arr_datacolumnsname[0].ToString()), F2 = Order.Field<Object>(arr_datacolumnsname[1].ToString()), F3 = Order.Field<Object>(str_aggcolumnname) } into OrderGroup
                                    select new
                                    {
                                        F1 = OrderGroup.Key.F1,
                                        F2 = OrderGroup.Key.F2,
                                        F3 = OrderGroup.Key.F3,
                                        Max = OrderGroup.Max(LE => LE.Field<decimal>(str_aggcolumnname))
                                    };
                    obj_dt = grouprows.ToDataTable("Multi");
                }
                else if (str_aggmethod == "Smallest")
                {
                    var grouprows = from Order in rows
                                    group Order by new { F1 = Order.Field<Object>(arr_datacolumnsname[0].ToString()), F2 = Order.Field<Object>(arr_datacolumnsname[1].ToString()), F3 = Order.Field<Object>(str_aggcolumnname) } into OrderGroup
                                    select new
                                    {
                                        F1 = OrderGroup.Key.F1,
                                        F2 = OrderGroup.Key.F2,
                                        F3 = OrderGroup.Key.F3,
                                        Min = OrderGroup.Min(LE => LE.Field<decimal>(str_aggcolumnname))
                                    };
                    obj_dt = grouprows.ToDataTable("Multi");
                }
            }
            catch (Exception ex)
            {
                Fendetec.Util.errorlogger.logerror(ex);
            }
        }
        
        /// <summary>
        /// Adds a decimal column named "custom_&lt;column&gt;" to the first table and fills each
        /// row with the parsed source value. Text that does not parse becomes 0, so "12.5" gives
        /// 12.5 and "n/a" gives 0. If the column already exists, Add throws and the error is
        /// logged. The new name is still returned because it is set before Add, and the rows keep
        /// their earlier values.
        /// </summary>
        private void columnconversion(ref DataSet obj_ds, string str_columnname, out string str_newcolumname)
        {
            str_newcolumname = "";
            decimal dec_value = 0;
            DataColumn obj_dc = null;
            
            try
            {
                obj_dc = new DataColumn();
                obj_dc.DataType = Type.GetType("System.Decimal");
                str_newcolumname = "custom_" + str_columnname;
                obj_dc.ColumnName = str_newcolumname;
                obj_ds.Tables[0].Columns.Add(obj_dc);
                obj_dc.Dispose();
                obj_dc = null;
                if (obj_ds.Tables[0].Rows.Count > 0)
                {
                    for (int intcount = 0; intcount < obj_ds.Tables[0].Rows.Count; intcount++)
                    {
                        // TryParse uses the current culture and sets dec_value to 0 when it fails,
                        // so no earlier row's value can leak into this one.
                        decimal.TryParse(obj_ds.Tables[0].Rows[intcount][str_columnname].ToString(), out dec_value);
                        obj_ds.Tables[0].Rows[intcount][str_newcolumname] = dec_value;
                    }
                }

            }
            catch (Exception ex)
            {
                Fendetec.Util.errorlogger.logerror(ex);
            }

        }
        /// <summary>
        /// Reports whether the chart has a drilldown. It is true only when the report exists and
        /// the first Drilldown Column Parameter has a Subreport child. The Id attribute of that
        /// child becomes the target id, and a missing or empty Otype defaults to "2102". A
        /// Subreport without Id throws, and the caller's handler catches it.
        /// </summary>
        private bool isdrilldown(ref clientreport obj_report, out string str_targetreportid, out string str_subreporttype)
        {
            XmlDocument obj_xmldoc = null;
            str_subreporttype = "";
            bool bool_isdrilldown = false;
            str_targetreportid = "";
            if (obj_report.ifexists)
            {
                obj_xmldoc = new XmlDocument();
                obj_xmldoc.LoadXml(obj_report.reportxml);
                XmlNodeList obj_xmlnodes1 = obj_xmldoc.SelectNodes("//Report/ReportData/Charts/Chart/Drilldown/Column/Parameter");
                if (obj_xmlnodes1 != null)
                {
                    if (obj_xmlnodes1.Count > 0)
                    {
                        XmlNode obj_xmlnode = obj_xmlnodes1.Item(0).SelectSingleNode("Subreport");
                        if (obj_xmlnode != null)
                        {
                            bool_isdrilldown = true;
                            str_targetreportid = obj_xmlnode.Attributes["Id"].Value.ToString();
                            Fendetec.Util.xmlutil.getattribute(null, obj_xmlnode, "Otype", out str_subreporttype);
                            if (str_subreporttype == "" || str_subreporttype == null)
                            {
                                str_subreporttype = "2102";
                            }
                        }
                        obj_xmlnode = null;
                    }
                    obj_xmlnodes1 = null;
                }
            }
            return bool_isdrilldown;
        }
        
        /// <summary>
        /// Looks up the version-parameter row whose parameter_id matches the column name. From
        /// fixed positions it reads the label (1), which is translated by pageconfig.gettext when
        /// the flag at position 2 equals 1. It also reads the datatype (4) and the provider id,
        /// value field and text field (13, 14, 15). With bool_loadexternal set and a provider
        /// present, it appends that provider's value/text list to obj_xmlelement. No match leaves
        /// an empty name and datatype 2.
        /// </summary>
        private void getcolumnname(string str_elementid, out string str_colname, ref DataSet obj_versionparameters, ref Fendetec.Global.pageconfig obj_pageconfig, bool bool_loadexternal, ref XmlElement obj_xmlelement, out int int_datatype)
        {
            int_datatype = 2;
            // Removing "_FC" maps a grouped-date column back to the parameter id of its source
            // column.
            str_elementid = str_elementid.Replace("_FC", "");
            str_colname = string.Empty;
            string str_dataprovider = "";
            string str_text = "";
            string str_value = "";
            if (obj_versionparameters != null)
            {
                string str_expression = "(parameter_id='" + str_elementid + "')";
                DataRow[] arr_dr = obj_versionparameters.Tables[0].Select(str_expression, "");
                if (arr_dr.Length != 0)
                {
                    str_colname = arr_dr[0][1].ToString();
                    // Positions 2 and 4 must hold integer text, or Convert.ToInt32 throws here
                    // with no local handler.
                    if (Convert.ToInt32(arr_dr[0][2].ToString()) == 1)
                    {
                        str_colname = obj_pageconfig.gettext(arr_dr[0][1].ToString());
                    }
                    int_datatype = Convert.ToInt32(arr_dr[0][4].ToString());
                    str_dataprovider = arr_dr[0][13].ToString();
                    str_value = arr_dr[0][14].ToString();
                    str_text = arr_dr[0][15].ToString();

                    // The external list is only loaded when the caller asks for it.
                    // savedefaultchartxml passes false for the x-axis column, so that column gets
                    // a label but no list.
                    if (str_dataprovider != ""&bool_loadexternal)
                    {
                        DataSet obj_viewds = null;
                        getviewdataset(str_dataprovider, out obj_viewds);
                        // The list is stored under the id without "_FC", which is the same
                        // elementid that getexternaltext queries.
                        appendnode(str_dataprovider, str_value, str_text, str_elementid, ref   obj_viewds, ref obj_xmlelement);
                        if (obj_viewds != null)
                        {
                            obj_viewds.Dispose();
                        }
                        obj_viewds = null;
                    }
                }
                arr_dr = null;
            }
            
        }
        
        /// <summary>
        /// Appends one &lt;source id elementid&gt; element to obj_xmlelement, holding one row
        /// element per view row with the view's value and text fields XML-encoded. A null or empty
        /// view still appends an empty source element, so later lookups simply find no match.
        /// Errors are logged through obj_db.
        /// </summary>
        private void appendnode(string str_datasetid, string str_datasetvalue, string str_datasettext, string str_elementid, ref DataSet obj_viewds, ref XmlElement obj_xmlelement)
        {

            string str_datasetxml = "";

            try
            {
                str_datasetxml = "<source id=\"" + str_datasetid + "\" elementid=\"" + str_elementid + "\">";
                if (obj_viewds != null)
                {
                    if (obj_viewds.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < obj_viewds.Tables[0].Rows.Count; i++)
                        {
                            str_datasetxml = str_datasetxml + "<row value=\"" + Fendetec.Util.glbfunctions.encodexml(obj_viewds.Tables[0].Rows[i][str_datasetvalue].ToString()) + "\" text=\"" + Fendetec.Util.glbfunctions.encodexml(obj_viewds.Tables[0].Rows[i][str_datasettext].ToString()) + "\"/>";
                        }
                    }
                }
                str_datasetxml = str_datasetxml + "</source> ";
                Fendetec.Util.xmlutil.appendnode(null, (XmlNode)obj_xmlelement, str_datasetxml, "", false);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.doubleseries.appendnode", "");
            }
        }
        /// <summary>
        /// Loads the provider view with the same db and user and asks it for a dataset, which
        /// becomes obj_viewds. On an exception the error is logged and obj_viewds stays null unless
        /// the view call had already set it.
        /// </summary>
        private void getviewdataset(string str_viewid, out DataSet obj_viewds)
        {
            string str_viewxml = "";
            string str_errorcode = "";
            obj_viewds = null;
            try
            {
                Fendetec.Application.clientview obj_report = new clientview();
                obj_report.db = obj_db;
                obj_report.loggedinuser = obj_loggedinuser;
                obj_report.load(str_viewid);
                obj_report.getviewdataset(false, 0, 10, out str_viewxml, out obj_viewds, out str_errorcode);
                obj_report.Dispose();
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.doubleseries.getviewdataset", "");
            }
        }

        /// <summary>
        /// Finds the first Grouping element with a Parameter child whose Id equals the column name
        /// without "_FC". From it, the method reads Groupdate, Sort and Datatype text. Defaults are
        /// "", "" and 2, and they also apply when the report does not exist. An empty Datatype
        /// gives 2, while non-numeric text throws to the caller. The report XML is parsed again on
        /// every call.
        /// </summary>
        private void getgroupdateby(ref clientreport obj_report, string str_parameterid, out string str_groupdateby,out string str_sorting,out int int_paramdatatype)
        {
            str_sorting = "";
            str_groupdateby = "";
            str_parameterid = str_parameterid.Replace("_FC", "");
            int_paramdatatype = 2;
            if (obj_report.ifexists)
            {
                string str_groupingxpath = "//Report/ReportData/Groupings/Grouping";
                XmlDocument obj_xmldoc = new XmlDocument();
                obj_xmldoc.LoadXml(obj_report.reportxml);
                XmlNodeList obj_xmlnodes1 = obj_xmldoc.SelectNodes(str_groupingxpath + "[Parameter[@Id='" + str_parameterid + "']]");
                if (obj_xmlnodes1 != null)
                {
                    if (obj_xmlnodes1.Count > 0)
                    {
                        XmlNodeList obj_xmlnodes = obj_xmlnodes1[0].SelectNodes("Groupdate");
                        if (obj_xmlnodes.Count > 0)
                        {
                            str_groupdateby = obj_xmlnodes[0].InnerText;
                        }
                        XmlNodeList obj_xmlnodesrt = obj_xmlnodes1[0].SelectNodes("Sort");
                        if (obj_xmlnodesrt.Count > 0)
                        {
                            str_sorting = obj_xmlnodesrt[0].InnerText;
                        }
                        XmlNodeList obj_dtype = obj_xmlnodes1[0].SelectNodes("Datatype");
                        
                        if (obj_dtype.Count > 0)
                        {
                            if(obj_dtype[0].InnerText!="")
                             int_paramdatatype = Convert.ToInt32(obj_dtype[0].InnerText);
                            else
                                int_paramdatatype = 2;
                        }

                        obj_xmlnodes = null;
                        obj_xmlnodesrt = null;
                    }
                    obj_xmlnodes1 = null;
                }
            }
        }

        /// <summary>
        /// Turns a stored key back into a label. With a grouping code and datatype 4, the code
        /// decides the label: "0" turns "3" into "Wed", "2" turns a yyyyMM key into MMM-yyyy plus a
        /// month range, "4" turns a year into a range from January 1 to December 31, and "7" and
        /// "8" turn keys into a month abbreviation and a two-digit day. Without a grouping code,
        /// the external text and the date display format are applied. A parse failure is logged,
        /// and the output stays "".
        /// </summary>
        private void getseriesvalue(string str_groupdtby, string str_value, string str_datacolumnname,ref XmlElement obj_xmlelement ,int int_datatype,out string str_seriesvalue,out string str_fromdate,out string str_todate)
        {
            str_seriesvalue = "";
            string str_textvalue = "";
            str_fromdate = "";
            str_todate = "";
            try
            {
                if (str_groupdtby != "")
                {
                    // A grouping code with any datatype other than 4 leaves the value unchanged;
                    // the final assignment below still returns it.
                    if (int_datatype == 4)
                    {
                        if (str_value != "")
                        {
                            DateTime obj_fromdt, obj_todt,obj_date;
                            if (str_groupdtby == "0")
                            {
                                int int_val = 0;
                                if (int.TryParse(str_value, out int_val))
                                {
                                    // Only the numbers 0 to 6 map to day names. Other numbers turn
                                    // into short digit strings, and Substring then throws into the
                                    // catch, leaving an empty label.
                                    str_value = ((DayOfWeek)int_val).ToString().Substring(0,3);
                                }
                            }
                            else if (str_groupdtby == "2")
                            {
                                // A null provider means the current culture, which also supplies
                                // the month abbreviation in "MMM".
                                obj_date = DateTime.ParseExact(str_value, "yyyyMM", null);
                                str_value = obj_date.ToString("MMM-yyyy");
                                // The range runs from the first of the month to its last day. Both
                                // ends are written in the db input format for the drilldown
                                // dtfrom/dtto attributes.
                                obj_fromdt = new DateTime(obj_date.Year, obj_date.Month, 1);
                                obj_todt = getlastdayofmonth(obj_date);
                                Fendetec.Util.date.systemtoinput(obj_fromdt, obj_db.InputDateFormat, obj_db.locale, out str_fromdate);
                                Fendetec.Util.date.systemtoinput(obj_todt, obj_db.InputDateFormat, obj_db.locale, out str_todate);

                            }
                            else if (str_groupdtby == "4")
                            {
                                obj_date = DateTime.ParseExact(str_value, "yyyy", null);
                                str_value = obj_date.Year.ToString();

                                // obj_date.Month is 1 after parsing a bare year, so the range
                                // starts on January 1.
                                obj_fromdt = new DateTime(obj_date.Year, obj_date.Month, 1);
                                obj_todt = new DateTime(obj_date.Year, 12, 31);
                                Fendetec.Util.date.systemtoinput(obj_fromdt, obj_db.InputDateFormat, obj_db.locale, out str_fromdate);
                                Fendetec.Util.date.systemtoinput(obj_todt, obj_db.InputDateFormat, obj_db.locale, out str_todate);
                            }
                            else if (str_groupdtby == "7")
                            {
                                obj_date = DateTime.ParseExact(str_value, "MM", null);
                                str_value = obj_date.ToString("MMM");
                            }
                            else if (str_groupdtby == "8")
                            {
                                obj_date = DateTime.ParseExact(str_value, "dd", null);
                                str_value = obj_date.ToString("dd");
                            }
                        }
                        str_seriesvalue = str_value;
                    }
                }
                else
                {
                    // The external list looked up is the one stored under str_datacolumnname. With
                    // no matching row, the value passes through unchanged.
                    getexternaltext(str_datacolumnname, str_value, ref obj_xmlelement, out str_textvalue);
                    if (str_textvalue != "")
                    {
                        str_value = str_textvalue;
                    }
                    if (int_datatype == 4)
                    {
                        string str_date = "";
                        Fendetec.Util.date.datedisplayformat("", str_value, obj_db.DisDateFormat, obj_loggedinuser.userculture, out str_date);
                        str_value = str_date;
                    }
                    str_seriesvalue = str_value;
                }
                // Every branch that completes returns the converted or raw str_value. Only a
                // thrown exception leaves the output empty.
                str_seriesvalue = str_value;
            }
            catch (Exception ex)
            {
                Fendetec.Util.errorlogger.logerror(ex);
            }
        }
       
        /// <summary>
        /// Adds a month and then subtracts the new day-of-month. For example, January 31 becomes
        /// February 28 in a non-leap year, and subtracting 28 days returns January 31. Day 15 of
        /// any month ends on that month's last day the same way.
        /// </summary>
        private DateTime  getlastdayofmonth(DateTime dtDate)
        {
            DateTime dtTo = dtDate;
            dtTo = dtTo.AddMonths(1);
            dtTo = dtTo.AddDays(-dtTo.Day);
            return dtTo;
        }

        /// <summary>
        /// Returns the text attribute of the first matching row under the source element for this
        /// column, or the value itself when none matches. The value is XML-encoded before it goes
        /// into the XPath predicate.
        /// </summary>
        private void getexternaltext(string str_columnname, string str_value, ref XmlElement obj_xmlelement, out string str_text)
        {
            str_text = str_value;
            XmlNodeList objxmlnodelist = obj_xmlelement.SelectNodes("source[@elementid='" + str_columnname + "']/row[@value='" + Fendetec.Util.glbfunctions.encodexml(str_value) + "']");
            if (objxmlnodelist.Count > 0)
            {
                Fendetec.Util.xmlutil.getattribute(null, objxmlnodelist[0], "text", out str_text);
            }
            objxmlnodelist = null;
        

        }
        #endregion

        #region "Save flash chart settings"
        /// <summary>
        /// Runs only for report type 2. It rereads the chart details, which refills any "_FC"
        /// columns, and loads the template named after the chart type from the template path. It
        /// sets the scale, caption, axis-name, type and export attributes, returns the XML, and
        /// saves it as "&lt;report id&gt;.xml" in the storage path. For any other report type
        /// str_xml stays empty and no file is written. Errors are logged through db.
        /// </summary>
        public void savedefaultchartxml(ref clientreport obj_report, ref DataSet obj_reportds, ref DataSet obj_versionparamds, ref Fendetec.Global.pageconfig obj_pageconfig, out string str_xml)
        {
            str_xml = "";

            string str_aggmethod = "";
            string str_aggcolumnname = "";
            string str_datacolumnname = "";
            string str_dataformat = "";
            string str_charttype = "";
            string str_text;
            string str_noscalevalue = "";
            string str_xAxisName = "";
            string str_yAxisName = "";
            string str_numberscalevalue = "";
            string str_numberscaleunit = "";
            string[] arr_datacolumns = null;
            int int_datatype = 2;
            int int_datatype1 = 2; 
            int int_noscalingformat = 0;

            try
            {
                if (obj_report.reporttype == 2)
                {
                    getchartdetails(ref obj_report,
                                    ref obj_reportds, out str_aggmethod
                                                                    , out str_aggcolumnname
                                                                    , out str_datacolumnname
                                                                    , out str_dataformat
                                                                    , out str_charttype, out str_noscalevalue);
                    // The first two names give the x- and y-axis captions. Fewer than two makes
                    // the y lookup throw into the catch.
                    arr_datacolumns = str_datacolumnname.Split(',');
                    if (str_noscalevalue == "" || str_noscalevalue == null)
                    {
                        str_noscalevalue = "0";
                    }
                    int_noscalingformat = Convert.ToInt32(str_noscalevalue);

                    XmlDocument obj_xml = new XmlDocument();
                    obj_xml.LoadXml("<External/>");
                    XmlElement obj_xmlelement = obj_xml.DocumentElement;

                    getcolumnname(arr_datacolumns[0].ToString(), out str_xAxisName, ref obj_versionparamds, ref obj_pageconfig, false, ref  obj_xmlelement, out int_datatype);
                    getcolumnname(arr_datacolumns[1].ToString(), out str_yAxisName, ref obj_versionparamds, ref obj_pageconfig, true, ref  obj_xmlelement, out int_datatype1);
                    getscalingformat(int_noscalingformat, out str_numberscalevalue, out str_numberscaleunit);
                    
                    // The template file name is the chart Name attribute, so every chart type in
                    // use needs a matching template file.
                    str_text = db.serverconfig.flashtemplatepath() +"\\" + str_charttype + ".xml";
                    XmlDocument obj_xmldoc = new XmlDocument();
                    obj_xmldoc.Load(str_text);
                    XmlNode obj_chartnode = obj_xmldoc.DocumentElement;

                    Fendetec.Util.xmlutil.setattribute(null, obj_chartnode, "numberScaleValue", Fendetec.Util.glbfunctions.encodexml(str_numberscalevalue));
                    Fendetec.Util.xmlutil.setattribute(null, obj_chartnode, "numberScaleUnit", Fendetec.Util.glbfunctions.encodexml(str_numberscaleunit));
                    Fendetec.Util.xmlutil.setattribute(null, obj_chartnode, "caption", Fendetec.Util.glbfunctions.encodexml(obj_report.name));
                    Fendetec.Util.xmlutil.setattribute(null, obj_chartnode, "xaxisname", Fendetec.Util.glbfunctions.encodexml(str_xAxisName));
                    Fendetec.Util.xmlutil.setattribute(null, obj_chartnode, "yaxisname", Fendetec.Util.glbfunctions.encodexml(str_yAxisName));
                    
                    Fendetec.Util.xmlutil.setattribute(null, obj_chartnode, "type", Fendetec.Util.glbfunctions.encodexml(str_charttype));

                    // The export handler URL joins the web root, the virtual folder and the page
                    // URL for the exporter key.
                    Fendetec.Util.xmlutil.setattribute(null, obj_chartnode, "exportHandler", Fendetec.Util.glbfunctions.encodexml(db.serverconfig.weburi + "/" + db.serverconfig.virtualfolder + Fendetec.Application.Appllinks.pageurl("APPLMAP_FLASHCHART_EXPORTER")));
                    Fendetec.Util.xmlutil.setattribute(null, obj_chartnode, "exportFileName", Fendetec.Util.glbfunctions.encodexml(obj_report.name));
                    str_xml = obj_xmldoc.OuterXml;
                    // Once saved, this file is reused by loaddefaultxml on every later render, so
                    // later changes to these settings only reach the chart after the file is
                    // rewritten.
                    obj_xmldoc.Save(db.serverconfig.flashstoragepath() +"\\" + obj_report.id + ".xml");
                    obj_chartnode = null;
                    obj_xmldoc = null;
                    obj_xmlelement = null;

                }
            }
            catch (Exception ex)
            {
                db.logerror(ex, "Fendetec.Application.doubleseries.savedefaultchartxml", "");
            }
        }
        #endregion
        #region "Load Saved Xml Settings"
        /// <summary>
        /// Returns the Chart element's Name attribute from the report XML, or "" when there is no
        /// Chart element.
        /// </summary>
        private string getcharttype(ref report obj_report)
        {
            string str_type = "";
            XmlNode obj_prop = null;
            XmlDocument obj_xmldoc = new XmlDocument();
            obj_xmldoc.LoadXml(obj_report.reportxml); ;
            obj_prop = obj_xmldoc.SelectSingleNode("/Report/ReportData/Charts/Chart");
            if (obj_prop != null)
            {
                str_type = obj_prop.Attributes["Name"].Value;
            }
            obj_prop = null;
            return str_type;
        }
        /// <summary>
        /// Returns the stored chart document for the report, calling savedefaultchartxml first when
        /// the file is absent. If no file exists after that, for example for a report type other
        /// than 2, Load throws and the error is logged. The document created just before the failed
        /// Load is then returned with no content.
        /// </summary>
        private XmlDocument loaddefaultxml(ref clientreport obj_report, ref DataSet obj_reportds, ref DataSet obj_versionparamds, ref Fendetec.Global.pageconfig obj_pageconfig, out  string str_xml)
        {
            str_xml = "";
            XmlDocument obj_xmldoc=null;
            try
            {
                if(System.IO.File.Exists(db.serverconfig.flashstoragepath() +"\\" + obj_report.id + ".xml")==false)
                {
                    savedefaultchartxml(ref obj_report,ref obj_reportds,ref obj_versionparamds,ref obj_pageconfig, out str_xml);
                }
                   obj_xmldoc = new XmlDocument();
                
           
                obj_xmldoc.Load(db.serverconfig.flashstoragepath() +"\\" + obj_report.id + ".xml");
                
            }
            catch (Exception ex)
            {
                db.logerror(ex, "Fendetec.Application.doubleseries.loaddefaultxml", "");
            }
            return obj_xmldoc;
        }
        #endregion
        #region "Dispose"
        /// <summary>
        /// Clears the two references only on the first call with true. IsDisposed is set only in
        /// that branch, so a later call does nothing.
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
        private bool IsDisposed;


        /// <summary>
        /// Suppressing finalization is harmless here; the class declares no finalizer.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        #endregion
    }
}
