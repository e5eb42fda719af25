/*
 * Writes diagnostic text to files in a logs subfolder of a base directory obtained from
 * glbfunctions. logerror writes one labelled block per exception to a file named after the current
 * local date, and logmessage appends plain messages to one fixed file. Failures inside their try
 * blocks are swallowed, so a write error never reaches the caller. The base directory is fetched
 * before each try, though, so an exception from that call does propagate.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Fendetec.Util
{
	public class errorlogger
	{
		public errorlogger()
		{
		}

		/// <summary>
		/// Every message is appended to the single fendetec.log file, which is created when
		/// missing.
		/// </summary>
		public static void logmessage(string str_message)
		{
			string empty = string.Empty;
			string s = "";
			s = glbfunctions.karomienterprisedirectory() + "\\karomiweb\\";
			try
			{
				empty = s + "logs\\";
				empty += "fendetec.log";
				// A StreamWriter opened in append mode creates a missing file but not a missing
				// logs folder; that failure, like any other here, is swallowed.
				if (File.Exists(empty))
				{
					StreamWriter streamWriter = new StreamWriter(empty, append: true);
					// Each entry is the message after a fixed label, then a blank line and a
					// dashed separator.
					streamWriter.WriteLine("SQL Statement\t\t\t==" + str_message);
					streamWriter.WriteLine();
					streamWriter.WriteLine("----------------------------------------------------------------");
					streamWriter.Close();
				}
				else
				{
					StreamWriter streamWriter2 = new StreamWriter(empty, append: true);
					streamWriter2.WriteLine("SQL Statement\t\t\t==" + str_message);
					streamWriter2.WriteLine();
					streamWriter2.WriteLine("----------------------------------------------------------------");
					streamWriter2.Close();
				}
			}
			catch (Exception)
			{
			}
		}

		public static void logerror(Exception obj_exception, string str_message)
		{
			// ThreadAbortException is never logged; every other exception type is.
			if (!(obj_exception is System.Threading.ThreadAbortException))
			{
				string text = "";
				string path = "";
				text = glbfunctions.karomienterprisedirectory() + "\\karomiweb\\";
				try
				{
					// The name is month-day-year in local time with no zero padding, e.g.
					// 3-5-2024.log, so each day's errors share one file.
					string text2 = DateTime.Now.Month + "-" + DateTime.Now.Day + "-" + DateTime.Now.Year;
					path = text + "logs\\";
					path = path + text2 + ".log";
					if (File.Exists(path))
					{
						StreamWriter streamWriter = new StreamWriter(path, append: true);
						streamWriter.WriteLine("Date and Time\t\t==" + DateTime.Now.ToLongDateString() + "  " + DateTime.Now.ToLongTimeString());
						streamWriter.WriteLine("Error Message\t\t==" + obj_exception.Message);
						streamWriter.WriteLine("Stack Trace\t\t==" + obj_exception.StackTrace);
						streamWriter.WriteLine("Error Source\t\t==" + obj_exception.Source);
						streamWriter.WriteLine("Target Site\t\t==" + obj_exception.TargetSite);
						streamWriter.WriteLine("Help Link\t\t\t==" + obj_exception.HelpLink);
						streamWriter.WriteLine("SQL Statement\t\t\t==" + str_message);
						// Concatenation calls the inner exception's ToString, which includes its
						// type, message and stack trace; a null inner exception adds nothing.
						streamWriter.WriteLine("Inner Exceptionkaromi\t==" + obj_exception.InnerException);
						streamWriter.WriteLine();
						streamWriter.WriteLine("----------------------------------------------------------------");
						streamWriter.Close();
					}
					else
					{
						StreamWriter streamWriter3 = File.CreateText(path);
						streamWriter3.WriteLine("Date and Time\t\t==" + DateTime.Now.ToLongDateString() + "  " + DateTime.Now.ToLongTimeString());
						streamWriter3.WriteLine("Error Message\t\t==" + obj_exception.Message);
						streamWriter3.WriteLine("Stack Trace\t\t==" + obj_exception.StackTrace);
						streamWriter3.WriteLine("Error Source\t\t==" + obj_exception.Source);
						streamWriter3.WriteLine("Target Site\t\t==" + obj_exception.TargetSite);
						streamWriter3.WriteLine("Help Link\t\t\t==" + obj_exception.HelpLink);
						streamWriter3.WriteLine("SQL Statement\t\t\t==" + str_message);
						streamWriter3.WriteLine("Inner Exceptionkaromi\t==" + obj_exception.InnerException);
						streamWriter3.WriteLine();
						streamWriter3.WriteLine("----------------------------------------------------------------");
						streamWriter3.Close();
					}
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// For callers with no extra text; the labelled message line is then written empty.
		/// </summary>
		public static void logerror(Exception obj_exception)
		{
			logerror(obj_exception, "");
		}
	}
}
