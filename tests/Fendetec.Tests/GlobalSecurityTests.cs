/*
 * Checks the global, security and portal helpers on hand-built inputs. These cover template
 * parsers that fill tokens and repeat blocks from instance XML or a DataSet, and status texts read
 * from language files. They also cover password round trips, policy checks, object-type lookups,
 * value resolution from a model, licence verification and ExtJS script building. Where a class
 * would otherwise load its state from a database or session, private fields and methods are
 * reached by reflection, and a DataSet, DataRow or karomidb is handed in directly. MODEL is shared
 * by the parser and resolveuser tests, so changing it changes what both expect.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Xml;
using Fendetec.Global;
using Fendetec.Global.TemplateParser;
using Fendetec.Portal.Extjs;
using Fendetec.Security;
using Fendetec.Util;
using Xunit;

namespace Fendetec.Tests
{
    public class GlobalSecurityTests
    {
        /// <summary>
        /// lines holds two rows so that block expansion and repeat lookups have more than one row
        /// to walk.
        /// </summary>
        private const string MODEL = "<model><instance id=\"inst\"><name>ann</name><approver>abc</approver><mail>ann@example.com</mail>" +
            "<lines><row><qty>1</qty></row><row><qty>2</qty></row></lines></instance></model>";

        [Fact]
        public void xmlmodelparser_fills_token_block_and_modifier_from_instance_xml()
        {
            XmlDocument obj_doc = new XmlDocument();
            obj_doc.LoadXml(MODEL);
            xmlmodelparser obj_parser = new xmlmodelparser(obj_doc);
            // Tokens are instance.element paths, and :UPPER upper-cases the value. The
            // BlockBegin--r and BlockEnd--r pair repeats its content once per lines row, which
            // gives [1][2].
            obj_parser.SetTemplate("{inst.name:UPPER} has {BlockBegin--r}[{inst.lines.qty}]{BlockEnd--r} for {inst.mail}");
            // ParseBlock is called after SetTemplate and before Parse, and the result has both the
            // block and the plain tokens filled in.
            obj_parser.ParseBlock();
            Assert.Equal("ANN has [1][2] for ann@example.com", obj_parser.Parse());
        }

        [Fact]
        public void mergetemplate_fills_columns_and_repeats_block_per_row_of_a_dataset()
        {
            DataSet obj_ds = new DataSet();
            obj_ds.Tables.Add();
            obj_ds.Tables[0].Columns.Add("name");
            obj_ds.Tables[0].Rows.Add("ann");
            obj_ds.Tables[0].Rows.Add("bob");
            string str_text;
            using (karomidb obj_db = new karomidb("demo", UtilTests.sampledir()))
            {
                // dsreplace takes the karomidb by ref, and C# does not allow a using variable to
                // be passed by ref, so a plain local copy is passed instead.
                karomidb obj_ref = obj_db;
                // Outside the block, {name} takes the first row's value, giving ANN; inside the
                // block it repeats per row. A column the table lacks falls back to the text in
                // DEFAULT. The second argument is null.
                new mergetemplate().dsreplace(ref obj_ref, null, obj_ds, "{name:UPPER}:{BlockBegin--r}<{name}>{BlockEnd--r}{missing:DEFAULT(none)}", out str_text);
            }
            Assert.Equal("ANN:<ann><bob>none", str_text);
        }

        [Fact]
        public void errorconstants_reads_status_texts_from_the_installation_language_file()
        {
            // server.xml names the installation relative to the repository's root, and the runner
            // starts in the test's bin folder.
            using (errorconstants obj_err = new errorconstants())
            {
                // The second argument is the installation folder in which the en-GB language file
                // is looked up.
                obj_err.loadlanguage("en-GB", Path.Combine(UtilTests.sampledir(), "karomiweb"));
                Assert.Equal("The security id is not valid.", obj_err.getstatustext(errorconstants.FORM_SECURITYIDINVALID));
                Assert.Equal("The form security parameters could not be read.", obj_err.getstatustext(errorconstants.FORM_DS_GETPARAMFAIL));
                Assert.Equal("The repository storage path is not valid.", obj_err.getstatustext(errorconstants.REPOSITORY_STORAGEPATHINVALID));
                // A code with no entry gives an empty string.
                Assert.Equal("", obj_err.getstatustext(0));
            }
        }

        [Fact]
        public void password_decrypts_what_it_encrypted()
        {
            password obj_password = new password();
            string str_encrypted, str_plain;
            // Both calls return 0 on success and hand their text back through out parameters.
            Assert.Equal(0, obj_password.createpassword("Secret#12", out str_encrypted));
            Assert.NotEqual("Secret#12", str_encrypted);
            Assert.Equal(0, obj_password.decodepassword(str_encrypted, out str_plain));
            Assert.Equal("Secret#12", str_plain);
        }

        [Fact]
        public void passwordpolicy_checks_length_special_uppercase_and_digits_in_order()
        {
            DataSet obj_ds = new DataSet();
            obj_ds.Tables.Add();
            // The column order matches the values added below. The policy asks for at least 8
            // characters, with the alphanumeric, uppercase and special flags set.
            foreach (string str_column in "tenant_id,password_expirein,password_history,password_length,password_alphanumeric,password_uppercase,password_special,password_incorrect,pwd_reset_attempt".Split(','))
                obj_ds.Tables[0].Columns.Add(str_column);
            DataRow obj_row = obj_ds.Tables[0].Rows.Add("t", "90", "3", "8", "1", "1", "1", "3", "0");
            passwordpolicy obj_policy = new passwordpolicy();
            // datarow is private; invoking it loads the policy from the row without a database.
            typeof(passwordpolicy).GetMethod("datarow", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(obj_policy, new object[] { obj_ds, obj_row });

            // Each failing password breaks exactly one rule, so each code points to one check.
            // Ab#1 has 4 characters against 8 and gives 81, Abcdefgh1 lacks a special character
            // (59), abcdefg#1 lacks an uppercase letter (60), and Abcdefg#h lacks a digit (58).
            // Abcdef#12 meets every rule and gives 0.
            Assert.Equal(81, obj_policy.checkcomplexity("Ab#1"));
            Assert.Equal(59, obj_policy.checkcomplexity("Abcdefgh1"));
            Assert.Equal(60, obj_policy.checkcomplexity("abcdefg#1"));
            Assert.Equal(58, obj_policy.checkcomplexity("Abcdefg#h"));
            Assert.Equal(0, obj_policy.checkcomplexity("Abcdef#12"));
        }

        [Fact]
        public void objects_map_object_types_to_modules_and_dms_versions()
        {
            // The cases cover four-digit types, a type with leading zeros and a one-digit input
            // that comes back as itself.
            Assert.Equal("2", objects.getmoduleid("2002"));
            Assert.Equal("9", objects.getmoduleid("9011"));
            Assert.Equal("17", objects.getmoduleid("1702"));
            Assert.Equal("0", objects.getmoduleid("0007"));
            Assert.Equal("9", objects.getmoduleid("9"));
            Assert.Equal("0", objects.getdmsversionno(0));
            Assert.Equal("1", objects.getdmsversionno(512));
            Assert.Equal("2.3", objects.getdmsversionno(1027));
        }

        [Fact]
        public void resolveuser_takes_user_kids_from_parameters_and_keeps_other_values_apart()
        {
            resolveuser obj_resolve = new resolveuser();
            string str_userids, str_others;
            // The path is instance.element inside MODEL. approver's value comes back quoted in the
            // first out, and mail's value comes back unquoted in the second.
            obj_resolve.resolveparameter(MODEL, "inst.approver", out str_userids, out str_others);
            Assert.Equal("'abc'", str_userids);
            Assert.Equal("", str_others);
            obj_resolve.resolveparameter(MODEL, "inst.mail", out str_userids, out str_others);
            Assert.Equal("", str_userids);
            Assert.Equal("ann@example.com", str_others);
            // For a repeat element, only the first row's value, 1, is expected in the second out.
            obj_resolve.resolveparameter(MODEL, "inst.lines.qty", out str_userids, out str_others);
            Assert.Equal("1", str_others);
            // An element that is absent from the instance leaves both outputs empty.
            obj_resolve.resolveparameter(MODEL, "inst.nothing", out str_userids, out str_others);
            Assert.Equal("", str_userids + str_others);
        }

        /// <summary>
        /// Runs license.verifylicense on a licence file in a temp installation whose key was
        /// encrypted for str_host with an expiry date in 2000. license.init would open the session
        /// database, so the karomidb (never opened) is handed in the way init keeps it.
        /// </summary>
        private static int verifyexpiredlicence(bool bool_thishost)
        {
            // Each call builds its own temp installation and deletes it in finally.
            string str_dir = Path.Combine(Path.GetTempPath(), "fdtlic" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(str_dir, "config"));
            try
            {
                string str_licfile = Path.Combine(str_dir, "licence.lic");
                // server.xml under config points company lic at the licence file by its absolute
                // path.
                File.WriteAllText(Path.Combine(Path.Combine(str_dir, "config"), "server.xml"),
                    "<server><company id=\"lic\"><licensefile>" + str_licfile + "</licensefile></company></server>");
                license obj_license = new license();
                MethodInfo obj_mac = typeof(license).GetMethod("FindMACAddress", BindingFlags.Instance | BindingFlags.NonPublic);
                // FindMACAddress is private and supplies this machine's host id; otherwise a fixed
                // id other than this machine's is used.
                string str_host = bool_thishost ? (string)obj_mac.Invoke(obj_license, null) : "ANOTHERHOST01";
                string str_key = obj_license.getEncryptString(new string('x', 27) + "01012000" + "00005" + "01", str_host);
                // The licence names the host and holds one module entry carrying the encrypted
                // key.
                File.WriteAllText(str_licfile, "<license HostID=" + str_host + ">\n<module 00001 key=" + str_key + " >\n</license>");
                typeof(license).GetField("obj_db", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(obj_license, new karomidb("lic", str_dir));
                int int_result = obj_license.verifylicense();
                obj_license.Dispose();
                return int_result;
            }
            finally
            {
                Directory.Delete(str_dir, true);
            }
        }

        [Fact]
        public void licence_check_refuses_a_licence_for_another_host_and_an_expired_one()
        {
            // A licence made for another host is expected to give 12, and an expired licence for
            // this host gives 18.
            Assert.Equal(12, verifyexpiredlicence(false));
            Assert.Equal(18, verifyexpiredlicence(true));
        }

        [Fact]
        public void exturl_builds_the_iframe_panel_script()
        {
            exturl obj_url = new exturl();
            obj_url.id = "7";
            obj_url.title = "News";
            obj_url.height = "300";
            obj_url.url = "/a.aspx?x=1&displaycontrols=0";
            string str_objectname, str_script, str_loadscript;
            // getscript returns 0. It builds the object name from id and the panel script from
            // title, height and url, and leaves the load script empty.
            Assert.Equal(0, obj_url.getscript(out str_objectname, out str_script, out str_loadscript));
            Assert.Equal("obj_7", str_objectname);
            // The iframe url gets &partheight= plus the height appended, while windowUrl drops the
            // displaycontrols=0 pair.
            Assert.Equal("title: 'News',  height: 300, items: [new Ext.ux.IFrameComponent({id: 'url_7', url: '/a.aspx?x=1&displaycontrols=0&partheight=300', windowUrl: '/a.aspx?x=1'})]", str_script);
            Assert.Equal("", str_loadscript);

            // An apostrophe in the title is escaped with a backslash so the single-quoted script
            // string stays intact.
            obj_url.title = "Ann's news";
            obj_url.getscript(out str_objectname, out str_script, out str_loadscript);
            Assert.StartsWith("title: 'Ann\\'s news', ", str_script);
        }

        [Fact]
        public void globaltagbylocale_getvalue_returns_the_tag_text()
        {
            DataSet obj_ds = new DataSet();
            obj_ds.Tables.Add();
            foreach (string str_column in "object_id,object_type,tag_name,tag_value,locale_id".Split(','))
                obj_ds.Tables[0].Columns.Add(str_column);
            obj_ds.Tables[0].Rows.Add("7", "0001", "TAB_NAME", "Sales", "en-GB");
            using (globaltagbylocale obj_tag = new globaltagbylocale())
            {
                // obj_ds is private. Injecting a one-row DataSet lets getvalue find TAB_NAME by
                // tag_name and return its tag_value without loading anything.
                typeof(globaltagbylocale).GetField("obj_ds", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(obj_tag, obj_ds);
                Assert.Equal("Sales", obj_tag.getvalue("TAB_NAME"));
            }
        }
    }
}
