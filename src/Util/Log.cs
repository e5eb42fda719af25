/*
 * Appends debug text to a file whose path lives in static state, optionally echoing it to the
 * console, and reads that file back whole. Callers set the path with loadpath or loadfilepath, and
 * must set DebugEnabled before Debug writes anything.
 */
using System;
using System.Runtime.CompilerServices;
using System.IO;

namespace Fendetec.Util
{
    public class Log
    {
        public static string DebugPath = "";
        public static Boolean DebugEnabled = false;
        public static Boolean isconsole = false;

        public static void loadpath(string str_installdir)
        {
            String datestr = DateTime.Now.Month + "-" + DateTime.Now.Day + "-" + DateTime.Now.Year;
            // The install directory is joined by plain concatenation, so it needs a trailing
            // separator.
            DebugPath=str_installdir+"logs/debug_" + datestr + ".txt";
        }

        public static void loadfilepath(string str_filepath)
        {
            DebugPath = str_filepath;
        }
        public static void clear() {
            // Only creates an empty file when none exists, so an existing log keeps its contents.
            if (!System.IO.File.Exists(DebugPath))
            {
                System.IO.FileStream createFile = new System.IO.FileStream(DebugPath, FileMode.CreateNew, FileAccess.Write);
                createFile.Flush();
                createFile.Close();
                createFile.Dispose();
            }
        }

        /// <summary>
        /// 调试日志
        /// </summary>
         [MethodImpl(MethodImplOptions.Synchronized)]
        public static void Debug(object obj)
        {
            if (obj == null)
            {
                return;
            }
            String str = obj.ToString();
            if (DebugPath == null)
            {
                return;
            }
            if(!DebugEnabled){
                return;
            }
            // Each call reopens the file in append mode, and the Synchronized attribute lets only
            // one thread in at a time.
            StreamWriter sw = new StreamWriter(DebugPath, true);
            sw.WriteLine(str);
            // A blank line separates entries.
            sw.WriteLine();
            sw.Close();

            if (isconsole)
            {
                // Only the console copy gets a timestamp.
                System.Console.WriteLine(System.DateTime.Now + " " + str);
            }
        }
        /// <summary>
        /// 获得调试日志
        /// </summary>

        public static String getDebug()
        {
            if (DebugPath == null)
            {
                return null;
            }
            // A missing file yields an empty string rather than null.
            String str="";
            if (System.IO.File.Exists(DebugPath))
            {
                StreamReader sr =new StreamReader(DebugPath);
                str = sr.ReadToEnd();
                sr.Close();
                sr.Dispose();
            }
            return str;
        }

    }
}
