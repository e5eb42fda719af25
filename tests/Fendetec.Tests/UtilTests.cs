/*
 * Tests the utility layer against the sample installation. It covers karomidb and config reading
 * company settings from server.xml, and date conversion between input, system, database and
 * display formats. It also covers unique number generation, turning a DataRow into instance XML,
 * XML escaping and parameter validation. The other test classes use sampledir to find that
 * installation from the test's output folder. The expected date strings follow the demo company's
 * %-code formats, so changing server.xml changes them.
 */
using System;
using System.Data;
using System.IO;
using Fendetec.Util;
using Xunit;

namespace Fendetec.Tests
{
    public class UtilTests
    {
        // The sample installation shipped with the example: examples/sample/config/server.xml.
        public static string sampledir()
        {
            // BaseDirectory ends with a separator, and Path.GetDirectoryName of such a path
            // returns the same folder. The separator is therefore trimmed before each step up, and
            // the search stops at the first ancestor holding examples/sample.
            string str_dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(str_dir, "examples", "sample")))
            {
                str_dir = Path.GetDirectoryName(str_dir.TrimEnd(Path.DirectorySeparatorChar));
            }
            return Path.Combine(str_dir, "examples", "sample");
        }

        [Fact]
        public void company_settings_come_from_server_xml()
        {
            using (karomidb obj_db = new karomidb("demo", sampledir()))
            {
                Assert.NotNull(obj_db.serverconfig);
                Assert.Equal("Demo Company", obj_db.serverconfig.companyname);
                Assert.Contains("Data Source=localhost", obj_db.dataconn);
                Assert.Equal("%Y-%m-%d %H:%N:%S", obj_db.DbDateFormat);
                Assert.Equal("%d/%m/%Y %H:%N:%S", obj_db.SysDateFormat);
            }
            // An unknown company id gives a null serverconfig rather than an exception.
            using (karomidb obj_db = new karomidb("nosuchcompany", sampledir()))
            {
                Assert.Null(obj_db.serverconfig);
            }
            // config reports ifexist false for an unknown company, yet still returns the tenant id
            // it was given.
            Assert.False(new config(sampledir(), "", "nosuchcompany").ifexist);
            Assert.Equal("t1", new config(sampledir(), "t1", "nosuchcompany").tenantdbid);
        }

        [Fact]
        public void dates_convert_between_input_system_db_and_display()
        {
            using (karomidb obj_db = new karomidb("demo", sampledir()))
            {
                string str_db;
                // The result follows the DbDateFormat checked above, and a date without a time
                // gets 00:00:00.
                date.inputtodb("15/03/2024", obj_db.InputDateFormat, obj_db.SysDateFormat, obj_db.DbDateFormat, obj_db.locale, out str_db);
                Assert.Equal("2024-03-15 00:00:00", str_db);

                string str_display;
                date.systemtodb(new DateTime(2024, 3, 5, 9, 7, 0), obj_db.DisDateFormat, obj_db.locale, out str_display);
                Assert.Equal("05 Mar 2024", str_display);
                // %P gives AM for 09:15, and %y below gives a two-digit year.
                date.systemtodb(new DateTime(2024, 3, 5, 9, 15, 0), "%h%n %P", obj_db.locale, out str_display);
                Assert.Equal("09:15 AM", str_display);
                date.systemtodb(new DateTime(2024, 3, 5, 9, 7, 0), "%d/%m/%y", obj_db.locale, out str_display);
                Assert.Equal("05/03/24", str_display);

                formatdate obj_parts = new formatdate();
                // loaddatepart splits a string by the given format, and converttoformat writes the
                // stored parts in another format. Unlike systemtodb above, the expected month here
                // has no leading zero.
                obj_parts.loaddatepart("2024-03-15", "%Y-%m-%d", obj_db.locale);
                string str_input;
                obj_parts.converttoformat(obj_db.InputDateFormat, obj_db.locale, out str_input);
                Assert.Equal("15/3/2024", str_input);
                obj_parts.converttoformat("%d/%m/%y", obj_db.locale, out str_input);
                Assert.Equal("15/3/24", str_input);
                // 12:30 PM stays 12:30 under the 24-hour %H.
                obj_parts.loaddatepart("15/03/2024 12:30 PM", "%d/%m/%Y %H:%N %P", obj_db.locale);
                obj_parts.converttoformat("%H:%N", obj_db.locale, out str_input);
                Assert.Equal("12:30", str_input);
                // Without separators, the compact string is still split field by field by the
                // format.
                obj_parts.loaddatepart("20240315123000", "%Y%m%d%H%N%S", obj_db.locale);
                obj_parts.converttoformat("%H:%N:%S", obj_db.locale, out str_input);
                Assert.Equal("12:30:00", str_input);

                Assert.True(date.isvalidinputformat("15/03/2024", obj_db.InputDateFormat, obj_db.SysDateFormat, obj_db.locale, true));
                // A month name and a letter inside the year make the input fail the input format.
                Assert.False(date.isvalidinputformat("15/March/20x4", obj_db.InputDateFormat, obj_db.SysDateFormat, obj_db.locale, true));

                int int_days;
                // DateDiff gives the first date minus the second, in days. 2023 is not a leap
                // year, so 1 March less 28 February is 1. The span from 2024-02-10 to 2025-02-10
                // includes 29 February 2024, which gives -366.
                date.DateDiff("2023-03-01", "2023-02-28", out int_days);
                Assert.Equal(1, int_days);
                date.DateDiff("2024-02-10", "2025-02-10", out int_days);
                Assert.Equal(-366, int_days);

                string str_split;
                // A month/year pair becomes the first of that month at midnight, written day first
                // as fr-FR orders it.
                date.format_splitdate("3/2024", "fr-FR", out str_split);
                Assert.Equal("01/03/2024 00:00:00", str_split);
            }
        }

        [Fact]
        public void unique_numbers_have_the_asked_length_and_differ()
        {
            uniquenumber obj_unique = new uniquenumber();
            // Each call is expected to return exactly the length asked for, and two calls must
            // differ.
            string str_first = obj_unique.GetUniqueNumber(21);
            Assert.Equal(21, str_first.Length);
            Assert.NotEqual(str_first, obj_unique.GetUniqueNumber(21));
            Assert.Equal("002S", obj_unique.convert(100, 4));
            // The prefix stays in front, and the whole id is 30 characters.
            string str_id = glbfunctions.getuniquenumber("001");
            Assert.Equal(30, str_id.Length);
            Assert.StartsWith("001", str_id);
        }

        [Fact]
        public void a_datarow_becomes_instance_xml()
        {
            DataTable obj_table = new DataTable();
            obj_table.Columns.Add("name");
            obj_table.Columns.Add("note");
            obj_table.Rows.Add("Smith & Sons", "<b>");
            string str_xml;
            // The values hold & and <, so reading them back through getvalue matches only if
            // converttoxform wrote well-formed, escaped XML.
            xform.converttoxform(obj_table.Rows[0], "customer", out str_xml);
            string str_value;
            xmlutil.getvalue("<model>" + str_xml + "</model>", "/model/instance[@id='customer']/name", out str_value);
            Assert.Equal("Smith & Sons", str_value);
            xmlutil.getvalue("<model>" + str_xml + "</model>", "/model/instance[@id='customer']/note", out str_value);
            Assert.Equal("<b>", str_value);
        }

        [Fact]
        public void encodexml_escapes_markup_and_null()
        {
            Assert.Equal("a &lt;b&gt; &amp; &quot;c&quot; &apos;d&apos;", glbfunctions.encodexml("a <b> & \"c\" 'd'"));
            // null gives an empty string.
            Assert.Equal("", glbfunctions.encodexml(null));
        }

        [Fact]
        public void validateparameter_checks_null_blank_characters_and_length()
        {
            // The third flag rejects the quote and semicolon in "x'; drop", and the int is the
            // maximum length, so six characters fail against 5. null fails with the first two
            // flags set and passes once both are off. Blank fails, while empty passes once the
            // second flag is off.
            Assert.True(glbfunctions.ValidateParameter("form_1", true, true, true, 30));
            Assert.False(glbfunctions.ValidateParameter(null, true, true, true, 30));
            Assert.True(glbfunctions.ValidateParameter(null, false, false, true, 30));
            Assert.False(glbfunctions.ValidateParameter("  ", true, true, true, 30));
            Assert.True(glbfunctions.ValidateParameter("", true, false, false, 30));
            Assert.False(glbfunctions.ValidateParameter("x'; drop", true, true, true, 30));
            Assert.True(glbfunctions.ValidateParameter("x'; drop", true, true, false, 30));
            Assert.False(glbfunctions.ValidateParameter("abcdef", true, true, true, 5));
        }
    }
}
