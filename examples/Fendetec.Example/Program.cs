using System;
using Fendetec.Util;

namespace Fendetec.Example
{
    // Creates the library's classes on the installation named by App.config and prints what needs
    // no database: the company's settings and its date formats.
    public static class Program
    {
        public static int Main(string[] args)
        {
            string str_dir = glbfunctions.karomienterprisedirectory();
            string str_company = args.Length > 0 ? args[0] : glbfunctions.defaultcompany();
            using (karomidb obj_db = new karomidb(str_company, str_dir))
            {
                config obj_config = obj_db.serverconfig;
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
                date.inputtodb("15/03/2024", obj_db.InputDateFormat, obj_db.SysDateFormat, obj_db.DbDateFormat, obj_db.locale, out str_dbdate);
                Console.WriteLine("15/03/2024 in the database: " + str_dbdate);
            }
            return 0;
        }
    }
}
