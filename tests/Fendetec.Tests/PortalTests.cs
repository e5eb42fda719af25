/*
 * Tests the script and XML that portal classes build from plain properties or a DataSet row: an
 * html panel's config script, a grid view's toolbar button and a portal view's export xml. Each
 * check targets quoting, so apostrophes, line breaks and ampersands in the data must not break a
 * JavaScript string or the XML.
 */
using System.Data;
using System.Reflection;
using System.Xml;
using Fendetec.Global;
using Fendetec.Portal;
using Fendetec.Portal.Extjs;
using Fendetec.Util;
using Xunit;

namespace Fendetec.Tests
{
    public class PortalTests
    {
        [Fact]
        public void html_panel_script_puts_the_content_on_one_quoted_line()
        {
            using (exthtmlcontent obj_panel = new exthtmlcontent())
            {
                string str_objectname, str_script, str_loadscript;
                obj_panel.id = "news";
                obj_panel.title = "News";
                obj_panel.height = "200";
                obj_panel.content = "<p>it's</p>\r\n<p>new</p>";
                // The object name is "obj_" plus the id; height is written unquoted, the
                // apostrophe is backslash-escaped and the CRLF is removed, so html fits on one
                // single-quoted line.
                Assert.Equal(0, obj_panel.getscript(out str_objectname, out str_script, out str_loadscript));
                Assert.Equal("obj_news", str_objectname);
                Assert.Equal("title: 'News', bodyStyle: 'overflow: auto;', height: 200, html: '<p>it\\'s</p><p>new</p>'", str_script);
                Assert.Equal("", str_loadscript);

                obj_panel.tools = "[{id:'close'}]";
                obj_panel.getscript(out str_objectname, out str_script, out str_loadscript);
                // tools is written raw, between height and html.
                Assert.Contains("height: 200, tools: [{id:'close'}], html: ", str_script);

                obj_panel.title = "Ann's news";
                obj_panel.height = "";
                obj_panel.tools = "";
                obj_panel.content = "<p>a</p>\n<p>b</p>";
                obj_panel.getscript(out str_objectname, out str_script, out str_loadscript);
                // Empty height and tools are left out, and the title's apostrophe is escaped like
                // the content's.
                Assert.Equal("title: 'Ann\\'s news', bodyStyle: 'overflow: auto;', html: '<p>a</p><p>b</p>'", str_script);
            }
        }

        [Fact]
        public void grid_button_caption_and_confirmation_are_quoted_for_the_script()
        {
            DataTable obj_table = new DataTable();
            foreach (string str_column in "link_id,link_url,link_caption,link_confirm,issplitpane,islangtag,func_name,order_id,url_istag,ignoreclick,stageid,haschildren,parent_id,iconlink".Split(','))
                obj_table.Columns.Add(str_column);
            obj_table.Columns["issplitpane"].DataType = typeof(int);
            obj_table.Columns["stageid"].DataType = typeof(int);
            obj_table.Columns["order_id"].DataType = typeof(int);
            // Only issplitpane, stageid and order_id are int columns; the rest are strings, so the
            // row passes text such as "0" and "1" for them.
            obj_table.Rows.Add("1", "delete.aspx", "Delete Ann's row", "Don't you want to keep it?", 0, "0", "", 1, "0", "1", 1, "0", "", "");
            DataSet obj_buttons = new DataSet();
            obj_buttons.Tables.Add(obj_table);
            pageconfig obj_config = new pageconfig();
            using (karomidb obj_db = new karomidb("demo", UtilTests.sampledir()))
            using (extview obj_view = new extview())
            {
                string str_objectname, str_loadscript;
                obj_view.db = obj_db;
                obj_view.id = "orders";
                obj_view.getloadscript(ref obj_config, ref obj_buttons, "meta.aspx?x=1", "data.aspx", "view.aspx", "save.aspx", false, "", out str_objectname, out str_loadscript);
                // The caption and the confirmation both have their apostrophes escaped, and
                // gridPanelId is "grid_" plus the view id.
                Assert.Contains("tbar: [{confirmation: 'Don\\'t you want to keep it?', gridPanelId: 'grid_orders', text: 'Delete Ann\\'s row', url: 'delete.aspx'}]", str_loadscript);
            }
        }

        [Fact]
        public void view_export_encodes_the_name_and_colours()
        {
            portalview obj_view = new portalview();
            DataTable obj_table = new DataTable();
            // The columns come from selectedcolumns, so the row's 25 values must follow that
            // list's order.
            foreach (string str_column in obj_view.selectedcolumns.Split(','))
                obj_table.Columns.Add(str_column);
            DataRow obj_row = obj_table.Rows.Add("0002", "News & Events", "u1", "0", "v1", "1", "news.aspx", "200", "1", "1", "", "0", "", "", "", "#fff", "top.aspx?a=1&b=2", "#000", "#fff", "", "#000", "c1", "1", "en-US", "1");
            DataSet obj_ds = new DataSet();
            obj_ds.Tables.Add(obj_table);
            typeof(portalview).GetMethod("datarow", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(obj_view, new object[] { obj_ds, obj_row });
            // Reflection writes the out parameter back into this array, so obj_args[0] holds the
            // xml after Invoke.
            object[] obj_args = { null };
            typeof(portalview).GetMethod("getportalviewxml", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(obj_view, obj_args);
            XmlDocument obj_doc = new XmlDocument();
            obj_doc.LoadXml((string)obj_args[0]);
            // LoadXml throws on a bare &, and GetAttribute returns the decoded value, so equality
            // with the raw text shows that the name and the image url were encoded.
            Assert.Equal("News & Events", obj_doc.DocumentElement.GetAttribute("name"));
            Assert.Equal("top.aspx?a=1&b=2", obj_doc.DocumentElement.GetAttribute("titlebgimage"));
        }
    }
}
