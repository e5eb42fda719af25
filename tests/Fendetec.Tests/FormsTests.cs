using JalvoLia.Forums;
using Xunit;

namespace Fendetec.Tests
{
    // Forms, LantaNia and the forum formatter. The tests of classes still out of the build are in
    // FormsModelTests.cs.
    public partial class FormsTests
    {
        [Fact]
        public void forum_text_becomes_html_with_links_and_escaped_brackets()
        {
            FormatText obj_format = new FormatText();
            Assert.Equal("see <a href=\"http://example.com/a\" class=BodyLinkNoUL8 target=_blank>http://example.com/a</a> if 1 &lt; 2",
                obj_format.ConvertToHTML("  see http://example.com/a if 1 < 2 "));
            Assert.Equal("", obj_format.ConvertToHTML("   "));

            Assert.Equal("<table border=0 cellspacing=1 cellpadding=1 width=100% align=left><tr><td class=Body>"
                + "Done.&nbsp;&nbsp;Next&nbsp;&nbsp;step<br>\n&lt;b></td></tr></table>",
                obj_format.FormatToTable("Done. Next  step\n<b>", "100%", "Body"));
        }
    }
}
