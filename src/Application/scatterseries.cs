/*
 * Builds the XML for a scatter chart from a report definition and its result DataSet.
 * displayreport reads the chart settings from the report XML through getchartdetails, which can
 * add derived "_FC" date-group columns to the first table. getscatterseriesxml then takes the
 * distinct first-column values as categories, aggregates the aggregate column for each pair of
 * first- and second-column values, and writes one dataset per distinct second-column value into a
 * per-report chart file that savedefaultchartxml creates once from a template. The db and
 * loggedinuser properties must be set beforehand, and the str_subreporttype field carries the
 * drilldown target type from isdrilldown to getScatterDataSeries.
 */
using System.Data;
using System.Linq;

namespace Fendetec.Application
{
    ///<summary>
    ///Name         : Fendetec.Application.scatterseries
    ///Type         : Class
    ///Purpose      : This class is used to render scatterseries using flash
    ///Created From : Fendetec 4.0
    ///</summary>
    public class scatterseries : System.IDisposable
    {
        /// <summary>
        /// Name         : db
        /// Type         : Property
        /// Purpose      :this is variable to hold karomidb object
        /// </summary>
        private Util.karomidb obj_db = null;
        /// <summary>
        /// Holds the database object whose date formats, locale, server paths and logerror the
        /// chart methods read. Dispose sets it to null, and after that those methods cannot run.
        /// </summary>
        public Util.karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }
        /// <summary>
        /// Name         : loggedinuser
        /// Type         : Property
        /// Purpose      :this is variable to hold user obj
        /// </summary>
        private Security.user obj_loggedinuser = null;
        /// <summary>
        /// Supplies the user culture for date display in getScatterCategories and getseriesvalue.
        /// getviewdataset also hands it, with db, to the clientview it loads.
        /// </summary>
        public Security.user loggedinuser
        {
            get { return obj_loggedinuser; }
            set { obj_loggedinuser = value; }
        }

        /// <summary>
        /// Set by the first Dispose(true), so any later Dispose call skips the clearing step.
        /// </summary>
        private bool IsDisposed;

        /// <summary>
        /// Name         : str_subreporttype
        /// Type         : variable
        /// Purpose      : This property is used to assign sub report type
        /// </summary>
        string str_subreporttype = "";
        #region "displayreport function"
        /// <summary>
        ///Name                 : displayreport       
        ///Type                 : Function
        ///Purpose              : This function used to getting scatter series chart xml based on the values passed.
        ///Parameters           : ref clientreport obj_report,ref System.Data.DataSet obj_reportds,ref System.Data.DataSet obj_versionparamds, ref Global.pageconfig obj_pageconfig, int int_chartwidth, int int_chartheight,out string str_xml                
        ///Calling Function     : rpt_chart_flashrender
        ///Created From         : Fendetec 4.0
        /// </summary>
        public void displayreport(ref clientreport obj_report, ref System.Data.DataSet obj_reportds, ref System.Data.DataSet obj_versionparamds, ref Fendetec.Global.pageconfig obj_pageconfig, int int_chartwidth, int int_chartheight, out string str_xml)
        {
            // Hands the report and its DataSet to getchartdetails, turns the number-scaling
            // setting into an int, and passes everything on to getscatterseriesxml, whose out XML
            // becomes str_xml.
            str_xml = "";            
            string str_aggregatemethod = "";
            string str_aggregatecolumns = "";
            string str_datacolumns = "";
            string str_charttype = "";
            string str_dataformats = "";
            string[] arr_datacolname = null;
            string[] arr_dataformat = null;
            string str_noscalevalue = "";
            int int_noscalevalue = 0;
            // getchartdetails may add "_FC" columns to obj_reportds, so the names in
            // str_datacolumns can refer to columns that did not exist before this call. The first
            // two names become the category column and the series column.
            getchartdetails(ref obj_report, ref obj_reportds, out str_aggregatemethod, out str_aggregatecolumns, out str_datacolumns, out str_dataformats, out str_charttype, out str_noscalevalue);
            arr_datacolname = str_datacolumns.Split(',');
            arr_dataformat = str_datacolumns.Split(',');
            // An absent Numberscaling node leaves the text empty, and it is read as 0, the case
            // getscalingformat fills from its fixed list. A non-numeric value makes
            // Convert.ToInt32 throw here, outside any try, so the exception reaches the caller of
            // displayreport.
            if (str_noscalevalue == "" || str_noscalevalue == null)
            {
                str_noscalevalue = 0.ToString();
            }
            int_noscalevalue = System.Convert.ToInt32(str_noscalevalue);
            getscatterseriesxml(ref obj_report, ref obj_reportds, str_aggregatemethod, str_aggregatecolumns, arr_datacolname, arr_dataformat
                                , str_charttype, int_chartwidth, int_chartheight
                                , ref obj_versionparamds, ref obj_pageconfig, int_noscalevalue, out str_xml);
        }
        #endregion
        /// <summary>
        /// Name         : converttogroupdate
        /// Type         : function
        /// Purpose      : This function is used to convert the value to groupdate value.(Week,Month,Year, Date, Day)
        /// Parameters   :string str_grpdtby,System.Data.DataSet obj_reportds, string str_fromcolumn, string str_tocolumn
        /// Created Form : v4.2.0
        /// </summary>
        private void converttogroupdate(string str_grpdtby, ref System.Data.DataSet obj_reportds, string str_fromcolumn, string str_tocolumn)
        {
            // Fills str_tocolumn in each row with a key taken from the date in str_fromcolumn.
            // Code "0" gives the day-of-week number (Sunday 0 to Saturday 6), "2" a six-digit
            // year-and-month string, "4" the four-digit year, "7" the two-digit month and "8" the
            // two-digit day. A row whose source does not parse as a date, or any other code,
            // leaves the target column unset.
            System.DateTime dt_date;
            foreach (System.Data.DataRow obj_row in obj_reportds.Tables[0].Rows)
            {
                // TryParse uses the current culture, so which texts count as dates depends on the
                // thread culture. For a date in March, code "7" stores "03" and code "2" stores
                // the four year digits followed by "03".
                if (System.DateTime.TryParse(obj_row[str_fromcolumn].ToString(), out dt_date))
                {
                    if (str_grpdtby == "0")
                    {
                        obj_row[str_tocolumn] = (int)dt_date.DayOfWeek;
                    }
                    else if (str_grpdtby == "2")
                    {
                        obj_row[str_tocolumn] = dt_date.ToString("yyyyMM");
                    }
                    else if (str_grpdtby == "4")
                    {
                        obj_row[str_tocolumn] = dt_date.ToString("yyyy");
                    }
                    else if (str_grpdtby == "7")
                    {
                        obj_row[str_tocolumn] = dt_date.ToString("MM");
                    }
                    else if (str_grpdtby == "8")
                    {
                        obj_row[str_tocolumn] = dt_date.ToString("dd");
                    }
                    // AcceptChanges on each row, and again on the whole table, leaves every
                    // written row in the Unchanged state.
                    obj_row.AcceptChanges();
                }
            }
            obj_reportds.Tables[0].AcceptChanges();
        }
        #region "scatterseries"
        /// <summary>
        ///Name                 : getchartdetails       
        ///Type                 : Function
        ///Purpose              : This function used to get the chartdetails of the scatter series
        ///Parameters           : ref clientreport obj_report,ref System.Data.DataSet obj_reportds,out string str_aggmethod,out string str_aggcolumnname,out string str_datacolumnname
        ///                       out string str_dataformats,out string str_charttype,out string str_noscalevalue
        ///Calling Function     : displayreport
        ///Created From         : Fendetec 4.0
        /// </summary>
        private void getchartdetails(ref clientreport obj_report, ref System.Data.DataSet obj_reportds, out string str_aggmethod, out string str_aggcolumnname, out string str_datacolumnname
                                    , out string str_dataformats, out string str_charttype, out string str_noscalevalue)
        {
            // Every out value starts empty, so when the catch logs an exception the caller still
            // gets defined strings. Any value set before the failure is kept.
            str_aggmethod = "";
            str_aggcolumnname = "";
            str_datacolumnname = "";
            str_charttype = "";
            str_dataformats = "";
            string str_columnname;
            string str_dataformat;
            str_columnname = "";
            str_dataformat = "";
            System.Xml.XmlDocument obj_xmldoc = new System.Xml.XmlDocument();
            string str_aggaxis;
            string str_comadataaxis;
            string[] arr_dataaxis;
            string str_dataaxis;
            str_aggaxis = "";
            str_comadataaxis = "";
            str_noscalevalue = "";
            System.Xml.XmlNode obj_chartaxisxml = null;
            try
            {
                // reportxml must be well-formed XML. If it is not, LoadXml throws and the catch
                // below logs the error, leaving every out value empty.
                obj_xmldoc.LoadXml(obj_report.reportxml);
                //if chart
                obj_chartaxisxml = obj_xmldoc.SelectSingleNode("/Report/ReportData/Charts/Chart");
                if (obj_chartaxisxml != null)
                {
                    // The chart type is the Name attribute of the first Chart element.
                    // map_chartgetaxisparam uses it to decide which child elements of Chart hold
                    // the data columns.
                    str_charttype = obj_chartaxisxml.Attributes["Name"].Value;
                }
                //get numberscalevalue
                obj_chartaxisxml = null;
                obj_chartaxisxml = obj_xmldoc.SelectSingleNode("/Report/ReportData/Charts/Chart/Numberscaling/Value");
                if (obj_chartaxisxml != null)
                {
                    // The inner text of Numberscaling/Value becomes the scale code. When that node
                    // is absent the code stays empty.
                    str_noscalevalue = obj_chartaxisxml.InnerText.ToString();
                }
                //chart details
                obj_chartaxisxml = null;
                // Take a type that contains "scatter" but no "B" or "MS". The aggregate axis is
                // "Datapoint" and the data axes come back as "Xaxis,Yaxis,Grouping", so three
                // lookups run below. An axis without a Parameter node throws inside
                // getdatacolumnname, which ends the loop through the catch, and the columns
                // already gathered are kept.
                map_chartgetaxisparam(str_charttype, out str_aggaxis, out str_comadataaxis);
                getaggregatecolumnname(str_aggaxis, ref obj_xmldoc, out str_aggmethod, out str_aggcolumnname);
                // Column names and date-group codes are appended in step, each list separated by
                // commas, so position n in one list matches position n in the other. For example,
                // a month-grouped "OrderDate" followed by a plain "Region" gives
                // "OrderDate_FC,Region" and "2,".
                arr_dataaxis = str_comadataaxis.Split(',');
                if (arr_dataaxis.Length > 0)
                {
                    for (int int_dataindex = 0; int_dataindex < arr_dataaxis.Length; int_dataindex++)
                    {
                        str_dataaxis = arr_dataaxis[int_dataindex].ToString();
                        // Empty entries are skipped, so a doubled or trailing comma in the axis
                        // list adds nothing.
                        if (str_dataaxis != "")
                        {
                            str_columnname = "";
                            str_dataformat = "";
                            getdatacolumnname(str_dataaxis, ref obj_reportds, ref obj_xmldoc, out str_columnname, out str_dataformat);
                            if (str_columnname != "")
                            {
                                if (str_datacolumnname != "")
                                {
                                    str_datacolumnname = str_datacolumnname + ",";
                                }
                                str_datacolumnname = str_datacolumnname + str_columnname;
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
            catch (System.Exception e)
            {
                Util.errorlogger.logerror(e);
            }
        }
        #endregion
        #region "getscatterseriesxml"
        /// <summary>
        ///Name                 : getscatterseriesxml       
        ///Type                 : Function
        ///Purpose              : This function used get the scatter series xml
        ///Parameters           : ref clientreport obj_report,ref System.Data.DataSet obj_reportds,string str_aggmethod,string str_aggcolumnname,string[] arr_datacolumnsname
        ///                       string[] arr_dataformat,string str_type,int int_chartwidth ,int int_chartheight,ref System.Data.DataSet obj_versionparamds
        ///                       ref Global.pageconfig obj_pageconfig,int int_noscalevalue,out string str_xml
        ///Calling Function     : displayreport
        ///Created From         : Fendetec 4.0
        /// </summary>
        public void getscatterseriesxml(ref clientreport obj_report, ref System.Data.DataSet obj_reportds, string str_aggmethod, string str_aggcolumnname, string[] arr_datacolumnsname
                                    , string[] arr_dataformat, string str_type, int int_chartwidth, int int_chartheight
                                     , ref System.Data.DataSet obj_versionparamds, ref Fendetec.Global.pageconfig obj_pageconfig, int int_noscalevalue, out string str_xml)
        {
            // At least two data column names are needed, because indexes 0 and 1 are read below
            // before the chart document is loaded. With fewer names the IndexOutOfRangeException
            // is caught and logged, and str_xml stays empty.
            str_xml = "";
            int int_xdt= 2;
            System.Data.DataRow[] obj_categoryrow = null;
            System.Data.DataTable obj_categorytable = null;
            string str_targetreportid = "";
            bool bool_isdrilldown = false;
            string str_xcolname = "";
            string str_ycolname = "";
            string str_aggname = "";
            string str_aggformatvalue = "";
            string str_aggformattext = "";
            try
            {
                // This External document only gathers the source lists that getcolumnname appends
                // for parameters that have a lookup dataset. xmlelement keeps pointing at it after
                // xmldoc is reassigned to the chart document, so getexternaltext can still read
                // those lists while the categories and series are built.
                System.Xml.XmlDocument xmldoc = new System.Xml.XmlDocument();
                xmldoc.LoadXml("<External/>");
                System.Xml.XmlElement xmlelement = xmldoc.DocumentElement;
                //get different categories
                obj_categorytable = obj_reportds.Tables[0].DefaultView.ToTable(true, new string[] { arr_datacolumnsname[0].ToString() });
                //sorting
                string str_datecolumndateby = "";
                string str_sorting="";
                string str_sortdirect = "";
                str_sortdirect = "asc";
                // If the first column's grouping has a Sort element, its text replaces "asc". The
                // Select call then orders the categories by that column, for example "OrderDate_FC
                // desc".
                getgroupdateby(ref obj_report, arr_datacolumnsname[0], out str_datecolumndateby, out str_sorting, out int_xdt);
                if (str_sorting != "")
                {
                    str_sortdirect = str_sorting;
                }
                // Derived "_FC" columns are added without a DataType, so they hold strings and
                // sort as text. Text order still puts the "yyyyMM" and "yyyy" keys in time order.
                obj_categoryrow = obj_categorytable.Select("", arr_datacolumnsname[0].ToString() + " " + str_sortdirect);
                //get axis name
                int int_xaxisdt=2;
                int int_yaxisdt=2;
                int int_aggnodedt=2;
                // Each call looks up the display label and the datatype of one column and, because
                // it passes true, appends that parameter's lookup list to the External element.
                // The first two labels become the axis names below.
                getcolumnname(arr_datacolumnsname[0].ToString(), out str_xcolname, ref obj_versionparamds, ref obj_pageconfig, true, ref xmlelement, out  int_xaxisdt);
                getcolumnname(arr_datacolumnsname[1].ToString(), out str_ycolname, ref obj_versionparamds, ref obj_pageconfig, true, ref xmlelement, out  int_yaxisdt);
                getcolumnname(str_aggcolumnname, out str_aggname, ref obj_versionparamds, ref obj_pageconfig, true, ref xmlelement, out  int_aggnodedt);
                //number scaling
                getscalingformat(int_noscalevalue, out str_aggformatvalue, out str_aggformattext);
                //load default xml
                xmldoc = loaddefaultxml(ref obj_report, ref obj_reportds, ref obj_versionparamds, ref obj_pageconfig, out str_xml);
                //set axis name
                System.Xml.XmlNode xmlnode = xmldoc.SelectSingleNode("//chart");
                if (xmlnode != null)
                {
                    Util.xmlutil.setattribute(null, xmlnode, "xaxisname", Util.glbfunctions.encodexml(str_xcolname));
                    // The chart's xaxisname takes the label of the first data column and
                    // yaxisname the label of the second. savedefaultchartxml pairs them the same
                    // way.
                    Util.xmlutil.setattribute(null, xmlnode, "yaxisname", Util.glbfunctions.encodexml(str_ycolname));                    
                }
                // isdrilldown also fills the str_subreporttype field, which getScatterDataSeries
                // reads when it writes drilldown links, so this call has to stay ahead of the
                // series step.
                bool_isdrilldown = isdrilldown(ref obj_report, out str_targetreportid, out str_subreporttype);
                //categories
                string str_xml_cat;
                // The categories element is appended to the chart node before any dataset, so it
                // comes first among the elements this method adds.
                getScatterCategories(arr_datacolumnsname[0].ToString(), ref obj_categoryrow, ref obj_report, ref xmlelement, out  str_xml_cat);
                Util.xmlutil.appendnode(null, xmlnode, str_xml_cat, "", false);
                //series
                getScatterDataSeries(arr_datacolumnsname, str_aggcolumnname, str_aggmethod, ref obj_reportds, ref obj_categoryrow
                        , str_targetreportid, bool_isdrilldown, ref obj_report, ref xmlelement, ref xmlnode);
                //get external xml
                str_xml = xmldoc.OuterXml.Replace("\"", "\\\"");
                obj_categoryrow = null;
                obj_categorytable.Dispose();
                obj_categorytable = null;
            }
            catch (System.Exception e)
            {
                Util.errorlogger.logerror(e);
            }
            finally
            {
                // On success the category table is already disposed and null here. The finally
                // disposes it only when an exception skipped the disposal in the try.
                if (obj_categorytable != null)
                {
                    obj_categorytable.Dispose();
                }
                obj_categorytable = null;
            }
        }     
        #endregion
        #region "Public functions"
        #region "xaxis functions"
        /// <summary>
        ///Name                 : map_chartgetaxisparam       
        ///Type                 : Function
        ///Purpose              : This function used to map aggregate & datarow in the coloumns
        ///Parameters           : string str_type,out string str_aggregateaxis
        ///                       out string str_commadataaxis
        ///Calling Function     : displayreport
        ///Created From         : Fendetec 4.0
        /// </summary>
        private void map_chartgetaxisparam(string str_type, out string str_aggregateaxis, out string str_commadataaxis)
        {
            // The aggregate axis is always "Datapoint". A "B" anywhere in the type makes the first
            // data axis "Yaxis", "MS" adds a second axis opposite the first, and "scatter" forces
            // the second axis to "Yaxis" and adds "Grouping". The checks are case-sensitive, so a
            // lower-case "b" does not count.
            str_aggregateaxis = "Datapoint";
            string str_xaxisname;
            string str_yaxisname;
            string str_nodename;
            str_xaxisname = "Xaxis";
            str_yaxisname = "";
            str_nodename = "";
            // Traces: a type with "MS" and no "B" gives "Xaxis,Yaxis", one with both "MS" and "B"
            // gives "Yaxis,Xaxis", and one with none of the three markers gives "Xaxis" alone.
            if (str_type.IndexOf("B") != -1)
            {
                str_xaxisname = "Yaxis";
            }
            //Multi series chart
            if (str_type.IndexOf("MS",0)>-1)
            {
                if (str_type.IndexOf("B") != -1)
                {
                    str_yaxisname = "Xaxis";
                }
                else
                {
                    str_yaxisname = "Yaxis";
                }
            }
            if (str_type.IndexOf("scatter", 0) > -1)
            {
                str_yaxisname = "Yaxis";
                str_nodename = "Grouping";
            }
            str_commadataaxis = str_xaxisname;
            if (str_yaxisname != "")
            {
                str_commadataaxis = str_commadataaxis + "," + str_yaxisname;
            }
            if (str_nodename != "")
            {
                str_commadataaxis = str_commadataaxis + "," + str_nodename;
            }
        }
        /// <summary>
        ///Name                 : getdatacolumnname       
        ///Type                 : Function
        ///Purpose              : This function used to get the data column name 
        ///Parameters           : string str_dataxis,ref System.Data.DataSet obj_reportds
        ///                       ref System.Xml.XmlDocument obj_xmldoc,out string str_columnname
        ///                       out string str_dataformat
        ///Calling Function     : displayreport
        ///Created From         : Fendetec 4.0
        /// </summary>
        private void getdatacolumnname(string str_dataxis, ref System.Data.DataSet obj_reportds, ref System.Xml.XmlDocument obj_xmldoc, out string str_columnname, out string str_dataformat)
        {
            // The column name comes from the axis's Parameter element. If the axis also has a
            // non-empty Groupdateby, a "<column>_FC" column is added or reused and filled through
            // converttogroupdate, and its name is returned with the group code as the format.
            // Without grouping, the plain column name and an empty format come back.
            str_columnname = "";
            str_dataformat = "";
            string str_grcolumn;
            string str_datacolumn;
            str_grcolumn = "";
            str_datacolumn = "";
            // A missing Parameter node makes this line throw a NullReferenceException. It is not
            // caught here and reaches the catch in getchartdetails.
            str_datacolumn = obj_xmldoc.SelectSingleNode("/Report/ReportData/Charts/Chart/" + str_dataxis + "/Parameter").InnerText;
            System.Xml.XmlNodeList obj_datacols = obj_xmldoc.SelectNodes("/Report/ReportData/Charts/Chart/" + str_dataxis + "/Groupdateby");
            if (obj_datacols.Count > 0)
            {
                //year,m,d
                string str_grpdtby;
                str_grpdtby = obj_datacols.Item(0).InnerText;
                if (str_grpdtby != "")
                {
                    System.Data.DataColumn obj_dataco = new System.Data.DataColumn();
                    // A Parameter "OrderDate" with Groupdateby "2" yields the column
                    // "OrderDate_FC", which holds year-and-month keys, and the format "2". Other
                    // methods strip "_FC" to get back to the parameter id.
                    str_grcolumn = str_datacolumn + "_FC";
                    obj_dataco.ColumnName = str_grcolumn;
                    // A column with this name that is already in the table is reused, because
                    // DataColumnCollection.Add throws on a duplicate.
                    if (!obj_reportds.Tables[0].Columns.Contains(str_grcolumn))
                    {
                        obj_reportds.Tables[0].Columns.Add(obj_dataco);
                    }
                    obj_dataco.Dispose();
                    obj_dataco = null;
                    str_dataformat = str_grpdtby;
                    // Runs on every call, so a reused "_FC" column is refilled from the current
                    // source values.
                    converttogroupdate(str_grpdtby, ref obj_reportds, str_datacolumn, str_grcolumn);
                }
            }
            obj_datacols = null;
            if (str_grcolumn != "")
            {
                str_columnname = str_grcolumn;
            }
            else
            {
                str_columnname = str_datacolumn;
            }
        }
        /// <summary>
        ///Name                 : getaggregatecolumnname       
        ///Type                 : Function
        ///Purpose              : This fucntion used to return the aggregate column name
        ///Parameters           : string str_aggaxis,ref System.Xml.XmlDocument obj_xmldoc
        ///                       out string str_aggmethod,out string str_aggcolumnname
        ///Calling Function     : displayreport
        ///Created From         : Fendetec 4.0
        /// </summary>
        private void getaggregatecolumnname(string str_aggaxis, ref System.Xml.XmlDocument obj_xmldoc, out string str_aggmethod, out string str_aggcolumnname)
        {
            // The Parameter text is split on '-', so "Sum-Amount" gives the method "Sum" and the
            // column "Amount". Only the first two parts are used. A text without a hyphen makes
            // index 1 throw, and the exception goes to the caller.
            str_aggmethod = "";
            str_aggcolumnname = "";
            string[] arr_Aggregateaxis;
            string str_aggregateaxis;
            str_aggregateaxis = "";
            //aggregate column
            str_aggregateaxis = obj_xmldoc.SelectSingleNode("/Report/ReportData/Charts/Chart/" + str_aggaxis + "/Parameter").InnerText;
            arr_Aggregateaxis = str_aggregateaxis.Split('-');
            str_aggmethod = arr_Aggregateaxis[0].ToString();
            str_aggcolumnname = arr_Aggregateaxis[1].ToString();
        }
        /// <summary>
        ///Name                 : getscalingformat       
        ///Type                 : Function
        ///Purpose              : This function used to get the scaling format
        ///Parameters           : int int_format,out string str_numberScaleValue
        ///                       out string str_numberScaleUnit
        ///Calling Function     : getscatterseriesxml
        ///Created From         : Fendetec 4.0
        /// </summary>
        private void getscalingformat(int int_format, out string str_numberScaleValue, out string str_numberScaleUnit)
        {
            // A non-zero format is matched against rptconstants.arr_value, and the same position
            // in arr_text gives the unit. If values repeat, the last match wins, and with no match
            // both outputs stay empty. Zero gives a fixed list of five values and five units,
            // paired by position. An entry that is not a number makes Convert.ToInt32 throw, and
            // the catch keeps whatever was found before it.
            str_numberScaleValue = "";
            str_numberScaleUnit = "";
            string[] arr_scalevalue = rptconstants.arr_value;
            string[] arr_scaletext = rptconstants.arr_text;
            try
            {
                if (int_format != 0)
                {
                    if ((arr_scalevalue != null) && (arr_scalevalue.Length > 0))
                    {
                        for (int int_index = 0; int_index < arr_scalevalue.Length; int_index++)
                        {
                            if (int_format == System.Convert.ToInt32(arr_scalevalue[int_index]))
                            {
                                str_numberScaleValue = arr_scalevalue[int_index];
                                str_numberScaleUnit = arr_scaletext[int_index];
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
            catch (System.Exception e)
            {
                Util.errorlogger.logerror(e);
            }
        }
        #endregion
        #region "CHARTS"

        #region "Xml functions"
        /// <summary>
        ///Name                 : getScatterCategories       
        ///Type                 : Function
        ///Purpose              : This function is used to get scatter categories
        ///Parameters           : string str_groupcolumnname, ref System.Data.DataRow[] obj_categoryrows
        ///                       ref clientreport obj_report, ref System.Xml.XmlElement obj_xmlelement, out string str_categoryxml
        ///Calling Function     : getscatterseriesxml
        ///Created From         : Fendetec 4.0
        /// </summary>
        private void getScatterCategories(string str_groupcolumnname, ref System.Data.DataRow[] obj_categoryrows, ref clientreport obj_report, ref System.Xml.XmlElement obj_xmlelement, out string str_categoryxml)
        {
            // Builds the categories string with one category element per row, reading column 0 of
            // each row, so the rows must come from a table whose first column is the category
            // column. A null array yields an empty categories element.
            str_categoryxml = "";
            int int_xdtby = 100;
            int int_xdt = 2;
            str_categoryxml = "<categories>";
            string str_groupdateby;
            string str_sortorder;
            str_groupdateby = "";
            str_sortorder = "";
            string str_seriesvalue="";
            string str_xfromdate="";
            string str_xtodate="";
            string str_value="";

            // The Groupdate and Datatype of this column's grouping decide how each value becomes a
            // label. The sort order returned here is not used.
            getgroupdateby(ref obj_report, str_groupcolumnname, out str_groupdateby, out str_sortorder, out int_xdt);
            if (obj_categoryrows != null)
            {
                foreach (System.Data.DataRow obj_categoryrow in obj_categoryrows)
                {
                    str_value = obj_categoryrow[0].ToString();
                    // Without a group-date code, the raw value first goes through date display
                    // formatting with db's display format and the user's culture. getseriesvalue
                    // then swaps in a lookup text if the External element holds one, and formats
                    // again when the datatype is 4.
                    if (str_groupdateby == "")
                    {
                        string xmlwriter;
                        Fendetec.Util.date.datedisplayformat("", str_value, obj_db.DisDateFormat, obj_loggedinuser.userculture, out xmlwriter);
                        str_value = xmlwriter;
                        getseriesvalue(str_groupdateby, str_value, str_groupcolumnname, ref obj_xmlelement, int_xdt, out str_seriesvalue, out str_xfromdate, out str_xtodate);
                    }
                    else
                    {
                        // With a group-date code, the value is a key made by converttogroupdate,
                        // and getseriesvalue turns it into a label when the datatype is 4. For
                        // example, the month key "03" under code "7" becomes "Mar" in an English
                        // culture.
                        getseriesvalue(str_groupdateby, str_value, str_groupcolumnname, ref obj_xmlelement, int_xdt, out str_seriesvalue, out str_xfromdate, out str_xtodate);
                        str_value = str_seriesvalue;
                    }
                    // In the grouped case the label and x both take the converted value. In the
                    // ungrouped case the label keeps the display-formatted value and x takes the
                    // getseriesvalue result.
                    str_categoryxml = str_categoryxml + "<category label='" + Util.glbfunctions.encodexml(str_value) + "' x='" + Util.glbfunctions.encodexml(str_seriesvalue) + "' showverticalline='1'/>";
                    int_xdtby = int_xdtby + 100;
                }
            }
            str_categoryxml = str_categoryxml + "</categories>";
        }

        /// <summary>
        ///Name                 : getScatterDataSeries       
        ///Type                 : Function
        ///Purpose              : This fucntion is used to get data series
        ///Parameters           : string[] arr_datacolumnsname, string str_aggcolumnname, string str_aggmethod, ref System.Data.DataSet obj_reportds
        ///                       ref System.Data.DataRow[] obj_categoryrows, string str_targettreportid, bool bool_isdrilldown
        ///                       ref clientreport obj_report, ref System.Xml.XmlElement obj_xmlelement, ref System.Xml.XmlNode obj_chartnode
        ///Calling Function     : scatter series
        ///Created From         : Fendetec 4.0
        /// </summary>
        private void getScatterDataSeries(string[] arr_datacolumnsname, string str_aggcolumnname, string str_aggmethod, ref System.Data.DataSet obj_reportds, ref System.Data.DataRow[] obj_categoryrows
                    , string str_targettreportid, bool bool_isdrilldown, ref clientreport obj_report, ref System.Xml.XmlElement obj_xmlelement, ref System.Xml.XmlNode obj_chartnode)
        {
            // The result table holds one row per pair of category and series values. Its distinct
            // GroupCol2 values, sorted, each become one dataset element, and inside each dataset
            // the category rows are walked in order and matched on GroupCol1 and GroupCol2.
            string str_seriesxml = "";
            System.Data.DataTable obj_resulttable = null;
            System.Data.DataTable obj_seriestable = null;
            try
            {
                // If the aggregation fails or the method name is not one of the five handled,
                // obj_resulttable is null and the next line throws. The catch logs it and no
                // dataset is appended.
                getDoubleSeries_ResultDatatable(str_aggmethod, str_aggcolumnname, arr_datacolumnsname, ref obj_reportds, out obj_resulttable);
                obj_seriestable = obj_resulttable.DefaultView.ToTable(true, new string[] { "GroupCol2" });
                System.Data.DataRow[] obj_seriesrow = obj_seriestable.Select("", "GroupCol2");
                if (obj_seriesrow != null)
                {
                    foreach (System.Data.DataRow obj_series in obj_seriesrow)
                    {                        
                        // The raw series key from GroupCol2. It is used both for the row lookup
                        // and, when the datatype is not 4, as the drilldown value.
                        string str_groupdatedt = obj_series[0].ToString();

                        //groupdate
                        string str_groupdateby;
                        string str_sorting;
                        int int_seriesdt;
                        string str_seriesvalue;
                        str_seriesvalue = "";
                        str_groupdateby = "";
                        str_sorting = "";
                        int_seriesdt = 2;
                        string str_seriesf = "";
                        string str_seriest = "";
                        // The series label uses the grouping settings of the second data column,
                        // and getgroupdateby strips "_FC", so a derived column still finds its
                        // source parameter's grouping. The report XML is parsed again for each
                        // series.
                        getgroupdateby(ref obj_report, arr_datacolumnsname[1], out str_groupdateby, out str_sorting, out int_seriesdt);
                        getseriesvalue(str_groupdateby, str_groupdatedt, arr_datacolumnsname[1], ref obj_xmlelement, int_seriesdt, out str_seriesvalue, out str_seriesf, out str_seriest);

                        // Each dataset opens with fixed anchor and showValues attributes. It is
                        // appended to the chart node as soon as it is closed, so the datasets
                        // appear in sorted series order.
                        str_seriesxml = "<dataset seriesName='" + Util.glbfunctions.encodexml(str_seriesvalue) + "' anchorSides='3' anchorRadius='4' showValues='0'>";
                        int int_set = 100;                        
                        foreach (System.Data.DataRow obj_category in obj_categoryrows)
                        {
                            string str_aggformatvalue="0";
                            string str_value = obj_category[0].ToString();
                            // The grouping keys on the category and series values only, so one
                            // category and series pair matches at most one result row.
                            System.Data.DataRow[] arr_row = obj_resulttable.Select("GroupCol1='" + str_value.Replace("'", "''") + "' and GroupCol2 ='" + str_groupdatedt.Replace("'", "''") + "'");
                            if (arr_row.Length > 0)
                            {
                                str_aggformatvalue = arr_row[0]["AggCol"].ToString();
                            }
                            arr_row = null;
                            decimal dec_aggvalue = 0; ;
                            // decimal.TryParse also takes fractional aggregates such as "12.5". A
                            // pair with no result row keeps the "0" default. With the check below,
                            // only values above zero become points.
                            if (!decimal.TryParse(str_aggformatvalue, out dec_aggvalue))
                            {
                                dec_aggvalue = 0;
                            }
                            if (dec_aggvalue > 0)
                            {
                                // x is the raw category value, not the label from
                                // getScatterCategories. y is the aggregate text exactly as it is
                                // stored in the result row.
                                str_seriesxml = str_seriesxml + "<set x='" + Util.glbfunctions.encodexml(str_value) + "' y='" + Util.glbfunctions.encodexml(str_aggformatvalue) + "'";
                                //drill down
                                if (bool_isdrilldown)
                                {
                                    // The destination lists the x column and its value, the series
                                    // column as a value or a date range, and the aggregate column
                                    // and its value, using the column names directly as element
                                    // names. Otype is the str_subreporttype field that isdrilldown
                                    // set. The whole element is XML-encoded again before it goes
                                    // into the link attribute.
                                    string str_destination = "<Destination Reportid=\"" + str_targettreportid + "\" Otype=\"" + str_subreporttype + "\">";
                                    str_destination = str_destination + "<" + arr_datacolumnsname[0] + ">" + Util.glbfunctions.encodexml(str_value) + "</" + arr_datacolumnsname[0] + ">";
                                    if (int_seriesdt == 4)
                                    {
                                        // When the series parameter's datatype is 4, the series
                                        // element holds a dtfrom and dtto range in place of a
                                        // single value. The _FC suffix is stripped so the tag
                                        // names the source parameter and not the derived column.
                                        str_destination = str_destination + "<" + arr_datacolumnsname[1].Replace("_FC", "") + " dtfrom=\"" + Util.glbfunctions.encodexml(str_seriesf) + "\"  dtto=\"" + Util.glbfunctions.encodexml(str_seriest) + "\" ></" + arr_datacolumnsname[1].Replace("_FC", "") + ">";
                                    }
                                    else
                                    {
                                        // When the series datatype is not 4, the raw key from
                                        // GroupCol2, such as a "yyyyMM" string, is written as the
                                        // element text.
                                        str_destination = str_destination + "<" + arr_datacolumnsname[1] + ">" + Util.glbfunctions.encodexml(str_groupdatedt) + "</" + arr_datacolumnsname[1] + ">"; }
                                    // str_aggcolumnname here is this method's own copy of the
                                    // configured name. The switch to a "custom_" column inside
                                    // getDoubleSeries_ResultDatatable does not reach it, so the
                                    // element keeps the configured name.
                                    str_destination = str_destination + "<" + str_aggcolumnname + ">" + Util.glbfunctions.encodexml(str_aggformatvalue) + "</" + str_aggcolumnname + ">";
                                    str_destination += "</Destination>";
                                    // The link calls grouping_drilldownfilter with the encoded
                                    // destination XML as a single-quoted string argument.
                                    str_seriesxml = str_seriesxml + " link=\"javascript: grouping_drilldownfilter('" + Util.glbfunctions.encodexml(str_destination) + "')\"";
                                }
                                str_seriesxml += "></set>";
                            }
                            int_set += 100;
                        }
                        str_seriesxml += "</dataset>";
                        Util.xmlutil.appendnode(null, obj_chartnode, str_seriesxml, "", false);
                    }
                }
                // Both tables are set to null once disposed, so the finally only disposes what an
                // exception left behind.
                obj_seriesrow = null;
                obj_seriestable.Dispose();
                obj_seriestable = null;
                if (obj_resulttable != null)
                {
                    obj_resulttable.Dispose();
                }
                obj_resulttable = null;
            }
            catch (System.Exception e)
            {
                Util.errorlogger.logerror(e);
            }
            finally
            {
                if (obj_resulttable != null)
                {
                    obj_resulttable.Dispose();
                }
                obj_resulttable = null;
                if (obj_seriestable != null)
                {
                    obj_seriestable.Dispose();
                }
            }
        }
        #endregion
        #region "Common functions"
        /// <summary>
        ///Name                 : getDoubleSeries_ResultDatatable       
        ///Type                 : Function
        ///Purpose              : This function used to get scatterseries result datatable
        ///Parameters           : string str_aggmethod, string str_aggcolumnname, string[] arr_datacolumnsname, ref System.Data.DataSet obj_reportds
        ///                       out System.Data.DataTable obj_dt
        ///Calling Function     : getScatterDataSeries
        ///Created From         : Fendetec 4.0
        /// </summary>
        private void getDoubleSeries_ResultDatatable(string str_aggmethod, string str_aggcolumnname, string[] arr_datacolumnsname, ref System.Data.DataSet obj_reportds, out System.Data.DataTable obj_dt)
        {
            // Rows are grouped on the x and series values read as objects, and a DBNull in either
            // column is read as null, so rows missing the same value share one group. In each
            // result row, F3 is the aggregate column's value from the group's first row and count
            // holds the result. If an exception is thrown during grouping, for example by a DBNull
            // read through Field<decimal>, obj_dt stays null.
            obj_dt = null;
            try
            {
                // Sum, Average, Largest and Smallest read the column with Field<decimal>, which
                // needs a decimal column. A column of any other type is first copied to a decimal
                // custom_ column, and that name replaces str_aggcolumnname in the grouping below.
                // Count works on any type. A method name other than the five below leaves obj_dt null.
                if (obj_reportds.Tables[0].Columns[str_aggcolumnname].DataType.Name.ToLower() != "decimal")
                {
                    columnconversion(ref obj_reportds, str_aggcolumnname, out str_aggcolumnname);
                }

                if (str_aggmethod == "Count")
                {
                    // Count uses only the number of rows in each group, so three rows that share x
                    // and series give 3 whatever their amounts are.
                    var aggdatacount = from Order in obj_reportds.Tables[0].AsEnumerable()
                                       group Order by new
                                       {
                                           F1 = Order.Field<object>(arr_datacolumnsname[0].ToString()),
                                           F2 = Order.Field<object>(arr_datacolumnsname[1].ToString()),
                                       } into OrderGroup
                                       select new
                                       {
                                           F1 = OrderGroup.Key.F1,
                                           F2 = OrderGroup.Key.F2,
                                           F3 = OrderGroup.First().Field<object>(str_aggcolumnname),
                                           count = OrderGroup.Count()
                                       };

                    obj_dt = aggdatacount.ToDataTable("Multi");
                }
                else if (str_aggmethod == "Sum")
                {
                    // The key is the x and series values only, so all rows that share them form one
                    // group. Three rows with equal x and series and amounts 5, 5 and 7 give one
                    // row with 17.
                    var aggdatasum = from Order in obj_reportds.Tables[0].AsEnumerable()
                                     group Order by new
                                     {
                                         F1 = Order.Field<object>(arr_datacolumnsname[0].ToString()),
                                         F2 = Order.Field<object>(arr_datacolumnsname[1].ToString()),
                                     } into OrderGroup
                                     select new
                                     {
                                         F1 = OrderGroup.Key.F1,
                                         F2 = OrderGroup.Key.F2,
                                         F3 = OrderGroup.First().Field<object>(str_aggcolumnname),
                                         count = OrderGroup.Sum(LE => LE.Field<decimal>(str_aggcolumnname))
                                     };
                    obj_dt = aggdatasum.ToDataTable("Multi");
                }
                else if (str_aggmethod == "Average")
                {
                    // Average keeps decimal precision: amounts 5, 5 and 7 in one group give 17
                    // divided by 3, about 5.6667.
                    var aggdataavg = from Order in obj_reportds.Tables[0].AsEnumerable()
                                     group Order by new
                                     {
                                         F1 = Order.Field<object>(arr_datacolumnsname[0].ToString()),
                                         F2 = Order.Field<object>(arr_datacolumnsname[1].ToString()),
                                     } into OrderGroup
                                     select new
                                     {
                                         F1 = OrderGroup.Key.F1,
                                         F2 = OrderGroup.Key.F2,
                                         F3 = OrderGroup.First().Field<object>(str_aggcolumnname),
                                         count = OrderGroup.Average(LE => LE.Field<decimal>(str_aggcolumnname))
                                     };
                    obj_dt = aggdataavg.ToDataTable("Multi");
                }
                else if (str_aggmethod == "Largest")
                {
                    // Largest returns the group maximum, which is 7 for amounts 5, 5 and 7.
                    var aggdatalargestvalue = from Order in obj_reportds.Tables[0].AsEnumerable()
                                              group Order by new
                                              {
                                                  F1 = Order.Field<object>(arr_datacolumnsname[0].ToString()),
                                                  F2 = Order.Field<object>(arr_datacolumnsname[1].ToString()),
                                              } into OrderGroup
                                              select new
                                              {
                                                  F1 = OrderGroup.Key.F1,
                                                  F2 = OrderGroup.Key.F2,
                                                  F3 = OrderGroup.First().Field<object>(str_aggcolumnname),
                                                  count = OrderGroup.Max(LE => LE.Field<decimal>(str_aggcolumnname))
                                              };
                    obj_dt = aggdatalargestvalue.ToDataTable("Multi");
                }
                else if (str_aggmethod == "Smallest")
                {
                    // Smallest returns the group minimum, which is 5 for amounts 5, 5 and 7.
                    var aggdatasmallest = from Order in obj_reportds.Tables[0].AsEnumerable()
                                          group Order by new
                                          {
                                              F1 = Order.Field<object>(arr_datacolumnsname[0].ToString()),
                                              F2 = Order.Field<object>(arr_datacolumnsname[1].ToString()),
                                          } into OrderGroup
                                          select new
                                          {
                                              F1 = OrderGroup.Key.F1,
                                              F2 = OrderGroup.Key.F2,
                                              F3 = OrderGroup.First().Field<object>(str_aggcolumnname),
                                              count = OrderGroup.Min(LE => LE.Field<decimal>(str_aggcolumnname))
                                          };
                    obj_dt = aggdatasmallest.ToDataTable("Multi");
                }
            }
            catch (System.Exception e)
            {
                Util.errorlogger.logerror(e);
            }
        }
        /// <summary>
        ///Name                 : columnconversion       
        ///Type                 : Function
        ///Purpose              : This function used to convert the column to numeric one
        ///Parameters           : ref System.Data.DataSet obj_ds, string str_columnname
        ///                       out string str_newcolumname
        ///Calling Function     : getDoubleSeries_ResultDatatable
        ///Created From         : Fendetec 3.1.1
        /// </summary>
        private void columnconversion(ref System.Data.DataSet obj_ds, string str_columnname, out string str_newcolumname)
        {
            // Adds a decimal column named "custom_" plus the source name and fills it row by row
            // with decimal.TryParse of the source text under the current culture. Text that does
            // not parse stores 0, so "12.5" gives 12.5 and "n/a" gives 0. The new name is set
            // before Add runs, so if an earlier call already created the column, Add throws, the
            // catch logs it, and the caller still gets that name with the earlier values.
            str_newcolumname = "";
            decimal parseresult;
            parseresult = 0L;
            System.Data.DataColumn obj_col = null;
            try
            {
                obj_col = new System.Data.DataColumn();
                obj_col.DataType = System.Type.GetType("System.Decimal");
                str_newcolumname = "custom_" + str_columnname;
                obj_col.ColumnName = str_newcolumname;
                obj_ds.Tables[0].Columns.Add(obj_col);
                obj_col.Dispose();
                obj_col = null;
                if (obj_ds.Tables[0].Rows.Count > 0)
                {
                    for (int int_index = 0; int_index < obj_ds.Tables[0].Rows.Count; int_index++)
                    {
                        decimal.TryParse(obj_ds.Tables[0].Rows[int_index][str_columnname].ToString(), out parseresult);
                        obj_ds.Tables[0].Rows[int_index][str_newcolumname] = parseresult;
                    }
                }
            }
            catch (System.Exception e)
            {
                Util.errorlogger.logerror(e);
            }
        }
        /// <summary>
        ///Name                 : isdrilldown       
        ///Type                 : Function
        ///Purpose              : This function used to get whether it is drilldown or not
        ///Parameters           : ref clientreport obj_report,out string str_targetreportid, out string str_subreporttype
        ///Calling Function     : getscatterseriesxml
        ///Created From         : Fendetec 3.1.1
        /// </summary>
        private bool isdrilldown(ref clientreport obj_report, out string str_targetreportid,out string str_subreporttype)
        {
            // Only the first Drilldown/Column/Parameter node counts, and drilldown is on only when
            // it has a Subreport child. The target id is that child's Id attribute, and a missing
            // Id throws out of this method. An empty or absent Otype falls back to "2102". A
            // report whose ifexists is false never drills down.
            str_subreporttype = "";
            bool bool_isdrilldown = false;
            str_targetreportid = "";
            if (obj_report.ifexists)
            {
                System.Xml.XmlDocument obj_xmldoc = new System.Xml.XmlDocument();
                obj_xmldoc.LoadXml(obj_report.reportxml);
                System.Xml.XmlNodeList obj_drilldownnode = obj_xmldoc.SelectNodes("//Report/ReportData/Charts/Chart/Drilldown/Column/Parameter");
                if (obj_drilldownnode != null)
                {
                    if (obj_drilldownnode.Count > 0)
                    {
                        System.Xml.XmlNode obj_subreport = obj_drilldownnode.Item(0).SelectSingleNode("Subreport");
                        if (obj_subreport != null)
                        {
                            bool_isdrilldown = true;
                            str_targetreportid = obj_subreport.Attributes["Id"].Value.ToString();
                            Util.xmlutil.getattribute(null, obj_subreport, "Otype", out str_subreporttype);
                            if (str_subreporttype == "" || str_subreporttype == null)
                            {
                                str_subreporttype = "2102";
                            }
                        }
                        obj_subreport = null;
                    }
                    obj_drilldownnode = null;
                }
            }
            return bool_isdrilldown;
        }
        /// <summary>
        ///Name                 : getcolumnname       
        ///Type                 : Function
        ///Purpose              : This function used to getting column name
        ///Parameters           : string str_elementid,out string str_colname,ref System.Data.DataSet obj_versionparameters,
        ///                       ref Global.pageconfig obj_pageconfig,bool bool_loadexternal,ref System.Xml.XmlElement obj_xmlelement,out int int_datatype
        ///Calling Function     : getscatterseriesxml
        ///Created From         : Fendetec 3.3
        /// </summary>
        private void getcolumnname(string str_elementid, out string str_colname, ref System.Data.DataSet obj_versionparameters, ref Fendetec.Global.pageconfig obj_pageconfig, bool bool_loadexternal, ref System.Xml.XmlElement obj_xmlelement,out int int_datatype)
        {
            // The version parameter table is filtered on parameter_id with "_FC" removed, and the
            // first matching row is read. Column 1 gives the label, translated through
            // pageconfig.gettext when column 2 is 1. Column 4 gives the datatype, and columns 13
            // to 15 give a lookup dataset id, its value column and its text column. With no match,
            // or a null DataSet, the label stays empty and the datatype stays 2.
            int_datatype = 2;
            str_elementid = str_elementid.Replace("_FC", "");
            str_colname = string.Empty;
            string str_datasetid = "";
            string str_datasetvalue = "";
            string str_datasettext = "";
            if (obj_versionparameters != null)
            {
                string str_filter = "(parameter_id='" + str_elementid + "')";
                System.Data.DataRow[] arr_row = obj_versionparameters.Tables[0].Select(str_filter, "");
                if (arr_row.Length > 0)
                {
                    str_colname = arr_row[0][1].ToString();
                    //if label
                    if (System.Convert.ToInt32(arr_row[0][2].ToString()) == 1)
                    {
                        str_colname = obj_pageconfig.gettext(arr_row[0][1].ToString());
                    }
                    int_datatype = System.Convert.ToInt32(arr_row[0][4].ToString());
                    str_datasetid = arr_row[0][13].ToString();
                    str_datasetvalue = arr_row[0][14].ToString();
                    str_datasettext = arr_row[0][15].ToString();
                    // The lookup view is loaded only when bool_loadexternal is true and the
                    // dataset id is not empty. Its rows are appended as a source element keyed by
                    // the stripped parameter id, which is what getexternaltext later searches for.
                    if (str_datasetid != "" && bool_loadexternal)
                    {
                        System.Data.DataSet obj_ds = null;
                        getviewdataset(str_datasetid, out obj_ds);
                        appendnode(str_datasetid, str_datasetvalue, str_datasettext, str_elementid, ref obj_ds, ref obj_xmlelement);
                        if (obj_ds != null)
                        {
                            obj_ds.Dispose();
                        }
                        obj_ds = null;
                    }
                }
                arr_row = null;
            }
        }
        /// <summary>
        ///Name                 : getviewdataset       
        ///Type                 : Function
        ///Purpose              : This function used to get the viewdataset
        ///Parameters           : string str_viewid,out System.Data.DataSet obj_viewds
        ///Calling Function     : getcolumnname
        ///Created From         : Fendetec 4.0
        /// </summary>
        private void getviewdataset(string str_viewid, out System.Data.DataSet obj_viewds)
        {
            // Loads the view through a clientview that shares this object's db and user. A failure
            // is logged and obj_viewds may stay null, which both appendnode and getcolumnname
            // check for.
            string str_sourcefromquery = "";
            string str_columns = "";
            obj_viewds = null;
            try
            {
                Application.clientview obj_clientview = new Application.clientview { db = obj_db, loggedinuser = obj_loggedinuser };
                obj_clientview.load(str_viewid);
                obj_clientview.getviewdataset(false, 0, 10, out str_sourcefromquery, out obj_viewds, out str_columns);
                obj_clientview.Dispose();
            }
            catch (System.Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.doubleseries.getviewdataset", "");
            }
        }
        /// <summary>
        ///Name                 : getgroupdateby       
        ///Type                 : Function
        ///Purpose              : This fucntion used to get the group date, sorting and datatype of the grouping parameter
        ///Parameters           : ref clientreport obj_report,string str_parameterid
        ///                       out string str_groupdateby, out string str_sorting, out int int_paramdatatype
        ///Calling Function     : getscatterseriesxml
        ///Created From         : Fendetec 3.3
        /// </summary>
        private void getgroupdateby(ref clientreport obj_report,string str_parameterid, out string str_groupdateby, out string str_sorting, out int int_paramdatatype)
        {
            // Finds the first Grouping whose Parameter child has this Id, with "_FC" removed, and
            // reads its Groupdate, Sort and Datatype texts. A missing element keeps its default:
            // an empty code, an empty sort or datatype 2, and an empty Datatype also gives 2. A
            // Datatype that is not a number makes Convert.ToInt32 throw to the caller. If ifexists
            // is false, all three defaults are returned.
            str_sorting = "";
            str_groupdateby = "";
            str_parameterid = str_parameterid.Replace("_FC", "");
            int_paramdatatype = 2;
            if (obj_report.ifexists)
            {
                string str_xpath = "//Report/ReportData/Groupings/Grouping";
                System.Xml.XmlDocument obj_xmldoc = new System.Xml.XmlDocument();
                obj_xmldoc.LoadXml(obj_report.reportxml);
                System.Xml.XmlNodeList obj_groupingnodes = obj_xmldoc.SelectNodes(str_xpath + "[Parameter[@Id='" + str_parameterid + "']]");
                if (obj_groupingnodes != null)
                {
                    if (obj_groupingnodes.Count > 0)
                    {
                        System.Xml.XmlNodeList obj_dateby = obj_groupingnodes[0].SelectNodes("Groupdate");
                        if (obj_dateby.Count > 0)
                        {
                            str_groupdateby = obj_dateby[0].InnerText;
                        }
                        System.Xml.XmlNodeList obj_sorting = obj_groupingnodes[0].SelectNodes("Sort");
                        if (obj_sorting.Count > 0)
                        {
                            str_sorting = obj_sorting[0].InnerText;
                        }
                        System.Xml.XmlNodeList obj_dtype = obj_groupingnodes[0].SelectNodes("Datatype");
                        if (obj_dtype.Count > 0)
                        {
                            if (obj_dtype[0].InnerText != "")
                            {
                                int_paramdatatype = System.Convert.ToInt32(obj_dtype[0].InnerText);
                            }
                            else
                            {
                                int_paramdatatype = 2;
                            }
                        }
                        obj_dateby = null;
                        obj_sorting = null;
                    }
                    obj_groupingnodes = null;
                }
            }
        }
        /// <summary>
        ///Name                 : appendnode       
        ///Type                 : Function
        ///Purpose              : This function used to append node
        ///Parameters           : string str_datasetid,string str_datasetvalue,string str_datasettext,
        ///                       string str_elementid,ref System.Data.DataSet obj_viewds,ref System.Xml.XmlElement obj_xmlelement
        ///Calling Function     : getcolumnname
        ///Created From         : Fendetec 3.3
        /// </summary>
        private void appendnode(string str_datasetid, string str_datasetvalue, string str_datasettext, string str_elementid, ref System.Data.DataSet obj_viewds, ref System.Xml.XmlElement obj_xmlelement)
        {
            // Writes a source element carrying the dataset id and element id, with one row element
            // per row of the view's first table, taking value and text from the columns named by
            // str_datasetvalue and str_datasettext. A null or empty dataset still adds an empty
            // source. A missing column throws, the catch logs it, and nothing is appended.
            string str_xml = "";
            try
            {
                str_xml = "<source id=\"" + str_datasetid + "\" elementid=\"" + str_elementid + "\">";
                if (obj_viewds != null)
                {
                    if (obj_viewds.Tables[0].Rows.Count > 0)
                    {
                        for (int int_sourceindex = 0; int_sourceindex < obj_viewds.Tables[0].Rows.Count; int_sourceindex++)
                        {
                            str_xml = str_xml + "<row value=\"" + Util.glbfunctions.encodexml(obj_viewds.Tables[0].Rows[int_sourceindex][str_datasetvalue].ToString()) + "\" text=\"" + Util.glbfunctions.encodexml(obj_viewds.Tables[0].Rows[int_sourceindex][str_datasettext].ToString()) + "\"/>";
                        }
                    }
                }
                str_xml += "</source> ";
                Util.xmlutil.appendnode(null, obj_xmlelement, str_xml, "", false);
            }
            catch (System.Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.doubleseries.appendnode", "");
            }
        }
        /// <summary>
        ///Name                 : getseriesvalue       
        ///Type                 : Function
        ///Purpose              : This function used to getting series by groupdate and user date formats
        ///Parameters           : string str_groupdtby, string str_value, string str_datacolumnname, ref System.Xml.XmlElement obj_xmlelement, int int_datatype
        ///                       out string str_seriesvalue, out string str_fromdate, out string str_todate
        ///Calling function     : getScatterDataSeries
        ///Created From         : Fendetec v3.3        
        /// </summary>
        private void getseriesvalue(string str_groupdtby, string str_value, string str_datacolumnname, ref System.Xml.XmlElement obj_xmlelement, int int_datatype, out string str_seriesvalue, out string str_fromdate, out string str_todate)
        {
            // On success the result is whatever str_value holds at the end of the try, because the
            // last assignment overwrites both branch results. With a group code and datatype 4,
            // the key becomes a label, and codes "2" and "4" also fill the date range. With a
            // group code and any other datatype, the key is returned unchanged. Without a group
            // code, a lookup text replaces the value if one exists, and datatype 4 then applies
            // display formatting.
            str_seriesvalue = "";
            string str_seriestext = "";
            System.DateTime str_tempdatevlue;
            str_fromdate = "";
            str_todate = "";
            try
            {
                if (str_groupdtby != "")
                {
                    if (int_datatype == 4)
                    {
                        if (str_value != "")
                        {
                            System.DateTime str_todatevalue = default(System.DateTime);
                            // Code "0": the key "1" casts to DayOfWeek.Monday, whose name "Monday"
                            // is cut to "Mon". A key that is not an integer is left as it is.
                            if (str_groupdtby == "0")
                            {
                                int int_groupdateday;
                                if (int.TryParse(str_value, out int_groupdateday))
                                {
                                    str_value = (((System.DayOfWeek)int_groupdateday).ToString()).Substring(0, 3);
                                }
                            }
                            else if (str_groupdtby == "2")//month
                            {
                                // Code "2": a six-digit key is parsed as year and month and shown
                                // as "MMM-yyyy". The range runs from day 1 to the last day of that
                                // month, found through getlastdayofmonth, and both ends are
                                // converted to db's input date format and locale. A key that does
                                // not match throws, the catch logs it, and str_seriesvalue stays
                                // empty.
                                str_tempdatevlue = System.DateTime.ParseExact(str_value, "yyyyMM", System.Globalization.CultureInfo.CurrentCulture);
                                str_value = str_tempdatevlue.ToString("MMM-yyyy");
                                System.DateTime str_fromdatevalue = new System.DateTime(str_tempdatevlue.Year, str_tempdatevlue.Month, 1);
                                str_todatevalue = getlastdayofmonth(str_tempdatevlue);
                                Util.date.systemtoinput(str_fromdatevalue, obj_db.InputDateFormat, obj_db.locale, out str_fromdate);
                                Util.date.systemtoinput(str_todatevalue, obj_db.InputDateFormat, obj_db.locale, out str_todate);
                            }
                            else if (str_groupdtby == "4")//year
                            {
                                str_tempdatevlue = System.DateTime.ParseExact(str_value, "yyyy", System.Globalization.CultureInfo.CurrentCulture);
                                str_value = str_tempdatevlue.Year.ToString();
                                // After "yyyy" is parsed the month is 1, so the range runs from
                                // the first of January to the thirty-first of December of that
                                // year.
                                System.DateTime str_fromdatevalue = new System.DateTime(str_tempdatevlue.Year, str_tempdatevlue.Month, 1);
                                str_todatevalue = new System.DateTime(str_tempdatevlue.Year, 12, 31);
                                Util.date.systemtoinput(str_fromdatevalue, obj_db.InputDateFormat, obj_db.locale, out str_fromdate);
                                Util.date.systemtoinput(str_todatevalue, obj_db.InputDateFormat, obj_db.locale, out str_todate);
                            }
                            else if (str_groupdtby == "7")//month
                            {
                                // Codes "7" and "8" only produce a label, a month abbreviation or
                                // a two-digit day, and leave the range strings empty.
                                str_tempdatevlue = System.DateTime.ParseExact(str_value, "MM", System.Globalization.CultureInfo.CurrentCulture);
                                str_value = str_tempdatevlue.ToString("MMM");

                            }
                            else if (str_groupdtby == "8")//day
                            {
                                str_tempdatevlue = System.DateTime.ParseExact(str_value, "dd", System.Globalization.CultureInfo.CurrentCulture);
                                str_value = str_tempdatevlue.ToString("dd");

                            }
                        }
                        str_seriesvalue = str_value;
                    }
                }
                else
                {
                    getexternaltext(str_datacolumnname, str_value, ref obj_xmlelement, out  str_seriestext);
                    if (str_seriestext != "")
                    {
                        str_value = str_seriestext;
                    }
                    if (int_datatype == 4)
                    {
                        string xmlwriter;
                        Fendetec.Util.date.datedisplayformat("", str_value, obj_db.DisDateFormat, obj_loggedinuser.userculture, out xmlwriter);
                        str_value = xmlwriter;
                    }
                    str_seriesvalue = str_value;
                }
                str_seriesvalue = str_value;
            }
            catch (System.Exception e)
            {
                Util.errorlogger.logerror(e);
            }
        }
        /// <summary>
        ///Name                 : getlastdayofmonth       
        ///Type                 : Function
        ///Purpose              : This function is used to get to last day of the month
        ///Parameters           : DateTime dtDate
        ///Calling Function     : getseriesvalue
        ///Created From         : Fendetec 3.2
        /// </summary>
        private System.DateTime getlastdayofmonth(System.DateTime dtDate)
        {
            // Adds one month, then subtracts the resulting day number. From day 1, this gives day
            // 1 of the next month minus one day, which is the last day of the original month. From
            // day 31 of a month followed by a 30-day month, AddMonths clamps to day 30, and
            // subtracting 30 days lands on day 31 of the original month.
            System.DateTime t_dtDate = dtDate;
            t_dtDate = t_dtDate.AddMonths(1);
            t_dtDate = t_dtDate.AddDays(-t_dtDate.Day);
            return t_dtDate;
        }
        /// <summary>
        ///Name                 : getexternaltext       
        ///Type                 : Function
        ///Purpose              : This function used to get text of source value
        ///Parameters           : string str_columnname, string str_value, ref System.Xml.XmlElement obj_xmlelement
        ///                       out string str_text
        ///Calling Function     : getseriesvalue
        ///Created From         : Fendetec 3.3
        /// </summary>
        private void getexternaltext(string str_columnname, string str_value, ref System.Xml.XmlElement obj_xmlelement, out string str_text)
        {
            // The value itself is the default. If the External element holds a source for this
            // column with a row whose value attribute matches the value after encodexml, that
            // row's text attribute is returned instead.
            str_text = str_value;
            System.Xml.XmlNodeList obj_source = obj_xmlelement.SelectNodes("source[@elementid='" + str_columnname + "']/row[@value='" + Util.glbfunctions.encodexml(str_value) + "']");
            if (obj_source.Count > 0)
            {
                Util.xmlutil.getattribute(null, obj_source[0], "text", out str_text);
            }
            obj_source = null;
        }


        #endregion
        #endregion
        #region "XML"
        #region "savedefaultchartxml"
        /// <summary>
        /// Function Name   : savedefaultchartxml
        /// Purpose         : this function is used to save chart xml in path
        /// Created From    : Fendetec 4.0
        /// </summary> 
        public void savedefaultchartxml(ref clientreport obj_report,
                                        ref System.Data.DataSet obj_reportds,
                                        ref System.Data.DataSet obj_versionparamds,
                                        ref Fendetec.Global.pageconfig obj_pageconfig,
                                        out string str_xml)
        {
            // Runs only for reports whose reporttype is 2, and any other type returns an empty
            // str_xml and writes no file. It reads the chart settings the same way displayreport
            // does, so it may also add "_FC" columns to obj_reportds.
            str_xml = "";
            string str_aggregatemethod = "";
            string str_aggregatecolumns = "";
            string str_datacolumns = "";
            string str_charttype = "";
            string str_dataformats = "";
            string str_xaxisname = "";
            string str_yaxisname = "";
            string str_filepath = "";
            int int_noscalevalue = 0;
            int int_xdt = 2;
            int int_ydt = 2;
            string[] arr_datacolname = null;
            string str_numscalevalue = "";
            string str_numscaleunit = "";
            string str_noscalevalue = "";
            try
            {
                if (obj_report.reporttype == 2)
                {
                    getchartdetails(ref obj_report, ref obj_reportds, out str_aggregatemethod, out str_aggregatecolumns, out str_datacolumns, out str_dataformats, out str_charttype, out str_noscalevalue);
                    arr_datacolname = str_datacolumns.Split(',');
                    if (str_noscalevalue == "" || str_noscalevalue == null)
                    {
                        str_noscalevalue = 0.ToString();
                    }
                    int_noscalevalue = System.Convert.ToInt32(str_noscalevalue);
                    System.Xml.XmlDocument obj_xmldoc = new System.Xml.XmlDocument();
                    obj_xmldoc.LoadXml("<External/>");
                    System.Xml.XmlElement xmlelement = obj_xmldoc.DocumentElement;
                    // The first data column labels the x axis and does not load its source list
                    // (false). The second labels the y axis and does load it.
                    getcolumnname(arr_datacolname[0].ToString(), out str_xaxisname, ref obj_versionparamds, ref obj_pageconfig, false, ref xmlelement, out int_xdt);
                    getcolumnname(arr_datacolname[1].ToString(), out str_yaxisname, ref obj_versionparamds, ref obj_pageconfig, true, ref xmlelement, out int_ydt);
                    getscalingformat(int_noscalevalue, out str_numscalevalue, out str_numscaleunit);
                    // The template is "<template path>\<chart type>.xml", so every chart type name
                    // needs a matching template file, and a missing file makes Load throw into the
                    // catch. The attributes are set on the template's root element, and the result
                    // is saved as "<storage path>\<report id>.xml", the file loaddefaultxml reads.
                    str_filepath = this.obj_db.serverconfig.flashtemplatepath() + "\\" + str_charttype + ".xml";
                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                    doc.Load(str_filepath);
                    System.Xml.XmlNode xmlnode = doc.DocumentElement;
                    //numberscaling properties
                    Util.xmlutil.setattribute(null, xmlnode, "numberScaleValue", Util.glbfunctions.encodexml(str_numscalevalue));
                    Util.xmlutil.setattribute(null, xmlnode, "numberScaleUnit", Util.glbfunctions.encodexml(str_numscaleunit));
                    Util.xmlutil.setattribute(null, xmlnode, "caption", Util.glbfunctions.encodexml(obj_report.name));
                    Util.xmlutil.setattribute(null, xmlnode, "xaxisname", Util.glbfunctions.encodexml(str_xaxisname));
                    Util.xmlutil.setattribute(null, xmlnode, "yaxisname", Util.glbfunctions.encodexml(str_yaxisname));
                    Util.xmlutil.setattribute(null, xmlnode, "type", Util.glbfunctions.encodexml(str_charttype));
                    // exportHandler is joined from serverconfig's weburi, a slash, the virtual
                    // folder and the page url that Appllinks returns for the flash chart exporter.
                    Util.xmlutil.setattribute(null, xmlnode, "exportHandler", Util.glbfunctions.encodexml(this.obj_db.serverconfig.weburi + "/" + this.obj_db.serverconfig.virtualfolder + Appllinks.pageurl("APPLMAP_FLASHCHART_EXPORTER")));
                    Util.xmlutil.setattribute(null, xmlnode, "exportFileName", Util.glbfunctions.encodexml(obj_report.name));
                    // str_xml is taken before the save, so the caller still receives the XML if
                    // writing the file fails, and that failure is logged.
                    str_xml = doc.OuterXml;
                    doc.Save(this.obj_db.serverconfig.flashstoragepath() + "\\" + obj_report.id + ".xml");
                    xmlnode = null;
                    doc = null;
                    obj_xmldoc = null;
                }
            }
            catch (System.Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.doubleseries.savedefaultchartxml", "");
            }
        }
        #endregion
        #region "getcharttype"
        /// <summary>
        /// Function Name : getcharttype
        /// Created From  : Fendetec V3.0
        /// Purpose       : this function read the xml to get chart type
        /// </summary>
        private string getcharttype(ref report obj_report)
        {
            // Returns the Name attribute of the first Chart element in the report XML, or an empty
            // string when there is none. It takes a report rather than a clientreport.
            string str_charttype = "";
            System.Xml.XmlNode obj_chartxml = null;
            System.Xml.XmlDocument obj_xmldoc = new System.Xml.XmlDocument();
            obj_xmldoc.LoadXml(obj_report.reportxml);
            obj_chartxml = obj_xmldoc.SelectSingleNode("/Report/ReportData/Charts/Chart");
            if (obj_chartxml != null)
            {
                str_charttype = obj_chartxml.Attributes["Name"].Value;
            }
            obj_chartxml = null;
            return str_charttype;
        }
        #endregion
        #region "load default xml"
        /// <summary>
        /// Function Name : loaddefaultxml
        /// Created From  : Fendetec V4.0
        /// Purpose       : this function used to get the xmldocument value
        /// </summary>
        private System.Xml.XmlDocument loaddefaultxml(ref clientreport obj_report, ref System.Data.DataSet obj_reportds
                                                        , ref System.Data.DataSet obj_versionparamds, ref Fendetec.Global.pageconfig obj_pageconfig
                                                        , out string str_xml)
        {
            // The stored file works as a cache. It is built from the template only when "<storage
            // path>\<report id>.xml" is missing, and otherwise it is loaded as it stands, so later
            // template or report changes do not reach an existing file. str_xml is set only when
            // the file is built. On error the method logs and returns null if the document was not
            // yet created, otherwise a new, empty document.
            str_xml = "";
            System.Xml.XmlDocument xml_doc = null;
            try
            {
                if (!System.IO.File.Exists(obj_db.serverconfig.flashstoragepath() + "\\" + obj_report.id + ".xml"))
                {
                    savedefaultchartxml(ref obj_report, ref obj_reportds, ref obj_versionparamds, ref obj_pageconfig, out str_xml);
                }
                xml_doc = new System.Xml.XmlDocument();
                xml_doc.Load(obj_db.serverconfig.flashstoragepath() + "\\" + obj_report.id + ".xml");
            }
            catch (System.Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.doubleseries.loaddefaultxml", "");
            }
            return xml_doc;
        }
        #endregion
        #endregion
        #endregion
        #region "Dispose"
        /// <summary>
        /// Only a call with true clears the two references and sets IsDisposed, and a call with
        /// false leaves the object as it was.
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
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        #endregion
    }
}
