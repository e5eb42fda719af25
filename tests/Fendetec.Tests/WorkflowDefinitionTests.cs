/*
 * Runs the workflow definition wrappers against one small process definition held as an XML
 * string. Most tests open a karomidb on the "demo" sample directory, pass a variant of
 * str_definition to shared, and give the returned deffunction to every wrapper along with the same
 * db and definitionid. Because the wrappers share that one deffunction, a value set through a
 * wrapper can be read back through the wrapper or counted with deffunction.parsexml_collection.
 * Variants are made with string Replace on exact substrings of str_definition, so editing the
 * constant can leave a Replace matching nothing and the test running on the unchanged document.
 * Private validator checks are reached by reflection with NonPublic and Instance binding.
 */
using System.Xml;
using Fendetec.Util;
using Fendetec.Workflow.Client;
using Fendetec.Workflow.Definition;
using Xunit;

namespace Fendetec.Tests
{
    public class WorkflowDefinitionTests
    {
        // A definition whose one process has a start, an end and a task activity, and no forms.
        const string str_definition =
            "<Package id=\"D1\" name=\"Leave\"><PackageHeader/><DataFields/><WorkflowProcesses>" +
            "<WorkflowProcess Id=\"D1\" Name=\"Leave\" AccessLevel=\"PUBLIC\"><Activities>" +
            "<Activity Id=\"1\" Name=\"Start\"><Implementation><No/></Implementation></Activity>" +
            "<Activity Id=\"2\" Name=\"End\"><Implementation><No/></Implementation></Activity>" +
            "<Activity Id=\"3\" Name=\"Approve\"><Implementation><No/></Implementation></Activity>" +
            "</Activities><Transitions/></WorkflowProcess></WorkflowProcesses></Package>";

        // The document is handed over as a string, the way definitionpackage.savedefinition_xmlstring
        // does. The sample company's karomidb is never opened, so nothing is written (-1).
        static deffunction shared(karomidb obj_db, string str_xml)
        {
            // The deffunction is tied to the same definitionid "D1" that every wrapper below uses;
            // a wrapper built with another id would not address this document.
            deffunction obj_function = new deffunction { db = obj_db, definitionid = "D1" };
            // Because the -1 is asserted here, a change in what saving returns fails every test
            // that calls shared, not just one.
            Assert.Equal(-1, obj_function.definition_save_xmlstring(str_xml));
            return obj_function;
        }

        [Fact]
        public void validation_rejects_a_process_without_forms()
        {
            // The using blocks dispose in reverse order (validator, function, db), so the db
            // outlives everything built on it.
            using (karomidb obj_db = new karomidb("demo", UtilTests.sampledir()))
            using (deffunction obj_function = shared(obj_db, str_definition))
            using (defvalidate obj_validate = new defvalidate { db = obj_db, definitionid = "D1", functions = obj_function })
            {
                bool bool_valid;
                // The whole-definition check returns a code and sets the out flag; the test pins
                // the exact code 903901 together with the flag being false.
                Assert.Equal(903901, obj_validate.definition_validate(out bool_valid));
                Assert.False(bool_valid);
                // A start activity with no transition leaving it is not connected.
                using (defactivity obj_start = new defactivity { db = obj_db, definitionid = "D1", processid = "D1", functions = obj_function })
                {
                    // Activity "1" is loaded from str_definition, whose Transitions element is
                    // empty, so nothing leads out of it; load returns 0 on success.
                    Assert.Equal(0, obj_start.load("1"));
                    // GetMethod returns null if the private method is renamed, and Invoke then
                    // throws instead of failing the assert; the boxed int result is compared with
                    // 903903.
                    Assert.Equal(903903, typeof(defvalidate).GetMethod("check_startactivity", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .Invoke(obj_validate, new object[] { obj_start }));
                }
                // A start activity that is a route is no valid start.
                using (defactivity obj_start = new defactivity { db = obj_db, definitionid = "D1", processid = "D1", functions = obj_function })
                {
                    Assert.Equal(0, obj_start.load("1"));
                    // atype is overwritten after load, so the check sees the changed value rather
                    // than what the XML says.
                    obj_start.atype = 2;
                    // This private check takes the activity and a second string argument, here
                    // "1"; the expected result is 903904.
                    Assert.Equal(903904, typeof(defvalidate).GetMethod("check_startendactivity", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .Invoke(obj_validate, new object[] { obj_start, "1" }));
                }
            }
            // An activity of no supported type stays an error when a valid route follows it.
            string str_xml = str_definition
                .Replace("<Activity Id=\"1\" Name=\"Start\"><Implementation><No/></Implementation>", "<Activity Id=\"1\" Name=\"Start\"><Implementation><No/></Implementation><TransitionRestrictions><TransitionRestriction><Split Type=\"XOR\"/></TransitionRestriction></TransitionRestrictions>")
                .Replace("<Activity Id=\"2\" Name=\"End\"><Implementation><No/></Implementation>", "<Activity Id=\"2\" Name=\"End\"><Implementation><No/></Implementation><TransitionRestrictions><TransitionRestriction><Join Type=\"XOR\"/></TransitionRestriction></TransitionRestrictions>")
                .Replace("<Activity Id=\"3\" Name=\"Approve\"><Implementation><No/></Implementation></Activity>", "<Activity Id=\"3\" Name=\"Block\"/>"
                    + "<Activity Id=\"4\" Name=\"Route\"><Route/><TransitionRestrictions><TransitionRestriction><Join Type=\"XOR\"/><Split Type=\"XOR\"/></TransitionRestriction></TransitionRestrictions></Activity>")
                .Replace("<Transitions/>", "<Transitions><Transition Id=\"T1\" From=\"1\" To=\"4\"/><Transition Id=\"T2\" From=\"4\" To=\"2\"/></Transitions>");
            // The variant gives activity 1 an XOR split and activity 2 an XOR join, replaces
            // activity 3 with a bare element that has no Implementation or Route, and adds route
            // activity 4 wired 1 to 4 to 2. Activity 3 has no transitions at all.
            using (karomidb obj_db = new karomidb("demo", UtilTests.sampledir()))
            using (deffunction obj_function = shared(obj_db, str_xml))
            using (defvalidate obj_validate = new defvalidate { db = obj_db, definitionid = "D1", functions = obj_function })
            using (defactivitylist obj_list = new defactivitylist { db = obj_db, definitionid = "D1", processid = "D1", functions = obj_function })
            {
                // The list must be filled before it is handed to checkactivity; the expected code
                // 903917 comes from the bare activity 3, not from route 4.
                obj_list.getactivities();
                Assert.Equal(903917, typeof(defvalidate).GetMethod("checkactivity", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(obj_validate, new object[] { obj_list }));
            }
        }

        [Fact]
        public void wrappers_edit_the_shared_document()
        {
            using (karomidb obj_db = new karomidb("demo", UtilTests.sampledir()))
            using (deffunction obj_function = shared(obj_db, str_definition))
            using (definitionpackage obj_package = new definitionpackage { db = obj_db, definitionid = "D1", functions = obj_function })
            {
                // load must succeed before the property setters are used, since they edit the
                // loaded package.
                Assert.Equal(0, obj_package.load());
                // Setting a value twice replaces the element instead of adding a second one.
                obj_package.category = "HR";
                // The second assignment runs against an element that already exists, which is the
                // case the Category count below checks.
                obj_package.category = "Finance";
                Assert.Equal("Finance", obj_package.category);
                // display_type is a number written into the document and read back, here 2.
                obj_package.display_type = 2;
                Assert.Equal(2, obj_package.display_type);
                // A data field id that exists already is not added again.
                Assert.NotNull(obj_package.adddatafield("amount", 1, "workflow", false));
                Assert.Null(obj_package.adddatafield("amount", 1, "workflow", false));

                XmlNodeList obj_nodes;
                // The XPath selects by Id, so the count of 1 shows that the second adddatafield
                // call above left no duplicate.
                obj_function.parsexml_collection("/Package/DataFields/DataField[@Id='amount']", out obj_nodes);
                Assert.Equal(1, obj_nodes.Count);
                // PackageHeader starts empty in str_definition, so exactly one Category after two
                // assignments shows that the second replaced the first.
                obj_function.parsexml_collection("/Package/PackageHeader/Category", out obj_nodes);
                Assert.Equal(1, obj_nodes.Count);
            }
        }

        [Fact]
        public void published_activity_codes_are_the_ones_the_run_time_compares_with()
        {
            // The added Execution="ASYNCHR", Manual start mode and Performer Approve="All" are the
            // XML values the asserts below expect to read back as enum codes.
            string str_xml = str_definition.Replace("<Activity Id=\"3\" Name=\"Approve\">",
                "<Activity Id=\"3\" Name=\"Approve\" Execution=\"ASYNCHR\"><StartMode><Manual/></StartMode><Performer Approve=\"All\">p1</Performer>");
            using (karomidb obj_db = new karomidb("demo", UtilTests.sampledir()))
            using (deffunction obj_function = shared(obj_db, str_xml))
            using (defactivity obj_activity = new defactivity { db = obj_db, definitionid = "D1", processid = "D1", functions = obj_function })
            {
                // Activity "3" is the one patched above; activities 1 and 2 keep their plain
                // definitions.
                Assert.Equal(0, obj_activity.load("3"));
                // wf_definition_activity columns as workflowworkitem reads them from wf_workitem.
                Assert.Equal((int)ParticipantAction.AllMustComplete, obj_activity.approvaltype);
                // The <Manual/> start mode is expected to read back as
                // ActivityMode.ManualOperation cast to int.
                Assert.Equal((int)ActivityMode.ManualOperation, obj_activity.startmode);
                // Only execution_type 1 starts the next step as soon as this one is activated.
                Assert.Equal(1, obj_activity.execution_type);
            }
        }

        [Fact]
        public void process_owner_of_a_task_becomes_its_performer()
        {
            using (karomidb obj_db = new karomidb("demo", UtilTests.sampledir()))
            using (deffunction obj_function = shared(obj_db, str_definition))
            using (defactivity obj_activity = new defactivity { db = obj_db, definitionid = "D1", processid = "D1", functions = obj_function })
            {
                Assert.Equal(0, obj_activity.load("3"));
                // A comma-separated owner list is set; the test expects the same string, unsplit
                // and unchanged, from participant.
                obj_activity.processowner = "u1,u2";
                Assert.Equal("u1,u2", obj_activity.participant);
            }
        }

        [Fact]
        public void activity_script_is_parsed_against_its_process_model()
        {
            using (karomidb obj_db = new karomidb("demo", UtilTests.sampledir()))
            using (deffunction obj_function = shared(obj_db, str_definition))
            using (defactivity obj_activity = new defactivity { db = obj_db, definitionid = "D1", processid = "D1", functions = obj_function })
            {
                Assert.Equal(0, obj_activity.load("3"));
                // A one-line script in the "vbscript" language is expected to parse with result 0
                // once activity 3 is loaded.
                Assert.Equal(0, obj_activity.parsescript("x = 1", "vbscript"));
            }
        }

        [Fact]
        public void transition_description_can_be_changed()
        {
            // Transition T1 runs from 1 to 3 and starts with the description "Old", so the read
            // after the set proves a replacement.
            string str_xml = str_definition.Replace("<Transitions/>",
                "<Transitions><Transition Id=\"T1\" From=\"1\" To=\"3\" Name=\"Go\"><Description>Old</Description></Transition></Transitions>");
            using (karomidb obj_db = new karomidb("demo", UtilTests.sampledir()))
            using (deffunction obj_function = shared(obj_db, str_xml))
            using (deftransition obj_transition = new deftransition { db = obj_db, definitionid = "D1", processid = "D1", functions = obj_function })
            {
                // load takes the transition Id, "T1", not its Name "Go".
                Assert.Equal(0, obj_transition.load("T1"));
                obj_transition.description = "Approve first";
                Assert.Equal("Approve first", obj_transition.description);
            }
        }

        [Fact]
        public void parameter_switched_from_a_form_to_a_module_is_no_form_parameter()
        {
            // The formal parameter is placed after Transitions inside the process, where
            // defparameterlist is expected to find it by Id "amount".
            string str_xml = str_definition.Replace("<Transitions/>",
                "<Transitions/><FormalParameters><FormalParameter Id=\"amount\" Index=\"1\" Mode=\"IN\"><DataType><BasicType Type=\"STRING\"/></DataType></FormalParameter></FormalParameters>");
            using (karomidb obj_db = new karomidb("demo", UtilTests.sampledir()))
            using (deffunction obj_function = shared(obj_db, str_xml))
            using (defparameterlist obj_list = new defparameterlist { db = obj_db, definitionid = "D1", processid = "D1", functions = obj_function })
            using (defparameter obj_parameter = obj_list.getparameter("amount"))
            {
                // Setting a form with the flag true stores the form id, read back as "FRM19".
                obj_parameter.set_form("Leave", "FRM19", true);
                Assert.Equal("FRM19", obj_parameter.form_id);
                // Passing an empty form id with the flag false leaves the parameter no longer
                // counted as a form parameter.
                obj_parameter.set_form("Leave", "", false);
                Assert.False(obj_parameter.isformparameter);
            }
        }

        [Fact]
        public void role_is_found_by_a_department_with_an_ampersand()
        {
            // The Department attribute is written as R&amp;D, which the XML parser turns into the
            // value R&D.
            string str_xml = str_definition.Replace("<Transitions/>",
                "<Transitions/><Participants><Participant Id=\"r1\" Name=\"Manager\"><ParticipantType Type=\"ROLE\"/>"
                + "<ExtendedAttributes><ExtendedAttribute Name=\"Roledetails\"><Role Location=\"\" Department=\"R&amp;D\"/></ExtendedAttribute></ExtendedAttributes></Participant></Participants>");
            using (karomidb obj_db = new karomidb("demo", UtilTests.sampledir()))
            using (deffunction obj_function = shared(obj_db, str_xml))
            using (defparticipantlist obj_list = new defparticipantlist { db = obj_db, definitionid = "D1", processid = "D1", functions = obj_function })
            {
                // The lookup passes the decoded text "R&D", so it matches the attribute value as
                // parsed, not the escaped form in the source string.
                defparticipant obj_participant = obj_list.getparticipant_byname("Manager", (int)eparticipanttype.Role, "", "R&D", "<Parameters/>");
                Assert.NotNull(obj_participant);
                Assert.Equal("r1", obj_participant.participantid);
                // The participant is outside the using blocks, so it is disposed by hand.
                obj_participant.Dispose();
            }
        }

        [Fact]
        public void dynamic_process_reads_back_its_type_and_takes_a_transition()
        {
            using (karomidb obj_db = new karomidb("demo", UtilTests.sampledir()))
            using (deffunction obj_function = shared(obj_db, str_definition))
            using (defprocess obj_process = new defprocess { db = obj_db, definitionid = "D1", functions = obj_function })
            {
                Assert.Equal(0, obj_process.load("D1"));
                // process_type is set after load and read back as the same number, 2.
                obj_process.process_type = 2;
                Assert.Equal(2, obj_process.process_type);
                deftransition obj_transition;
                // The transition is returned through the out parameter; the type passed in is
                // Forward cast to int.
                obj_process.dynamic_addtransition("T1", "Approve", "", (int)transitiontype.Forward, out obj_transition);
                Assert.NotNull(obj_transition);
                // The transition_type read back from the new transition must equal the type that
                // was passed in.
                Assert.Equal((int)transitiontype.Forward, obj_transition.transition_type);
                obj_transition.Dispose();
            }
        }

        [Fact]
        public void process_parameter_with_an_ampersand_is_added_once()
        {
            // An empty FormalParameters element is added, so the document has no formal parameters
            // before the calls below.
            string str_xml = str_definition.Replace("<Transitions/>", "<Transitions/><FormalParameters/>");
            using (karomidb obj_db = new karomidb("demo", UtilTests.sampledir()))
            using (deffunction obj_function = shared(obj_db, str_xml))
            using (defprocess obj_process = new defprocess { db = obj_db, definitionid = "D1", functions = obj_function })
            {
                Assert.Equal(0, obj_process.load("D1"));
                // The name contains "&", which must be escaped when written as XML; the identical
                // second call then tests that no duplicate is added.
                obj_process.addparameter("R&D", (int)epm.IN, (int)eunion.varchar, "", false, "", false);
                obj_process.addparameter("R&D", (int)epm.IN, (int)eunion.varchar, "", false, "", false);
                XmlNodeList obj_nodes;
                // "//" searches the whole document, so the count of 1 covers every
                // FormalParameters element.
                obj_function.parsexml_collection("//FormalParameters/FormalParameter", out obj_nodes);
                Assert.Equal(1, obj_nodes.Count);
            }
        }

        [Fact]
        public void actual_parameter_is_added_to_a_subflow_and_a_tool()
        {
            // Activity 3 is turned into a subflow with Id D2 and activity 2 into a tool with Id
            // A1, each matching the activityid of its wrapper below.
            string str_xml = str_definition.Replace("<Activity Id=\"3\" Name=\"Approve\"><Implementation><No/>", "<Activity Id=\"3\" Name=\"Approve\"><Implementation><SubFlow Id=\"D2\"/>")
                .Replace("<Activity Id=\"2\" Name=\"End\"><Implementation><No/>", "<Activity Id=\"2\" Name=\"End\"><Implementation><Tool Id=\"A1\"/>");
            using (karomidb obj_db = new karomidb("demo", UtilTests.sampledir()))
            using (deffunction obj_function = shared(obj_db, str_xml))
            using (defsubflow obj_subflow = new defsubflow { db = obj_db, definitionid = "D1", processid = "D1", activityid = "3", functions = obj_function })
            using (deftool obj_tool = new deftool { db = obj_db, definitionid = "D1", processid = "D1", activityid = "2", functions = obj_function })
            {
                // loadsubflow must succeed before actual parameters are added.
                Assert.Equal(0, obj_subflow.loadsubflow());
                defactualparameter obj_parameter;
                // The first argument becomes the actual parameter's parameterid and the second its
                // formalparameterid, as the asserts on "amount" and "total" check.
                Assert.Equal(0, obj_subflow.addactualparameter("amount", "total", out obj_parameter));
                Assert.NotNull(obj_parameter);
                Assert.Equal("total", obj_parameter.formalparameterid);
                Assert.Equal("amount", obj_subflow.actualparameters[0].parameterid);
                // The tool follows the same argument order as the subflow: "amount" ends up as
                // parameterid and "total" as formalparameterid.
                Assert.Equal(0, obj_tool.loadtool());
                Assert.Equal(0, obj_tool.addactualparameter("amount", "total", out obj_parameter));
                Assert.Equal("total", obj_parameter.formalparameterid);
                Assert.Equal("amount", obj_tool.actualparameters[0].parameterid);
            }
        }

        [Fact]
        public void shape_size_of_an_image_and_of_other_shapes()
        {
            // The karomidb is built without arguments, so no sample directory is opened for this
            // test.
            using (defutil obj_util = new defutil { db = new karomidb() })
            {
                // For the "Image" shape the result carries the image name and a 51 by 40 size, and
                // the color "red" does not appear.
                Assert.Equal("<table pixelLeft=\"30\" pixelTop=\"30\" shape=\"Image\" image=\"a.png\" width=\"51\" height=\"40\" />", obj_util.getshape_size("Image", "red", "a.png"));
                // For any other shape the result carries the color and a zero size, and the image
                // name is dropped; both results start at pixel 30,30.
                Assert.Equal("<table pixelLeft=\"30\" pixelTop=\"30\" shape=\"oval\" color=\"red\" width=\"0\" height=\"0\" />", obj_util.getshape_size("oval", "red", "a.png"));
            }
        }
    }
}
