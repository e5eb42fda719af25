using Fendetec.Portal.Extjs;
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
                Assert.Equal(0, obj_panel.getscript(out str_objectname, out str_script, out str_loadscript));
                Assert.Equal("obj_news", str_objectname);
                Assert.Equal("title: 'News', bodyStyle: 'overflow: auto;', height: 200, html: '<p>it\\'s</p><p>new</p>'", str_script);
                Assert.Equal("", str_loadscript);

                obj_panel.tools = "[{id:'close'}]";
                obj_panel.getscript(out str_objectname, out str_script, out str_loadscript);
                Assert.Contains("height: 200, tools: [{id:'close'}], html: ", str_script);

                obj_panel.title = "Ann's news";
                obj_panel.height = "";
                obj_panel.tools = "";
                obj_panel.content = "<p>a</p>\n<p>b</p>";
                obj_panel.getscript(out str_objectname, out str_script, out str_loadscript);
                Assert.Equal("title: 'Ann\\'s news', bodyStyle: 'overflow: auto;', html: '<p>a</p><p>b</p>'", str_script);
            }
        }
    }
}
