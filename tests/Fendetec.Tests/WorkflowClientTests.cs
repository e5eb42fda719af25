/*
 * Tests the workflow client helpers that merge and restore model XML, query a loaded package
 * model, call a compiled scripts library and build statements. Most tests feed in XML strings and
 * load the output with load, so the assertions can use XPath. Private methods and fields are
 * reached by reflection. Out values are read from the argument array afterwards, because
 * MethodInfo.Invoke writes them back into that array. Tests that need configuration use a karomidb
 * on the sample installation or on a temporary one that the test builds and deletes.
 */
using System;
using System.CodeDom.Compiler;
using System.Data;
using System.IO;
using System.Reflection;
using System.Xml;
using Fendetec.Util;
using Fendetec.Workflow;
using Fendetec.Workflow.Client;
using LantaNia;
using Xunit;

namespace Fendetec.Tests
{
    public class WorkflowClientTests
    {
        /// <summary>
        /// LoadXml throws XmlException on malformed output, which fails the calling test.
        /// </summary>
        private static XmlDocument load(string str_xml)
        {
            XmlDocument obj_doc = new XmlDocument();
            obj_doc.LoadXml(str_xml);
            return obj_doc;
        }

        [Fact]
        public void appendxml_replaces_instances_of_the_target_model_by_the_source_ones()
        {
            string str_out;
            using (workflowworkitem obj_workitem = new workflowworkitem())
            {
                // The first string acts as the source and the second as the target. order's qty
                // ends as 5 from the first string, and extra, found only in the first, is not
                // added.
                obj_workitem.appendXML(
                    "<model><instance id='order' no='0'><qty>5</qty></instance><instance id='extra'><x>1</x></instance></model>",
                    "<model><instance id='order' no='0'><qty>1</qty></instance><instance id='customer'><name>Ann</name></instance></model>",
                    out str_out);
            }
            XmlDocument obj_doc = load(str_out);
            // The source copy replaces the target's and is appended after the untouched ones;
            // instances the target does not have are not brought in.
            XmlNodeList obj_instances = obj_doc.SelectNodes("/model/instance");
            Assert.Equal(2, obj_instances.Count);
            Assert.Equal("customer", obj_instances[0].Attributes["id"].Value);
            Assert.Equal("order", obj_instances[1].Attributes["id"].Value);
            Assert.Equal("5", obj_doc.SelectSingleNode("/model/instance[@id='order']/qty").InnerText);
            Assert.Equal("Ann", obj_doc.SelectSingleNode("/model/instance[@id='customer']/name").InnerText);
        }

        [Fact]
        public void setreadonly_restores_readonly_and_dontupdate_elements_from_the_old_xml()
        {
            // Each row names a form and an element whose value is restored from the old XML; here
            // that is only order/price.
            DataSet obj_readonly = new DataSet();
            DataTable obj_table = obj_readonly.Tables.Add();
            obj_table.Columns.Add("form_name");
            obj_table.Columns.Add("element_id");
            obj_table.Rows.Add("order", "price");
            // note and row 0 carry dontupdate='1'. qty is neither read-only nor marked, so it
            // keeps the new value.
            string str_new = "<model><instance id='order'><price>1</price><qty>5</qty><note dontupdate='1'>changed</note>"
                + "<lines><row id='0' dontupdate='1'>a-new</row><row id='1'>b-new</row></lines></instance></model>";
            string str_old = "<model><instance id='order'><price>9</price><qty>4</qty><note dontupdate='1'>kept</note>"
                + "<lines><row id='0' dontupdate='1'>a-old</row><row id='1'>b-old</row></lines></instance></model>";
            string str_out;
            using (checkdbparemeter obj_check = new checkdbparemeter())
            {
                obj_check.setreadonly(obj_readonly, str_new, str_old, out str_out);
                XmlDocument obj_doc = load(str_out);
                Assert.Equal("9", obj_doc.SelectSingleNode("//instance[@id='order']/price").InnerText);
                Assert.Equal("5", obj_doc.SelectSingleNode("//instance[@id='order']/qty").InnerText);
                Assert.Equal("kept", obj_doc.SelectSingleNode("//instance[@id='order']/note").InnerText);
                // A restored repeat row keeps its place in front of the next row.
                XmlNodeList obj_rows = obj_doc.SelectNodes("//instance[@id='order']/lines/row");
                Assert.Equal(2, obj_rows.Count);
                Assert.Equal("a-old", obj_rows[0].InnerText);
                Assert.Equal("b-new", obj_rows[1].InnerText);

                // With no read-only rows nothing is restored, dontupdate elements included.
                obj_table.Rows.Clear();
                obj_check.setreadonly(obj_readonly, str_new, str_old, out str_out);
                // The output equals the input string exactly, so with nothing to restore the XML
                // passes through without being rewritten.
                Assert.Equal(str_new, str_out);
            }
        }

        [Fact]
        public void scripts_query_the_loaded_package_model_by_module_key_and_value()
        {
            using (karomidb obj_db = new karomidb("demo", UtilTests.sampledir()))
            using (workflowscripts obj_scripts = new workflowscripts("nodefinition", "noversion"))
            {
                workfunction obj_functions = new workfunction();
                obj_functions.db = obj_db;
                obj_scripts.db = obj_db;
                obj_scripts.functions = obj_functions;
                // model_xml is empty until a model is loaded.
                Assert.Equal("", obj_scripts.model_xml);
                // No workflowscripts.dll exists for this definition, so only the model is loaded.
                Assert.Equal(0, obj_scripts.loadxml("<model><instance id='workflow' no='0'><name>Leave</name><status>1</status></instance>"
                    + "<instance id='workitem' no='0'><workitemid>w1</workitemid><status>0</status></instance>"
                    + "<instance id='workitem' no='0'><workitemid>w2</workitemid><status>1</status></instance></model>"));
                // formbyname picks the instance with the given id whose named element holds the
                // value. Both work items have no='0', so workitemid tells them apart.
                form obj_workitem = obj_scripts.formbyname("workitem", "workitemid", "w2");
                Assert.Equal("1", obj_workitem.elements["status"].value);
                // With an empty element name and value, it returns the workflow instance.
                Assert.Equal("Leave", obj_scripts.formbyname("workflow", "", "").elements["name"].value);
                // No match gives null rather than an exception.
                Assert.Null(obj_scripts.formbyname("workitem", "workitemid", "w3"));
                Assert.Contains("<workitemid>w1</workitemid>", obj_scripts.model_xml);
                // A work item with no forms in the model loads as an empty list.
                using (workflowformlist obj_forms = new workflowformlist())
                {
                    obj_forms.db = obj_db;
                    obj_forms.functions = obj_functions;
                    obj_forms.scripts = obj_scripts;
                    // The list reads from the scripts object loaded above, and w1 has no forms
                    // there, so loading returns 0 and the list is empty.
                    Assert.Equal(0, obj_forms.loadby_workitem("w1", false));
                    Assert.Equal(0, obj_forms.Count());
                }
            }
        }

        [Fact]
        public void loadxml_hands_the_model_to_the_definition_version_scripts_library()
        {
            // A temporary installation whose storage holds a compiled scripts library for
            // definition d1, version v1, at the path the published definition writes it to.
            string str_dir = Path.Combine(Path.GetTempPath(), "wfscripts" + Guid.NewGuid().ToString("N"));
            // The path ends in the definition and version passed to workflowscripts below.
            string str_lib = Path.Combine(str_dir, "storage", "definition", "d1", "Release", "v1");
            Directory.CreateDirectory(Path.Combine(str_dir, "config"));
            Directory.CreateDirectory(str_lib);
            try
            {
                // karomienterprise points at the temp folder, which holds the storage tree built
                // above.
                File.WriteAllText(Path.Combine(str_dir, "config", "server.xml"), "<server><karomienterprise>" + str_dir
                    + "</karomienterprise><company id='demo'><locale>en-GB</locale></company></server>");
                CompilerParameters obj_params = new CompilerParameters();
                obj_params.OutputAssembly = Path.Combine(str_lib, "workflowscripts.dll");
                // The stub's setdocument stores whatever it receives in AppDomain data under a
                // fixed key, so the test can compare it by reference with getdocument after
                // loadxml. Its other members only hold values.
                CompilerResults obj_results = CodeDomProvider.CreateProvider("CSharp").CompileAssemblyFromSource(obj_params,
                    "public class systemscript : System.IDisposable { public object setdocument { set { System.AppDomain.CurrentDomain.SetData(\"wfscripts.document\", value); } }"
                    + " public object setcustomscript { set { } } public object db { get; set; } public object loggedinuser { get; set; } public void Dispose() { } }");
                // An empty error list confirms that the library compiled before the loader is
                // tested.
                Assert.Empty(obj_results.Errors);
                using (karomidb obj_db = new karomidb("demo", str_dir))
                using (workflowscripts obj_scripts = new workflowscripts("d1", "v1"))
                {
                    workfunction obj_functions = new workfunction();
                    obj_functions.db = obj_db;
                    obj_scripts.db = obj_db;
                    obj_scripts.functions = obj_functions;
                    // An empty model is enough, because the check is only that the document
                    // reaches the library.
                    Assert.Equal(0, obj_scripts.loadxml("<model/>"));
                    // Assert.Same checks reference identity, so the library must receive the very
                    // object that getdocument returns.
                    Assert.Same(obj_scripts.getdocument, AppDomain.CurrentDomain.GetData("wfscripts.document"));
                }
            }
            finally
            {
                // Removes the temp installation, library included, whether or not the assertions
                // passed.
                Directory.Delete(str_dir, true);
            }
        }

        [Fact]
        public void insert_of_a_node_with_no_mapped_element_queues_no_statement()
        {
            using (karomidb obj_db = new karomidb("demo", UtilTests.sampledir()))
            using (workflowcheckchange obj_check = new workflowcheckchange())
            {
                workfunction obj_functions = new workfunction();
                obj_functions.db = obj_db;
                obj_check.db = obj_db;
                obj_check.functions = obj_functions;
                // The fourth slot is the out query. Invoke writes it back into obj_args, which is
                // why the array is kept in a variable.
                object[] obj_args = { "workitem", load("<instance id='workitem'><remarks>a</remarks><colour>red</colour></instance>").DocumentElement.SelectNodes("*"), "wf_workitem", null };
                typeof(workflowcheckchange).GetMethod("create_insertquery", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(obj_check, obj_args);
                // Neither remarks nor colour has a mapped element for wf_workitem, so no statement
                // is built and the query stays empty.
                Assert.Equal("", obj_args[3]);
            }
        }

        [Fact]
        public void sink_merge_puts_the_parent_form_instances_into_the_sub_instance_model()
        {
            // Rows as the sub-instance query gives them: form name, instance no.
            DataSet obj_forms = new DataSet();
            DataTable obj_table = obj_forms.Tables.Add();
            obj_table.Columns.Add("form_name");
            obj_table.Columns.Add("instance_no");
            obj_table.Rows.Add("order", "0");
            // The arguments are the form rows, the parent model, the sub-instance model and an out
            // slot for the merged XML.
            object[] obj_args = { obj_forms,
                "<model><instance id='order' no='0'><qty>5</qty></instance><instance id='workflow'><name>Parent</name></instance></model>",
                "<model><instance id='workflow'><name>Sub</name></instance><instance id='order' no='0'><qty>1</qty></instance></model>", null };
            // getsinkform_xml is private, and Invoke returns its int result boxed for the
            // comparison with 0.
            object obj_result = typeof(workfunction).GetMethod("getsinkform_xml", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(new workfunction(), obj_args);
            Assert.Equal(0, obj_result);
            XmlDocument obj_doc = load((string)obj_args[3]);
            // The sub model's order instance is replaced rather than duplicated and takes the
            // parent's qty 5. The sub's own workflow instance keeps Sub.
            Assert.Equal(1, obj_doc.SelectNodes("/model/instance[@id='order']").Count);
            Assert.Equal("5", obj_doc.SelectSingleNode("/model/instance[@id='order']/qty").InnerText);
            Assert.Equal("Sub", obj_doc.SelectSingleNode("/model/instance[@id='workflow']/name").InnerText);
        }

        [Fact]
        public void package_displaytype_is_0_when_the_package_has_no_definition()
        {
            // The summary row as load reads it when the left join finds no wf_definition row.
            DataSet obj_package = new DataSet();
            DataTable obj_table = obj_package.Tables.Add();
            for (int int_col = 0; int_col < 13; int_col++)
                obj_table.Columns.Add("c" + int_col);
            // The column names are placeholders: the values sit by position, and the last three
            // are null.
            obj_table.Rows.Add("p", "", "", "", "u1", "1", "pk1", "1", "A", "B", null, null, null);
            packageexport obj_export = new packageexport();
            // obj_dataset is private in both classes. Injecting the same row into each shows that
            // export and import both give displaytype 0.
            typeof(packageexport).GetField("obj_dataset", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(obj_export, obj_package);
            Assert.Equal(0, obj_export.displaytype);
            packageimport obj_import = new packageimport();
            typeof(packageimport).GetField("obj_dataset", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(obj_import, obj_package);
            Assert.Equal(0, obj_import.displaytype);
        }
    }
}
