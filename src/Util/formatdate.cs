/*
 * Holds the parts of one date and time read from text, so they can be written again in another
 * token format. loaddatepart must run first. It splits the input and the format into matching
 * lists, by word runs or, when the format has no "/", "-" or " ", by fixed widths. splitdate then
 * stores each value under its token, and converttoformat substitutes the stored parts into a new
 * token string. Month, day and year keep their values between loads, while splitdate resets hour,
 * minute and seconds on each load.
 */
using System;

namespace Fendetec.Util
{
	public class formatdate
	{
		/// <summary>
		/// Stays 0 when no month token was read, or when a month name did not match.
		/// </summary>
		private int int_monthno;

		private int int_day;

		private int int_yearno;

		private int int_hour;

		private int int_minute;

		private int int_seconds;

		private string str_month = "";

		/// <summary>
		/// Set by loaddatepart: the last word of the input when the format has separators,
		/// otherwise "AM". converttoformat writes it for %P.
		/// </summary>
		private string str_ampmvalue = "AM";

		public int monthno => int_monthno;

		public int day => int_day;

		public int yearno => int_yearno;

		public int hour => int_hour;

		public int minute => int_minute;

		public int seconds => int_seconds;

		public string month => str_month;

		/// <summary>
		/// Walks format tokens and data values in step and stops at the shorter list. A token with
		/// no case, such as %P, stores nothing but still uses up its data position.
		/// </summary>
		private void splitdate(string str_seperator, string[] arr_data, string[] arr_format, string str_ampm, string str_culture)
		{
			int int_index = 0;
			int_seconds = 0;
			int_hour = 0;
			int_minute = 0;
			int_seconds = 0;
			str_ampmvalue = str_ampm;
			if (arr_data != null && arr_format != null)
			{
				int_index = 0;
				while (int_index < arr_format.Length)
				{
					if (int_index > arr_data.Length - 1)
					{
						break;
					}
					string str_token = arr_format[int_index];
					string str_day;
					string str_hour;
					string str_seconds;
					switch (str_token)
					{
					case "%m":
						int_monthno = Convert.ToInt32(arr_data[int_index]);
						break;
					case "%B":
						// Names match case-insensitively in str_culture; an unmatched name leaves
						// int_monthno 0 and str_month empty.
						global::Fendetec.Util.date.getmonthno(arr_data[int_index], false, str_culture, out int_monthno);
						global::Fendetec.Util.date.getmonthname(int_monthno, false, str_culture, out str_month);
						break;
					case "%b":
						global::Fendetec.Util.date.getmonthno(arr_data[int_index], true, str_culture, out int_monthno);
						global::Fendetec.Util.date.getmonthname(int_monthno, true, str_culture, out str_month);
						break;
					case "%d":
						global::Fendetec.Util.date.get_dayno(Convert.ToInt32(arr_data[int_index]), out str_day);
						// The day goes through get_dayno and back, so "07" and "7" both store 7.
						int.TryParse(str_day, out int_day);
						break;
					case "%Y":
						int_yearno = Convert.ToInt32(arr_data[int_index]);
						break;
					case "%y":
						// Two-digit years are placed in 2000 to 2099, so "24" gives 2024; any
						// other length is used as typed.
						if (arr_data[int_index].Length == 2)
						{
							int_yearno = Convert.ToInt32("20" + arr_data[int_index]);
						}
						else
						{
							int_yearno = Convert.ToInt32(arr_data[int_index]);
						}
						break;
					case "%h":
					{
						str_hour = "";
						if (arr_data[int_index].Length < 2)
						{
							str_hour = "0" + arr_data[int_index];
						}
						else
						{
							str_hour = arr_data[int_index];
						}
						int_hour = Convert.ToInt32(str_hour);
						break;
					}
					// With a PM marker, 12 is added to the typed hour, so 3 PM becomes 15 and 12 PM
					// stays 12; a typed 12 AM becomes 0 (a format without separators has no marker
					// and keeps its 24-hour value). The marker is compared in upper or lower case only.
					case "%H":
					{
						int int_hour24 = 0;
						str_hour = "";
						if (str_ampm == "PM" || str_ampm == "pm")
						{
							int_hour24 = 12 + Convert.ToInt32(arr_data[int_index]) % 12;
						}
						else
						{
							int_hour24 = Convert.ToInt32(arr_data[int_index]);
							if (str_seperator != "" && (str_ampm == "AM" || str_ampm == "am") && int_hour24 == 12)
							{
								int_hour24 = 0;
							}
						}
						if (Convert.ToString(int_hour24).Length < 2)
						{
							str_hour = "0" + Convert.ToString(int_hour24);
						}
						else
						{
							str_hour = Convert.ToString(int_hour24);
						}
						int_hour = Convert.ToInt32(str_hour);
						break;
					}
					// All three minute tokens read the same way; padding before conversion does
					// not change the number.
					case "%n":
					case "%N":
					case "%M":
					{
						string str_minute = "";
						if (arr_data[int_index].Length < 2)
						{
							str_minute = "0" + arr_data[int_index];
						}
						else
						{
							str_minute = arr_data[int_index];
						}
						int_minute = Convert.ToInt32(str_minute);
						break;
					}
					case "%S":
						str_seconds = "";
						if (arr_data[int_index].Length < 2)
						{
							str_seconds = "0" + arr_data[int_index];
						}
						else
						{
							str_seconds = arr_data[int_index];
						}
						int_seconds = Convert.ToInt32(str_seconds);
						break;
					}
					int_index++;
				}
			}
		}

		private void splitgetvalue(ref string str_date, out string str_value, int int_from, int int_to)
		{
			// Cuts int_to + 1 characters from the start and leaves the remainder in str_date.
			// Every call passes int_from 0, and a string shorter than int_to + 1 throws
			// ArgumentOutOfRangeException.
			str_value = str_date.Substring(int_from, int_to + 1);
			if (str_date.Length > int_to + 1)
			{
				str_date = str_date.Substring(int_to + 1, str_date.Length - (int_to + 1));
			}
			else
			{
				str_date = "";
			}
		}

		/// <summary>
		/// Used when the format has no separator: each %m, %d, %y or time token takes two characters
		/// and %Y takes four, in format order. For "%m%d%Y" the input "03152024" gives "03", "15",
		/// "2024".
		/// </summary>
		private string[] splitdatenoseperator(string str_date, string[] arr_format)
		{
			string[] arr_values = new string[arr_format.Length];
			string str_year = string.Empty;
			string str_monthno = string.Empty;
			string str_dayortime = string.Empty;
			string str_rest = str_date;
			if (arr_format != null)
			{
				for (int i = 0; i < arr_format.Length; i++)
				{
					switch (arr_format[i])
					{
					case "%m":
						splitgetvalue(ref str_rest, out str_monthno, 0, 1);
						arr_values[i] = str_monthno;
						break;
					case "%d":
						splitgetvalue(ref str_rest, out str_dayortime, 0, 1);
						arr_values[i] = str_dayortime;
						break;
					case "%Y":
						splitgetvalue(ref str_rest, out str_year, 0, 3);
						arr_values[i] = str_year;
						break;
					case "%y":
						splitgetvalue(ref str_rest, out str_year, 0, 1);
						arr_values[i] = str_year;
						break;
					case "%h":
					case "%H":
					case "%n":
					case "%N":
					case "%M":
					case "%S":
						splitgetvalue(ref str_rest, out str_dayortime, 0, 1);
						arr_values[i] = str_dayortime;
						break;
					}
				}
			}
			return arr_values;
		}

		public void loaddatepart(string str_dateinput, string str_intpuformat, string str_culture)
		{
			string str_separator = "";
			string str_ampm = "";
			// Both strings are split into runs of letters, digits and underscores. "15/03/2024
			// 3:30 PM" gives 15, 03, 2024, 3, 30 and PM, and "%d/%m/%Y %H:%N %P" gives %d, %m, %Y,
			// %H, %N and %P, paired by position.
			System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("\\w+");
			System.Text.RegularExpressions.MatchCollection obj_datamatches = regex.Matches(str_dateinput);
			System.Text.RegularExpressions.MatchCollection obj_formatmatches = regex.Matches(str_intpuformat);
			string[] arr_data = new string[obj_datamatches.Count];
			string[] arr_format = new string[obj_formatmatches.Count];
			for (int i = 0; i < obj_datamatches.Count; i++)
			{
				arr_data[i] = obj_datamatches[i].Value;
			}
			for (int j = 0; j < obj_formatmatches.Count; j++)
			{
				arr_format[j] = "%" + obj_formatmatches[j].Value;
			}
			bool bool_separator = false;
			// The separator only chooses between word splitting and fixed widths. splitdate then
			// uses it only to tell the two cases apart when turning 12 AM into 0.
			if (str_intpuformat.Contains("/"))
			{
				str_separator = "/";
				bool_separator = true;
			}
			else if (str_intpuformat.Contains("-"))
			{
				str_separator = "-";
				bool_separator = true;
			}
			else if (str_intpuformat.Contains(" "))
			{
				str_separator = " ";
				bool_separator = true;
			}
			if (!bool_separator)
			{
				arr_data = splitdatenoseperator(str_dateinput, arr_format);
				// Input without separators has no marker word, so AM is assumed.
				str_ampm = "AM";
			}
			else if (arr_data != null)
			{
				// With separators, the last data word is taken as the AM/PM marker; for a
				// date-only input this is the year, which %H compares against "PM" and "AM".
				str_ampm = arr_data[obj_datamatches.Count - 1];
			}
			for (int k = 0; k < arr_data.Length; k++)
			{
				arr_data[k] = arr_data[k].Replace(",", "");
			}
			for (int l = 0; l < arr_format.Length; l++)
			{
				arr_format[l] = arr_format[l].Replace(",", "");
			}
			splitdate(str_separator, arr_data, arr_format, str_ampm, str_culture);
		}

		/// <summary>
		/// %m is written without padding and %j gives the same four-digit year as %Y. %d, %y and
		/// the time tokens are two digits, so stored parts of 3, 15 and 2024 with "%m/%d/%y" give
		/// "3/15/24".
		/// </summary>
		public void converttoformat(string str_ipformat, string str_culture, out string str_return)
		{
			string str_output = str_ipformat;
			str_return = "";
			string str_monthname = "";
			string str_monthabbr = "";
			string str_day = "";
			try
			{
				global::Fendetec.Util.date.get_monthno(int_monthno, out int_monthno);
				str_output = str_output.Replace("%m", Convert.ToString(int_monthno));
				global::Fendetec.Util.date.getmonthname(int_monthno, false, str_culture, out str_monthname);
				str_output = str_output.Replace("%B", str_monthname);
				global::Fendetec.Util.date.getmonthname(int_monthno, true, str_culture, out str_monthabbr);
				str_output = str_output.Replace("%b", str_monthabbr);
				global::Fendetec.Util.date.get_dayno(int_day, out str_day);
				str_output = str_output.Replace("%d", str_day);
				str_output = str_output.Replace("%j", Convert.ToString(int_yearno));
				str_output = str_output.Replace("%Y", Convert.ToString(int_yearno));
				// %y takes the last two digits of the year.
				str_output = str_output.Replace("%y", getfullvalue(int_yearno % 100, 2));
				str_output = str_output.Replace("%h", getfullvalue(int_hour, 2));
				str_output = str_output.Replace("%H", getfullvalue(int_hour, 2));
				str_output = str_output.Replace("%N", getfullvalue(int_minute, 2));
				str_output = str_output.Replace("%n", getfullvalue(int_minute, 2));
				str_output = str_output.Replace("%S", getfullvalue(int_seconds, 2));
				str_output = str_output.Replace("%s", getfullvalue(int_seconds, 2));
				str_output = str_output.Replace("%P", str_ampmvalue);
				str_return = str_output;
			}
			catch (Exception ex)
			{
				global::Fendetec.Util.errorlogger.logerror(ex);
				throw;
			}
		}

		/// <summary>
		/// Adds one leading zero when the text is shorter than int_length; with the length 2 used
		/// above, 5 gives "05" and 12 stays "12".
		/// </summary>
		private string getfullvalue(int int_value, int int_length)
		{
			string str_value = int_value.ToString();
			if (str_value.Length < int_length)
			{
				str_value = "0" + str_value;
			}
			return str_value;
		}
	}
}
