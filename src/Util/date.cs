/*
 * Converts dates between entered text, a system format, a database format and display formats.
 * Each format is a string of %-tokens such as %m, %d, %Y, %B and %b, and month names come from a
 * named culture. Entry text goes through inputtosystem, which hands the work to a fresh formatdate
 * (loaddatepart, then converttoformat). inputtodb parses that result with the culture and passes
 * the DateTime through systemtodb to the private FormatDate, which the other output methods also
 * use. Most methods hand their value back through an out parameter, and an exception inside their
 * try block is logged through errorlogger.logerror and rethrown.
 */
using System;
using System.Globalization;

namespace Fendetec.Util
{
	public static class date
	{
		/// <summary>
		/// Maps %Y, %b and %d to the bare letters Y, M and d, so "%d-%b-%Y" becomes "d-M-Y"; any
		/// other token, such as %m, is left unchanged, and a null format throws
		/// NullReferenceException.
		/// </summary>
		public static string getextjsformat(string str_format)
		{
			return str_format.Replace("%Y", "Y").Replace("%b", "M").Replace("%d", "d");
		}

		/// <summary>
		/// Builds all twelve full and abbreviated names for the culture on every call, in arrays
		/// indexed 1 to 12 with slot 0 unused, then picks one. A month number outside 1 to 12, such
		/// as 0 or 13, leaves str_monthname empty but still returns 0. useUserOverride false means
		/// the culture's stock names are used rather than settings customised on the machine, and
		/// an unknown culture name throws CultureNotFoundException, which is logged and rethrown.
		/// </summary>
		public static int getmonthname(int int_mno, bool bool_abbr, string str_culture, out string str_monthname)
		{
			int result = -1;
			try
			{
				DateTimeFormatInfo dateTimeFormat = new CultureInfo(str_culture, useUserOverride: false).DateTimeFormat;
				str_monthname = "";
				string[] arr_monthnames = new string[13];
				string[] arr_monthabbrs = new string[13];
				for (int i = 1; i <= 12; i++)
				{
					// Any fixed year works because only the month part is formatted; for en-US
					// "MMMM" gives "January" and "MMM" gives "Jan".
					arr_monthnames[i] = new DateTime(1999, i, 1).ToString("MMMM", dateTimeFormat);
					arr_monthabbrs[i] = new DateTime(1999, i, 1).ToString("MMM", dateTimeFormat);
				}
				dateTimeFormat = null;
				if (int_mno > 0 && int_mno < 13)
				{
					if (bool_abbr)
					{
						str_monthname = arr_monthabbrs[int_mno];
					}
					else
					{
						str_monthname = arr_monthnames[int_mno];
					}
				}
				result = 0;
				return result;
			}
			catch (Exception ex)
			{
				global::Fendetec.Util.errorlogger.logerror(ex);
				throw;
			}
		}

		/// <summary>
		/// Pads a one-digit month to two characters and converts it back to an int, so int_month
		/// comes out equal to int_dtmonth: 3 becomes "03" and then 3.
		/// </summary>
		public static int get_monthno(int int_dtmonth, out int int_month)
		{
			int result = -1;
			try
			{
				int_month = 0;
				string str_month = "";
				if (int_dtmonth.ToString().Length < 2)
				{
					str_month = "0" + int_dtmonth;
				}
				else
				{
					str_month = int_dtmonth.ToString();
				}
				int_month = Convert.ToInt32(str_month);
				return result;
			}
			catch (Exception ex)
			{
				global::Fendetec.Util.errorlogger.logerror(ex);
				throw;
			}
		}

		/// <summary>
		/// Values below 10, including 0, get a leading zero, so 7 gives "07", 0 gives "00" and 15
		/// gives "15".
		/// </summary>
		public static int get_dayno(int dt_day, out string str_day)
		{
			int result = -1;
			try
			{
				str_day = "";
				if (dt_day < 10)
				{
					str_day = "0" + dt_day;
				}
				else
				{
					str_day = dt_day.ToString();
				}
				result = 0;
				return result;
			}
			catch (Exception ex)
			{
				global::Fendetec.Util.errorlogger.logerror(ex);
				throw;
			}
		}

		/// <summary>
		/// Reads the first part as a month number and the second as the day, and rebuilds them as
		/// "monthname&lt;sep&gt;day" for converttosysformat to parse. In en-US, "3/15" becomes
		/// "March/15", and any parts after the second are dropped.
		/// </summary>
		public static int format_splitdate(string dateinput, string str_culture, out string str_return)
		{
			string str_monthname = "";
			int result = -1;
			try
			{
				// Splitting on "/" is the default. When the input has none of "/", "-" or " ",
				// arr_parts holds the whole input, and reading arr_parts[1] throws
				// IndexOutOfRangeException, which is logged and rethrown.
				string[] arr_parts = dateinput.Split('/');
				string str_separator = "/";
				// The first separator found wins, checked in the order "/", "-", " ", so "3/15
				// 2024" is split on "/" only.
				if (dateinput.Contains("/"))
				{
					arr_parts = dateinput.Split('/');
					str_separator = "/";
				}
				else if (dateinput.Contains("-"))
				{
					arr_parts = dateinput.Split('-');
					str_separator = "-";
				}
				else if (dateinput.Contains(" "))
				{
					arr_parts = dateinput.Split(' ');
					str_separator = " ";
				}
				for (int i = 0; i < arr_parts.Length; i++)
				{
					// With a space separator, "3, 15" splits into "3," and "15", and the comma
					// must go before Convert.ToInt32 reads the month.
					arr_parts[i] = arr_parts[i].Replace(",", "");
				}
				formatmonth(Convert.ToInt32(arr_parts[0]), str_culture, out str_monthname);
				string str_date = str_monthname + str_separator + arr_parts[1];
				string str_sysdate = "";
				if (str_date != "")
				{
					converttosysformat(str_date, str_culture, out str_sysdate);
				}
				str_return = str_sysdate;
				result = 0;
				return result;
			}
			catch (Exception ex)
			{
				global::Fendetec.Util.errorlogger.logerror(ex);
				throw;
			}
		}

		/// <summary>
		/// Parses and writes the result with the given culture, in its default format.
		/// </summary>
		private static int converttosysformat(string str_date, string str_culture, out string str_return)
		{
			str_return = "";
			int result = -1;
			// The culture is resolved before the try, so an unknown culture name throws without
			// being logged here.
			DateTimeFormatInfo dateTimeFormat = new CultureInfo(str_culture, useUserOverride: false).DateTimeFormat;
			try
			{
				// Convert.ToString with the format info uses the culture's general "G" pattern,
				// e.g. "3/15/2024 12:00:00 AM" for en-US.
				str_return = Convert.ToString(Convert.ToDateTime(str_date, dateTimeFormat), dateTimeFormat);
				dateTimeFormat = null;
				result = 0;
				return result;
			}
			catch (Exception ex)
			{
				global::Fendetec.Util.errorlogger.logerror(ex);
				throw;
			}
		}

		/// <summary>
		/// Parses the entry text against str_InputDateFormat and writes the parts back out with
		/// str_SysDateFormat. For example, "15/03/2024" with "%d/%m/%Y" and system format
		/// "%m/%d/%Y" gives "3/15/2024", because converttoformat writes %m without padding. Null or
		/// empty input gives an empty string without any parsing.
		/// </summary>
		public static int inputtosystem(string str_dateinput, string str_InputDateFormat, string str_SysDateFormat, string str_culture, out string str_return)
		{
			str_return = "";
			formatdate formatdate = new formatdate();
			int result = -1;
			try
			{
				if (str_dateinput == "" || str_dateinput == null)
				{
					str_return = "";
				}
				else
				{
					formatdate.loaddatepart(str_dateinput, str_InputDateFormat, str_culture);
					formatdate.converttoformat(str_SysDateFormat, str_culture, out str_return);
				}
				formatdate = null;
				result = 0;
				return result;
			}
			catch (Exception ex)
			{
				global::Fendetec.Util.errorlogger.logerror(ex);
				throw;
			}
		}

		/// <summary>
		/// Chains inputtosystem, a DateTime.Parse in str_culture and systemtodb, so the system
		/// format must be one the culture can parse. Continuing the example above, "3/15/2024" in
		/// en-US with database format "%Y-%m-%d" gives "2024-03-15". An empty intermediate result
		/// gives an empty result here.
		/// </summary>
		public static int inputtodb(string dateinput, string str_InputDateFormat, string str_SysDateFormat, string str_DbDateFormat, string str_culture, out string str_return)
		{
			str_return = "";
			string str_return2 = "";
			int result = -1;
			DateTimeFormatInfo dateTimeFormat = new CultureInfo(str_culture, useUserOverride: false).DateTimeFormat;
			try
			{
				inputtosystem(dateinput, str_InputDateFormat, str_SysDateFormat, str_culture, out str_return2);
				if (str_return2 == "" || str_return2 == null)
				{
					str_return = "";
				}
				else
				{
					systemtodb(DateTime.Parse(str_return2, dateTimeFormat), str_DbDateFormat, str_culture, out str_return);
				}
				dateTimeFormat = null;
				result = 0;
				return result;
			}
			catch (Exception ex)
			{
				global::Fendetec.Util.errorlogger.logerror(ex);
				throw;
			}
		}

		/// <summary>
		/// Formats through the DateTime overload of FormatDate; systemtoinput below does the same
		/// with the input format.
		/// </summary>
		public static int systemtodb(DateTime obj_datetime, string str_dateformat, string str_culture, out string str_return)
		{
			str_return = "";
			string str_return2 = "";
			int result = -1;
			try
			{
				FormatDate(obj_datetime, str_dateformat, str_culture, out str_return2);
				str_return = str_return2;
				result = 0;
				return result;
			}
			catch (Exception ex)
			{
				global::Fendetec.Util.errorlogger.logerror(ex);
				throw;
			}
		}

		public static int systemtoinput(DateTime dt_date, string str_inputdateformat, string str_culture, out string str_return)
		{
			str_return = "";
			string str_return2 = "";
			int result = -1;
			try
			{
				FormatDate(dt_date, str_inputdateformat, str_culture, out str_return2);
				str_return = str_return2;
				result = 0;
				return result;
			}
			catch (Exception ex)
			{
				global::Fendetec.Util.errorlogger.logerror(ex);
				throw;
			}
		}

		/// <summary>
		/// TryParse reads str_date with the current thread culture, not str_culture. Text it cannot
		/// read is returned unchanged instead of throwing, so callers always get a string back.
		/// </summary>
		public static int datedisplayformat(string str_geo, string str_date, string str_disdateformat, string str_culture, out string str_return)
		{
			str_return = str_date;
			DateTimeFormatInfo dateTimeFormat = new CultureInfo(str_culture, useUserOverride: false).DateTimeFormat;
			int result = -1;
			try
			{
				DateTime dt_parsed;
				if (DateTime.TryParse(str_date, out dt_parsed))
				{
					FormatDate(dt_parsed, str_disdateformat, str_culture, out string str_return2);
					str_return = str_return2;
				}
				result = 0;
				return result;
			}
			catch (Exception ex)
			{
				global::Fendetec.Util.errorlogger.logerror(ex);
				throw;
			}
		}

		/// <summary>
		/// Unlike datedisplayformat, this parses with str_culture through Convert.ToDateTime, so
		/// unreadable text throws (logged and rethrown), and null text becomes DateTime.MinValue
		/// before formatting.
		/// </summary>
		public static int Ldatedisplayformat(string str_date, string str_ldisdateformat, string str_culture, out string str_return)
		{
			str_return = "";
			string str_return2 = "";
			int result = -1;
			DateTimeFormatInfo dateTimeFormat = new CultureInfo(str_culture, useUserOverride: false).DateTimeFormat;
			try
			{
				FormatDate(Convert.ToDateTime(str_date, dateTimeFormat), str_ldisdateformat, str_culture, out str_return2);
				str_return = str_return2;
				dateTimeFormat = null;
				result = 0;
				return result;
			}
			catch (Exception ex)
			{
				global::Fendetec.Util.errorlogger.logerror(ex);
				throw;
			}
		}

		/// <summary>
		/// Zero-pads to two characters only for values below 10, so 7 gives "07" and 12 gives "12";
		/// used for %m, %H and %h in the DateTime overload of FormatDate.
		/// </summary>
		private static string checkcharlen(int int_data)
		{
			string str_value = int_data.ToString();
			if (int_data < 10)
			{
				str_value = "0" + str_value;
			}
			return str_value;
		}

		/// <summary>
		/// Replaces tokens in a fixed order, so a month or day name containing "%" text is not
		/// changed by later tokens. %y gives the last two digits of the year, %Y all four.
		/// </summary>
		private static int FormatDate(DateTime dt_date, string strFormat, string str_culture, out string str_return)
		{
			int result = -1;
			str_return = "";
			string str_monthname = "";
			string str_monthabbr = "";
			string str_ordinal = "";
			string str_day = "";
			string str_padded = "";
			try
			{
				get_monthno(dt_date.Month, out int int_month);
				str_padded = checkcharlen(int_month);
				strFormat = strFormat.Replace("%m", str_padded);
				getmonthname(dt_date.Month, false, str_culture, out str_monthname);
				strFormat = strFormat.Replace("%B", str_monthname);
				str_monthabbr = "";
				getmonthname(dt_date.Month, true, str_culture, out str_monthabbr);
				strFormat = strFormat.Replace("%b", str_monthabbr);
				get_dayno(dt_date.Day, out str_day);
				strFormat = strFormat.Replace("%d", str_day);
				fncGetDayOrdinal(dt_date.Day, out str_ordinal);
				strFormat = strFormat.Replace("%O", str_ordinal);
				// Removes all but the last two characters of the year, so 2024 gives "24"; a
				// one-digit year makes the count negative and Remove throws
				// ArgumentOutOfRangeException.
				strFormat = strFormat.Replace("%y", Convert.ToString(dt_date.Year).Remove(0, Convert.ToString(dt_date.Year).Length - 2));
				strFormat = strFormat.Replace("%Y", Convert.ToString(dt_date.Year));
				// %w and %a both give the abbreviated weekday and %A the full one; the
				// interpolation passes no provider, so these use the current thread culture, not
				// str_culture.
				strFormat = strFormat.Replace("%w", $"{dt_date:ddd}");
				strFormat = strFormat.Replace("%a", $"{dt_date:ddd}");
				strFormat = strFormat.Replace("%A", $"{dt_date:dddd}");
				str_padded = checkcharlen(dt_date.Hour);
				strFormat = strFormat.Replace("%H", str_padded);
				// 12-hour clock: hour 0 shows as 12, hour 12 as 12 and hour 13 as "01".
				int int_hour12 = dt_date.Hour % 12;
				if (int_hour12 == 0)
				{
					int_hour12 = 12;
				}
				str_padded = checkcharlen(int_hour12);
				strFormat = strFormat.Replace("%h", str_padded);
				string str_minute = Convert.ToString(dt_date.Minute);
				if (str_minute.Length < 2)
				{
					str_minute = "0" + str_minute;
				}
				strFormat = strFormat.Replace("%N", str_minute);
				// %n is an optional minute: at 15:00 "%h%n %P" gives "03 PM", and at 15:30 it
				// gives "03:30 PM".
				if (Convert.ToInt32(str_minute) == 0)
				{
					strFormat = strFormat.Replace("%n", "");
				}
				str_minute = ":" + str_minute;
				strFormat = strFormat.Replace("%n", str_minute);
				string str_second = Convert.ToString(dt_date.Second);
				if (str_second.Length < 2)
				{
					str_second = "0" + str_second;
				}
				strFormat = strFormat.Replace("%S", str_second);
				// %P is always the English "AM" or "PM", whatever the culture.
				string str_ampm = (dt_date.Hour < 12) ? "AM" : "PM";
				strFormat = strFormat.Replace("%P", str_ampm);
				str_return = strFormat;
				result = 0;
				return result;
			}
			catch (Exception ex)
			{
				global::Fendetec.Util.errorlogger.logerror(ex);
				throw;
			}
		}

		/// <summary>
		/// Parses strDate with str_culture and fills the same tokens as the DateTime overload, but
		/// %m, %d, %H and %h come out without leading zeros. March 5 at 9:07 with "%m/%d %h:%N"
		/// gives "3/5 9:07".
		/// </summary>
		private static int FormatDate(string strDate, string strFormat, string str_culture, out string str_return)
		{
			int result = -1;
			str_return = "";
			DateTimeFormatInfo dateTimeFormat = new CultureInfo(str_culture, useUserOverride: false).DateTimeFormat;
			// Parsing happens before the try, so unreadable strDate or an unknown culture throws
			// without being logged.
			DateTime dt_date = Convert.ToDateTime(strDate, dateTimeFormat);
			dateTimeFormat = null;
			string str_monthname = "";
			string str_day = "";
			string str_hour = "";
			string str_ordinal = "";
			try
			{
				get_monthno(dt_date.Month, out int int_month);
				strFormat = strFormat.Replace("%m", Convert.ToString(int_month));
				getmonthname(dt_date.Month, false, str_culture, out str_monthname);
				strFormat = strFormat.Replace("%B", str_monthname);
				str_monthname = "";
				getmonthname(dt_date.Month, true, str_culture, out str_monthname);
				strFormat = strFormat.Replace("%b", str_monthname);
				get_dayno(dt_date.Day, out str_day);
				int.TryParse(str_day, out int int_day);
				strFormat = strFormat.Replace("%d", Convert.ToString(int_day));
				fncGetDayOrdinal(dt_date.Day, out str_ordinal);
				strFormat = strFormat.Replace("%O", str_ordinal);
				strFormat = strFormat.Replace("%y", Convert.ToString(dt_date.Year).Remove(0, Convert.ToString(dt_date.Year).Length - 2));
				strFormat = strFormat.Replace("%Y", Convert.ToString(dt_date.Year));
				strFormat = strFormat.Replace("%w", $"{dt_date:ddd}");
				strFormat = strFormat.Replace("%a", $"{dt_date:ddd}");
				strFormat = strFormat.Replace("%A", $"{dt_date:dddd}");
				str_hour = dt_date.Hour.ToString();
				if (str_hour.Length > 2)
				{
					str_hour = "0" + str_hour;
				}
				strFormat = strFormat.Replace("%H", str_hour);
				int int_hour12 = dt_date.Hour % 12;
				if (int_hour12 == 0)
				{
					int_hour12 = 12;
				}
				if (Convert.ToString(int_hour12).Length < 2)
				{
					int_hour12 = Convert.ToInt32("0" + int_hour12);
				}
				strFormat = strFormat.Replace("%h", Convert.ToString(int_hour12));
				string str_minute = Convert.ToString(dt_date.Minute);
				if (str_minute.Length < 2)
				{
					str_minute = "0" + str_minute;
				}
				strFormat = strFormat.Replace("%N", str_minute);
				if (Convert.ToInt32(str_minute) == 0)
				{
					strFormat = strFormat.Replace("%n", "");
				}
				else if (Convert.ToInt32(str_minute) > 10)
				{
					str_minute = "0" + str_minute;
				}
				str_minute = ":" + str_minute;
				strFormat = strFormat.Replace("%n", str_minute);
				string str_second = Convert.ToString(dt_date.Second);
				if (str_second.Length > 2)
				{
					str_second = "0" + str_second;
				}
				strFormat = strFormat.Replace("%S", str_second);
				string str_ampm = (dt_date.Hour < 12) ? "AM" : "PM";
				strFormat = strFormat.Replace("%P", str_ampm);
				str_return = strFormat;
				result = 0;
				return result;
			}
			catch (Exception ex)
			{
				global::Fendetec.Util.errorlogger.logerror(ex);
				throw;
			}
		}

		/// <summary>
		/// Convert.ToDateTime of a boxed DateTime ignores the provider, so DateTime.Now is returned
		/// as is; the culture name must still be valid, or constructing it throws.
		/// </summary>
		public static DateTime getcurrentdatetime(string str_culture)
		{
			DateTimeFormatInfo dateTimeFormat = new CultureInfo(str_culture, useUserOverride: false).DateTimeFormat;
			DateTime result = Convert.ToDateTime(DateTime.Now, dateTimeFormat);
			dateTimeFormat = null;
			return result;
		}

		/// <summary>
		/// Full, not abbreviated, month name; empty for numbers outside 1 to 12.
		/// </summary>
		private static int formatmonth(int val, string str_culture, out string str_return)
		{
			int result = -1;
			try
			{
				str_return = "";
				getmonthname(val, false, str_culture, out str_return);
				result = 0;
				return result;
			}
			catch (Exception ex)
			{
				global::Fendetec.Util.errorlogger.logerror(ex);
				throw;
			}
		}

		/// <summary>
		/// English suffix for a day of the month: 1, 21 and 31 give "st"; 2 and 22 give "nd"; 3 and
		/// 23 give "rd"; every other value, including 11 to 13, gives "th". In FormatDate, "%d%O"
		/// on the 1st gives "01st".
		/// </summary>
		private static int fncGetDayOrdinal(int intDay, out string str_return)
		{
			string str_suffix = string.Empty;
			int result = -1;
			try
			{
				str_return = "";
				switch (intDay)
				{
				case 1:
				case 21:
				case 31:
					str_suffix = "st";
					break;
				case 2:
				case 22:
					str_suffix = "nd";
					break;
				case 3:
				case 23:
					str_suffix = "rd";
					break;
				default:
					str_suffix = "th";
					break;
				}
				str_return = str_suffix;
				result = 0;
				return result;
			}
			catch (Exception ex)
			{
				global::Fendetec.Util.errorlogger.logerror(ex);
				throw;
			}
		}

		/// <summary>
		/// Compares lower-cased text against each of the culture's twelve names, or twelve
		/// abbreviations when bool_abbr is set, so "mar" in en-US gives 3. All twelve are checked
		/// even after a match, and a later match overwrites an earlier one. No match leaves
		/// int_monthno at 0 and returns -1.
		/// </summary>
		public static int getmonthno(string str_name, bool bool_abbr, string str_culture, out int int_monthno)
		{
			int_monthno = 0;
			string str_monthname = "";
			int result = -1;
			try
			{
				for (int i = 1; i <= 12; i++)
				{
					result = getmonthname(i, bool_abbr, str_culture, out str_monthname);
					if (result == 0 && str_monthname.ToLower() == str_name.ToLower())
					{
						int_monthno = i;
					}
				}
				if (int_monthno == 0)
				{
					result = -1;
				}
				return result;
			}
			catch (Exception ex)
			{
				global::Fendetec.Util.errorlogger.logerror(ex);
				throw;
			}
		}

		/// <summary>
		/// Empty or null text is valid only when the field is not mandatory. Otherwise the text is
		/// valid when inputtosystem produces a non-empty string. A parse failure, such as a
		/// non-numeric month, returns false here but is first written to the error log by
		/// inputtosystem's handler.
		/// </summary>
		public static bool isvalidinputformat(string str_date, string str_inputformat, string str_sysdateformat, string str_userculture, bool bool_mandatory)
		{
			string str_return = "";
			bool result;
			try
			{
				if (str_date == null || str_date == "")
				{
					result = !bool_mandatory;
				}
				else
				{
					inputtosystem(str_date, str_inputformat, str_sysdateformat, str_userculture, out str_return);
					result = str_return != null && str_return != "";
				}
				return result;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// The result is date1 minus date2 in days, built from days before the month, the day of
		/// the month and the days before each date's year.
		/// </summary>
		public static int DateDiff(string dt_date1, string dt_date2, out int int_return)
		{
			int result = -1;
			try
			{
				// Both strings are parsed with the current thread culture, not a named one.
				DateTime dt_parsed1 = Convert.ToDateTime(dt_date1);
				DateTime dt_parsed2 = Convert.ToDateTime(dt_date2);
				Getdays(dt_parsed1.Month - 1, dt_parsed1.Year, out int int_daysbefore1);
				Getdays(dt_parsed2.Month - 1, dt_parsed2.Year, out int int_daysbefore2);
				int int_days = dt_parsed1.Day - dt_parsed2.Day + (int_daysbefore1 - int_daysbefore2);
				// Days from 1 January of year 1 to 1 January of each date's year. For "3/1/2024"
				// minus "2/28/2024" this gives (1 - 28) + (60 - 31) + 0 = 2.
				int int_yeardays1 = (new DateTime(dt_parsed1.Year, 1, 1) - DateTime.MinValue).Days;
				int int_yeardays2 = (new DateTime(dt_parsed2.Year, 1, 1) - DateTime.MinValue).Days;
				int_days += int_yeardays1 - int_yeardays2;
				int_return = int_days;
				result = 0;
				return result;
			}
			catch (Exception ex)
			{
				global::Fendetec.Util.errorlogger.logerror(ex);
				throw;
			}
		}

		/// <summary>
		/// Sums DaysInMonth for months 1 to int_m of int_y, so int_m of 0 gives 0, and int_m of 2
		/// in 2024 gives 31 + 29 = 60.
		/// </summary>
		private static int Getdays(int int_m, int int_y, out int int_getdays)
		{
			int int_total = 0;
			int int_monthdays = 0;
			int result = -1;
			try
			{
				for (int i = 0; i < int_m; i++)
				{
					GetDaysInMonth(i + 1, int_y, out int_monthdays);
					int_total += int_monthdays;
				}
				int_getdays = int_total;
				result = 0;
				return 0;
			}
			catch (Exception ex)
			{
				global::Fendetec.Util.errorlogger.logerror(ex);
				throw;
			}
		}

		private static int GetDaysInMonth(int iMonth, int iYear, out int int_return)
		{
			int result = -1;
			try
			{
				// Throws ArgumentOutOfRangeException for a month outside 1 to 12 or a year outside
				// 1 to 9999.
				int_return = DateTime.DaysInMonth(iYear, iMonth);
				result = 0;
				return result;
			}
			catch (Exception ex)
			{
				global::Fendetec.Util.errorlogger.logerror(ex);
				throw;
			}
		}

		/// <summary>
		/// Parses with str_culture and adds whole days; a negative int_day moves back, and going
		/// beyond DateTime's range throws, which is logged and rethrown.
		/// </summary>
		public static int addday(string str_date, int int_day, string str_culture, out DateTime dt_return)
		{
			DateTime dt_date = default(DateTime);
			int result = -1;
			DateTimeFormatInfo dateTimeFormat = new CultureInfo(str_culture, useUserOverride: false).DateTimeFormat;
			try
			{
				dt_date = Convert.ToDateTime(str_date, dateTimeFormat);
				dt_return = dt_date.AddDays(int_day);
				dateTimeFormat = null;
				result = 0;
				return result;
			}
			catch (Exception ex)
			{
				global::Fendetec.Util.errorlogger.logerror(ex);
				throw;
			}
		}
	}
}
