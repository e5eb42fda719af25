/*
 * Exercises the Fendetec.Application report, export, condition, placeholder and chart classes,
 * plus two Fendetec.Artwork types. Each test builds its inputs in memory and asserts on the text,
 * XML or JSON that comes back. Most inputs are DataSets whose columns are matched by position,
 * handed to the class under test as a query result would be. Several tests reach non-public
 * methods such as datarow, page_getwherecondition, getchartdetails and getBubbleDataSeries through
 * reflection, and read out parameters back from the argument array after Invoke. The RDLC test
 * deletes its temp file in finally, and the request test clears HttpContext.Current in finally, so
 * neither leaves state behind for another test.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using Fendetec.Application;
using Fendetec.Application.Rdlc;
using Fendetec.Artwork;
using Xunit;

namespace Fendetec.Tests
{
    /// <summary>
    /// Holds xUnit facts only. Each fact creates and disposes its own objects, so they share
    /// nothing but the RDL constant and the viewdata helper.
    /// </summary>
    public class ApplicationTests
    {
        /// <summary>
        /// Namespace that setnamespace puts the saved RDLC elements in. The read-back test binds it
        /// to the prefix r so its XPath queries match those elements.
        /// </summary>
        private const string RDL = "http://schemas.microsoft.com/sqlserver/reporting/2005/01/reportdefinition";

        // Two rows of a view and its column names, as clientview hands them to the exporters.
        private static void viewdata(out DataSet obj_data, out DataSet obj_properties)
        {
            obj_data = new DataSet();
            // The column names a and b only fix two positions. The exporters name their output
            // from the properties rows below, as the assertions on order_id and customer show.
            DataTable obj_rows = obj_data.Tables.Add();
            obj_rows.Columns.Add("a");
            obj_rows.Columns.Add("b");
            obj_rows.Rows.Add("1", "Smith & Sons");
            obj_rows.Rows.Add("2", "<none>");
            obj_properties = new DataSet();
            DataTable obj_names = obj_properties.Tables.Add();
            obj_names.Columns.Add("parameter_id");
            // The dot in order.id is what the export test traces: lookupxml with formatparameters
            // writes it as the attribute order_id, while xmldata keeps order.id as an element
            // name.
            obj_names.Rows.Add("order.id");
            obj_names.Rows.Add("customer");
        }

        [Fact]
        public void rdlc_definition_is_built_saved_and_read_back()
        {
            // A GUID in N format gives 32 hex digits with no hyphens, so each run writes a file
            // name of its own in the temp folder.
            string str_path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".rdlc");
            try
            {
                // The report is disposed before the file is loaded, so the XmlDocument reads only
                // what savetofile wrote.
                using (rdlcreport obj_rdlc = new rdlcreport())
                {
                    // Both RDLC tests call add before touching any other member of the report.
                    obj_rdlc.add();
                    obj_rdlc.language = "en-GB";
                    datasource obj_source;
                    // adddatasource and adddataset hand back the new wrappers through out
                    // parameters. The read-back shows the data source gets DataProvider SQL
                    // without it being set here.
                    obj_rdlc.adddatasource("Datasource1", out obj_source);
                    dataset obj_dataset;
                    obj_rdlc.adddataset("Dataset1", out obj_dataset);
                    // Both fields land under Dataset1, which the XPath count of two Field nodes
                    // confirms.
                    obj_dataset.addfield("Region", "Region", "System.String");
                    obj_dataset.addfield("Amount", "Amount", "System.Decimal");

                    reportitems obj_items = obj_rdlc.body.reportitems;
                    table obj_table;
                    obj_items.addtable("table1", out obj_table);
                    obj_table.DatasetName = "Dataset1";

                    // The header row: one cell per column, as renderrdlc.assigntablerows adds them.
                    tablerows obj_rows = obj_table.getheader.gettablerows;
                    // The loop reads gettablerow twice, yet the saved header holds one TableRow
                    // with two TableCells. So the two passes share the header's row, and each pass
                    // adds a cell.
                    foreach (string str_caption in new[] { "Region", "Amount" })
                    {
                        tablerow obj_row = obj_rows.gettablerow;
                        obj_row.Height = "0.25in";
                        textbox obj_textbox;
                        // Textbox names get an hdr_ prefix so the read-back can pick hdr_Amount
                        // out of the second cell.
                        obj_row.gettablecells.gettablecell.getreportitems.addtextbox("hdr_" + str_caption, out obj_textbox);
                        obj_textbox.value = str_caption;
                        obj_textbox.zindex = "1";
                        // cangrow is a bool here but is saved as the text true, as the assertion
                        // on the first cell's CanGrow shows.
                        obj_textbox.cangrow = true;
                        Assert.True(obj_textbox.cangrow);
                    }
                    // Two TableColumn nodes, each 2in wide, match the two header cells. The
                    // read-back compares the widths as an ordered sequence.
                    for (int i = 0; i < 2; i++)
                    {
                        tablecolumn obj_column;
                        obj_table.gettablecolumns.addtablecolumn(out obj_column);
                        obj_column.width = "2in";
                    }
                    tablegroup obj_group;
                    // The group's name is saved on its Grouping child, which is why the XPath
                    // selects the TableGroup by r:Grouping/@Name.
                    obj_table.gettablegroups.addtablegroup("Table_Grouping_0", out obj_group);
                    obj_group.getgrouping.getgrpngexprsns.GroupExpression = "=Fields!Region.Value";
                    obj_group.getsorting.getsortby.sortexpression = "=Fields!Region.Value";
                    // Reading addtablerow yields a row whose Height becomes the 0.3in of the group
                    // header's TableRow.
                    obj_group.getheader.gettablerows.addtablerow.Height = "0.3in";

                    chart obj_chart;
                    obj_items.addchart("chart1", out obj_chart);
                    obj_chart.gettitle.caption = "Sales";
                    // axistagname picks which axis element XYAxis writes into. Set to
                    // CategoryAxis, the title goes under Chart/CategoryAxis; set to ValueAxis, Min
                    // goes under Chart/ValueAxis, as the two read-back queries check. Changing the
                    // tag between the two writes is what keeps them apart.
                    obj_chart.axistagname = "CategoryAxis";
                    obj_chart.XYAxis.getAxis.gettitle.caption = "Region";
                    obj_chart.axistagname = "ValueAxis";
                    obj_chart.XYAxis.getAxis.Min = "0";
                    // threedproperties is read once and changed through the local. The saved
                    // ThreeDProperties node carries all three values, with enabled written as
                    // true.
                    threedproperties obj_3d = obj_chart.threedproperties;
                    obj_3d.enabled = true;
                    obj_3d.rotation = "30";
                    obj_3d.drawingstyle = "Cylinder";

                    // setnamespace comes before savetofile so the saved elements are in the RDL
                    // namespace. The second RDLC test skips it and queries getnode with unprefixed
                    // paths.
                    obj_rdlc.setnamespace();
                    obj_rdlc.savetofile(str_path);
                }

                XmlDocument obj_doc = new XmlDocument();
                obj_doc.Load(str_path);
                XmlNamespaceManager obj_ns = new XmlNamespaceManager(obj_doc.NameTable);
                obj_ns.AddNamespace("r", RDL);
                // Runs each query below with the r prefix bound, so the paths stay short.
                Func<string, XmlNodeList> nodes = str_xpath => obj_doc.SelectNodes(str_xpath, obj_ns);
                Assert.Equal("en-GB", nodes("/r:Report/r:Language")[0].InnerText);
                // DataProvider SQL is never set in the building code above, so it is the value
                // adddatasource writes by itself.
                Assert.Equal("SQL", nodes("/r:Report/r:DataSources/r:DataSource[@Name='Datasource1']/r:ConnectionProperties/r:DataProvider")[0].InnerText);
                Assert.Equal(2, nodes("/r:Report/r:DataSets/r:DataSet[@Name='Dataset1']/r:Fields/r:Field").Count);

                string str_table = "/r:Report/r:Body/r:ReportItems/r:Table[@Name='table1']";
                Assert.Equal("Dataset1", nodes(str_table + "/r:DataSetName")[0].InnerText);
                Assert.Equal(1, nodes(str_table + "/r:Header/r:TableRows/r:TableRow").Count);
                XmlNodeList obj_cells = nodes(str_table + "/r:Header/r:TableRows/r:TableRow/r:TableCells/r:TableCell");
                Assert.Equal(2, obj_cells.Count);
                // obj_cells[1] is the second header cell, the one added for Amount in the loop's
                // second pass.
                Assert.Equal("Amount", obj_cells[1].SelectSingleNode("r:ReportItems/r:Textbox[@Name='hdr_Amount']/r:Value", obj_ns).InnerText);
                Assert.Equal("true", obj_cells[0].SelectSingleNode("r:ReportItems/r:Textbox/r:CanGrow", obj_ns).InnerText);
                // Comparing the whole sequence checks both the number of columns and the order of
                // their widths.
                Assert.Equal(new[] { "2in", "2in" }, nodes(str_table + "/r:TableColumns/r:TableColumn/r:Width").Cast<XmlNode>().Select(n => n.InnerText));
                string str_group = str_table + "/r:TableGroups/r:TableGroup[r:Grouping/@Name='Table_Grouping_0']";
                Assert.Equal("=Fields!Region.Value", nodes(str_group + "/r:Grouping/r:GroupExpressions/r:GroupExpression")[0].InnerText);
                // A SortBy count of one shows that setting sortexpression through getsortby wrote
                // a single entry.
                Assert.Equal(1, nodes(str_group + "/r:Sorting/r:SortBy").Count);
                Assert.Equal("0.3in", nodes(str_group + "/r:Header/r:TableRows/r:TableRow/r:Height")[0].InnerText);

                string str_chart = "/r:Report/r:Body/r:ReportItems/r:Chart[@Name='chart1']";
                Assert.Equal("Sales", nodes(str_chart + "/r:Title/r:Caption")[0].InnerText);
                Assert.Equal("Region", nodes(str_chart + "/r:CategoryAxis/r:Axis/r:Title/r:Caption")[0].InnerText);
                Assert.Equal("0", nodes(str_chart + "/r:ValueAxis/r:Axis/r:Min")[0].InnerText);
                Assert.Equal("true", nodes(str_chart + "/r:ThreeDProperties/r:Enabled")[0].InnerText);
                Assert.Equal("30", nodes(str_chart + "/r:ThreeDProperties/r:Rotation")[0].InnerText);
                Assert.Equal("Cylinder", nodes(str_chart + "/r:ThreeDProperties/r:DrawingStyle")[0].InnerText);
            }
            finally
            {
                // File.Delete does not throw when the file is missing, so the finally also runs
                // cleanly if savetofile never wrote it.
                File.Delete(str_path);
            }
        }

        [Fact]
        public void rdlc_fields_go_to_the_dataset_named()
        {
            using (rdlcreport obj_rdlc = new rdlcreport())
            {
                obj_rdlc.add();
                dataset obj_first, obj_second;
                // Dataset1 is added first so that obj_sets[0] below is it, and Dataset2 is the one
                // addfield is called on.
                obj_rdlc.adddataset("Dataset1", out obj_first);
                obj_rdlc.adddataset("Dataset2", out obj_second);
                obj_second.addfield("Amount", "Amount", "System.Decimal");
                Assert.Equal("Dataset2", obj_second.name);
                // getnode is queried without a namespace manager because setnamespace was never
                // called here, and DataSets sits directly under it.
                XmlNodeList obj_sets = obj_rdlc.getnode.SelectNodes("DataSets/DataSet");
                // Zero fields on the first set and one on the second shows addfield writes into
                // its own dataset only.
                Assert.Equal(0, obj_sets[0].SelectNodes("Fields/Field").Count);
                Assert.Equal(1, obj_sets[1].SelectNodes("Fields/Field[@Name='Amount']").Count);
            }
        }

        [Fact]
        public void view_rows_export_as_lookup_xml_and_as_xml_elements()
        {
            DataSet obj_data, obj_properties;
            viewdata(out obj_data, out obj_properties);
            string str_xml;
            // formatparameters is set, which is what turns order.id into the attribute name
            // order_id below.
            using (lookupxml obj_lookup = new lookupxml { data = obj_data, properties = obj_properties, formatparameters = true })
            {
                // getdata takes a name and an id. lookupxml puts the name Orders in the root's
                // name attribute.
                obj_lookup.getdata("Orders", "V1", out str_xml);
            }
            XmlDocument obj_doc = new XmlDocument();
            obj_doc.LoadXml(str_xml);
            Assert.Equal("Orders", obj_doc.DocumentElement.GetAttribute("name"));
            // totalItems counts the two data rows.
            Assert.Equal("2", obj_doc.SelectSingleNode("/xml/totalItems").InnerText);
            XmlElement obj_row = (XmlElement)obj_doc.SelectSingleNode("/xml/row[2]");
            Assert.Equal("2", obj_row.GetAttribute("order_id"));
            Assert.Equal("<none>", obj_row.GetAttribute("customer"));

            // viewdata is called again so xmldata starts from fresh DataSets.
            viewdata(out obj_data, out obj_properties);
            using (xmldata obj_xmldata = new xmldata { data = obj_data, properties = obj_properties })
            {
                obj_xmldata.getdata("Orders", "V1", out str_xml);
            }
            obj_doc.LoadXml(str_xml);
            // xmldata puts the id V1 on the root's id attribute.
            Assert.Equal("V1", obj_doc.DocumentElement.GetAttribute("id"));
            Assert.Equal("2", obj_doc.SelectSingleNode("/xml/totalItems").InnerText);
            // Each column becomes a child element named from the properties row, and the ampersand
            // survives the round trip.
            Assert.Equal("Smith & Sons", obj_doc.SelectSingleNode("/xml/row[1]/customer").InnerText);
            Assert.Equal("1", obj_doc.SelectSingleNode("/xml/row[1]/order.id").InnerText);

            // With no data or properties set, lookupxml still writes a root and a zero count. The
            // exact string shows single-quoted attributes and spaces around the second equals
            // sign.
            using (lookupxml obj_lookup = new lookupxml())
            {
                obj_lookup.getdata("Empty", "V2", out str_xml);
            }
            Assert.Equal("<xml id='V2' name = 'Empty'><totalItems>0</totalItems></xml>", str_xml);
        }

        [Fact]
        public void view_rows_as_json_encode_text_and_keep_a_date_they_cannot_read()
        {
            // One column of the given datatype holding one value, as jsondata writes it.
            Func<string, string, string> json = (str_datatype, str_value) =>
            {
                DataSet obj_properties = new DataSet();
                DataTable obj_names = obj_properties.Tables.Add();
                // Ten columns are matched by position. The row puts the column name in the first
                // and ninth, the datatype code in the third, and 0 in the last.
                for (int i = 0; i < 10; i++)
                    obj_names.Columns.Add("c" + i);
                obj_names.Rows.Add("customer", "", str_datatype, "", "", "", "", "", "customer", "0");
                DataSet obj_data = new DataSet();
                obj_data.Tables.Add().Columns.Add("customer");
                obj_data.Tables[0].Rows.Add(str_value);
                System.Text.StringBuilder obj_sb = new System.Text.StringBuilder();
                // jsondata needs a karomidb opened under the name demo on the sample folder, as
                // well as the two DataSets.
                using (Fendetec.Util.karomidb obj_db = new Fendetec.Util.karomidb("demo", UtilTests.sampledir()))
                using (jsondata obj_json = new jsondata { db = obj_db, data = obj_data, properties = obj_properties })
                {
                    // getdata appends to the StringBuilder passed by ref. With these arguments it
                    // writes the row count rCnt and the rows array.
                    obj_json.getdata(true, 0, 0, ref obj_sb);
                }
                return obj_sb.ToString();
            };
            Assert.Equal("{\"rCnt\":1,\"rows\":[{\"customer\":\"&lt;none&gt;\"}]}", json("2", "<none>"));
            // A date whose text is in another order than the view's locale (en-GB).
            Assert.Equal("{\"rCnt\":1,\"rows\":[{\"customer\":\"03/25/2024\"}]}", json("4", "03/25/2024"));
        }

        [Fact]
        public void condition_sql_for_a_stored_text_value_escapes_its_quote()
        {
            using (conditionsql obj_condition = new conditionsql())
            {
                string str_sql;
                // The value O'Brien is passed where the other calls pass custom, with an empty
                // fourth argument. The result matches the later custom case: the quote doubles to
                // O''Brien and the literal gets the N prefix.
                obj_condition.getconditionsql("customer.name", "eq", "O'Brien", "", 2, "", "", out str_sql);
                Assert.Equal("customer.name = N'O''Brien'", str_sql);
            }
        }

        [Fact]
        public void condition_sql_contains_not_contains_and_starts_with_for_display_type_9_are_quoted()
        {
            using (conditionsql obj_condition = new conditionsql())
            {
                string str_sql;
                // With display type 9, co, nc and sw turn the value 5 into a quoted N'' literal.
                // co and nc put % on both sides, and sw puts % only at the end, even though the
                // column is named qty.
                obj_condition.getconditionsql("orders.qty", "co", "custom", "5", 9, "", "", out str_sql);
                Assert.Equal("orders.qty like N'%5%'", str_sql);
                obj_condition.getconditionsql("orders.qty", "nc", "custom", "5", 9, "", "", out str_sql);
                Assert.Equal("orders.qty not like N'%5%'", str_sql);
                obj_condition.getconditionsql("orders.qty", "sw", "custom", "5", 9, "", "", out str_sql);
                Assert.Equal("orders.qty like N'5%'", str_sql);
            }
        }

        [Fact]
        public void condition_xsl_for_does_not_contain_and_starts_with()
        {
            using (conditionxsl obj_condition = new conditionxsl())
            {
                string str_xsl;
                // gettempsql writes the column and the like test in brackets, then the joiner with
                // a trailing space, so the next condition can be appended directly.
                obj_condition.gettempsql("name", "nc", "custom", "Smith", "and", 2, out str_xsl);
                Assert.Equal("name[ not like '%Smith%'] and ", str_xsl);
                obj_condition.gettempsql("name", "sw", "custom", "Smi", "and", 2, out str_xsl);
                Assert.Equal("name[ like 'Smi%'] and ", str_xsl);
            }
        }

        [Fact]
        public void where_conditions_of_a_table_join_a_value_row_and_a_sql_row_once()
        {
            DataSet obj_conditions = new DataSet();
            DataTable obj_rows = obj_conditions.Tables.Add();
            // Fourteen positional columns. The first row is a value condition: t.region, eq and
            // North in the ninth. The second is a SQL condition with its text t.active=1 in the
            // tenth and the joiner or in the seventh.
            for (int i = 0; i < 14; i++)
                obj_rows.Columns.Add("c" + i);
            obj_rows.Rows.Add("t.region", "t", "2", "", "eq", "custom", "", "", "North", "", "1", "", "", "0");
            obj_rows.Rows.Add("", "t", "2", "", "", "", "or", "", "", "t.active=1", "2", "", "", "0");
            using (karomisql obj_karomisql = new karomisql())
            {
                // page_getwherecondition is private, so it is called through reflection. Its
                // fourth argument is filled by the call and read back from obj_args[3], because
                // Invoke copies out and ref values back into the array.
                object[] obj_args = { obj_conditions, "t", "", null, "" };
                typeof(karomisql).GetMethod("page_getwherecondition", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(obj_karomisql, obj_args);
                // Each condition appears once, and the second row's or joins them.
                Assert.Equal("t.region = N'North' or t.active=1", obj_args[3]);
            }
        }

        [Fact]
        public void condition_sql_for_a_text_and_a_number_column()
        {
            using (conditionsql obj_condition = new conditionsql())
            {
                string str_sql;
                obj_condition.getconditionsql("customer.name", "eq", "custom", "O'Brien", 2, "", "", out str_sql);
                Assert.Equal("customer.name = N'O''Brien'", str_sql);
                // An empty value with eq tests for null or empty text instead of comparing to an
                // empty literal.
                obj_condition.getconditionsql("customer.name", "eq", "custom", "", 2, "", "", out str_sql);
                Assert.Equal("( customer.name is null or customer.name = '')", str_sql);
                // Display type 1 leaves 100 unquoted.
                obj_condition.getconditionsql("orders.amount", "gt", "custom", "100", 1, "", "", out str_sql);
                Assert.Equal("orders.amount > 100", str_sql);
                // Display type 30 quotes 5.5 without the N prefix.
                obj_condition.getconditionsql("orders.amount", "le", "custom", "5.5", 30, "", "", out str_sql);
                Assert.Equal("orders.amount <= '5.5'", str_sql);
            }
        }

        [Fact]
        public void placeholders_are_replaced_from_the_variable_table()
        {
            using (placeholder obj_placeholder = new placeholder())
            {
                string str_sql;
                // Before variabletable is set, the text comes back unchanged with {id} still in
                // it.
                obj_placeholder.replacehashtable("select * from t where id={id}", out str_sql);
                Assert.Equal("select * from t where id={id}", str_sql);

                Hashtable obj_table = new Hashtable();
                obj_table["id"] = "42";
                obj_table["region"] = "North";
                // Keys are the names inside braces: {id} becomes 42 and {region} becomes North.
                // {other} has no key and stays as written.
                obj_placeholder.variabletable = obj_table;
                obj_placeholder.replacehashtable("select * from t where id={id} and region='{region}' and x={other}", out str_sql);
                Assert.Equal("select * from t where id=42 and region='North' and x={other}", str_sql);
            }
        }

        [Fact]
        public void request_values_fill_a_number_tag_and_a_tag_inside_quotes()
        {
            // HttpContext.Current is a static property, so this request, with query
            // id=abc&name=Smith, is what placeholder reads during the test.
            System.Web.HttpContext.Current = new System.Web.HttpContext(
                new System.Web.HttpRequest("", "http://localhost/", "id=abc&name=Smith"), new System.Web.HttpResponse(TextWriter.Null));
            try
            {
                using (placeholder obj_placeholder = new placeholder())
                {
                    string str_sql;
                    // The unquoted #id# with the non-numeric value abc becomes NULL, while #name#
                    // inside quotes takes Smith as text.
                    obj_placeholder.formatsql("select * from t where id=#id# and name like '%#name#%'", out str_sql);
                    Assert.Equal("select * from t where id=NULL and name like '%Smith%'", str_sql);
                }
            }
            finally
            {
                // Clearing the context keeps this request from reaching other tests.
                System.Web.HttpContext.Current = null;
            }
        }

        [Fact]
        public void filter_options_for_number_checkbox_and_date_fields()
        {
            // Reads one named column of every row of a table as strings, in row order.
            Func<DataTable, string, string[]> column = (obj_table, str_column) => obj_table.Rows.Cast<DataRow>().Select(r => r[str_column].ToString()).ToArray();
            using (filter obj_filter = new filter { filtertype = 2 })
            {
                DataSet obj_options;
                // get_filter returns 0 and three tables. The first holds the value sources and the
                // second the operators, whose oprValue column includes in.
                Assert.Equal(0, obj_filter.get_filter("1", out obj_options));
                Assert.Equal(3, obj_options.Tables.Count);
                Assert.Equal(new[] { "custom", "sql", "col" }, column(obj_options.Tables[0], "Value"));
                Assert.Contains("in", column(obj_options.Tables[1], "oprValue"));

                // Code 3 gives col, true and false as values.
                obj_filter.get_filter("3", out obj_options);
                Assert.Equal(new[] { "col", "true", "false" }, column(obj_options.Tables[0], "Value"));

                obj_filter.get_filter("4", out obj_options);
                Assert.Contains("today", column(obj_options.Tables[0], "Value"));
            }
            // Without filtertype set, code 30 lists custom, sql and variable as its values.
            using (filter obj_filter = new filter())
            {
                DataSet obj_options;
                obj_filter.get_filter("30", out obj_options);
                Assert.Equal(new[] { "custom", "sql", "variable" }, column(obj_options.Tables[0], "Value"));
            }
        }

        [Fact]
        public void applconstants_gives_rule_exists_and_rule_xml_invalid_their_own_texts()
        {
            using (applconstants obj_constants = new applconstants())
            {
                // loadlanguage reads the en-GB texts from the karomiweb folder of the sample data.
                // getstatustext then maps each of the two constants to its own message.
                obj_constants.loadlanguage("en-GB", Path.Combine(UtilTests.sampledir(), "karomiweb"));
                Assert.Equal("The rule already exists.", obj_constants.getstatustext(applconstants.RULE_EXISTS));
                Assert.Equal("The rule xml is not valid.", obj_constants.getstatustext(applconstants.RULE_XML_INVALID));
            }
        }

        [Fact]
        public void report_and_dashboard_skeleton_xml()
        {
            XmlDocument obj_doc = new XmlDocument();
            using (report obj_report = new report())
            {
                // The name passed in holds an ampersand. The name attribute reads back as Sales &
                // costs, so it was escaped.
                obj_doc.LoadXml(obj_report.initialxml("Sales & costs", "R1", "By region", "F1", "1702", "", 2, "", ""));
            }
            Assert.Equal("Sales & costs", obj_doc.DocumentElement.GetAttribute("name"));
            Assert.Equal("F1", obj_doc.SelectSingleNode("/Report/ReportHeader/ObjectId").InnerText);
            Assert.Equal("2", obj_doc.SelectSingleNode("/Report/ReportHeader/Type/@id").Value);
            // Style 4 and an empty Groupings node come from initialxml itself, since no argument
            // here names them.
            Assert.Equal("4", obj_doc.SelectSingleNode("/Report/ReportData/Reporttype/Style").InnerText);
            Assert.NotNull(obj_doc.SelectSingleNode("/Report/ReportData/Groupings"));

            using (dashboard obj_dashboard = new dashboard())
            {
                // The custom URL contains & between its query parts and reads back whole from
                // CustomURL.
                obj_doc.LoadXml(obj_dashboard.initialxml("D1", "Board", "F1", "1702", "REL1", 1, "/x?a=1&b=2"));
            }
            Assert.Equal("D1", obj_doc.DocumentElement.GetAttribute("id"));
            Assert.Equal("REL1", obj_doc.SelectSingleNode("/Dashboard/Header/RelationshipId").InnerText);
            Assert.Equal("/x?a=1&b=2", obj_doc.SelectSingleNode("/Dashboard/Header/Type/CustomURL").InnerText);
            Assert.NotNull(obj_doc.SelectSingleNode("/Dashboard/DashboardData/Charts"));

            // The Dashboard element of an export carries the access type that import reads back.
            DataSet obj_ds = new DataSet();
            DataTable obj_table = obj_ds.Tables.Add();
            // Seventeen positional columns. Only index 14 is set, and it is the value that reads
            // back as accesstype.
            for (int i = 0; i < 17; i++)
                obj_table.Columns.Add("c" + i);
            DataRow obj_row = obj_table.Rows.Add();
            obj_row[14] = "2";
            using (dashboard obj_dashboard = new dashboard())
            {
                // datarow and getdashboardxml are private and reached through reflection. datarow
                // loads the row into the dashboard before its XML is written.
                typeof(dashboard).GetMethod("datarow", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(obj_dashboard, new object[] { obj_ds, obj_row });
                // getdashboardxml returns the Dashboard element without its end tag, so the test
                // appends one to make the text loadable.
                obj_doc.LoadXml((string)typeof(dashboard).GetMethod("getdashboardxml", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(obj_dashboard, null) + "</Dashboard>");
            }
            Assert.Equal("2", obj_doc.DocumentElement.GetAttribute("accesstype"));
        }

        [Fact]
        public void column_list_from_a_view_model_casts_numbers_to_their_scale()
        {
            XmlDocument obj_model = new XmlDocument();
            obj_model.LoadXml("<model><Fields>" +
                "<Field><DataField>name</DataField><Type>String</Type></Field>" +
                "<Field><DataField>amount</DataField><Type>Money</Type><Scale>2</Scale></Field>" +
                "<Field><DataField>qty</DataField><Type>Int32</Type></Field>" +
                "<Field><DataField>rate</DataField><Type>Decimal</Type><Scale>x</Scale></Field>" +
                "</Fields></model>");
            using (sqlsvrprovider obj_provider = new sqlsvrprovider())
            {
                // Money with scale 2 becomes decimal(13,2). Int32 with no Scale, and Decimal with
                // the non-numeric scale x, both get a scale of 0. The String column is listed
                // bare, and each cast keeps the column name as its alias.
                Assert.Equal("name,cast(amount as decimal(13,2)) amount,cast(qty as decimal(13,0)) qty,cast(rate as decimal(13,0)) rate", obj_provider.getcolumnsql(obj_model));
            }
        }

        [Fact]
        public void sap_provider_joins_custom_conditions_and_reports_a_failed_page()
        {
            XmlDocument obj_model = new XmlDocument();
            obj_model.LoadXml("<model><Conditions>" +
                "<Condition><option>AND</option><colname>A</colname><operator>eq</operator><condext>custom</condext><customext>1</customext></Condition>" +
                "<Condition><option>AND</option><colname>B</colname><operator>eq</operator><condext>sql</condext><customext></customext></Condition>" +
                "<Condition><option>OR</option><colname>C</colname><operator>gt</operator><condext>custom</condext><customext>2</customext></Condition>" +
                "</Conditions></model>");
            using (sapprovider obj_provider = new sapprovider())
            {
                // The first condition's AND is not printed, and B, a sql condition with an empty
                // customext, is dropped. C joins with OR. Operators print in upper case and values
                // in single quotes.
                Assert.Equal("A EQ '1' OR C GT '2'", obj_provider.getfieldsql(obj_model));
                string str_msg;
                DataSet obj_page;
                // open is called with a bare host name and its message is not checked. The paging
                // call after it returns -1 and fills a message instead of throwing.
                obj_provider.open("host", out str_msg);
                Assert.Equal(-1, obj_provider.getpagingdataset("select * from T", "", 0, 10, out obj_page, out str_msg));
                Assert.NotEqual("", str_msg);
            }
        }

        [Fact]
        public void chart_grouping_rows_become_groupcol_and_aggcol_columns()
        {
            DataTable obj_source = new DataTable();
            obj_source.Columns.Add("Region");
            obj_source.Columns.Add("Year", typeof(int));
            obj_source.Columns.Add("Amount", typeof(decimal));
            obj_source.Rows.Add("North", 2023, 5m);
            obj_source.Rows.Add("North", 2023, 5m);
            obj_source.Rows.Add("South", 2024, 7m);
            // Groups by a two-field anonymous key and sums Amount: North 2023 gives 5 + 5 = 10,
            // and South 2024 gives 7.
            var obj_groups = from row in obj_source.AsEnumerable()
                             group row by new { F1 = row.Field<object>("Region"), F2 = row.Field<object>("Year") } into g
                             select new { F1 = g.Key.F1, F2 = g.Key.F2, Sum = g.Sum(r => r.Field<decimal>("Amount")) };
            // ToDataTable names the key fields GroupCol1 and GroupCol2 in order and the sum
            // AggCol.
            DataTable obj_result = obj_groups.ToDataTable("Multi");
            Assert.Equal(new[] { "GroupCol1", "GroupCol2", "AggCol" }, obj_result.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            // GroupCol2 takes the int type of the Year values instead of object.
            Assert.Equal(typeof(int), obj_result.Columns["GroupCol2"].DataType);
            Assert.Equal(10m, obj_result.Select("GroupCol1='North' and GroupCol2='2023'")[0]["AggCol"]);
            // Sorting GroupCol2 descending puts 2024 first, whose region is South.
            Assert.Equal("South", obj_result.Select("", "GroupCol2 desc")[0]["GroupCol1"]);
        }

        [Fact]
        public void bubble_chart_details_are_read_again_on_the_same_report_data()
        {
            DataTable obj_reportrow = new DataTable();
            for (int i = 0; i < 11; i++)
                obj_reportrow.Columns.Add("c" + i);
            // The eleventh column carries the report XML. Its bubble chart has orderdate on the X
            // axis with Groupdateby 4, region on Y, and Sum-amount as the data point.
            obj_reportrow.Rows.Add("Sales", "", "R1", "", "2", "", "", "", "", "",
                "<Report><ReportData><Charts><Chart Name=\"bubble\">" +
                "<Xaxis><Parameter>orderdate</Parameter><Groupdateby>4</Groupdateby></Xaxis>" +
                "<Yaxis><Parameter>region</Parameter></Yaxis>" +
                "<Datapoint><Parameter>Sum-amount</Parameter></Datapoint></Chart></Charts></ReportData></Report>");
            DataSet obj_reportds = new DataSet();
            obj_reportds.Tables.Add(obj_reportrow);
            // datarow loads this row into the clientreport so getchartdetails can read the chart
            // XML from it.
            clientreport obj_report = new clientreport();
            typeof(clientreport).GetMethod("datarow", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(obj_report, new object[] { obj_reportds, obj_reportrow.Rows[0] });

            DataSet obj_data = new DataSet();
            DataTable obj_rows = obj_data.Tables.Add();
            obj_rows.Columns.Add("orderdate");
            obj_rows.Columns.Add("region");
            obj_rows.Columns.Add("amount", typeof(decimal));
            obj_rows.Rows.Add("2024-03-15", "North", 5m);

            // The first render reads the chart details, and saving the default settings reads
            // them again on the same data.
            System.Reflection.MethodInfo obj_details = typeof(bubbleseries).GetMethod("getchartdetails", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            using (bubbleseries obj_bubble = new bubbleseries())
            {
                // The second pass runs on obj_rows, which already holds orderdate_FC from the
                // first pass, and must give the same results.
                for (int i = 0; i < 2; i++)
                {
                    // The first two arguments are inputs. The rest start as null and are filled by
                    // the call, and Invoke writes them back into obj_args.
                    object[] obj_args = { obj_report, obj_data, null, null, null, null, null, null };
                    obj_details.Invoke(obj_bubble, obj_args);
                    // The aggregate name Sum comes from the data point Sum-amount.
                    Assert.Equal("Sum", obj_args[2]);
                    // The X column is replaced by the derived orderdate_FC, which holds 2024 for
                    // the date 2024-03-15.
                    Assert.Equal("orderdate_FC,region", obj_args[4]);
                    Assert.Equal("2024", obj_rows.Rows[0]["orderdate_FC"]);
                }
            }
        }

        [Fact]
        public void bubble_series_plot_int_columns_and_fractional_aggregates()
        {
            DataTable obj_reportrow = new DataTable();
            for (int i = 0; i < 11; i++)
                obj_reportrow.Columns.Add("c" + i);
            // An empty ReportData is enough here, because getBubbleDataSeries gets its columns and
            // aggregate as arguments.
            obj_reportrow.Rows.Add("Sales", "", "R1", "", "2", "", "", "", "", "", "<Report><ReportData/></Report>");
            DataSet obj_reportds = new DataSet();
            obj_reportds.Tables.Add(obj_reportrow);
            clientreport obj_report = new clientreport();
            typeof(clientreport).GetMethod("datarow", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(obj_report, new object[] { obj_reportds, obj_reportrow.Rows[0] });
            System.Reflection.MethodInfo obj_series = typeof(bubbleseries).GetMethod("getBubbleDataSeries", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

            // An int amount summed, and a decimal amount averaged to a fraction.
            foreach (object[] obj_case in new[] { new object[] { typeof(int), 5, "Sum", "10" }, new object[] { typeof(decimal), 2.5m, "Average", "2.5" } })
            {
                DataSet obj_data = new DataSet();
                DataTable obj_rows = obj_data.Tables.Add();
                obj_rows.Columns.Add("region");
                obj_rows.Columns.Add("year");
                obj_rows.Columns.Add("amount", (Type)obj_case[0]);
                obj_rows.Rows.Add("North", "2023", obj_case[1]);
                obj_rows.Rows.Add("North", "2023", obj_case[1]);
                XmlDocument obj_chart = new XmlDocument();
                obj_chart.LoadXml("<chart/>");
                using (bubbleseries obj_bubble = new bubbleseries())
                {
                    // The arguments are the two group columns, the value column, the aggregate
                    // name, the data and its rows, an empty string, false, the report, an External
                    // element, and the chart root under which dataset/set is written.
                    object[] obj_args = { new[] { "region", "year" }, "amount", obj_case[2], obj_data, obj_rows.Select(), "", false, obj_report, obj_chart.CreateElement("External"), obj_chart.DocumentElement };
                    obj_series.Invoke(obj_bubble, obj_args);
                }
                XmlNode obj_set = obj_chart.SelectSingleNode("/chart/dataset/set");
                Assert.NotNull(obj_set);
                // z on the single set holds the aggregate of the two rows of the North/2023 group.
                Assert.Equal((string)obj_case[3], obj_set.Attributes["z"].Value);
            }
        }

        [Fact]
        public void artwork_field_type_settings_keep_four_lists()
        {
            FieldTypeSettings obj_settings = new FieldTypeSettings();
            // AddField returns true when it adds a name, and a blank name is refused with false.
            Assert.True(obj_settings.AddField(FieldTypeSettings.FieldType.Mandatory, "Title"));
            Assert.False(obj_settings.AddField(FieldTypeSettings.FieldType.Mandatory, "  "));
            // IsField matches names without regard to case, and only within the list asked for.
            Assert.True(obj_settings.IsField(FieldTypeSettings.FieldType.Mandatory, "title"));
            Assert.False(obj_settings.IsField(FieldTypeSettings.FieldType.Unique, "Title"));
            // Deleting returns true once. The second delete finds nothing and returns false.
            Assert.True(obj_settings.DeleteField(FieldTypeSettings.FieldType.Mandatory, "TITLE"));
            Assert.False(obj_settings.DeleteField(FieldTypeSettings.FieldType.Mandatory, "Title"));

            obj_settings.AddField(FieldTypeSettings.FieldType.Hidden, "Code");
            // After ClearAll, Code is gone from Hidden, and Display accepts it as a new entry.
            obj_settings.ClearAll();
            Assert.False(obj_settings.IsField(FieldTypeSettings.FieldType.Hidden, "Code"));
            Assert.False(obj_settings.IsField(FieldTypeSettings.FieldType.Display, "Code"));
            Assert.True(obj_settings.AddField(FieldTypeSettings.FieldType.Display, "Code"));
        }

        [Fact]
        public void artwork_viewer_script_block_declares_the_viewer_safely()
        {
            ViewerData obj_viewer = new ViewerData { file_id = "F1", filename = "</script><b>x.pdf", viewer_type = ViewerType.Standalone };
            string str_script = obj_viewer.GetScriptBlock(obj_viewer);
            Assert.StartsWith("<script type=\"text/javascript\">\nvar viewer = ", str_script);
            Assert.EndsWith("\n</script>", str_script);
            // Splitting on </script> finds one occurrence, the closing tag, so the one inside the
            // filename is not written as literal text.
            Assert.Equal(1, str_script.Split(new[] { "</script>" }, StringSplitOptions.None).Length - 1);
            // The JSON object is cut from the first { to the last } and parsed, and filename
            // parses back to the exact input.
            string str_json = str_script.Substring(str_script.IndexOf('{'), str_script.LastIndexOf('}') - str_script.IndexOf('{') + 1);
            Newtonsoft.Json.Linq.JObject obj_json = Newtonsoft.Json.Linq.JObject.Parse(str_json);
            Assert.Equal("F1", (string)obj_json["file_id"]);
            Assert.Equal("</script><b>x.pdf", (string)obj_json["filename"]);
            // Passing null gives an empty string instead of a script block.
            Assert.Equal("", obj_viewer.GetScriptBlock(null));
        }

        [Fact]
        public void destination_list_returns_its_destination_by_index()
        {
            using (destinationlist obj_list = new destinationlist())
            {
                destination obj_destination = new destination();
                obj_list.Add(obj_destination);
                // The indexer returns the very instance that Add stored.
                Assert.Same(obj_destination, obj_list[0]);
            }
        }

        [Fact]
        public void client_search_reads_its_creator_and_created_date_from_the_loaded_row()
        {
            // The columns that clientsearch.load selects, in its order.
            DataSet obj_ds = new DataSet();
            DataTable obj_table = obj_ds.Tables.Add();
            // The twenty-eight columns are kept in the order the loader selects them, and every
            // value not set below stays empty.
            foreach (string str_column in new[] { "objecttype", "objectid", "search_id", "searchname", "searchtype", "wheresql", "include_id", "user_condition", "search_url", "order_sql", "searchname1", "relationship_id",
                "status", "searchhelp", "view_width", "repeat_unique", "view_page", "custom_js", "searchmaster_sql", "unique_inclfield", "columnholder", "key_field", "enablerownumber", "enableduplicate", "outercolumnholder", "search_localeid", "createdby", "createddate" })
            {
                obj_table.Columns.Add(str_column);
            }
            DataRow obj_row = obj_table.Rows.Add();
            // view_width is text here and comes back from viewwidth as the int 400.
            obj_row["view_width"] = "400";
            obj_row["repeat_unique"] = "1";
            obj_row["createdby"] = "U1";
            obj_row["createddate"] = "2024-03-15";
            using (clientsearch obj_search = new clientsearch())
            {
                typeof(clientsearch).GetMethod("datarow", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(obj_search, new object[] { obj_ds, obj_row });
                // The createdby and createddate columns surface as createdby and created_date.
                Assert.Equal("U1", obj_search.createdby);
                Assert.Equal("2024-03-15", obj_search.created_date);
                Assert.Equal(400, obj_search.viewwidth);
            }
        }

        [Fact]
        public void object_button_export_writes_the_object_type_that_import_reads()
        {
            // The columns that objectbutton.load selects, in its order.
            DataSet obj_ds = new DataSet();
            DataTable obj_table = obj_ds.Tables.Add();
            // selectedcolumns is split on commas to give the loader's column list, so the table
            // matches it without repeating the names.
            foreach (string str_column in new objectbutton().selectedcolumns.Split(','))
            {
                obj_table.Columns.Add(str_column);
            }
            DataRow obj_row = obj_table.Rows.Add();
            obj_row["link_id"] = "B1";
            // The column name carries its table prefix, and export writes this value back out.
            obj_row["portal_sys_object_links.object_type"] = "2101";
            using (objectbutton obj_button = new objectbutton())
            {
                typeof(objectbutton).GetMethod("datarow", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(obj_button, new object[] { obj_ds, obj_row });
                string str_xml;
                // export returns 0 and writes the object type as the object_type attribute on the
                // ParentButton root.
                Assert.Equal(0, obj_button.export(out str_xml));
                XmlDocument obj_doc = new XmlDocument();
                obj_doc.LoadXml(str_xml);
                Assert.Equal("2101", obj_doc.SelectSingleNode("/ParentButton/@object_type").Value);
            }
        }
    }
}
