/*
 * Prints one company's settings and then runs a series of library calls that need no database. It
 * finds the installation directory and the company, then opens one karomidb that every later step
 * reads from. That karomidb supplies the server config, the locale and the four date formats. If
 * the company has no server configuration, the program stops with exit code 1. Otherwise it runs,
 * in order: a date conversion, a status text lookup, a template merge, an alert schedule, forum
 * formatting and writing an RDLC file. It returns 0 after the last step.
 */
using System;
using Fendetec.Util;
using Fendetec.Application.Rdlc;

namespace Fendetec.Example
{
    // Creates the library's classes on the installation named by App.config and runs what needs no
    // database: the company's settings and date formats, a status text, a template filled from instance XML, the
    // next run of an alert schedule, the forum formatter and an RDLC report definition.
    public static class Program
    {
        public static int Main(string[] args)
        {
            string str_dir = glbfunctions.karomienterprisedirectory();
            // Only the first argument is read, as the company id; with no arguments the default
            // company is used.
            string str_company = args.Length > 0 ? args[0] : glbfunctions.defaultcompany();
            using (karomidb obj_db = new karomidb(str_company, str_dir))
            {
                config obj_config = obj_db.serverconfig;
                // A null serverconfig is treated as the company being absent from the server
                // configuration file. The exit code 1 lets a calling script tell this case apart
                // from a normal run.
                if (obj_config == null)
                {
                    Console.WriteLine("No company '" + str_company + "' in " + str_dir + "/config/server.xml");
                    return 1;
                }
                Console.WriteLine("Company:        " + obj_config.companyid + " (" + obj_config.companyname + ")");
                Console.WriteLine("Data database:  " + obj_db.datadb + " on " + obj_db.dataconn);
                Console.WriteLine("Locale:         " + obj_db.locale);
                Console.WriteLine("Input format:   " + obj_db.InputDateFormat);
                Console.WriteLine("System format:  " + obj_db.SysDateFormat);
                Console.WriteLine("DB format:      " + obj_db.DbDateFormat);
                Console.WriteLine("Display format: " + obj_db.DisDateFormat);

                string str_dbdate;
                // The sample text is written day, month, year, so it converts as intended only
                // when InputDateFormat uses that order. The converted text comes back through the
                // out parameter and is printed unchanged.
                date.inputtodb("15/03/2024", obj_db.InputDateFormat, obj_db.SysDateFormat, obj_db.DbDateFormat, obj_db.locale, out str_dbdate);
                Console.WriteLine("15/03/2024 in the database: " + str_dbdate);

                using (Fendetec.Global.errorconstants obj_err = new Fendetec.Global.errorconstants())
                {
                    // loadlanguage runs before getstatustext so that the status constant is looked
                    // up in the texts for this locale.
                    obj_err.loadlanguage(obj_db.locale, obj_config.installdir);
                    Console.WriteLine("Status " + Fendetec.Global.errorconstants.FORM_SECURITYIDINVALID + ":    " + obj_err.getstatustext(Fendetec.Global.errorconstants.FORM_SECURITYIDINVALID));
                }

                string str_text;
                // A using variable is read-only and cannot be passed by ref, so xmlreplace gets
                // this separate local.
                karomidb obj_templatedb = obj_db;
                // The company name is XML-encoded so that characters such as & or < keep the
                // instance document well formed. The placeholder refers to the name element of the
                // instance whose id is company.
                new Fendetec.Global.mergetemplate().xmlreplace(ref obj_templatedb, null, "<model><instance id=\"company\"><name>" + glbfunctions.encodexml(obj_config.companyname) + "</name></instance></model>", "Template:       {company.name:UPPER}", out str_text);
                Console.WriteLine(str_text);

                // db gives the schedule the company's settings; the repeat type and
                // specifiedhourinaday together describe one run a day at hour 9.
                using (Fendetec.Messaging.scheduledate obj_alert = new Fendetec.Messaging.scheduledate { db = obj_db, repeattype = Fendetec.Messaging.messagingconstants.SCHEDULE_CALENDAR_DAILY, specifiedhourinaday = 9 })
                {
                    DateTime obj_next;
                    bool bool_next;
                    // process writes the next run time to obj_next; the second out flag is not
                    // read here.
                    obj_alert.process(new DateTime(2024, 3, 15, 10, 0, 0), out obj_next, out bool_next);
                    Console.WriteLine("A daily 09:00 alert after 15/03/2024 10:00 runs next on " + obj_next.ToString("dd/MM/yyyy HH:mm"));
                }

                Console.WriteLine("Forum text:     " + new JalvoLia.Forums.FormatText().ConvertToHTML("See http://localhost/help if 1 < 2"));

                // The file has a fixed name in the temporary directory, so each run overwrites the
                // file from the previous run.
                string str_rdlc = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "example.rdlc");
                using (rdlcreport obj_rdlc = new rdlcreport())
                {
                    // add runs first, because the language, data source, dataset and textbox calls
                    // that follow all attach to the report it starts.
                    obj_rdlc.add();
                    obj_rdlc.language = obj_db.locale;
                    datasource obj_source;
                    obj_rdlc.adddatasource("Datasource1", out obj_source);
                    dataset obj_set;
                    obj_rdlc.adddataset("Dataset1", out obj_set);
                    obj_set.addfield("Region", "Region", "System.String");
                    textbox obj_title;
                    obj_rdlc.body.reportitems.addtextbox("title", out obj_title);
                    obj_title.value = obj_config.companyname;
                    // setnamespace runs after every item is added and before savetofile, so the
                    // saved file carries the namespace on the finished document.
                    obj_rdlc.setnamespace();
                    obj_rdlc.savetofile(str_rdlc);
                }
                Console.WriteLine("RDLC definition written to " + str_rdlc);
            }
            return 0;
        }
    }
}
