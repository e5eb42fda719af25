/*
 * Exercises the form layer on XML built in the tests themselves. modelitems reads binds into a
 * field list and formdata strips script markup from field values. document creates form instances
 * and copies repeat rows between forms, and publishform returns -1 when an import or a file write
 * fails. The sink-repeat test saves its model through the xml property and reloads it into a
 * second document, so its checks see only what was written out. The forum tests cover date
 * normalising and turning plain text into HTML.
 */
using Fendetec.Forms;
using JalvoLia.Forums;
using LantaNia;
using Xunit;

namespace Fendetec.Tests
{
    // Forms, LantaNia and the forum formatter.
    public class FormsTests
    {
        [Fact]
        public void form_model_lists_its_fields_with_their_binds()
        {
            using (modelitems obj_items = new modelitems())
            {
                // Three binds are given but two top-level fields are expected, because the fields
                // follow the instance's direct children, name and lines; the lines/qty bind
                // belongs to the child list of lines.
                obj_items.loadxml("<model><instance><name/><lines><row><item/><qty/></row></lines></instance>"
                    + "<bind nodeset=\"name\" required=\"true()\" displayname=\"Customer\"/>"
                    + "<bind nodeset=\"lines\" isrepeat=\"true()\"/><bind nodeset=\"lines/qty\" type=\"decimal\" required=\"true\"/></model>");
                // The list is read only after getelements has built it from the loaded model.
                obj_items.getelements();
                Assert.Equal(2, obj_items.Count);
                Assert.Equal("name", obj_items[0].nodeset);
                Assert.True(obj_items[0].isrequired);
                Assert.False(obj_items[0].isrepeat);
                Assert.Equal("Customer", obj_items[0].display_name);
                // name has no type attribute and expects item_type 2, while the decimal qty below
                // expects 1.
                Assert.Equal(2, obj_items[0].item_type);
                Assert.True(obj_items[1].isrepeat);

                // Children of a repeat come back as their own disposable modelitems. item has no
                // bind yet still counts, giving 2, and nodeset keeps the parent path, so qty reads
                // lines/qty.
                using (modelitems obj_columns = obj_items[1].childelements)
                {
                    Assert.Equal(2, obj_columns.Count);
                    Assert.Equal("lines/qty", obj_columns[1].nodeset);
                    Assert.Equal(1, obj_columns[1].item_type);
                    // Only "true()" counts as true.
                    Assert.False(obj_columns[1].isrequired);
                }
            }
        }

        [Fact]
        public void form_data_loses_its_script_tags()
        {
            using (formdata obj_data = new formdata())
            {
                // The script elements arrive entity-encoded inside field values. The expected
                // output drops each tag together with its body but keeps the surrounding text, so
                // remark keeps "hi " with its trailing space. The lone &lt; in plain starts no tag
                // and stays.
                Assert.Equal("<model><instance><note></note><remark>hi </remark><plain>1 &lt; 2</plain></instance></model>",
                    obj_data.StripHtml("<model><instance><note>&lt;script&gt;alert(1)&lt;/script&gt;</note>"
                        + "<remark>hi &lt;script&gt;x()&lt;/script&gt;</remark><plain>1 &lt; 2</plain></instance></model>", false));
                // Empty input gives empty output rather than an error.
                Assert.Equal("", obj_data.StripHtml("", false));
            }
        }

        [Fact]
        public void work_item_form_gets_a_new_instance_and_a_sunk_repeat_section()
        {
            string str_xml;
            using (document obj_document = new document())
            {
                // The form instance lists entries by name and instanceno. order and invoice each
                // start as instance no 0, and invoice holds a single blank template row with an
                // extra price column.
                obj_document.loadxml("<model>"
                    + "<instance id=\"form\"><name>order</name><instanceno>0</instanceno><displayname>Order</displayname><dataid>D1</dataid></instance>"
                    + "<instance id=\"order\" no=\"0\"><customer>Acme</customer><lines><row id=\"1\"><item>pen</item><qty>2</qty></row>"
                    + "<row id=\"2\"><item>ink</item><qty>5</qty></row></lines></instance>"
                    + "<instance id=\"invoice\" no=\"0\"><customer/><lines><row id=\"1\"><item/><qty/><price/></row></lines></instance></model>");

                // Asks for instance 1 of order, titled Second order; the new form takes its data
                // from instance 0, so customer is Acme.
                form obj_new = obj_document.form_newinstance("order", "Second order", "1");
                Assert.Equal("1", obj_new.no);
                Assert.Equal("Acme", obj_new.elements["customer"].value);

                // Copies order's two line rows into invoice's lines, matching columns by name.
                obj_document.form_sinkrepeatsection(obj_document.form_getform("order", "0").elements["lines"],
                    obj_document.form_getform("invoice", "0").elements["lines"]);
                // Reloading this text into a fresh document makes the later checks depend only on
                // the saved XML.
                str_xml = obj_document.xml;
            }

            using (document obj_document = new document())
            {
                obj_document.loadxml(str_xml);
                // The first three arguments are empty and the last is an XPath that picks the
                // entry with instanceno 1, which form_newinstance added.
                form obj_entry = obj_document.forms.getformbyname("", "", "", "/model/instance[@id='form' and instanceno='1']");
                Assert.Equal("Second order", obj_entry.elements["displayname"].value);
                // dataid is blank in the new entry even though the instance-0 entry held D1.
                Assert.Equal("", obj_entry.elements["dataid"].value);

                elementitems obj_rows = obj_document.form_getform("invoice", "0").elements["lines"].items;
                // The single template row grows to one row per source row; price has no source
                // column and stays empty.
                Assert.Equal(2, obj_rows.count);
                Assert.Equal("pen", obj_rows[0]["item"].value);
                Assert.Equal("ink", obj_rows[1]["item"].value);
                Assert.Equal("5", obj_rows[1]["qty"].value);
                Assert.Equal("", obj_rows[1]["price"].value);
            }
        }

        [Fact]
        public void work_item_current_instance_is_the_visible_entry()
        {
            using (document obj_document = new document())
            {
                // order has two workitemform entries. Only instanceno 2 has visible 1, and that
                // number is returned rather than the first or lowest entry.
                obj_document.loadxml("<model><instance id=\"workitem\"><workitemid>W1</workitemid></instance>"
                    + "<instance id=\"workitemform\"><workitemid>W1</workitemid><name>order</name><instanceno>0</instanceno><visible>0</visible><dataid/></instance>"
                    + "<instance id=\"workitemform\"><workitemid>W1</workitemid><name>order</name><instanceno>2</instanceno><visible>1</visible><dataid/></instance></model>");
                form obj_workitem = obj_document.forms.getformbyname("workitem", "", "", "");
                Assert.Equal("2", obj_document.form_workitem_curinstance(obj_workitem, "order"));
            }
        }

        [Fact]
        public void form_import_of_a_cut_off_file_and_export_to_a_missing_folder_fail()
        {
            // publishform gets the demo company's karomidb through db before import runs.
            using (Fendetec.Util.karomidb obj_db = new Fendetec.Util.karomidb("demo", UtilTests.sampledir()))
            using (publishform obj_form = new publishform())
            {
                obj_form.db = obj_db;
                // The XML stops mid-element, so it cannot be parsed and import returns -1.
                Assert.Equal(-1, obj_form.import("<Object id=\"F1\" type=\"1702\"><Form name=\"order\">"));
                // A fresh GUID folder name gives a target folder that does not exist.
                string str_file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.Guid.NewGuid().ToString("N"), "F1.xml");
                // addfile is private, so it is called by reflection; Invoke returns the int boxed,
                // and Assert.Equal compares it with -1.
                Assert.Equal(-1, typeof(publishform).GetMethod("addfile", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(obj_form, new object[] { str_file, "<Object id=\"F1\"/>" }));
            }
        }

        [Fact]
        public void forum_dates_get_two_digit_days_and_months_and_a_four_digit_year()
        {
            forum obj_forum = new forum();
            // Day and month are padded to two digits, and the two-digit year 04 becomes 2004.
            Assert.Equal("09/02/2004", obj_forum.ConvertDate("9/2/04"));
            // Leading space and the time part are dropped; whitespace alone gives an empty string.
            Assert.Equal("12/25/2004", obj_forum.ConvertDate(" 12/25/2004 10:30:00 AM"));
            Assert.Equal("", obj_forum.ConvertDate("  "));
        }

        [Fact]
        public void forum_text_becomes_html_with_links_and_escaped_brackets()
        {
            FormatText obj_format = new FormatText();
            // The input is trimmed. The URL becomes a link with itself as text and a fixed class
            // and target, and the bare < is written as &lt;.
            Assert.Equal("see <a href=\"http://example.com/a\" class=BodyLinkNoUL8 target=_blank>http://example.com/a</a> if 1 &lt; 2",
                obj_format.ConvertToHTML("  see http://example.com/a if 1 < 2 "));
            Assert.Equal("", obj_format.ConvertToHTML("   "));
            // A newline right after a link ends the URL and stays a plain newline in
            // ConvertToHTML.
            Assert.Equal("see <a href=\"http://example.com/a\" class=BodyLinkNoUL8 target=_blank>http://example.com/a</a>\nthen more",
                obj_format.ConvertToHTML("see http://example.com/a\nthen more"));

            // FormatToTable wraps the text in a one-cell table built from the width and class
            // arguments and turns each newline into <br> plus newline. Both the single space after
            // "Done." and the double space come out as two &nbsp;, and only the opening bracket of
            // <b> is escaped.
            Assert.Equal("<table border=0 cellspacing=1 cellpadding=1 width=100% align=left><tr><td class=Body>"
                + "Done.&nbsp;&nbsp;Next&nbsp;&nbsp;step<br>\n&lt;b></td></tr></table>",
                obj_format.FormatToTable("Done. Next  step\n<b>", "100%", "Body"));
        }
    }
}
